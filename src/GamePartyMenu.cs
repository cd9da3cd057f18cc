using UnityEngine;

/// <summary>
/// The party (team) menu of the main menu.
/// </summary>
public class GamePartyMenu : MonoBehaviour
{
	[SerializeField]
	private GameMainMenu gameMainMenu;

	/// <summary>
	/// Leaves the team's chat channel and the team, so the player matches alone again.
	/// </summary>
	public void LeaveParty()
	{
		ChatHandler.Instance.LeaveTeamChannels();
		PlayerInformation.MyTeamID = string.Empty;
		PlayerInformation.MyTeamChannel = string.Empty;
		TeamInfosManager.myTeamInfo = new TeamInfo();
		gameMainMenu.isJoiningRoom = false;
	}
}
