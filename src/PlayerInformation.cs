/// <summary>
/// This player's identity for the current session: name, team and chat channels.
/// </summary>
public static class PlayerInformation
{
	public static string MyName = string.Empty;
	public static string MyTeamID = string.Empty;
	public static string MyRoomChannel = string.Empty;
	public static string MyTeamChannel = string.Empty;
	//上一个遇到的队友 "id|name"
	public static string LastTeammate = string.Empty;
	//房间版本：只加入名字带相同 "Version<RoomVersion>" 的房间
	public static int RoomVersion = 1;

	public static string GetPlayerNetworkID()
	{
		return PhotonNetwork.player.ID.ToString();
	}
}
