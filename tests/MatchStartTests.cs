/*
 * Drives the game from the main menu through matchmaking, parties, the waiting room, the plane,
 * the parachute and walking on the ground. Each fact builds its world through the World helpers
 * and advances simulated time with HostFrames. Tests stage state on the PhotonServer fake (rooms,
 * remote players, delivered RPCs) and on OtherChat clients that publish and read chat messages.
 * They then call menu or button methods and check the room, scene, counters and recorded RPCs. The
 * static helpers wrap lookups and recurring setups, such as a party made or joined, a leader
 * placed in a room and a finger on the move stick, and each test ends by asserting World.NoErrors.
 */
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Issue 3: from the menu to the match (matchmaking, waiting room, plane, parachute, walking).</summary>
public class MatchStartTests
{
	/// <summary>Any script gets the game server's failure callbacks; this one counts them.</summary>
	public class FailureCounter : MonoBehaviour
	{
		/// <summary>
		/// Both callbacks feed this one total, so a test sees every failed attempt whether the menu
		/// tried to join a room or to create one.
		/// </summary>
		public int count;
		void OnPhotonJoinRoomFailed (object[] codeAndMsg) { count++; }
		void OnPhotonCreateRoomFailed (object[] codeAndMsg) { count++; }
	}

	/// <summary>
	/// Index 0 throws when no GameMainMenu exists, so this is only called after World.Menu has
	/// loaded the menu.
	/// </summary>
	static GameMainMenu Menu () { return Object.FindObjectsOfType<GameMainMenu> () [0]; }
	static string Scene () { return SceneManager.GetActiveScene ().name; }
	/// <summary>
	/// A new counter starts at zero, and tests create it right before the action so that failures
	/// from setup are not counted.
	/// </summary>
	static FailureCounter Counter () { return new GameObject ("Counter").AddComponent<FailureCounter> (); }
	/// <summary>
	/// The game camera's zoom: the tests expect 60 while parachuting and 30 once the human is on
	/// the ground.
	/// </summary>
	static float CameraSize () { return World.Find<Camera> ("GameCamera").orthographicSize; }
	/// <summary>
	/// Counts every recorded RPC with that method name since the test began, not since the last
	/// check.
	/// </summary>
	static int Sent (string method) { return PhotonServer.sentRPCs.Count (r => r.method == method); }

	static GamePartyMenu Party () { return Object.FindObjectsOfType<GamePartyMenu> () [0]; }

	/// <summary>The local player (id 1, named "1") creates a party that another client's player joins by id, as that client sends it.</summary>
	static OtherChat PartyWith (string memberID)
	{
		// The member is built after CreateParty so that it reads the team channel the new party
		// set, which is where the join must be published.
		Party ().CreateParty ();
		OtherChat member = new OtherChat (memberID, PlayerInformation.MyTeamChannel);
		// A join message has the form "#Join|<id>|<name>", so the member gets id memberID and the
		// name "M", which later shows up in the roster as "2|M|False".
		member.client.PublishMessage (PlayerInformation.MyTeamChannel, "#Join|" + memberID + "|M");
		// One frame lets the local client handle the join and publish the roster, and Service then
		// hands that roster to the member's got list.
		HostFrames.RunFrame ();
		member.client.Service ();
		return member;
	}

	/// <summary>The local player joins another client's party by the leader's id typed in the party menu; the leader's client answers the join with the roster.</summary>
	static OtherChat JoinPartyOf (string leaderID)
	{
		// The leader listens on "TeamChannel" plus its id, the channel the local player's join is
		// expected on.
		OtherChat leader = new OtherChat (leaderID, "TeamChannel" + leaderID);
		// JoinParty reads the leader's id from the party menu's input field, so the id is typed
		// there first.
		Party ().GetComponentInChildren<UIInput> ().value = leaderID;
		Party ().JoinParty ();
		HostFrames.RunFrame ();
		leader.client.Service ();
		// Exactly one message must reach the leader: the local player's join, which carries id 1
		// and name 1.
		Assert.Equal ("#Join|1|1", Assert.Single (leader.got));
		// In the roster, entries are comma separated and each holds id|name|ready, with the leader
		// (named "L") first.
		leader.client.PublishMessage ("TeamChannel" + leaderID, "#Team|" + leaderID + "|L|False,1|1|False");
		// This frame applies the roster, which sets the team id, the channel and the leader that
		// the party tests then check.
		HostFrames.RunFrame ();
		return leader;
	}

	/// <summary>The leader in a room of another client, with that many places.</summary>
	static void LeaderInRoom (int leaderID, int maxPlayers)
	{
		// The room starts with no players and the leader is then added to it, so with maxPlayers 1
		// it is already full.
		PhotonServer.AddRemotePlayer (PhotonServer.AddRoom (leaderID + "Room/5/Version1", maxPlayers, 0), leaderID);
	}

	/// <summary>A finger on the move stick pushed right (UI camera: half height 1 = 360 px, centre of the screen at 0).</summary>
	static void Stick (TouchPhase phase, float right = 0.25f)
	{
		// The texture's position is in UI camera units, and the offset pushes the finger right of
		// it, or left when negative.
		Vector3 w = World.Find<Joystick> ("HumanJoystick").joystick_Texture1.position + Vector3.right * right;
		Input.touchList.Clear ();
		// Converts to pixels on a 1280×720 screen: for example, a texture at the centre plus 0.25
		// gives (640 + 0.25·360, 360) = (730, 360).
		Input.touchList.Add (new Touch { position = new Vector2 (640f + w.x * 360f, 360f + w.y * 360f), phase = phase });
	}

	[Fact]
	public void Connecting_TheMenuConnectsToTheGameServerAndNamesAnUnnamedPlayerByNetworkID ()
	{
		World.Menu ();
		Assert.True (PhotonNetwork.connected);
		// A player with no stored name gets its network id, which is "1" for the local player in
		// these tests.
		Assert.Equal ("1", PlayerInformation.MyName);
		World.NoErrors ();
	}

	[Fact]
	public void SoloFastMatch_JoinsTheRoomOfThisVersionWithAFreePlaceAndLoadsTheWaitingRoom ()
	{
		World.Menu ();
		// Of these rooms, 5Room is full at 20 of 20, 6Room carries another version and 7Room has
		// no version part, so only 8Room, with one place free, can be joined.
		PhotonServer.AddRoom ("5Room/1/Version1", 20, 20);
		PhotonServer.AddRoom ("6Room/2/Version2", 20, 1);
		PhotonServer.AddRoom ("7Room", 20, 1);
		PhotonServer.AddRoom ("8Room/3/Version1", 20, 19);
		Menu ().FastMatch_Single ();
		HostFrames.RunFrame ();
		Assert.Equal ("8Room/3/Version1", PhotonNetwork.room.Name);
		Assert.Equal ("WaittingRoom", Scene ());
		World.NoErrors ();
	}

	[Fact]
	public void SoloFastMatch_WithNoRoomToJoinCreatesOneNamedByIDAndVersionForTheMaximumPlayers ()
	{
		World.Menu ();
		Menu ().FastMatch_Single ();
		// The room name is the player's id, then one to three digits, then the version.
		Assert.Matches ("^1Room/[0-9]{1,3}/Version1$", PhotonNetwork.room.Name);
		Assert.Equal (GameCommonProperties.MaxPlayersPerRoom, PhotonNetwork.room.MaxPlayers);
		World.NoErrors ();
	}

	[Fact]
	public void SoloFastMatch_AFailedCreateIsRetriedAfterTwoToFourSeconds ()
	{
		World.Menu ();
		// Names 0 to 999 cover every middle part the name pattern allows, so each create collides,
		// and with 0 places none of these rooms can be joined.
		for (int ms = 0; ms < 1000; ms++) {
			PhotonServer.AddRoom ("1Room/" + ms + "/Version1", 0, 0); //every name taken, none to join
		}
		FailureCounter failures = Counter ();
		Menu ().FastMatch_Single ();
		// At 1.95 s only the first failure has happened, because the retry waits at least two
		// seconds.
		HostFrames.RunSeconds (1.95f);
		Assert.Equal (1, failures.count);
		HostFrames.RunSeconds (2.1f);
		// By about 4.05 s, one or two retries have failed, depending on where in the
		// two-to-four-second window each one fell.
		Assert.InRange (failures.count, 2, 3);
		World.NoErrors ();
	}

	[Theory]
	[InlineData (18, true)]
	[InlineData (19, false)] //the member's reserved place would overfill it: the join fails and the leader searches again
	[InlineData (-1, true)] //no room: the leader creates one
	public void TeamFastMatch_TheLeaderJoinsOnlyARoomWithPlacesForTheWholeTeam (int players, bool joins)
	{
		World.Menu ();
		PartyWith ("77");
		if (players >= 0) {
			PhotonServer.AddRoom ("5Room/1/Version1", 20, players);
		}
		FailureCounter failures = Counter ();
		Menu ().FastMatch_Team ();
		// 4.1 s is long enough for at least one retry after a refused join.
		HostFrames.RunSeconds (4.1f);
		Assert.Equal (joins, PhotonNetwork.room != null);
		// A team that joins must see no failures, while a refused team sees its join fail and then
		// two or three attempts in all.
		Assert.InRange (failures.count, joins ? 0 : 2, joins ? 0 : 3);
		World.NoErrors ();
	}

	[Fact]
	public void Party_ThePlayerCreatesAPartyAnotherClientsPlayerJoinsItByIDAndBothHoldTheSameRoster ()
	{
		World.Menu ();
		OtherChat member = PartyWith ("2");
		// The member receives its own join echoed back and then the roster, which starts with the
		// leader "1|1|False".
		Assert.Equal (new[] { "#Join|2|M", "#Team|1|1|False,2|M|False" }, member.got);
		Assert.Equal ("1|1|False,2|M|False", TeamInfosManager.myTeamInfo.GetTeammateInfoListToString ());
		Assert.True (TeamInfosManager.IsLeader ("1"));
		World.NoErrors ();
	}

	[Fact]
	public void Party_AMemberAsksForItsLeadersRoomEveryFewSecondsAndFollowsItThere ()
	{
		World.Menu ();
		JoinPartyOf ("7");
		// The team id is "Team" plus the leader's id, and the channel is "TeamChannel" plus the
		// leader's id.
		Assert.Equal (("Team7", "TeamChannel7", "7"), (PlayerInformation.MyTeamID, PlayerInformation.MyTeamChannel, TeamInfosManager.myTeamInfo.leaderID));
		Assert.Equal ("7|L|False,1|1|False", TeamInfosManager.myTeamInfo.GetTeammateInfoListToString ());
		// While the leader has no room, the member's asks over 3.1 s leave it outside any room.
		HostFrames.RunSeconds (3.1f);
		Assert.Null (PhotonNetwork.room);
		LeaderInRoom (7, 20);
		// Once the leader's room exists, the next ask within 3 s moves the member into it.
		HostFrames.RunSeconds (3f);
		Assert.Equal ("7Room/5/Version1", PhotonNetwork.room.Name);
		Assert.Equal ("WaittingRoom", Scene ());
		World.NoErrors ();
	}

	[Fact]
	public void Party_AMemberRetriesItsLeadersFullRoomFiveTimesThenLeavesThePartySayingSo ()
	{
		World.Menu ();
		OtherChat leader = JoinPartyOf ("7");
		LeaderInRoom (7, 1);
		FailureCounter failures = Counter ();
		// Shorter frames give the retry timers fine steps over the 32 seconds.
		EngineHost.frameStep = 0.1f;
		HostFrames.RunSeconds (32f);
		// Six failures are the first attempt plus five retries, after which the member gives up.
		Assert.Equal (6, failures.count);
		Assert.Equal ("", PlayerInformation.MyTeamID);
		Assert.False (Menu ().isJoiningRoom);
		leader.client.Service ();
		// The last message the leader receives is the member's leave, "#Leave|1".
		Assert.Equal ("#Leave|1", leader.got.Last ());
		World.NoErrors ();
	}

	[Fact]
	public void Party_WhenTheLeaderLeavesTheFirstMemberLeftLeadsAndMatchesForTheTeam ()
	{
		World.Menu ();
		OtherChat leader = JoinPartyOf ("7");
		// When the leader leaves, the local player "1" is the first member left and takes over as
		// leader.
		leader.client.PublishMessage ("TeamChannel7", "#Leave|7");
		HostFrames.RunFrame ();
		Assert.True (TeamInfosManager.IsLeader ("1"));
		Menu ().FastMatch_Team ();
		// This is checked right after FastMatch_Team, with no frame run in between, so the room is
		// made during the call.
		Assert.StartsWith ("1Room/", PhotonNetwork.room.Name);
		World.NoErrors ();
	}

	[Theory]
	[InlineData ("Tom", "Tom", "改名成功")]
	[InlineData ("  ", "1", "昵称不能为空")]
	[InlineData ("F u丶CK", "1", "昵称含有敏感词")]
	public void Renaming_ABlankOrBlockedNameFallsBackToTheNetworkIDAndTheOutcomeShows (string name, string kept, string message)
	{
		World.Menu ();
		Menu ().ChangeName (name);
		Assert.Equal (kept, PlayerInformation.MyName);
		// The name input field is reset to the kept name as well, not left showing what was typed.
		Assert.Equal (kept, Object.FindObjectsOfType<UIInput> () [0].value);
		Assert.Equal (message, Object.FindObjectsOfType<MessageWindow> () [0].GetComponentInChildren<UILabel> ().text);
		World.NoErrors ();
	}

	[Theory]
	[InlineData (RuntimePlatform.IPhonePlayer, "itms-apps://itunes.apple.com/app/id1076224914", "itms-apps://itunes.apple.com/app/id1271906610")]
	[InlineData (RuntimePlatform.Android, "http://www.3839.com/a/71956.htm", "http://www.3839.com/a/88190.htm")]
	public void StoreLinks_MoreGamesAndUpdateGameOpenThePlatformsStoreAddress (RuntimePlatform platform, string more, string update)
	{
		World.Menu ();
		// The platform is set before the store calls because the opened address depends on it.
		Application.platform = platform;
		Menu ().MoreGames ();
		Assert.Equal (more, Application.lastOpenedURL);
		Menu ().UpdateGame ();
		// UpdateGame has already recorded its address, so resetting the platform here does not
		// change what the next assertion reads.
		Application.platform = RuntimePlatform.Android;
		Assert.Equal (update, Application.lastOpenedURL);
		World.NoErrors ();
	}

	[Fact]
	public void WaitingRoom_TheMasterStartsTheMatchWithOneSeedForAllAndBigWorldCreatesTheHumanAgain ()
	{
		World.Menu ();
		Menu ().FastMatch_Single ();
		// Three frames let the waiting room spawn the local human.
		HostFrames.RunFrames (3);
		Assert.True (World.Me ().isMine);
		// After about five seconds the master sends the start of the match.
		HostFrames.RunSeconds (5.1f);
		SentRPC start = PhotonServer.sentRPCs.Single (r => r.method == "RPCStartMatch");
		// A buffered RPC is kept by the server for players who join later, so each player gets the
		// same seed.
		Assert.Equal (PhotonTargets.AllBuffered, start.target);
		Assert.Equal ((int)start.args [0], GameManager.gameRandomSeed);
		HostFrames.RunFrame ();
		Assert.Equal ("BigWorld", Scene ());
		Assert.Equal (GameState.OnBigWorld, GameManager.gameState);
		Assert.True (World.Me ().onPlane);
		World.NoErrors ();
	}

	[Fact]
	public void WaitingRoom_AClientThatIsNotMasterWaitsForTheMastersSeedAndKeepsTheFirst ()
	{
		World.Menu ();
		// Joining a room that already holds a player leaves the local client as a non-master, so
		// it sends no start of its own.
		PhotonServer.AddRoom ("2Room/1/Version1", 20, 1);
		Menu ().FastMatch_Single ();
		HostFrames.RunSeconds (6f);
		Assert.Equal ("WaittingRoom", Scene ());
		Assert.Equal (0, Sent ("RPCStartMatch"));
		PhotonView match = PhotonView.Find (SceneBuilder.TeamMatchViewID);
		// Two starts with different seeds arrive from player 2, and only the first one, 777, is
		// kept.
		PhotonServer.DeliverRPC (match, "RPCStartMatch", 2, 777);
		PhotonServer.DeliverRPC (match, "RPCStartMatch", 2, 888);
		HostFrames.RunFrame ();
		Assert.Equal (777, GameManager.gameRandomSeed);
		Assert.Equal ("BigWorld", Scene ());
		World.NoErrors ();
	}

	[Fact]
	public void Plane_TheHumanRidesItHiddenAndTheJumpButtonShownOverTheMapDropsIt ()
	{
		Human me = World.BigWorld ();
		Airplane plane = World.Find<Airplane> ("Airplane");
		// The body renderer stays off while the human rides the plane.
		Renderer body = me.bodys.GetComponentInChildren<Renderer> ();
		Assert.Same (plane.transform, me.transform.parent);
		Assert.False (body.enabled);
		Assert.Null (GameObject.FindWithTag ("ParachutingButton"));
		// About three seconds in, the master announces the plane's start exactly once.
		HostFrames.RunSeconds (3.1f);
		Assert.Equal (1, Sent ("RPCInitializedAirplane"));
		// Runs at most 1000 frames while waiting for the plane to reach the part of its route
		// where the jump button appears.
		for (int i = 0; i < 1000 && GameObject.FindWithTag ("ParachutingButton") == null; i++) {
			HostFrames.RunFrame ();
		}
		Vector3 p = plane.transform.position;
		// The map spans 0 to 4000 on x and z, so the button is shown only while the plane is over
		// it.
		Assert.True (p.x > 0f && p.x < 4000f && p.z > 0f && p.z < 4000f);
		World.Find<GameItemButtonCenter> ("GameButtonCenter").Parachuting ();
		HostFrames.RunFrame ();
		Assert.True (me.isParachuting && !me.onPlane && me.transform.parent == null && body.enabled);
		Assert.Null (GameObject.FindWithTag ("ParachutingButton"));
		Assert.Equal (60f, CameraSize ());
		Assert.NotNull (GameObject.FindWithTag ("HumanJoystick"));
		// While dropping, the item buttons are gone and only the joystick remains.
		Assert.Empty (Object.FindObjectsOfType<GameItemButton> ());
		Assert.Equal (1, Sent ("RPCParachuting"));
		World.NoErrors ();
	}

	[Fact]
	public void Plane_EveryClientDerivesTheSameRouteFromTheSeed ()
	{
		// Seed 8 gives a route to compare against, and seed 7 is built twice to show that the same
		// seed gives the same start and end.
		World.BigWorld (8);
		Vector3 other = World.Find<Airplane> ("Airplane").endJumpPosition;
		World.BigWorld (7);
		Airplane plane = World.Find<Airplane> ("Airplane");
		Vector3 start = plane.startPosition, end = plane.endJumpPosition;
		World.BigWorld (7);
		plane = World.Find<Airplane> ("Airplane");
		Assert.Equal (start, plane.startPosition);
		Assert.Equal (end, plane.endJumpPosition);
		Assert.NotEqual (other, end);
		World.NoErrors ();
	}

	[Fact]
	public void Plane_AClientThatIsNotMasterFollowsTheMastersClockAndIsMadeToJumpNearTheLastJumpPoint ()
	{
		Human me = World.BigWorld ();
		PhotonServer.AddRemotePlayer (2);
		// Player 2 becomes master, so the local client waits for its clock and sends no plane
		// start of its own.
		PhotonServer.SetMaster (2);
		Airplane plane = World.Find<Airplane> ("Airplane");
		HostFrames.RunSeconds (3.5f);
		Assert.Equal (plane.startPosition, plane.transform.position);
		Assert.Equal (0, Sent ("RPCInitializedAirplane"));
		// This is the time at which the plane is 250 units short of the last jump point: (distance
		// − 250) / speed, for example (3250 − 250) / 100 = 30 s.
		float forcedAt = ((plane.startPosition - plane.endJumpPosition).magnitude - 250f) / plane.moveSpeed;
		// The master's start time is set so that the plane has been flying for forcedAt − 1 s when
		// the message arrives.
		PhotonServer.DeliverRPC (plane.photonView, "RPCInitializedAirplane", 2, (double)(Time.time - (forcedAt - 1f)));
		HostFrames.RunSeconds (0.5f);
		// Half a second later the plane's elapsed flight must be about forcedAt − 0.5 s, so it
		// caught up with the master's clock.
		Assert.InRange ((plane.transform.position - plane.startPosition).magnitude / plane.moveSpeed, forcedAt - 0.55f, forcedAt - 0.45f);
		Assert.True (me.onPlane);
		// Another 0.6 s passes forcedAt, so the human is made to jump.
		HostFrames.RunSeconds (0.6f);
		Assert.True (me.isParachuting && !me.onPlane);
		Assert.Equal (60f, CameraSize ());
		World.NoErrors ();
	}

	[Fact]
	public void Parachute_OpensBelow250DescendsSlowlySteeredByTheStickAndOnTheGroundGroundRunsOnce ()
	{
		Human me = World.BigWorld ();
		World.Find<GameItemButtonCenter> ("GameButtonCenter").Parachuting ();
		HostFrames.RunSeconds (1f);
		// The parachute is the human's second child and is inactive during free fall.
		GameObject parachute = me.transform.GetChild (1).gameObject;
		// After one second of free fall, the human is near 280, down from a plane that flies at
		// about 300.
		Assert.InRange (me.transform.position.y, 275f, 285f); //free fall
		Assert.False (parachute.activeSelf);
		HostFrames.RunSeconds (1f);
		// Within the next second the human drops below 250 and the parachute opens.
		Assert.True (parachute.activeSelf);
		Vector3 p = me.transform.position;
		Stick (TouchPhase.Began);
		HostFrames.RunSeconds (1f);
		// Under the parachute the human descends about 10 units per second.
		Assert.InRange (me.transform.position.y - p.y, -10.5f, -9.5f);
		Assert.True (me.transform.position.x - p.x > 5f);
		Stick (TouchPhase.Ended);
		HostFrames.RunFrame ();
		Input.touchList.Clear ();
		// Putting the human just above the ground at y 2 makes it land in the next frames.
		me.transform.position = new Vector3 (2000f, 2f, 2000f);
		HostFrames.RunSeconds (1f);
		Assert.False (me.isParachuting);
		Assert.True (parachute == null);
		Assert.Equal (30f, CameraSize ());
		Assert.Equal (7, Object.FindObjectsOfType<GameItemButton> ().Length);
		// Landing sends the Ground RPC exactly once.
		Assert.Equal (1, Sent ("Ground"));
		World.NoErrors ();
	}

	[Fact]
	public void Parachute_SteeringLeftIsCappedAsSteeringRightIs ()
	{
		Human me = World.BigWorld ();
		World.Find<GameItemButtonCenter> ("GameButtonCenter").Parachuting ();
		HostFrames.RunSeconds (2f);
		Stick (TouchPhase.Began, -0.25f);
		HostFrames.RunSeconds (3f); //the stick's pull blends in
		Vector3 p = me.transform.position;
		HostFrames.RunSeconds (1f);
		// Steering left drifts about 30 units per second, the same cap as steering right.
		Assert.InRange (me.transform.position.x - p.x, -31f, -29f);
		World.NoErrors ();
	}

	[Fact]
	public void Ground_TheStickMovesTheHumanAtItsSpeedLessTheSlowDownRunningWithFootstepsThenIdle ()
	{
		Human me = World.Landed (new Vector3 (2000f, 0f, 2000f));
		me.humanStatus.slowDownPercent = 25;
		Stick (TouchPhase.Began);
		// A few frames let the stick input take effect before measuring.
		HostFrames.RunFrames (3);
		Vector3 p = me.transform.position;
		HostFrames.RunSeconds (1f);
		Assert.InRange (me.transform.position.x - p.x, 5.8f, 6.2f); //8 * (100 - 25) / 100
		// Walking keeps the human on the ground at y 0.
		Assert.InRange (me.transform.position.y, -0.01f, 0.01f);
		Animator animator = me.GetComponentInChildren<Animator> ();
		AudioSource steps = me.GetComponentsInChildren<AudioSource> ().Single (s => s.clip?.name == "Footsteps");
		Assert.Equal (1f, animator.GetFloat ("Speed_f"));
		Assert.True (steps.isPlaying);
		Stick (TouchPhase.Ended);
		// Two frames with the touch ended let the release register before the touch list is
		// emptied.
		HostFrames.RunFrames (2);
		Input.touchList.Clear ();
		p = me.transform.position;
		HostFrames.RunFrames (5);
		// With no touch, five frames leave the position unchanged, the run animation drops to 0
		// and the footsteps stop.
		Assert.Equal (p, me.transform.position);
		Assert.Equal (0f, animator.GetFloat ("Speed_f"));
		Assert.False (steps.isPlaying);
		World.NoErrors ();
	}
}
