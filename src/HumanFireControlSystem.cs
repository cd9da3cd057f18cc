using UnityEngine;

/// <summary>
/// Aims and fires the human's current weapon. Sits on a child object of the human that is active
/// only on the local player's copy, so nothing here relies on Awake or Update: Initialize sets it
/// up, and other players' copies only replay shots through OpenFire() and OpenFire(target).
/// </summary>
public class HumanFireControlSystem : MonoBehaviour {

	public Weapon weapon;

	public TargetInfo targetInfo;

	//人物身体（武器挂在这里）
	public Transform body;

	//车上的炮塔（在车上时武器挂在这里）
	public Transform turret;

	//瞄准线：有目标时红色，没有时橙色
	[SerializeField]
	private WeaponAimRay weaponAimRay;

	//当前武器在身体上的位置
	[SerializeField]
	private Vector3 weaponLocalPosition = new Vector3 (0, 1f, 0.5f);

	private Human human;
	private HumanControl humanControl;
	private int searchAngle;
	private Transform myCarCore;
	private bool canFire = true;

	public void Initialize (Human human, bool isMine, bool isAI, int searchAngle) {
		this.human = human;
		this.searchAngle = searchAngle;
		humanControl = human.GetComponent<HumanControl> ();
		targetInfo = new TargetInfo (null, string.Empty, null);
		weaponAimRay.gameObject.SetActive (false);
	}

	/// <summary>
	/// Shows only the given weapon, mounted on the body (or the turret in a car). An empty slot
	/// (null) keeps the current weapon.
	/// </summary>
	public void ChangeWeapon (Weapon newWeapon) {
		if (newWeapon == null) {
			return;
		}
		if (weapon != null && weapon != newWeapon) {
			//换下的武器离开身体，免得 OpenBodyRenderer 让它重新显示
			ShowWeapon (weapon, false);
			weapon.transform.parent = human.transform;
		}
		weapon = newWeapon;
		MountWeapon ();
		ShowWeapon (weapon, human.isShowBody);
		human.humanAnimation.SetWeaponType (weapon.gameItemName);
		FireControl (true);
	}

	void MountWeapon () {
		weapon.transform.parent = turret != null ? turret : body;
		weapon.transform.localPosition = weaponLocalPosition;
		weapon.transform.localEulerAngles = Vector3.zero;
	}

	void ShowWeapon (Weapon w, bool show) {
		for (int i = 0; i < w.myMeshRenderers.Length; i++) {
			w.myMeshRenderers [i].enabled = show;
		}
	}

	public void FireControl (bool _canFire) {
		canFire = _canFire;
	}

	/// <summary>
	/// Target: the nearest visible enemy (another team's human, or the car an enemy rides).
	/// </summary>
	public void GetNearestEnemy () {
		FindEnemy (Vector3.zero);
	}

	/// <summary>
	/// Aiming joystick: the nearest visible enemy within searchAngle degrees of the direction.
	/// </summary>
	public void SearchEnemy (Vector3 direction) {
		FindEnemy (direction);
		weaponAimRay.gameObject.SetActive (true);
		if (targetInfo.coreTrigger != null) {
			weaponAimRay.SetColor_Red ();
		} else {
			weaponAimRay.SetColor_Orange ();
		}
	}

	public void StopSearchEnemy () {
		weaponAimRay.gameObject.SetActive (false);
	}

	void FindEnemy (Vector3 direction) {
		targetInfo.coreTrigger = null;
		Transform nearest = null;
		string nearestType = string.Empty;
		float nearestDistance = float.MaxValue;
		Vector3 myPosition = human.transform.position;

		foreach (Human other in human.gameManager.humans) {
			if (other == null || other == human || other.dead || other.onPlane || other.teamID == human.teamID) {
				continue;
			}
			Transform core = other.coreTrigger;
			string type = "Human";
			if (other.nowCar != null) {
				core = other.nowCar.carCore;
				type = "Car";
				if (core == myCarCore) {
					continue;
				}
			} else if (core == null || !core.gameObject.activeSelf) {
				continue;
			}

			Vector3 offset = core.position - myPosition;
			offset.y = 0;
			if (direction != Vector3.zero && Vector3.Angle (direction, offset) > searchAngle) {
				continue;
			}
			if (offset.sqrMagnitude < nearestDistance && GameCommonlyMethod.CheckVisible (core)) {
				nearestDistance = offset.sqrMagnitude;
				nearest = core;
				nearestType = type;
			}
		}

		if (nearest != null) {
			targetInfo.SetTarget (nearest, nearestType);
		}
	}

	/// <summary>
	/// The local player's shot: turns to the target (or keeps facing ahead) and fires the weapon
	/// with the slot index its ammo belongs to.
	/// </summary>
	public void OpenFire (int index) {
		if (!canFire) {
			return;
		}
		if (targetInfo.coreTrigger != null) {
			Vector3 direction = targetInfo.coreTrigger.position - human.transform.position;
			direction.y = 0;
			humanControl.LookAtOnce (direction);
			if (targetInfo.targetType == "Car") {
				weapon.LookAtCarCore (targetInfo.coreTrigger);
			} else {
				weapon.LookAtPosition (targetInfo.coreTrigger.position);
			}
		} else {
			weapon.LookAtFront (Front ().eulerAngles);
		}
		weapon.Fire (index);
		ShotEffect ();
	}

	/// <summary>
	/// Another player's shot without a target: the look direction was already applied.
	/// </summary>
	public void OpenFire () {
		weapon.LookAtFront (Front ().eulerAngles);
		weapon.RPCFire ();
		ShotEffect ();
	}

	/// <summary>
	/// Another player's shot at a target (a human's core trigger or a car's core).
	/// </summary>
	public void OpenFire (Transform target) {
		if (target == null) {
			OpenFire ();
			return;
		}
		weapon.LookAtPosition (target.position);
		weapon.RPCFire ();
		ShotEffect ();
	}

	Transform Front () {
		return turret != null ? turret : body;
	}

	void ShotEffect () {
		humanControl.OpenFire ();
		human.humanAnimation.Shot (weapon.gameItemName);
	}

	public void GetOnCar (Transform _turret, Transform carCore) {
		turret = _turret;
		myCarCore = carCore;
		if (weapon != null) {
			MountWeapon ();
		}
	}

	public void GetOffCar () {
		turret = null;
		myCarCore = null;
		if (weapon != null) {
			MountWeapon ();
		}
	}

	public void Dead () {
		FireControl (false);
		StopSearchEnemy ();
		targetInfo.coreTrigger = null;
		if (weapon != null) {
			ShowWeapon (weapon, false);
		}
	}
}
