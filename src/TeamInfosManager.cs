/// <summary>
/// Holds this player's team.
/// </summary>
public static class TeamInfosManager
{
	public static TeamInfo myTeamInfo;

	public static bool IsLeader(string playerID)
	{
		return !string.IsNullOrEmpty(PlayerInformation.MyTeamID) && myTeamInfo.leaderID == playerID;
	}

	/// <summary>
	/// A team of one with this player as leader; a solo player gets it when the match starts.
	/// </summary>
	public static void MyTeamInfo_Create()
	{
		string myID = PlayerInformation.GetPlayerNetworkID();
		myTeamInfo = new TeamInfo(myID, PlayerInformation.MyName, "Team" + myID, "TeamChannel" + myID);
		PlayerInformation.MyTeamID = myTeamInfo.teamID;
		PlayerInformation.MyTeamChannel = myTeamInfo.channelName;
	}
}
