using System.Collections.Generic;
using UnityEngine;
using ExitGames.Client.Photon.Chat;

/// <summary>
/// The chat connection, made on first use and kept across scenes. When a room is joined it
/// subscribes the room's channel (and the team's, when there is one); a received
/// "#Message|name|id|team|text" is said by that player's human. On the team's channel the leader
/// adds a player that says "#Join|id|name" and sends the roster as "#Team|roster", which every
/// member takes; "#Leave|id" takes that player off.
/// </summary>
public class ChatHandler : MonoBehaviour, IChatClientListener
{
	private static ChatHandler instance;

	public static ChatHandler Instance {
		get {
			if (instance == null) {
				GameObject go = new GameObject ("ChatHandler");
				DontDestroyOnLoad (go);
				instance = go.AddComponent<ChatHandler> ();
				instance.Client = new ChatClient (instance);
				instance.Client.Connect (string.Empty, "1.0", new AuthenticationValues (PlayerInformation.GetPlayerNetworkID ()));
			}
			return instance;
		}
	}

	public ChatClient Client;

	private List<string> roomChannels = new List<string> ();
	private List<string> teamChannels = new List<string> ();

	void Update ()
	{
		Client.Service ();
	}

	void OnJoinedRoom ()
	{
		PlayerInformation.MyRoomChannel = PhotonNetwork.room.Name;
		Subscribe (roomChannels, PlayerInformation.MyRoomChannel);
		if (!string.IsNullOrEmpty (PlayerInformation.MyTeamChannel)) {
			Subscribe (teamChannels, PlayerInformation.MyTeamChannel);
		}
	}

	void Subscribe (List<string> channels, string channel)
	{
		if (!channels.Contains (channel)) {
			channels.Add (channel);
			Client.Subscribe (new string[]{ channel });
		}
	}

	public void SubscribeTeamChannel ()
	{
		Subscribe (teamChannels, PlayerInformation.MyTeamChannel);
	}

	public void LeaveRoomChannels ()
	{
		Leave (roomChannels);
	}

	public void LeaveTeamChannels ()
	{
		Leave (teamChannels);
	}

	void Leave (List<string> channels)
	{
		if (channels.Count > 0) {
			Client.Unsubscribe (channels.ToArray ());
			channels.Clear ();
		}
	}

	public void OnGetMessages (string channelName, string[] senders, object[] messages)
	{
		for (int i = 0; i < messages.Length; i++) {
			string[] parts = messages [i].ToString ().Split ('|');
			if (parts [0] == "#Message" && parts.Length >= 5) {
				GameObject gm = GameObject.FindWithTag ("GameManager");
				if (gm != null) {
					Human human = gm.GetComponent<GameManager> ().FindHumanByID (parts [2]);
					if (human != null) {
						human.Say (parts [4]);
					}
				}
			} else if (channelName == PlayerInformation.MyTeamChannel) {
				string myID = PlayerInformation.GetPlayerNetworkID ();
				switch (parts [0]) {
				case "#Join":
					if (TeamInfosManager.IsLeader (myID)) {
						TeamInfosManager.myTeamInfo.AddPlayer (parts [1], parts [2]);
						Client.PublishMessage (channelName, "#Team|" + TeamInfosManager.myTeamInfo.GetTeammateInfoListToString ());
					}
					break;
				case "#Team":
					TeamInfosManager.myTeamInfo.SyncTeamPlayerList (messages [i].ToString ().Substring ("#Team|".Length));
					break;
				case "#Leave":
					if (parts [1] != myID) {
						TeamInfosManager.myTeamInfo.RemovePlayer (parts [1]);
					}
					break;
				}
			}
		}
	}
}
