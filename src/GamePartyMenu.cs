using UnityEngine;

/// <summary>
/// The party (team) menu of the main menu: creating a party, joining a leader's party by the id
/// typed in its input, leaving it. Party lines go on the team's chat channel ("#Join|id|name",
/// "#Team|roster", "#Leave|id"; ChatHandler takes them). A member follows its leader's room.
/// </summary>
public class GamePartyMenu : MonoBehaviour
{
	[SerializeField]
	private GameMainMenu gameMainMenu;

	[SerializeField]
	private UIInput leaderID_UIInput;

	private void Start()
	{
		InvokeRepeating("FindLeader", 3f, 3f);
	}

	/// <summary>
	/// This player leads a team of one and listens on the team's channel.
	/// </summary>
	public void CreateParty()
	{
		TeamInfosManager.MyTeamInfo_Create();
		ChatHandler.Instance.SubscribeTeamChannel();
	}

	/// <summary>
	/// Joins the team of the leader whose id is in the input and says so on its channel; the leader
	/// answers with the roster.
	/// </summary>
	public void JoinParty()
	{
		string leaderID = leaderID_UIInput.value.Trim();
		TeamInfosManager.myTeamInfo = new TeamInfo(leaderID, string.Empty, "Team" + leaderID, "TeamChannel" + leaderID);
		PlayerInformation.MyTeamID = TeamInfosManager.myTeamInfo.teamID;
		PlayerInformation.MyTeamChannel = TeamInfosManager.myTeamInfo.channelName;
		ChatHandler.Instance.SubscribeTeamChannel();
		ChatHandler.Instance.Client.PublishMessage(PlayerInformation.MyTeamChannel, "#Join|" + PlayerInformation.GetPlayerNetworkID() + "|" + PlayerInformation.MyName);
	}

	/// <summary>
	/// Says so on the team's channel, then leaves the channel and the team, so the player matches
	/// alone again.
	/// </summary>
	public void LeaveParty()
	{
		ChatHandler.Instance.Client.PublishMessage(PlayerInformation.MyTeamChannel, "#Leave|" + PlayerInformation.GetPlayerNetworkID());
		ChatHandler.Instance.LeaveTeamChannels();
		PlayerInformation.MyTeamID = string.Empty;
		PlayerInformation.MyTeamChannel = string.Empty;
		TeamInfosManager.myTeamInfo = new TeamInfo();
		gameMainMenu.isJoiningRoom = false;
	}

	/// <summary>
	/// A member waiting in the menu asks for its leader's room; GameMainMenu.OnUpdatedFriendList
	/// joins it.
	/// </summary>
	private void FindLeader()
	{
		if (PlayerInformation.MyTeamID != string.Empty && !TeamInfosManager.IsLeader(PlayerInformation.GetPlayerNetworkID())
			&& PhotonNetwork.connected && PhotonNetwork.room == null && !gameMainMenu.isJoiningRoom)
		{
			PhotonNetwork.FindFriends(new string[] { TeamInfosManager.myTeamInfo.leaderID });
		}
	}
}
