/*
 * Active stores the attacker and hit values, attaches a pooled smoke trail and sets the
 * Rigidbody's velocity. After that, whichever comes first calls Explode: a trigger contact or the
 * timed Invoke. The beDestroy flag lets only that first call act until the next Active.
 */
using UnityEngine;

/// <summary>
/// A pooled rocket (RPG and tank gun). It flies straight with a smoke trail and explodes into an
/// AreaDamage when it enters something solid or when its flight time is over. Active must run on
/// every spawn.
/// </summary>
public class Rocket : MonoBehaviour {

	[SerializeField]
	private int moveSpeed = 60;

	[SerializeField]
	private float duration = 2f;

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

	private bool beDestroy;

	private ParticleControl particleControl;

	public void Active (string _id, string _teamID, int _carID, int _damage, int _crit, int _critDamage, int _poison, int _slowDownPercent) {
		attacker_ID = _id;
		attacker_TeamID = _teamID;
		attacker_CarID = _carID;

		damage = _damage;
		crit = _crit;
		critDamage = _critDamage;
		poison = _poison;
		slowDownPercent = _slowDownPercent;

		// A reused rocket still has beDestroy set from its last explosion, so it must be cleared
		// here or it would never explode again.
		beDestroy = false;

		particleControl = GamePool.rocketSmokePool.Spawn (transform.position, transform.rotation).GetComponent<ParticleControl> ();
		particleControl.Active (transform);

		GetComponent<Rigidbody> ().velocity = transform.forward * moveSpeed;

		// Cancelling first leaves a single Explode timer per flight.
		CancelInvoke ("Explode");
		Invoke ("Explode", duration);
	}

	//爆炸：区域伤害（粒子由 AreaDamage 放出），回收到对象池
	void Explode () {
		// The guard covers both trigger and timer calls between the first explosion and the moment
		// the rocket is deactivated.
		if (!beDestroy) {
			CancelInvoke ("Explode");
			beDestroy = true;

			GameObject areaDamage = Instantiate (areaDamage_Prefab, transform.position, Quaternion.identity) as GameObject;
			areaDamage.GetComponent<AreaDamage> ().Active (attacker_ID, attacker_TeamID, attacker_CarID, DeathCauses.RPG, damage, crit, critDamage, poison, slowDownPercent);
			AudioManager.PlayAudioClip_OneShot (explosionSound, transform.position, 2f, 500, 1f, 1f);

			// The trail is detached first so that it is outside the rocket's hierarchy when the
			// rocket is deactivated below.
			particleControl.transform.parent = null;
			particleControl.DelayRecycle ();

			GamePool.rocketPool.Recycle (gameObject);
		}
	}

	void OnTriggerEnter (Collider other) {
		// Contacts are ignored once the rocket has exploded.
		if (!beDestroy) {
			switch (other.tag) {
			case "CarBody":
				//自己坐的车不炸
				if (other.attachedRigidbody.GetComponent<Car> ().id != attacker_CarID) {
					Explode ();
				}
				break;
			case "HumanBody":
				//队友和自己不炸
				if (other.attachedRigidbody.GetComponent<Human> ().teamID != attacker_TeamID) {
					Explode ();
				}
				break;
			//穿过这些
			case "Bullet":
			case "Rocket":
			case "SoundTrigger":
			case "River":
			case "Item":
			case "Grenade":
			case "QiPaoTrigger":
				break;
			// Any collider whose tag is not listed above, such as terrain or buildings, makes it
			// explode.
			default:
				Explode ();
				break;
			}
		}
	}
}
