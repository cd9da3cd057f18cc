using UnityEngine;

/// <summary>
/// The waiting room: once its own human is there and the wait is over (or the room is full), the
/// master client sends one random seed to every client, and each client then loads "BigWorld".
/// Needs a scene PhotonView on the same object.
/// </summary>
public class GameTeamMatchSystem : Photon.PunBehaviour
{
	public Human myHuman;

	[SerializeField]
	private float startMatchWaitTime = 10f;

	private float enterTime;

	private void Start()
	{
		enterTime = Time.time;
	}

	private void Update()
	{
		if (PhotonNetwork.isMasterClient && !GameManager.wasInitializedRandomSeed && myHuman != null)
		{
			if (Time.time - enterTime >= startMatchWaitTime || PhotonNetwork.room.PlayerCount >= PhotonNetwork.room.MaxPlayers)
			{
				photonView.RPC("RPCStartMatch", PhotonTargets.AllBuffered, new object[] {
					Random.Range(1, int.MaxValue)
				});
			}
		}
	}

	/// <summary>
	/// Every client gets the same seed, which Airplane, PoisonGas and BombingSystem read in
	/// BigWorld. The waiting-room human is removed from the network before the scene changes.
	/// </summary>
	[PunRPC]
	private void RPCStartMatch(int randomSeed)
	{
		if (!GameManager.wasInitializedRandomSeed)
		{
			GameManager.gameRandomSeed = randomSeed;
			GameManager.wasInitializedRandomSeed = true;
			if (myHuman != null)
			{
				PhotonNetwork.Destroy(myHuman.gameObject);
			}
			PhotonNetwork.LoadLevel("BigWorld");
		}
	}
}
