// Stand-in for the anti-cheat toolkit's detector: calls the callback once when an obscured value
// is found tampered with after StartDetection.
using System;

namespace CodeStage.AntiCheat.Detectors
{
    public static class ObscuredCheatingDetector
    {
        static Action onDetected;

        public static void StartDetection(Action callback)
        {
            onDetected = callback;
        }

        internal static void Detected()
        {
            Action callback = onDetected;
            onDetected = null;
            if (callback != null) callback();
        }
    }
}
