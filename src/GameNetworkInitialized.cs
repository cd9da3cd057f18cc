using UnityEngine;

/// <summary>
/// In the menu scene: connects to the game server when not connected yet.
/// </summary>
public class GameNetworkInitialized : MonoBehaviour
{
	private void Start()
	{
		if (!PhotonNetwork.connected)
		{
			PhotonNetwork.ConnectUsingSettings(PlayerInformation.RoomVersion.ToString());
		}
		//没有改过名字时用网络ID作为名字
		if (PlayerInformation.MyName == string.Empty)
		{
			PlayerInformation.MyName = PlayerInformation.GetPlayerNetworkID();
		}
	}
}
