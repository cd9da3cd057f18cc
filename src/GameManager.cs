using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The hub of a match: the shared seed and state, the humans of the scene, the survivors, the
/// local player's kills, the end of the match and the way back to the menu.
/// </summary>
public class GameManager : Photon.PunBehaviour
{
	public static int gameRandomSeed;
	public static bool wasInitializedRandomSeed;
	public static int leftSurvivorCount;
	public static GameState gameState;

	[SerializeField]
	private string menuSceneName = "Menu";
	[SerializeField]
	private GameObject warning_LeaveThePoisonGas;
	[SerializeField]
	private UILabel killCount_UILabel;
	//结束界面：名次
	[SerializeField]
	private GameObject gameOverMenu;
	[SerializeField]
	private UILabel rank_UILabel;
	[SerializeField]
	private WinLabel winLabel;
	[SerializeField]
	private RateWindow rateWindow;
	[SerializeField]
	private PersonSpeak personSpeak;
	[SerializeField]
	private AmbientSystem ambientSystem;

	private int killCount;
	//every Human given to LoginHuman (destroyed ones stay as null)
	public List<Human> humans = new List<Human>();

	private void Awake()
	{
		switch (SceneManager.GetActiveScene().name)
		{
			case "WaittingRoom":
				gameState = GameState.OnWaittingRoom;
				break;
			case "BigWorld":
				gameState = GameState.OnBigWorld;
				break;
		}
		leftSurvivorCount = 0;
	}

	private void Start()
	{
		if (gameState == GameState.OnBigWorld && ambientSystem != null)
		{
			ambientSystem.RandomAmbientlLight();
		}
	}

	/// <summary>
	/// Every human of the scene logs in from its Awake; in BigWorld each one is a survivor.
	/// </summary>
	public void LoginHuman(Human human)
	{
		humans.Add(human);
		if (gameState == GameState.OnBigWorld)
		{
			leftSurvivorCount++;
		}
	}

	public Human FindHumanByID(string id)
	{
		for (int i = 0; i < humans.Count; i++)
		{
			if (humans[i] != null && humans[i].id == id)
			{
				return humans[i];
			}
		}
		return null;
	}

	public string FindHumanNameByID(string id)
	{
		Human human = FindHumanByID(id);
		return human != null ? human.playerName : id;
	}

	public void ShowWarning_LeaveThePoisonGas()
	{
		warning_LeaveThePoisonGas.SetActive(true);
	}

	public void HideWarning_LeaveThePoisonGas()
	{
		warning_LeaveThePoisonGas.SetActive(false);
	}

	/// <summary>
	/// One survivor fewer. The local player's death ends its match; when only the local player's
	/// team is left alive, the local player wins.
	/// </summary>
	public void SurvivorDie(bool isMine, Human human)
	{
		if (gameState == GameState.OnWaittingRoom)
		{
			return;
		}
		leftSurvivorCount--;
		if (gameState == GameState.OnBigWorld)
		{
			if (isMine)
			{
				EndMatch(false);
			}
			else
			{
				CheckWin(-1);
			}
		}
	}

	public void PlayerKill()
	{
		killCount++;
		killCount_UILabel.text = killCount.ToString();
		personSpeak.PlayKill();
	}

	/// <summary>
	/// A player who leaves the room alive is one survivor fewer too.
	/// </summary>
	public override void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
	{
		if (gameState == GameState.OnBigWorld)
		{
			for (int i = 0; i < humans.Count; i++)
			{
				if (humans[i] != null && !humans[i].dead && humans[i].photonView.ownerId == otherPlayer.ID)
				{
					leftSurvivorCount--;
				}
			}
			CheckWin(otherPlayer.ID);
		}
	}

	private void CheckWin(int leftPlayerID)
	{
		Human myHuman = FindHumanByID(PlayerInformation.GetPlayerNetworkID());
		if (myHuman == null || myHuman.dead)
		{
			return;
		}
		for (int i = 0; i < humans.Count; i++)
		{
			Human human = humans[i];
			if (human != null && !human.dead && human.photonView.ownerId != leftPlayerID && human.teamID != myHuman.teamID)
			{
				return;
			}
		}
		EndMatch(true);
	}

	/// <summary>
	/// The end screen with the rank; the winner's caption; 3 s later the rate prompt when
	/// RateWindow.IsShow says so.
	/// </summary>
	private void EndMatch(bool win)
	{
		gameState = GameState.End;
		warning_LeaveThePoisonGas.SetActive(false);
		rank_UILabel.text = "#" + (win ? 1 : leftSurvivorCount + 1);
		gameOverMenu.SetActive(true);
		if (win)
		{
			winLabel.Active();
		}
		Invoke("ShowRateWindow", 3f);
	}

	private void ShowRateWindow()
	{
		if (rateWindow.IsShow())
		{
			rateWindow.OpenMenu();
		}
	}

	/// <summary>
	/// Leaves the room; OnLeftRoom then loads the menu.
	/// </summary>
	public void LeaveRoom()
	{
		PhotonNetwork.LeaveRoom();
	}

	public override void OnLeftRoom()
	{
		PhotonNetwork.LoadLevel(menuSceneName);
	}

	/// <summary>
	/// Clears the end screen and goes back to the menu for a new match.
	/// </summary>
	public void ResetGame()
	{
		winLabel.Reset();
		gameOverMenu.SetActive(false);
		LeaveRoom();
	}
}
