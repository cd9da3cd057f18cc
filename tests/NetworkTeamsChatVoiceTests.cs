/*
 * Checks multiplayer behaviour once a match runs: how often positions go out to each player, which
 * received positions are applied, the master's online check, the team roster string, teammate and
 * enemy markers, quick chat and voice. Tests place remote humans with World.Other (actor, team,
 * position) and then read the events and RPCs the PhotonServer fake recorded, or deliver events as
 * a chosen actor. In these tests, event code 0 carries a human's position, 1 a car's position, 2
 * the master's online ask and 3 an answer to that ask. Time is driven by HostFrames, and frame
 * length is changed through EngineHost.frameStep where rates matter.
 */
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.Chat;
using UnityEngine;
using Xunit;

/// <summary>Issue 8: position sync, the online check, teams, quick chat and voice between players.</summary>
public class NetworkTeamsChatVoiceTests
{
	/// <summary>
	/// The middle of the 0-to-4000 map, where the tests land the local human.
	/// </summary>
	static readonly Vector3 center = new Vector3 (2000f, 0f, 2000f);

	/// <summary>
	/// Builds an event-0 payload for the given human, with a fixed look direction and a zero move
	/// direction.
	/// </summary>
	static Hashtable Move (Human human, Vector3 to)
	{
		return new Hashtable { { "viewID", human.photonView.viewID }, { "position", to }, { "lookDirection", Vector3.right }, { "moveDirection", Vector3.zero } };
	}

	static int[] Sorted (SentEvent e)
	{
		// Sorts the target actors so that a comparison ignores the order they were listed in.
		return e.targetActors.OrderBy (a => a).ToArray ();
	}

	[Fact]
	public void The_local_human_goes_out_to_each_player_in_distance_tiers_with_look_and_move_only_to_near_ones_and_cars_from_their_controller ()
	{
		Human me = World.Landed (center);
		// Players 2 to 5 stand 50, 130, 180 and 400 units away, one for each distance tier.
		int[] distances = { 50, 130, 180, 400 };
		for (int i = 0; i < distances.Length; i++) {
			World.Other (2 + i, "Team" + (2 + i), center + new Vector3 (distances [i], 0f, 0f));
		}
		// View 500 is the car, placed 60 units away so that it is near player 2.
		PhotonView.Find (500).transform.position = center + new Vector3 (60f, 0f, 0f);
		// 150 frames of 0.05 s give 7.5 s of sending.
		EngineHost.frameStep = 0.05f;
		PhotonServer.sentEvents.Clear ();
		for (int i = 0; i < 150; i++) {
			// The human moves a little each frame so that there is always a new position to send.
			me.transform.position += new Vector3 (0f, 0f, 0.01f);
			HostFrames.RunFrame ();
		}
		List<SentEvent> sent = PhotonServer.sentEvents.Where (e => e.code == 0).ToList ();
		Assert.All (sent, e => Assert.Equal (me.photonView.viewID, ((Hashtable)e.content) ["viewID"]));
		int[] counts = Enumerable.Range (2, 4).Select (p => sent.Count (e => e.targetActors.Contains (p))).ToArray ();
		// In 7.5 s the nearest player gets 50 to 75 updates, about 7 to 10 per second, while the
		// 130, 180 and 400 tiers get 7, 2 and 1.
		Assert.InRange (counts [0], 50, 75);
		Assert.Equal (new[] { 7, 2, 1 }, counts.Skip (1));
		// Look and move directions are included only in events that go to players 2 or 3, the ones
		// within 130 units.
		Assert.All (sent, e => Assert.Equal (e.targetActors.Any (p => p <= 3), ((Hashtable)e.content).ContainsKey ("lookDirection")));
		// The car's position goes out as event 1 with its rotation, and player 2 near it receives
		// it.
		Assert.Contains (PhotonServer.sentEvents, e => e.code == 1 && (int)((Hashtable)e.content) ["viewID"] == 500
			&& e.targetActors.Contains (2) && ((Hashtable)e.content).ContainsKey ("rotation"));
		World.NoErrors ();
	}

	[Fact]
	public void A_received_position_moves_a_remote_human_or_car_only_from_its_owner_or_controller_smoothly_near_and_at_once_far ()
	{
		World.Landed (center);
		Human near = World.Other (2, "Team2", center + new Vector3 (20f, 0f, 0f)), far = World.Other (3, "Team3", center + new Vector3 (300f, 0f, 0f));
		EngineHost.frameStep = 0.1f;
		HostFrames.RunSeconds (1.2f);
		Vector3 to = center + new Vector3 (25f, 0f, 0f);
		// Actor 3 does not own the near human, so this move is ignored.
		PhotonServer.DeliverEvent (0, Move (near, to), 3);
		HostFrames.RunSeconds (0.5f);
		Assert.Equal (center + new Vector3 (20f, 0f, 0f), near.transform.position);
		// Sent by the owner, actor 2, the same move is applied.
		PhotonServer.DeliverEvent (0, Move (near, to), 2);
		HostFrames.RunFrame ();
		// After one frame the near human is only partway to x 2025, which shows the smoothing.
		Assert.InRange (near.transform.position.x, 2020.1f, 2024.9f);
		HostFrames.RunSeconds (1f);
		// Within one second it has settled within 0.05 of the target.
		Assert.True ((near.transform.position - to).magnitude < 0.05f);
		to = center + new Vector3 (310f, 0f, 0f);
		// The far human, 300 units away, jumps straight to the new position without smoothing.
		PhotonServer.DeliverEvent (0, Move (far, to), 3);
		Assert.Equal (to, far.transform.position);
		Transform car = PhotonView.Find (500).transform;
		Hashtable carMove = new Hashtable { { "viewID", 500 }, { "position", car.position + Vector3.forward } };
		// Car moves are taken only from the car's controller: player 2's move is ignored while the
		// local client is master and applied once player 2 is made master.
		PhotonServer.DeliverEvent (1, carMove, 2);
		Assert.NotEqual (carMove ["position"], car.position);
		PhotonServer.SetMaster (2);
		PhotonServer.DeliverEvent (1, carMove, 2);
		Assert.Equal (carMove ["position"], car.position);
		World.NoErrors ();
	}

	[Fact]
	public void Fifteen_minutes_in_the_master_asks_every_five_seconds_and_kicks_a_player_that_missed_five_answers ()
	{
		World.Landed (center);
		Human silent = World.Other (2, "Team2", center + new Vector3 (30f, 0f, 0f));
		Human answering = World.Other (3, "Team3", center + new Vector3 (-30f, 0f, 0f));
		Human leaving = World.Other (4, "Team4", center + new Vector3 (0f, 0f, 30f));
		//its sync object outlives the dead human, until the player leaves
		PhotonServer.DeliverRPC (leaving.photonView, "Die", 4, "-1", (int)DeathCauses.Drowned);
		// Player 4 leaves the room, so the asks go only to players 2 and 3.
		PhotonServer.RemoveRemotePlayer (4);
		//long frames up to just before 15 minutes, then one ask per 5 s frame
		Time.fixedDeltaTime = EngineHost.frameStep = 29.9f;
		// Each 29.9 s frame moves time close to 15 minutes without running thousands of frames.
		while (Time.time < 870f) {
			HostFrames.RunFrame ();
		}
		Time.fixedDeltaTime = EngineHost.frameStep = 5f;
		while (!PhotonServer.sentEvents.Exists (e => e.code == 2)) {
			// The first ask must come before 905 s.
			Assert.True (Time.time < 905f);
			HostFrames.RunFrame ();
		}
		for (int ask = 1; ask <= 6; ask++) {
			Assert.Equal (ask, PhotonServer.sentEvents.Count (e => e.code == 2));
			// Player 2 is still alive at asks 1 to 5 and dead at the sixth, after missing five
			// answers.
			Assert.Equal (ask == 6, silent.dead);
			// Player 3 answers for itself, and the message from actor 3 carrying createrID 2 is
			// not taken as player 2's answer.
			PhotonServer.DeliverEvent (3, new Hashtable { { "createrID", 3 } }, 3);
			PhotonServer.DeliverEvent (3, new Hashtable { { "createrID", 2 } }, 3);
			HostFrames.RunFrame ();
		}
		// Every ask targets players 2 and 3 and never player 4, who has left.
		Assert.All (PhotonServer.sentEvents.Where (e => e.code == 2), e => Assert.Equal (new[] { 2, 3 }, Sorted (e)));
		Assert.False (answering.dead);
		World.NoErrors ();
	}

	[Fact]
	public void A_team_writes_and_reads_its_roster_string_and_the_first_member_left_leads ()
	{
		World.Fresh ();
		TeamInfo team = new TeamInfo ("1", "Ann", "Team1", "TeamChannel1");
		team.AddPlayer ("2", "Bob");
		// Each roster entry is id|name|ready, with the leader first and ready false.
		Assert.Equal ("1|Ann|False,2|Bob|False", team.GetTeammateInfoListToString ());
		TeamInfo copy = new TeamInfo ();
		// Parsing takes the first entry as leader and reads its ready flag as true.
		copy.SyncTeamPlayerList ("2|Bob|True,1|Ann|False");
		Assert.Equal ("2", copy.leaderID);
		Assert.True (copy.teammateInfoList [0].playerIsReady);
		// Returns the member ids without the leader's.
		Assert.Equal (new[] { "1" }, copy.PlayerIDListToString_RemoveLeader ());
		// When the leader is removed, the first member left becomes leader.
		copy.RemovePlayer ("2");
		Assert.Equal ("1", copy.leaderID);
		// When only the leader is left, the list is null rather than empty.
		Assert.Null (copy.PlayerIDListToString_RemoveLeader ());
		World.NoErrors ();
	}

	[Fact]
	public void Humans_share_ids_names_and_teams_so_teammates_get_blue_bars_minimap_signs_and_jump_news_and_enemies_red_bars ()
	{
		Human me = World.BigWorld ();
		Assert.Equal ("Team1", PlayerInformation.MyTeamID);
		Assert.True (TeamInfosManager.IsLeader ("1"));
		// The local human sends its id, its team and an empty third value to others, buffered so
		// that later joiners get them too.
		Assert.Contains (PhotonServer.sentRPCs, r => r.method == "SetIDAndName" && r.target == PhotonTargets.OthersBuffered && r.args.SequenceEqual (new object[] { "1", "Team1", "" }));
		Assert.Contains (PhotonServer.sentRPCs, r => r.method == "FindMyTeam" && (string)r.args [0] == "Team1");
		Human mate = World.Other (2, "Team1", center), enemy = World.Other (3, "Team3", center + Vector3.right);
		HostFrames.RunFrame ();
		// Teammates get blue health bars and enemies red ones.
		Assert.Equal (new[] { "HpBar_Blue", "HpBar_Red" }, new[] { mate, enemy }.Select (h => h.GetComponent<HumanUIs> ().hpUI.hpBarSprite.spriteName));
		Assert.Equal ("Player2", mate.GetComponent<HumanUIs> ().hpUI.nameLabel.text);
		Assert.Equal (mate.transform.position, mate.miniMap_Sign_Player.position);
		// Enemies get no minimap sign.
		Assert.Null (enemy.miniMap_Sign_Player);
		Assert.Equal (2, World.Find<MiniMapSystem> ("MiniMapSystem").transform.childCount);
		TeammateManager teammates = World.Find<TeammateManager> ("TeammateManager");
		Assert.True (teammates.IsMyTeammate ("1") && teammates.IsMyTeammate ("2") && !teammates.IsMyTeammate ("3"));
		// The last teammate is stored as id|name.
		Assert.Equal ("2|Player2", PlayerInformation.LastTeammate);
		// The news names the teammate between colour tags that switch to yellow and back to white.
		Assert.Equal (new[] { "Your teammate [ffff00]Player2 [ffffff]has jumped out of the plane" }, World.Find<BroadcastSystem> ("BroadcastSystem")
			.GetComponentsInChildren<UILabel> ().Select (l => l.text).Where (t => t.StartsWith ("Your teammate")));
		World.NoErrors ();
	}

	[Fact]
	public void Quick_chat_goes_to_the_room_channel_once_a_second_with_blocked_words_replaced_and_shows_over_the_sender_or_its_plane ()
	{
		World.Menu ();
		// Creates the room directly instead of matchmaking, so the local client is master.
		PhotonNetwork.CreateRoom ("1Room/0/Version1", new RoomOptions { maxPlayers = 20 }, null);
		HostFrames.RunFrame ();
		// A zero wait starts the match at once.
		EngineHost.SetField (World.Find<GameTeamMatchSystem> ("GameTeamMatchSystem"), "startMatchWaitTime", 0f);
		HostFrames.RunFrames (3);
		Human me = World.Me ();
		OtherChat other = new OtherChat ("2", PhotonNetwork.room.Name);
		GameItemButtonCenter buttons = World.Find<GameItemButtonCenter> ("GameButtonCenter");
		// Two quick chats within a second: only the first, Attack's line, is sent.
		buttons.Attack ();
		buttons.Defend ();
		HostFrames.RunFrame ();
		other.client.Service ();
		// Chat messages have the form "#Message|name|id|team|text".
		string from = "#Message|" + PlayerInformation.MyName + "|1|" + PlayerInformation.MyTeamID + "|";
		Assert.Equal (new[] { from + "发现敌人！" }, other.got);
		ChatBubble bubble = Object.FindObjectsOfType<ChatBubble> ().Single ();
		Assert.Equal ("发现敌人！", bubble.GetComponentInChildren<UILabel> ().text);
		// While the sender is on the plane, the bubble sits 172 units above the plane.
		Assert.Equal (World.Find<Airplane> ("Airplane").transform.position.y + 172f, bubble.transform.position.y, 3);
		World.Land (me, center);
		Human sender = World.Other (2, "Team2", center + Vector3.right * 10f);
		EngineHost.frameStep = 0.1f;
		HostFrames.RunSeconds (1f);
		// A message with blocked words is replaced as a whole by a fixed line.
		buttons.SendChat ("f u c k");
		other.client.PublishMessage (PhotonNetwork.room.Name, "#Message|Player2|2|Team2|hello");
		HostFrames.RunFrame ();
		other.client.Service ();
		Assert.Equal (new[] { from + "发现敌人！", from + "喵喵喵?", "#Message|Player2|2|Team2|hello" }, other.got);
		foreach (Human h in new[] { me, sender }) {
			// On the ground, each bubble sits 5 units above its sender, for both the local and the
			// remote human.
			Assert.Contains (Object.FindObjectsOfType<ChatBubble> (), b => b.transform.position == h.transform.position + Vector3.up * 5f
				&& b.GetComponentInChildren<UILabel> ().text == (h == me ? "喵喵喵?" : "hello"));
		}
		World.NoErrors ();
	}

	[Fact]
	public void Teams_of_one_room_speak_in_different_voice_groups ()
	{
		Human me = World.BigWorld ();
		PhotonVoiceRecorder recorder = me.GetComponent<PhotonVoiceRecorder> ();
		// Two team ids in the same room give different voice groups.
		byte[] groups = new[] { "Team11", "Team20" }.Select (t => {
			PlayerInformation.MyTeamID = t;
			me.FindMyTeam (t);
			return recorder.AudioGroup;
		}).ToArray ();
		Assert.NotEqual (groups [0], groups [1]);
		World.NoErrors ();
	}

	[Fact]
	public void Voice_transmit_and_mute_turn_each_other_off_are_saved_for_the_next_match_and_reach_every_humans_voice ()
	{
		Human me = World.BigWorld ();
		Human mate = World.Other (2, "Team1", center);
		PhotonVoiceManager voice = World.Find<PhotonVoiceManager> ("PhotonVoiceManager");
		UIButton[] buttons = voice.GetComponentsInChildren<UIButton> ();
		PhotonVoiceRecorder recorder = me.GetComponent<PhotonVoiceRecorder> ();
		byte group = recorder.AudioGroup;
		// The group is never 0 here.
		Assert.NotEqual (0, group);
		Assert.False (recorder.Transmit);
		// A button's alpha of 0.5 is dimmed and 1 is lit: transmit starts off, and the mute button
		// is lit while sound is on.
		Assert.Equal (new[] { 0.5f, 1f }, buttons.Select (b => b.defaultColor.a));
		voice.Microphone_Transmit_Switch ();
		Assert.True (recorder.Transmit);
		Assert.Equal (new[] { 1f, 1f }, buttons.Select (b => b.defaultColor.a));
		voice.Microphone_Mute_Switch ();
		// Muting turns transmit off and dims both buttons.
		Assert.False (recorder.Transmit);
		Assert.Equal (new[] { 0.5f, 0.5f }, buttons.Select (b => b.defaultColor.a));
		// Mute reaches the AudioSource of every human, not only the local one.
		Assert.All (new[] { me, mate }, h => Assert.True (h.GetComponent<AudioSource> ().mute));
		// After reloading the scene, mute, transmit off, the voice group and the button alphas all
		// come back as they were saved.
		EngineHost.LoadScene ("BigWorld");
		HostFrames.RunFrames (2);
		me = World.Me ();
		Assert.True (me.GetComponent<AudioSource> ().mute);
		Assert.False (me.GetComponent<PhotonVoiceRecorder> ().Transmit);
		Assert.Equal (group, me.GetComponent<PhotonVoiceRecorder> ().AudioGroup);
		Assert.Equal (new[] { 0.5f, 0.5f }, World.Find<PhotonVoiceManager> ("PhotonVoiceManager").GetComponentsInChildren<UIButton> ().Select (b => b.defaultColor.a));
		World.NoErrors ();
	}
}
