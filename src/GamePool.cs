/*
 * Every pool shares one list-based reuse scheme. Awake builds one Pool per serialized prefab, all
 * parented to this object's transform, and stores each in a static field that the projectile and
 * effect scripts call directly. Callers take an object with Spawn and give it back with Recycle,
 * which only deactivates it. An inactive object is the only sign that it is free.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scene's object pools. Each pool is made from its prefab in Awake and reached statically.
/// </summary>
public class GamePool : MonoBehaviour
{
	/// <summary>
	/// Each GamePool's Awake overwrites these statics, so code that spawns must run after that
	/// Awake, and a later scene's GamePool replaces them.
	/// </summary>
	public static Pool bulletPool;
	public static Pool rocketPool;
	public static Pool bulletSmokePool;
	public static Pool sparkParticlePool;
	public static Pool explosionPool;
	public static Pool rocketSmokePool;
	public static Pool sprayOfWaterPool;
	public static Pool treeParticlePool;
	public static Pool bombingPool;
	public static Pool hpChangeValueText;

	[SerializeField] private GameObject bullet_Prefab;
	[SerializeField] private GameObject rocket_Prefab;
	[SerializeField] private GameObject bulletSmoke_Prefab;
	[SerializeField] private GameObject sparkParticle_Prefab;
	[SerializeField] private GameObject explosion_Prefab;
	[SerializeField] private GameObject rocketSmoke_Prefab;
	[SerializeField] private GameObject sprayOfWater_Prefab;
	[SerializeField] private GameObject treeParticle_Prefab;
	[SerializeField] private GameObject bombing_Prefab;
	[SerializeField] private GameObject hpChangeValueText_Prefab;

	void Awake ()
	{
		bulletPool = new Pool (bullet_Prefab, transform);
		rocketPool = new Pool (rocket_Prefab, transform);
		bulletSmokePool = new Pool (bulletSmoke_Prefab, transform);
		sparkParticlePool = new Pool (sparkParticle_Prefab, transform);
		explosionPool = new Pool (explosion_Prefab, transform);
		rocketSmokePool = new Pool (rocketSmoke_Prefab, transform);
		sprayOfWaterPool = new Pool (sprayOfWater_Prefab, transform);
		treeParticlePool = new Pool (treeParticle_Prefab, transform);
		bombingPool = new Pool (bombing_Prefab, transform);
		hpChangeValueText = new Pool (hpChangeValueText_Prefab, transform);
	}

	/// <summary>
	/// Hands out an inactive object it made before, or a new one from the prefab.
	/// </summary>
	public class Pool
	{
		private GameObject prefab;
		private Transform root;
		/// <summary>
		/// Every object this pool ever made, whether active or not. It grows to the largest number
		/// in use at once and shrinks only when entries are found destroyed.
		/// </summary>
		private List<GameObject> objects = new List<GameObject> ();

		public Pool (GameObject _prefab, Transform _root)
		{
			prefab = _prefab;
			root = _root;
		}

		public GameObject Spawn ()
		{
			// With no pose given, the prefab's own position and rotation are used.
			return Spawn (prefab.transform.position, prefab.transform.rotation);
		}

		public GameObject Spawn (Vector3 position, Vector3 eulerAngles)
		{
			return Spawn (position, Quaternion.Euler (eulerAngles));
		}

		public GameObject Spawn (Vector3 position, Quaternion rotation)
		{
			GameObject go = null;
			// The loop walks backwards so that RemoveAt does not shift entries still to be
			// checked. It stops at the highest-index inactive object.
			for (int i = objects.Count - 1; i >= 0; i--) {
				// Objects destroyed elsewhere (with a parent they were moved under) leave the pool.
				if (objects [i] == null) {
					objects.RemoveAt (i);
				} else if (!objects [i].activeSelf) {
					go = objects [i];
					break;
				}
			}
			if (go == null) {
				go = (GameObject)Object.Instantiate (prefab, position, rotation, root);
				objects.Add (go);
			}
			// A reused object may have been moved under another parent while it was out, so it is
			// put back under root before it is placed.
			go.transform.parent = root;
			go.transform.SetPositionAndRotation (position, rotation);
			go.SetActive (true);
			return go;
		}

		public void Recycle (GameObject go)
		{
			// The object stays in the list and under its current parent. Spawn finds it again by
			// its inactive state.
			go.SetActive (false);
		}
	}
}
