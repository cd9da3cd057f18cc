/*
 * Photon lobby menu: matches solo players and party leaders into rooms, sends party members into
 * the leader's room, retries failed joins and creates, and changes the nickname. FindRoomAndJoin
 * shuffles the room list and joins the first compatible open room. If none is found, it creates a
 * room named from the player id, a millisecond value and the version. OnJoinedRoom loads the
 * waiting room scene. Failed joins and creates retry after a random delay of 2 to 4 seconds. Awake
 * clears the static channel and team state each time this object wakes.
 */
using System;
using UnityEngine;

public class GameMainMenu : Photon.PunBehaviour
{
	public GameObject buttons;

	public GameObject messages;

	public GameObject waitingMenu;

	public GameObject warnningMenu;

	[SerializeField]
	private UILabel playerCount_UILabel;

	[SerializeField]
	private UILabel playerName_UILabel;

	[SerializeField]
	private UIInput playerName_UIInput;

	private bool isJoinRoom;

	public bool isJoiningRoom;

	[SerializeField]
	private string teamJoinRoomName;

	public GameNetworkInitialized gameNetworkInitialized;

	public GamePartyMenu gamePartyMenu;

	[SerializeField]
	private MessageWindow messageWindow;

	private int joinRoomFailedRetryCount;

	private void Awake()
	{
		// Restores normal time scale and the physics step.
		Time.timeScale = 1f;
		Time.fixedDeltaTime = 0.02f;
		this.teamJoinRoomName = string.Empty;
		PlayerInformation.MyRoomChannel = string.Empty;
		PlayerInformation.MyTeamChannel = string.Empty;
		PlayerInformation.MyTeamID = string.Empty;
		ChatHandler.Instance.LeaveRoomChannels();
		ChatHandler.Instance.LeaveTeamChannels();
		GameManager.wasInitializedRandomSeed = false;
	}

	private void Update()
	{
		// Once the client is no longer in a room, the waiting menu is hidden.
		if (this.isJoinRoom && PhotonNetwork.room == null)
		{
			this.isJoinRoom = false;
			this.waitingMenu.SetActive(false);
		}
	}

	public void OpenMenu()
	{
		base.gameObject.SetActive(true);
	}

	public void CloseMenu()
	{
		base.gameObject.SetActive(false);
	}

	public void FastMatch_Single()
	{
		if (PhotonNetwork.connected)
		{
			Debug.Log("没有队伍，随机加入房间");
			this.FindRoomAndJoin();
		}
	}

	public void FastMatch_Team()
	{
		// In a party, only the leader may start matchmaking.
		if (TeamInfosManager.IsLeader(PlayerInformation.GetPlayerNetworkID()))
		{
			this.FindRoomAndJoin();
		}
	}

	public void FindRoomAndJoin()
	{
		if (PhotonNetwork.connected)
		{
			string text = string.Empty;
			bool flag = false;
			RoomInfo[] roomList = PhotonNetwork.GetRoomList();
			// Each position is swapped with a random position, so the scan below does not always
			// favour the same rooms.
			for (int i = 0; i < roomList.Length; i++)
			{
				int num = UnityEngine.Random.Range(0, roomList.Length);
				RoomInfo roomInfo = roomList[num];
				roomList[num] = roomList[i];
				roomList[i] = roomInfo;
			}
			Debug.Log("roomList长度:" + roomList.Length);
			for (int j = 0; j < roomList.Length; j++)
			{
				string[] array = roomList[j].Name.Split(new char[]
				{
					'/'
				});
				// A room name must have at least three '/' parts, and its third part must match
				// "Version" plus RoomVersion, as in "<id>Room/123/Version5".
				if (array.Length > 2)
				{
					// Solo players check the room's own MaxPlayers, while parties use a fixed
					// limit of 20 players.
					if (PlayerInformation.MyTeamID == null || PlayerInformation.MyTeamID == string.Empty)
					{
						if (roomList[j].PlayerCount < roomList[j].MaxPlayers && array[2] == "Version" + PlayerInformation.RoomVersion)
						{
							text = roomList[j].Name;
							flag = true;
							break;
						}
					}
					else if (roomList[j].PlayerCount < 20 && array[2] == "Version" + PlayerInformation.RoomVersion)
					{
						text = roomList[j].Name;
						flag = true;
						break;
					}
				}
			}
			if (flag)
			{
				Debug.Log("当找到合适的房间：" + text);
				if (PlayerInformation.MyTeamID == null || PlayerInformation.MyTeamID == string.Empty)
				{
					PhotonNetwork.JoinRoom(text);
				}
				else
				{
					// A party joins with its player id list.
					PhotonNetwork.JoinRoom(text, TeamInfosManager.myTeamInfo.PlayerIDListToString());
				}
			}
			else
			{
				Debug.Log("找不到合适房间");
				if (PlayerInformation.MyTeamID == null || PlayerInformation.MyTeamID == string.Empty)
				{
					PhotonNetwork.CreateRoom(string.Concat(new object[]
					{
						PlayerInformation.GetPlayerNetworkID(),
						"Room/",
						DateTime.Now.Millisecond,
						"/Version",
						PlayerInformation.RoomVersion
					}), new RoomOptions
					{
						maxPlayers = (byte)GameCommonProperties.MaxPlayersPerRoom
					}, null);
				}
				else
				{
					// The leader creates a room with the other members' ids, or with none when
					// that list is null.
					string[] array2 = TeamInfosManager.myTeamInfo.PlayerIDListToString_RemoveLeader();
					if (array2 != null)
					{
						PhotonNetwork.CreateRoom(string.Concat(new object[]
						{
							PlayerInformation.GetPlayerNetworkID(),
							"Room/",
							DateTime.Now.Millisecond,
							"/Version",
							PlayerInformation.RoomVersion
						}), new RoomOptions
						{
							maxPlayers = (byte)GameCommonProperties.MaxPlayersPerRoom
						}, null, array2);
					}
					else
					{
						PhotonNetwork.CreateRoom(string.Concat(new object[]
						{
							PlayerInformation.GetPlayerNetworkID(),
							"Room/",
							DateTime.Now.Millisecond,
							"/Version",
							PlayerInformation.RoomVersion
						}), new RoomOptions
						{
							maxPlayers = (byte)GameCommonProperties.MaxPlayersPerRoom
						}, null);
					}
				}
			}
			// These flags and panels are set whether a join or a create was requested.
			this.isJoiningRoom = true;
			this.messages.SetActive(true);
			this.buttons.SetActive(false);
		}
	}

	public void JoinRoom(string _teamJoinRoomName)
	{
		// Only party members can use this, and it is ignored while a join is in progress; it
		// resets the retry counter for the new room.
		if (PlayerInformation.MyTeamID != string.Empty && !this.isJoiningRoom)
		{
			this.joinRoomFailedRetryCount = 0;
			this.teamJoinRoomName = _teamJoinRoomName;
			Debug.Log(this.teamJoinRoomName);
			PhotonNetwork.JoinRoom(this.teamJoinRoomName);
			this.isJoiningRoom = true;
		}
	}

	private void JoinRoomRetry()
	{
		if (PlayerInformation.MyTeamID != string.Empty)
		{
			PhotonNetwork.JoinRoom(this.teamJoinRoomName);
		}
	}

	public override void OnConnectedToMaster()
	{
		Debug.Log("OnConnectedToMaster-----------------------------------------");
	}

	public override void OnDisconnectedFromPhoton()
	{
		Debug.LogWarning("OnDisconnectedFromPhoton-----------------------------------------");
		this.isJoiningRoom = false;
		this.messages.SetActive(false);
	}

	public override void OnFailedToConnectToPhoton(DisconnectCause cause)
	{
		Debug.LogWarning("OnFailedToConnectToPhoton-----------------------------------------");
	}

	public override void OnLeftRoom()
	{
		Debug.LogWarning("OnLeftRoom-----------------------------------------");
	}

	public override void OnLeftLobby()
	{
		Debug.LogWarning("OnLeftLobby-----------------------------------------");
	}

	public override void OnPhotonRandomJoinFailed(object[] codeAndMsg)
	{
		Debug.Log("OnPhotonRandomJoinFailed-----------------------------------------");
		if (PlayerInformation.MyTeamID == string.Empty)
		{
			Debug.Log("没有队伍创建房间");
			PhotonNetwork.CreateRoom(string.Concat(new object[]
			{
				PlayerInformation.GetPlayerNetworkID(),
				"Room/",
				DateTime.Now.Millisecond,
				"/Version",
				PlayerInformation.RoomVersion
			}), new RoomOptions
			{
				maxPlayers = (byte)GameCommonProperties.MaxPlayersPerRoom
			}, null);
		}
	}

	public override void OnPhotonJoinRoomFailed(object[] codeAndMsg)
	{
		Debug.Log("OnPhotonJoinRoomFailed-----------------------------------------");
		// The retry is scheduled after a random 2 to 4 seconds.
		base.Invoke("JoinRoomFailedRetry", UnityEngine.Random.Range(2.01f, 4.01f));
	}

	/// <summary>
	/// A leader reruns matchmaking. A member retries the same room 5 times, with the count going
	/// from 0 to 4, and then leaves the party. A solo player reruns matchmaking.
	/// </summary>
	private void JoinRoomFailedRetry()
	{
		Debug.Log("加入房间失败，重试");
		if (PlayerInformation.MyTeamID != string.Empty)
		{
			if (TeamInfosManager.IsLeader(PlayerInformation.GetPlayerNetworkID()))
			{
				this.FindRoomAndJoin();
			}
			else if (this.joinRoomFailedRetryCount < 5)
			{
				this.JoinRoomRetry();
				this.joinRoomFailedRetryCount++;
			}
			else
			{
				this.gamePartyMenu.LeaveParty();
			}
		}
		else
		{
			this.FindRoomAndJoin();
		}
	}

	public override void OnJoinedRoom()
	{
		Debug.Log("OnJoinedRoom-----------------------------------------");
		PhotonNetwork.LoadLevel("WaittingRoom");
	}

	public override void OnPhotonCreateRoomFailed(object[] codeAndMsg)
	{
		Debug.Log("OnPhotonCreateRoomFailed-----------------------------------------");
		base.Invoke("CreateRoomFailedRetry", UnityEngine.Random.Range(2.01f, 4.01f));
	}

	/// <summary>
	/// Only the first friend entry is read, and a non-empty room name on it triggers JoinRoom.
	/// </summary>
	public override void OnUpdatedFriendList()
	{
		if (PlayerInformation.MyTeamID != string.Empty)
		{
			if (PhotonNetwork.Friends[0].Room != string.Empty)
			{
				Debug.Log("队长在这个房间：" + PhotonNetwork.Friends[0].Room);
				this.JoinRoom(PhotonNetwork.Friends[0].Room);
			}
		}
	}

	/// <summary>
	/// Party members who are not the leader do nothing here.
	/// </summary>
	private void CreateRoomFailedRetry()
	{
		Debug.Log("创建房间失败，重试");
		if (PlayerInformation.MyTeamID != string.Empty && TeamInfosManager.IsLeader(PlayerInformation.GetPlayerNetworkID()))
		{
			this.FindRoomAndJoin();
		}
		else if (PlayerInformation.MyTeamID == string.Empty)
		{
			this.FastMatch_Single();
		}
	}

	/// <summary>
	/// A non-blank name is checked for block words after spaces and one other character are
	/// removed. A blocked or blank name is replaced by the player's network id.
	/// </summary>
	public void ChangeName(string name)
	{
		if (name != null && name != string.Empty && name.Trim().Length > 0)
		{
			Debug.Log("昵称不能为空");
			if (!SenesitiveWord.HasBlockWords(SenesitiveWord.RemoveChar(name, new string[]
			{
				" ",
				"丶"
			})))
			{
				Debug.Log("改名成功");
				PlayerInformation.MyName = name;
				this.playerName_UIInput.value = PlayerInformation.MyName;
				this.messageWindow.ShowMessage("改名成功");
			}
			else
			{
				Debug.Log("昵称含有敏感词");
				PlayerInformation.MyName = PlayerInformation.GetPlayerNetworkID();
				this.playerName_UIInput.value = PlayerInformation.MyName;
				this.messageWindow.ShowMessage("昵称含有敏感词");
			}
		}
		else
		{
			Debug.Log("昵称不能为空");
			PlayerInformation.MyName = PlayerInformation.GetPlayerNetworkID();
			this.playerName_UIInput.value = PlayerInformation.MyName;
			this.messageWindow.ShowMessage("昵称不能为空");
		}
	}

	/// <summary>
	/// Opens a store link on iPhone and a web page on every other platform; UpdateGame below
	/// follows the same rule.
	/// </summary>
	public void MoreGames()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			Application.OpenURL("itms-apps://itunes.apple.com/app/id1076224914");
		}
		else
		{
			Application.OpenURL("http://www.3839.com/a/71956.htm");
		}
	}

	public void UpdateGame()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			Application.OpenURL("itms-apps://itunes.apple.com/app/id1271906610");
		}
		else
		{
			Application.OpenURL("http://www.3839.com/a/88190.htm");
		}
	}
}
