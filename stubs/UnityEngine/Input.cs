// Stand-in for the game engine's input and screen (UnityEngine), for running the game's scripts headless:
// the host sets the touches, keys and mouse each frame as a player's device would.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    public static class Input
    {
        // Host side: the touches of this frame.
        public static List<Touch> touchList = new List<Touch>();
        public static Vector3 mousePosition;
        static readonly HashSet<KeyCode> pending = new HashSet<KeyCode>(), thisFrame = new HashSet<KeyCode>();
        static readonly bool[] mouse = new bool[3], mouseNow = new bool[3], mouseBefore = new bool[3];

        // Host side: the key is down during the next frame only.
        public static void SetKey(KeyCode key) { pending.Add(key); }
        public static void SetMouseButton(int button, bool down) { mouse[button] = down; }

        public static int touchCount { get { return touchList.Count; } }
        public static Touch[] touches { get { return touchList.ToArray(); } }
        public static bool GetKeyDown(KeyCode key) { return thisFrame.Contains(key); }
        public static bool GetMouseButton(int button) { return mouseNow[button]; }
        public static bool GetMouseButtonDown(int button) { return mouseNow[button] && !mouseBefore[button]; }
        public static bool GetMouseButtonUp(int button) { return !mouseNow[button] && mouseBefore[button]; }

        internal static void BeginFrame()
        {
            thisFrame.Clear();
            thisFrame.UnionWith(pending);
            pending.Clear();
            for (int i = 0; i < 3; i++) mouseNow[i] = mouse[i];
        }
        internal static void EndFrame() { for (int i = 0; i < 3; i++) mouseBefore[i] = mouseNow[i]; }
        internal static void Clear()
        {
            touchList.Clear(); pending.Clear(); thisFrame.Clear(); mousePosition = Vector3.zero;
            for (int i = 0; i < 3; i++) mouse[i] = mouseNow[i] = mouseBefore[i] = false;
        }
    }

    public static class Screen
    {
        public static int width = 1280, height = 720;
    }
}
