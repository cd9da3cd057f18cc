/*
 * The thrower places and turns the grenade, then calls Active once. From then on FixedUpdate sets
 * the position straight from elapsed time each step, without physics. When the fuse runs out,
 * Explode passes the stored attacker and hit values to a new AreaDamage.
 */
using UnityEngine;

/// <summary>
/// A thrown grenade: it flies forward in an arc from where it was thrown and, when its fuse time
/// is over, lands and explodes into an AreaDamage, then is destroyed.
/// </summary>
public class Grenade : MonoBehaviour {

	//水平速度、抛物线最高点、引信时间
	[SerializeField]
	private float moveSpeed = 12f;

	[SerializeField]
	private float arcHeight = 3f;

	[SerializeField]
	private float fuseTime = 1.5f;

	[SerializeField]
	private GameObject areaDamage_Prefab;

	[SerializeField]
	private AudioClip explosionSound;

	private string attacker_ID;
	private string attacker_TeamID;
	private int attacker_CarID;

	private int damage;
	private int crit;
	private int critDamage;
	private int poison;
	private int slowDownPercent;

	private bool flying;
	private float startTime;
	private Vector3 startPosition;
	private Vector3 direction;

	public void Active (string _id, string _teamID, int _carID, int _damage, int _crit, int _critDamage, int _poison, int _slowDownPercent) {
		attacker_ID = _id;
		attacker_TeamID = _teamID;
		attacker_CarID = _carID;

		damage = _damage;
		crit = _crit;
		critDamage = _critDamage;
		poison = _poison;
		slowDownPercent = _slowDownPercent;

		startTime = Time.time;
		startPosition = transform.position;
		direction = transform.forward;
		// Flattening the forward vector keeps the horizontal path level. The height comes only
		// from the arc term.
		direction.y = 0;
		direction = direction.normalized;
		flying = true;
	}

	void FixedUpdate () {
		if (flying) {
			// Clamping at fuseTime makes the last step land exactly at the arc's end point.
			float t = Mathf.Clamp (Time.time - startTime, 0, fuseTime);
			float k = t / fuseTime;
			// The term 4·h·k·(1−k) is 0 at k=0 and k=1 and equals h at k=0.5. With h=3 that is
			// 4·3·0.25 = 3. With the defaults the grenade travels 12·1.5 = 18 units and lands
			// level with its start.
			transform.position = startPosition + direction * (moveSpeed * t) + Vector3.up * (4f * arcHeight * k * (1f - k));

			if (t >= fuseTime) {
				Explode ();
			}
		}
	}

	void Explode () {
		// Clearing flying first stops FixedUpdate from calling Explode again before Destroy takes
		// effect.
		flying = false;

		GameObject areaDamage = Instantiate (areaDamage_Prefab, transform.position, Quaternion.identity) as GameObject;
		areaDamage.GetComponent<AreaDamage> ().Active (attacker_ID, attacker_TeamID, attacker_CarID, DeathCauses.Grenade, damage, crit, critDamage, poison, slowDownPercent);
		AudioManager.PlayAudioClip_OneShot (explosionSound, transform.position, 2f, 500, 1f, 1f);

		Destroy (gameObject);
	}
}
