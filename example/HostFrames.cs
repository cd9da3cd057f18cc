using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>
/// The engine's frame as the host runs it: the stand-in's player loop (EngineHost.RunFrame), then what
/// the engine itself does after it: trigger messages between overlapping colliders and the visibility
/// messages of renderers in the game camera's view.
/// </summary>
public static class HostFrames
{
	//层碰撞矩阵（项目的物理设置）：忽略的两层之间没有触发
	static readonly bool[,] ignoredLayers = new bool[32, 32];
	static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)> (new PairComparer ());
	static Dictionary<Collider, Vector3> lastPositions = new Dictionary<Collider, Vector3> (ReferenceEqualityComparer.Instance);
	static HashSet<Renderer> seen = new HashSet<Renderer> (ReferenceEqualityComparer.Instance);
	static readonly Dictionary<Type, bool> watchesVisibility = new Dictionary<Type, bool> ();

	struct Box
	{
		public Collider collider;
		public Rigidbody rigidbody;
		public Vector3 min, max;
	}

	sealed class PairComparer : IEqualityComparer<(Collider, Collider)>
	{
		public bool Equals ((Collider, Collider) a, (Collider, Collider) b)
		{
			return ReferenceEquals (a.Item1, b.Item1) && ReferenceEquals (a.Item2, b.Item2);
		}

		public int GetHashCode ((Collider, Collider) p)
		{
			return RuntimeHelpers.GetHashCode (p.Item1) * 31 + RuntimeHelpers.GetHashCode (p.Item2);
		}
	}

	public static void IgnoreLayerCollision (int layer1, int layer2)
	{
		ignoredLayers [layer1, layer2] = ignoredLayers [layer2, layer1] = true;
	}

	public static void RunFrame ()
	{
		EngineHost.RunFrame ();
		var colliders = new List<Collider> ();
		var renderers = new List<Renderer> ();
		var watching = new HashSet<GameObject> (ReferenceEqualityComparer.Instance);
		foreach (Component c in UnityEngine.Object.FindObjectsOfType<Component> ()) {
			if (c is BoxCollider || c is CapsuleCollider) {
				colliders.Add ((Collider)c);
			} else if (c is Renderer) {
				renderers.Add ((Renderer)c);
			} else if (c is MonoBehaviour && WatchesVisibility (c.GetType ())) {
				watching.Add (c.gameObject);
			}
		}
		Triggers (colliders);
		Visibility (renderers, watching);
	}

	public static void RunFrames (int n)
	{
		for (int i = 0; i < n; i++) {
			RunFrame ();
		}
	}

	/// <summary>Frames until Time.time advanced by seconds (by unscaled time when the game is paused).</summary>
	public static void RunSeconds (float seconds)
	{
		float t0 = Time.time, unscaled = 0f;
		do {
			RunFrame ();
			unscaled += Time.unscaledDeltaTime;
		} while (Time.time - t0 < seconds - 1e-4f && (Time.timeScale > 0f || unscaled < seconds - 1e-4f));
	}

	// ---------------------------------------------------------------- triggers

	/// <summary>
	/// Every enabled box or capsule collider of an active scene object as a world axis-aligned box (a
	/// moving rigidbody's box stretched back to where it was last frame, so fast bullets do not pass
	/// through); pairs with a trigger, a rigidbody (not both on the same one) and layers that collide
	/// overlap. New pairs get OnTriggerEnter, pairs that ended (or lost a collider) OnTriggerExit.
	/// </summary>
	static void Triggers (List<Collider> colliders)
	{
		var boxes = new List<Box> ();
		var positions = new Dictionary<Collider, Vector3> (ReferenceEqualityComparer.Instance);
		foreach (Collider c in colliders) {
			if (!c.enabled) {
				continue;
			}
			BoxCollider box = c as BoxCollider;
			//胶囊按引擎默认的半径 0.5、高 2
			Vector3 center = box != null ? box.center : Vector3.zero, size = box != null ? box.size : new Vector3 (1f, 2f, 1f);
			Transform t = c.transform;
			Vector3 h = Vector3.Scale (size, t.lossyScale) * 0.5f, p = t.TransformPoint (center);
			Quaternion r = t.rotation;
			Vector3 half = Abs (r * new Vector3 (h.x, 0f, 0f)) + Abs (r * new Vector3 (0f, h.y, 0f)) + Abs (r * new Vector3 (0f, 0f, h.z));
			Box b = new Box { collider = c, rigidbody = c.attachedRigidbody, min = p - half, max = p + half };
			Vector3 last;
			if (b.rigidbody != null && !b.rigidbody.isKinematic && lastPositions.TryGetValue (c, out last)) {
				Vector3 moved = p - last;
				//对象池里回收又马上取出的子弹是瞬移，不扫
				if (moved.magnitude <= b.rigidbody.velocity.magnitude * (Time.deltaTime + Time.fixedDeltaTime) + 0.01f) {
					b.min = Min (b.min, b.min - moved);
					b.max = Max (b.max, b.max - moved);
				}
			}
			positions [c] = p;
			boxes.Add (b);
		}
		lastPositions = positions;

		boxes.Sort ((a, b) => a.min.x.CompareTo (b.min.x));
		var now = new HashSet<(Collider, Collider)> (new PairComparer ());
		for (int i = 0; i < boxes.Count; i++) {
			Box a = boxes [i];
			for (int j = i + 1; j < boxes.Count && boxes [j].min.x < a.max.x; j++) {
				Box b = boxes [j];
				if ((a.collider.isTrigger || b.collider.isTrigger) && (a.rigidbody != null || b.rigidbody != null)
				    && !ReferenceEquals (a.rigidbody, b.rigidbody) && !ignoredLayers [a.collider.gameObject.layer, b.collider.gameObject.layer]
				    && a.min.y < b.max.y && b.min.y < a.max.y && a.min.z < b.max.z && b.min.z < a.max.z) {
					now.Add (touching.Contains ((b.collider, a.collider)) ? (b.collider, a.collider) : (a.collider, b.collider));
				}
			}
		}

		foreach ((Collider, Collider) p in touching) {
			if (!now.Contains (p)) {
				Send (p.Item1, p.Item2, "OnTriggerExit");
				Send (p.Item2, p.Item1, "OnTriggerExit");
			}
		}
		var entered = new List<(Collider, Collider)> ();
		foreach ((Collider, Collider) p in now) {
			if (!touching.Contains (p)) {
				entered.Add (p);
			}
		}
		foreach ((Collider, Collider) p in entered) {
			//前面的消息可能已经回收、关闭或销毁了其中一个
			if (!Live (p.Item1) || !Live (p.Item2)) {
				now.Remove (p);
				continue;
			}
			Send (p.Item1, p.Item2, "OnTriggerEnter");
			Send (p.Item2, p.Item1, "OnTriggerEnter");
		}
		touching = now;
	}

	static bool Live (Collider c)
	{
		return c != null && c.enabled && c.gameObject.activeInHierarchy;
	}

	/// <summary>To the collider's object and, like the engine, to its rigidbody's object when that is another one.</summary>
	static void Send (Collider self, Collider other, string message)
	{
		if (self == null) {
			return;
		}
		self.gameObject.SendMessage (message, other);
		Rigidbody rb = self.attachedRigidbody;
		if (rb != null && rb.gameObject != self.gameObject) {
			rb.gameObject.SendMessage (message, other);
		}
	}

	static Vector3 Abs (Vector3 v)
	{
		return new Vector3 (Math.Abs (v.x), Math.Abs (v.y), Math.Abs (v.z));
	}

	static Vector3 Min (Vector3 a, Vector3 b)
	{
		return new Vector3 (Math.Min (a.x, b.x), Math.Min (a.y, b.y), Math.Min (a.z, b.z));
	}

	static Vector3 Max (Vector3 a, Vector3 b)
	{
		return new Vector3 (Math.Max (a.x, b.x), Math.Max (a.y, b.y), Math.Max (a.z, b.z));
	}

	// ---------------------------------------------------------------- visibility

	/// <summary>
	/// OnBecameVisible / OnBecameInvisible to the object of an enabled renderer whose position enters or
	/// leaves the view of the enabled camera tagged "GameCamera"; only objects whose scripts declare them.
	/// </summary>
	static void Visibility (List<Renderer> renderers, HashSet<GameObject> watching)
	{
		GameObject g = GameObject.FindWithTag ("GameCamera");
		Camera cam = g != null ? g.GetComponent<Camera> () : null;
		var now = new HashSet<Renderer> (ReferenceEqualityComparer.Instance);
		if (cam != null && cam.enabled) {
			//触发消息之后：这一帧里可能已经关闭或销毁
			foreach (Renderer r in renderers) {
				if (r != null && r.enabled && r.gameObject.activeInHierarchy && watching.Contains (r.gameObject)) {
					Vector3 v = cam.WorldToViewportPoint (r.transform.position);
					if (v.x >= 0f && v.x <= 1f && v.y >= 0f && v.y <= 1f && v.z >= 0f) {
						now.Add (r);
					}
				}
			}
		}
		foreach (Renderer r in seen) {
			if (!now.Contains (r) && r != null) {
				r.gameObject.SendMessage ("OnBecameInvisible");
			}
		}
		foreach (Renderer r in now) {
			if (!seen.Contains (r)) {
				r.gameObject.SendMessage ("OnBecameVisible");
			}
		}
		seen = now;
	}

	static bool WatchesVisibility (Type type)
	{
		bool watches;
		if (!watchesVisibility.TryGetValue (type, out watches)) {
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; t != typeof(MonoBehaviour) && !watches; t = t.BaseType) {
				watches = t.GetMethod ("OnBecameVisible", flags) != null || t.GetMethod ("OnBecameInvisible", flags) != null;
			}
			watchesVisibility [type] = watches;
		}
		return watches;
	}
}
