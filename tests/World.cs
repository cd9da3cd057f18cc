using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.Chat;
using UnityEngine;
using Xunit;

// The engine and the game server stand-ins are static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds the scenes through the example's SceneBuilder and runs frames through its HostFrames, the
/// way the start does; a fresh world for each test.
/// </summary>
public static class World
{
	public static void Fresh ()
	{
		EngineHost.Reset ();
		PhotonServer.Reset ();
		PlayerPrefs.filePath = Path.Combine (Path.GetTempPath (), "game-tests-playerprefs.txt");
		File.Delete (PlayerPrefs.filePath);
		PlayerInformation.MyName = string.Empty;
		PlayerInformation.MyTeamID = string.Empty;
		PlayerInformation.MyRoomChannel = string.Empty;
		PlayerInformation.MyTeamChannel = string.Empty;
		PlayerInformation.LastTeammate = string.Empty;
		TeamInfosManager.myTeamInfo = default (TeamInfo);
		GameManager.wasInitializedRandomSeed = false;
		GameManager.leftSurvivorCount = 0;
		Localization.language = "English";
		SceneBuilder.RegisterAll ();
	}

	/// <summary>The menu scene, connected to the game server.</summary>
	public static void Menu ()
	{
		Fresh ();
		EngineHost.LoadScene ("Menu");
		HostFrames.RunFrames (3);
	}

	/// <summary>A solo match in BigWorld with the given seed: the local human is on the plane.</summary>
	public static Human BigWorld (int seed = 12345)
	{
		Fresh ();
		PhotonNetwork.ConnectUsingSettings (PlayerInformation.RoomVersion.ToString ());
		PhotonNetwork.CreateRoom ("1Room/0/Version1", new RoomOptions { maxPlayers = 20 }, null);
		GameManager.gameRandomSeed = seed;
		GameManager.wasInitializedRandomSeed = true;
		EngineHost.LoadScene ("BigWorld");
		HostFrames.RunFrames (3);
		return Me ();
	}

	/// <summary>A solo match with the local human already on the ground at the given place.</summary>
	public static Human Landed (Vector3 position)
	{
		Human me = BigWorld ();
		Land (me, position);
		return me;
	}

	public static Human Me ()
	{
		return Find<GameManager> ("GameManager").FindHumanByID (PlayerInformation.GetPlayerNetworkID ());
	}

	public static T Find<T> (string tag) where T : Component
	{
		GameObject g = GameObject.FindWithTag (tag);
		return g == null ? null : g.GetComponent<T> ();
	}

	/// <summary>Jumps out of the plane right above the place and falls until the human lands.</summary>
	public static void Land (Human human, Vector3 position)
	{
		if (human.isMine) {
			human.Parachuting ();
			human.transform.position = position + Vector3.up * 3f;
			for (int i = 0; i < 500 && human.isParachuting; i++) {
				HostFrames.RunFrame ();
			}
		} else {
			PhotonServer.DeliverRPC (human.photonView, "RPCParachuting", human.photonView.ownerId, human.id, position);
			PhotonServer.DeliverRPC (human.photonView, "Ground", human.photonView.ownerId);
			HostFrames.RunFrame ();
		}
		Assert.False (human.isParachuting);
	}

	/// <summary>Another client's human, with its id, team and name as that client sends them, landed at the place.</summary>
	public static Human Other (int playerID, string teamID, Vector3 position)
	{
		PhotonPlayer player = PhotonServer.AddRemotePlayer (playerID);
		GameObject g = PhotonServer.InstantiateRemote (player, "Human", position, Quaternion.identity);
		Human human = g.GetComponent<Human> ();
		PhotonServer.DeliverRPC (human.photonView, "SetIDAndName", playerID, playerID.ToString (), teamID, "Player" + playerID);
		PhotonServer.DeliverRPC (human.photonView, "FindMyTeam", playerID, teamID);
		HostFrames.RunFrame ();
		Land (human, position);
		return human;
	}

	/// <summary>Asserts the engine logged no exception or error while the test ran.</summary>
	public static void NoErrors ()
	{
		Assert.True (EngineHost.errors.Count == 0, EngineHost.errors.Count == 0 ? string.Empty : EngineHost.errors [0].ToString ());
	}
}

/// <summary>Another player's chat client on a channel: what it gets, and its client to send as it would.</summary>
public class OtherChat : IChatClientListener
{
	public List<string> got = new List<string> ();
	public ChatClient client;

	public OtherChat (string userID, string channel)
	{
		client = new ChatClient (this);
		client.Connect (string.Empty, "1.0", new AuthenticationValues (userID));
		client.Subscribe (new[] { channel });
	}

	public void OnGetMessages (string channelName, string[] senders, object[] messages)
	{
		got.AddRange (messages.Select (m => m.ToString ()));
	}
}
