// Stand-in for the game engine's colliders, rigidbodies and raycasts (UnityEngine), for running the game's scripts headless.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger;
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public class CapsuleCollider : Collider { }

    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public class CharacterController : Collider
    {
        [NonSerialized] bool grounded;
        public bool isGrounded { get { return grounded; } }

        // Moves by motion; the top of a solid box collider under it (the scene's ground) stops it and
        // makes it grounded; with none under it, it keeps falling.
        public CollisionFlags Move(Vector3 motion)
        {
            if (!enabled || !go.Live) return CollisionFlags.None;
            Vector3 p = transform.position + motion;
            float ground = float.NegativeInfinity;
            foreach (GameObject g in EngineHost.objects)
            {
                if (!g.Live) continue;
                foreach (Component c in g.components)
                {
                    if (!(c is BoxCollider box) || !box.enabled || box.isTrigger) continue;
                    Vector3 center = g.transform.TransformPoint(box.center), half = Vector3.Scale(box.size, g.transform.lossyScale) * 0.5f;
                    float top = center.y + Math.Abs(half.y);
                    if (Math.Abs(p.x - center.x) <= Math.Abs(half.x) && Math.Abs(p.z - center.z) <= Math.Abs(half.z) && top <= transform.position.y + 0.01f && top > ground)
                        ground = top;
                }
            }
            grounded = p.y <= ground;
            if (grounded) p.y = ground;
            transform.position = p;
            return grounded ? CollisionFlags.Below : CollisionFlags.None;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic, useGravity = true;
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

        internal void Step(float dt) { if (!isKinematic) transform.position += velocity * dt; }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public static class Physics
    {
        // Tests the ray against the enabled box colliders of live objects on the masked layers, as axis-aligned boxes.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            Vector3 d = direction.normalized;
            if (d == Vector3.zero) return false;
            bool hit = false;
            foreach (GameObject g in EngineHost.objects)
            {
                if (!g.Live || (layerMask & (1 << g.layer)) == 0) continue;
                foreach (Component c in g.components)
                {
                    // Only box colliders can be hit in this stub, unlike Unity, whose Raycast also
                    // tests capsule, mesh and other collider types.
                    if (!(c is BoxCollider box) || !box.enabled) continue;
                    Vector3 center = g.transform.TransformPoint(box.center), s = Vector3.Scale(box.size, g.transform.lossyScale);
                    float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
                    Vector3 normal = Vector3.zero;
                    bool miss = false;
                    for (int i = 0; i < 3 && !miss; i++)
                    {
                        float half = Math.Abs(s[i]) * 0.5f, lo = center[i] - half, hi = center[i] + half;
                        if (Math.Abs(d[i]) < 1e-9f) { miss = origin[i] < lo || origin[i] > hi; continue; }
                        float t1 = (lo - origin[i]) / d[i], t2 = (hi - origin[i]) / d[i];
                        if (t1 > t2) { float k = t1; t1 = t2; t2 = k; }
                        if (t1 > tmin) { tmin = t1; normal = Vector3.zero; normal[i] = d[i] > 0 ? -1f : 1f; }
                        tmax = Math.Min(tmax, t2);
                        miss = tmin > tmax;
                    }
                    if (miss || tmin < 0f || tmin > maxDistance || (hit && tmin >= hitInfo.distance)) continue;
                    hit = true;
                    hitInfo = new RaycastHit { point = origin + d * tmin, normal = normal, distance = tmin, collider = box };
                }
            }
            return hit;
        }
    }
}
