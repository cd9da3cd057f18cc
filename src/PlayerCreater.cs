using UnityEngine;

/// <summary>
/// In the waiting room and in BigWorld: creates the local player's Human on the network and
/// initializes it as the local player's (Human.Awake initializes only other players' humans).
/// </summary>
public class PlayerCreater : MonoBehaviour
{
	[SerializeField]
	private Vector3 createPosition;
	[SerializeField]
	private float createRange = 10f;

	private void Start()
	{
		Vector3 position = createPosition + MyRandom.BetweenTwoSpheresRandomPoint2D(0f, createRange);
		GameObject human = PhotonNetwork.Instantiate("Human", position, Quaternion.identity, 0);
		human.GetComponent<Human>().Initialized(true, false);
	}
}
