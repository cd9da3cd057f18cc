// Stand-in for the game engine's audio clips and sources (UnityEngine), for running the game's scripts headless:
// sources keep their settings and play silently for the clip's length.
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; private set; }
        AudioClip() { }
        // Host side: a silent clip of the given length in seconds.
        public static AudioClip Create(string name, float length) { return new AudioClip { name = name, length = length }; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f, spatialBlend, minDistance = 1f, maxDistance = 500f;
        public bool loop, mute, playOnAwake = true;
        [NonSerialized] bool playing, paused;
        [NonSerialized] double playedFor, resumedAt;

        void OnEnable() { if (playOnAwake && clip != null && !playing) Play(); }
        void OnDisable() { Stop(); }

        double Elapsed { get { return playedFor + (paused ? 0 : (Time.unscaled - resumedAt) * Math.Abs(pitch)); } }

        public void Play() { playing = clip != null; paused = false; playedFor = 0; resumedAt = Time.unscaled; }
        public void Pause() { if (playing && !paused) { playedFor = Elapsed; paused = true; } }
        public void Stop() { playing = paused = false; }
        // True while the clip plays: until its length has passed at this pitch, or until stopped when looping.
        public bool isPlaying { get { return playing && !paused && (loop || Elapsed < clip.length); } }

        // A temporary object at the point with a source playing the clip, gone after the clip's length.
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            GameObject g = new GameObject("One shot audio");
            g.transform.position = position;
            AudioSource source = g.AddComponent<AudioSource>();
            source.clip = clip;
            source.Play();
            Destroy(g, clip.length);
        }
    }
}
