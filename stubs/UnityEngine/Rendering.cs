// Stand-in for the game engine's renderers, materials, cameras, animator and particles (UnityEngine), for running the
// game's scripts headless: they keep the values they are given and draw nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = Color.white;
        public Vector2 mainTextureScale = new Vector2(1, 1), mainTextureOffset;
        public Material() { }
        public Material(Material source) { name = source.name; color = source.color; mainTextureScale = source.mainTextureScale; mainTextureOffset = source.mainTextureOffset; }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        Material shared;
        [NonSerialized] bool own;

        // Like the engine, the first use of material gives this renderer its own copy.
        public Material material
        {
            get { if (!own) { shared = shared == null ? new Material() : new Material(shared); own = true; } return shared; }
            set { shared = value; own = true; }
        }
        public Material sharedMaterial { get { return shared; } set { shared = value; own = false; } }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public static class RenderSettings
    {
        public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f);
    }

    public class Camera : Behaviour
    {
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        public bool orthographic;
        public float orthographicSize = 5f, fieldOfView = 60f;

        public static Camera main
        {
            get
            {
                foreach (GameObject g in EngineHost.objects)
                    if (g.tag == "MainCamera" && g.Live) { Camera c = g.GetComponent<Camera>(); if (c != null && c.enabled) return c; }
                return null;
            }
        }

        public float aspect { get { return (float)Screen.width / Screen.height; } }
        float HalfHeight(float depth) { return orthographic ? orthographicSize : depth * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }

        // Screen pixels (x, y) at distance z in front of the camera to a world point.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float h = HalfHeight(position.z);
            var local = new Vector3((position.x / Screen.width * 2f - 1f) * h * aspect, (position.y / Screen.height * 2f - 1f) * h, position.z);
            return transform.position + transform.rotation * local;
        }
        // A world point to 0..1 across the view, z the distance in front of the camera.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = HalfHeight(local.z);
            if (h == 0f) h = 1e-6f;
            return new Vector3(local.x / (h * aspect) * 0.5f + 0.5f, local.y / h * 0.5f + 0.5f, local.z);
        }
    }

    // Keeps the parameters it is given.
    public class Animator : Behaviour
    {
        [NonSerialized] Dictionary<string, object> parameters;
        public float speed = 1f;

        Dictionary<string, object> Params { get { return parameters ?? (parameters = new Dictionary<string, object>()); } }
        T Get<T>(string name) { return Params.TryGetValue(name, out object v) && v is T t ? t : default(T); }
        public void SetBool(string name, bool value) { Params[name] = value; }
        public void SetFloat(string name, float value) { Params[name] = value; }
        public void SetInteger(string name, int value) { Params[name] = value; }
        public float GetFloat(string name) { return Get<float>(name); }
    }

    // Plays for its duration (or until stopped when looping); emits nothing.
    public class ParticleSystem : Component
    {
        public float duration = 5f;
        public bool loop = true;
        [NonSerialized] bool playing;
        [NonSerialized] double started;

        public void Play() { playing = true; started = Time.t; }
        public void Stop() { playing = false; }
        public bool isPlaying { get { return playing && (loop || Time.t - started < duration); } }
    }
}
