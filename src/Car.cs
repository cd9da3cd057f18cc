using UnityEngine;

/// <summary>
/// A car made by a create point (root: PhotonView, Rigidbody, NetworkCar, ItemDescription; a child
/// collider tagged "CarBody"; the seats as CarSeatAndTurret children, seat 0 the driver's). The
/// master client hands out the seats; the driver owns the car and drives it from its move input;
/// the owner counts the damage.
/// </summary>
public class Car : Photon.PunBehaviour
{
	[HideInInspector]
	public int id;
	[HideInInspector]
	public bool beDestroy;
	//被瞄准的核心，carCore.parent.parent 是车的根物体
	public Transform carCore;
	[HideInInspector]
	public NetworkCar networkCar;

	[SerializeField]
	private int maxHp = 500;
	[SerializeField]
	private float moveSpeed = 20f;

	private int nowHp;
	private CarSeatAndTurret[] carSeatAndTurrets;
	private Human[] passengers;
	private bool isLocalDriver;
	private Rigidbody rb;
	private SycObj mySycObj;

	void Awake ()
	{
		rb = GetComponent<Rigidbody> ();
		networkCar = GetComponent<NetworkCar> ();

		CarSeatAndTurret[] seats = GetComponentsInChildren<CarSeatAndTurret> ();
		carSeatAndTurrets = new CarSeatAndTurret[seats.Length];
		for (int i = 0; i < seats.Length; i++) {
			carSeatAndTurrets [seats [i].index] = seats [i];
		}
		passengers = new Human[seats.Length];
	}

	public void Initialized (int viewID)
	{
		id = viewID;
		nowHp = maxHp;
		beDestroy = false;

		GetComponent<ItemDescription> ().faceCamera = GameObject.FindWithTag ("GameCamera").transform;

		mySycObj = GameObject.FindWithTag ("SycManager").GetComponent<SycManager> ().Login (this);
		mySycObj.transform.position = transform.position;
		mySycObj.transform.parent = transform;
	}

	/// <summary>
	/// The first free seat (the driver's first), or -1.
	/// </summary>
	public int HasEnptySeat ()
	{
		for (int i = 0; i < passengers.Length; i++) {
			if (passengers [i] == null) {
				return i;
			}
		}
		return -1;
	}

	public CarSeatAndTurret GetCarSeatAndTurret (int seatIndex)
	{
		return carSeatAndTurrets [seatIndex];
	}

	public void GetOnCar_Request (int humanViewID)
	{
		if (PhotonNetwork.isMasterClient) {
			GetOnCar_RequestToMasterClient (humanViewID);
		} else {
			photonView.RPC ("GetOnCar_RequestToMasterClient", PhotonTargets.MasterClient, new object[]{ humanViewID });
		}
	}

	/// <summary>
	/// The master seats the human; Human.GetOnCar then tells the other clients.
	/// </summary>
	[PunRPC]
	void GetOnCar_RequestToMasterClient (int humanViewID)
	{
		PhotonView humanView = PhotonView.Find (humanViewID);
		if (humanView != null && !beDestroy) {
			Human human = humanView.GetComponent<Human> ();
			if (human.nowCar == null && !human.dead) {
				human.GetOnCar (HasEnptySeat (), photonView.viewID);
			}
		}
	}

	public void GetOffCar_Request (int seatIndex, int humanViewID)
	{
		if (PhotonNetwork.isMasterClient) {
			GetOffCar_RequestToMasterClient (seatIndex, humanViewID);
		} else {
			photonView.RPC ("GetOffCar_RequestToMasterClient", PhotonTargets.MasterClient, new object[]{ seatIndex, humanViewID });
		}
	}

	[PunRPC]
	void GetOffCar_RequestToMasterClient (int seatIndex, int humanViewID)
	{
		PhotonView humanView = PhotonView.Find (humanViewID);
		if (humanView != null && passengers [seatIndex] == humanView.GetComponent<Human> ()) {
			passengers [seatIndex].GetOffCar (seatIndex, photonView.viewID);
		}
	}

	public void GetOnCar (int seatIndex, Human human)
	{
		passengers [seatIndex] = human;
	}

	public void GetOffCar (int seatIndex)
	{
		passengers [seatIndex] = null;
	}

	public void DriverOnLine (bool isMine)
	{
		isLocalDriver = isMine;
	}

	public void DriverOffLine ()
	{
		isLocalDriver = false;
		rb.velocity = Vector3.zero;
	}

	/// <summary>
	/// The local driver moves the car along its move input, turned to face where it goes.
	/// </summary>
	void FixedUpdate ()
	{
		if (isLocalDriver && !beDestroy && passengers [0] != null) {
			Vector3 direction = passengers [0].humanPlayerControl.moveDirection;
			direction.y = 0;
			if (direction.sqrMagnitude > 1f) {
				direction = direction.normalized;
			}
			rb.velocity = direction * moveSpeed;
			if (direction.sqrMagnitude > 0.0001f) {
				rb.rotation = Quaternion.FromToRotation (Vector3.forward, direction.normalized);
			}
		}
	}

	/// <summary>
	/// The seat's own get-off point when nothing stands there, else the first free one of the other
	/// seats.
	/// </summary>
	public Vector3 FindGetOffCarPoint (int seatIndex)
	{
		Vector3 point = carSeatAndTurrets [seatIndex].getOffPoint.position;
		if (IsFree (point)) {
			return point;
		}
		for (int i = 0; i < carSeatAndTurrets.Length; i++) {
			if (IsFree (carSeatAndTurrets [i].getOffPoint.position)) {
				return carSeatAndTurrets [i].getOffPoint.position;
			}
		}
		return point;
	}

	bool IsFree (Vector3 point)
	{
		RaycastHit hit;
		return !Physics.Raycast (point + Vector3.up * 5f, Vector3.down, out hit, 4.5f, ~0);
	}

	/// <summary>
	/// Bullets and explosions hit every client's copy; the owner counts it and tells everyone.
	/// </summary>
	public void BeHit (int damage, string attackerID, bool isCrit)
	{
		if (!beDestroy && photonView.isMine) {
			int hp = nowHp - damage < 0 ? 0 : nowHp - damage;
			photonView.RPC ("RPCCarHit", PhotonTargets.All, new object[]{ hp, damage });
		}
	}

	[PunRPC]
	void RPCCarHit (int hp, int damage)
	{
		if (beDestroy) {
			return;
		}
		nowHp = hp;
		GamePool.hpChangeValueText.Spawn ().GetComponent<HpChangeValueText> ().Damage (damage, carCore.position + Vector3.up);

		if (nowHp == 0) {
			beDestroy = true;
			isLocalDriver = false;
			rb.velocity = Vector3.zero;
			GamePool.explosionPool.Spawn (transform.position, new Vector3 (270f, 0, 0)).GetComponent<ParticleControl> ().Active ();
			GetComponent<ItemDescription> ().Hide ();

			for (int i = 0; i < passengers.Length; i++) {
				if (passengers [i] != null) {
					passengers [i].ForceGetOffCar (i, photonView.viewID, false);
				}
			}
		}
	}
}
