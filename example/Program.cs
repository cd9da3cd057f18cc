using System;
using System.Collections.Generic;
using System.Globalization;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using ExitGames.Client.Photon;

/// <summary>
/// The start: `dotnet run --project example -- SECONDS [--log]` loads the menu and plays a solo match
/// for that many simulated seconds as a player would (the solo fast-match button, the waiting room,
/// the plane, the jump button, the parachute, the move stick toward the gas centre), printing every
/// 5 simulated seconds what the player sees. --log keeps the game's own debug log on the output.
/// Exits 1 when the engine logged an exception or error.
/// </summary>
public static class Program
{
	const int Finger = 0;
	static TextWriter screen;
	static readonly HashSet<UILabel> shownFeed = new HashSet<UILabel> ();
	static string lastScene = string.Empty;
	static GameLeaderboardMenu board;
	static readonly Stopwatch boardClock = new Stopwatch ();
	static bool pressedMatch, shownBoard, jumped, landed, died, touching;
	static float jumpButtonSeenAt = -1f;

	public static int Main (string[] args)
	{
		float seconds = 60f;
		bool log = false;
		foreach (string a in args) {
			if (a == "--log") {
				log = true;
			} else {
				float.TryParse (a, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds);
			}
		}
		screen = Console.Out;
		if (!log) {
			Console.SetOut (TextWriter.Null);
		}
		PlayerPrefs.filePath = Path.Combine (AppContext.BaseDirectory, "playerprefs.txt");

		EngineHost.Reset ();
		PhotonServer.Reset ();
		SceneBuilder.RegisterAll ();
		bool rankServer = StartRankServer ();
		EngineHost.LoadScene ("Menu");

		float nextReport = 0f;
		while (Time.time < seconds) {
			Play (rankServer);
			HostFrames.RunFrame ();
			if (SceneManager.GetActiveScene ().name != lastScene) {
				lastScene = SceneManager.GetActiveScene ().name;
				Say ("scene " + lastScene + " loaded");
			}
			if (Time.time >= nextReport) {
				Report ();
				nextReport += 5f;
			}
		}
		if (rankServer) {
			RankServer.Stop ();
		}
		Say (EngineHost.errors.Count == 0 ? "done: no exception" : "done: " + EngineHost.errors.Count + " exception(s)/error(s) logged (see stderr)");
		return EngineHost.errors.Count == 0 ? 0 : 1;
	}

	static bool StartRankServer ()
	{
		try {
			RankServer.Start (new Uri (GameNetwork.ReadSetting ("RankServerURL")).GetLeftPart (UriPartial.Authority) + "/", Path.Combine (AppContext.BaseDirectory, "ranks.txt"));
			return true;
		} catch (Exception e) {
			Say ("rank server stand-in not started (" + e.Message + "); the leaderboard stays empty");
			return false;
		}
	}

	static void Say (string text)
	{
		screen.WriteLine (string.Format (CultureInfo.InvariantCulture, "[{0,6:0.0}s] {1}", Time.time, text));
	}

	static string V (Vector3 v)
	{
		return string.Format (CultureInfo.InvariantCulture, "({0:0}, {1:0}, {2:0})", v.x, v.y, v.z);
	}

	static T Find<T> (string tag) where T : Component
	{
		GameObject g = GameObject.FindWithTag (tag);
		return g != null ? g.GetComponent<T> () : null;
	}

	static Human MyHuman ()
	{
		GameManager gm = Find<GameManager> ("GameManager");
		return gm != null ? gm.FindHumanByID (PlayerInformation.GetPlayerNetworkID ()) : null;
	}

	/// <summary>What the player does before the next frame: buttons as they would be pressed, touches as a device reports them.</summary>
	static void Play (bool rankServer)
	{
		switch (SceneManager.GetActiveScene ().name) {
		case "Menu":
			PlayMenu (rankServer);
			break;
		case "BigWorld":
			PlayBigWorld ();
			break;
		}
	}

	static void PlayMenu (bool rankServer)
	{
		//先看一眼排行榜（等它从排行服务器载入，最多等 5 秒真实时间），再按单排快速匹配
		if (rankServer && board == null && Time.time >= 0.5f) {
			foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform> ()) {
				if (t.parent == null && t.name == "UI Root") {
					board = t.GetComponentInChildren<GameLeaderboardMenu> (true);
				}
			}
			Say ("opens the leaderboard");
			boardClock.Start ();
			board.OpenMenu ();
		}
		if (board != null && !shownBoard) {
			ChiJiPerWeekPlayerInfoUI[] rows = board.GetComponentsInChildren<ChiJiPerWeekPlayerInfoUI> (true);
			foreach (ChiJiPerWeekPlayerInfoUI row in rows) {
				UILabel[] l = row.GetComponentsInChildren<UILabel> (true);
				Say (string.Format ("  leaderboard #{0} {1} (id {2}) {3} wins", l [0].text, l [1].text, l [2].text, l [3].text));
			}
			if (rows.Length > 0 || boardClock.ElapsedMilliseconds > 5000) {
				shownBoard = true;
				board.CloseMenu ();
			} else {
				Thread.Sleep (2);
			}
		}
		if (!pressedMatch && Time.time >= 3f && PhotonNetwork.connected && (shownBoard || !rankServer)) {
			GameMainMenu[] menus = UnityEngine.Object.FindObjectsOfType<GameMainMenu> ();
			if (menus.Length > 0) {
				pressedMatch = true;
				Say ("presses the solo fast-match button");
				menus [0].FastMatch_Single ();
			}
		}
	}

	static void PlayBigWorld ()
	{
		Human me = MyHuman ();
		if (me == null) {
			return;
		}
		if (me.dead) {
			if (!died) {
				died = true;
				Say ("the player died at " + V (me.transform.position));
			}
			Release ();
			return;
		}
		if (me.onPlane) {
			GameObject jumpButton = GameObject.FindWithTag ("ParachutingButton");
			if (jumpButton != null && jumpButtonSeenAt < 0f) {
				jumpButtonSeenAt = Time.time;
				Say ("the jump button shows");
			}
			if (jumpButton != null && Time.time - jumpButtonSeenAt >= 2f) {
				Say ("presses the jump button at " + V (me.transform.position));
				Find<GameItemButtonCenter> ("GameButtonCenter").Parachuting ();
			}
			return;
		}
		if (!jumped) {
			jumped = true;
			Say ("out of the plane at " + V (me.transform.position));
		}
		if (!landed && !me.isParachuting) {
			landed = true;
			Say ("landed at " + V (me.transform.position));
		}
		//向毒气中心（安全区）走，到了就松开摇杆
		PoisonGas gas = Find<PoisonGas> ("PoisonGas");
		Vector3 to = gas.transform.position - me.transform.position;
		to.y = 0f;
		if (to.magnitude > 40f) {
			Touch (new Vector3 (to.x, to.z, 0f).normalized);
		} else {
			Release ();
		}
	}

	/// <summary>A finger on the move stick (left half of the screen), pushed in a direction.</summary>
	static void Touch (Vector3 direction)
	{
		Joystick stick = Find<Joystick> ("HumanJoystick");
		Camera ui = Find<Camera> ("UICamera");
		if (stick == null || ui == null) {
			return;
		}
		Vector3 world = stick.joystick_Texture1.position + (touching ? direction * 0.25f : Vector3.zero);
		Vector3 local = world - ui.transform.position;
		Vector2 pixel = new Vector2 ((local.x / (ui.orthographicSize * ui.aspect) + 1f) * 0.5f * Screen.width,
			(local.y / ui.orthographicSize + 1f) * 0.5f * Screen.height);
		Input.touchList.Clear ();
		Input.touchList.Add (new UnityEngine.Touch { fingerId = Finger, position = pixel, phase = touching ? TouchPhase.Moved : TouchPhase.Began });
		touching = true;
	}

	static void Release ()
	{
		if (touching) {
			UnityEngine.Touch t = Input.touchList [0];
			t.phase = TouchPhase.Ended;
			Input.touchList [0] = t;
			touching = false;
		} else {
			Input.touchList.Clear ();
		}
	}

	/// <summary>What the player sees: the scene, the new lines of the broadcast feed, the own HP and place, the plane, the gas.</summary>
	static void Report ()
	{
		string scene = SceneManager.GetActiveScene ().name;
		string line = scene;
		if (scene == "Menu") {
			line += PhotonNetwork.connected ? " | connected to the game server" : " | connecting";
		}
		if (PhotonNetwork.room != null) {
			line += " | room " + PhotonNetwork.room.Name + " (" + PhotonNetwork.room.PlayerCount + "/" + PhotonNetwork.room.MaxPlayers + ")";
		}
		Human me = MyHuman ();
		if (me != null) {
			line += string.Format (" | HP {0}/{1} at {2}{3}", (int)me.humanProperty.nowHp, (int)me.humanProperty.maxHp, V (me.transform.position),
				me.dead ? " (dead)" : me.onPlane ? " on the plane" : me.isParachuting ? " parachuting" : "");
		}
		Say (line);
		Airplane plane = Find<Airplane> ("Airplane");
		if (plane != null && (me == null || me.onPlane || me.isParachuting)) {
			Say (string.Format ("  plane at {0}, jump button {1}", V (plane.transform.position),
				GameObject.FindWithTag ("ParachutingButton") != null ? "shown" : "hidden"));
		}
		PoisonGas gas = Find<PoisonGas> ("PoisonGas");
		if (gas != null) {
			Say (string.Format (CultureInfo.InvariantCulture, "  gas step {0}, size {1:0.00} (radius {2:0}), centre {3}, clock {4:0.0}s",
				gas.GetnowStep (), gas.GetNowSize (), gas.GetNowSize () * 100f, V (gas.transform.position), gas.totalPassTime));
		}
		foreach (PoisonGasTimeRemainingMessageUI countdown in UnityEngine.Object.FindObjectsOfType<PoisonGasTimeRemainingMessageUI> ()) {
			Say ("  gas countdown " + countdown.GetComponent<UILabel> ().text);
		}
		BroadcastSystem feed = Find<BroadcastSystem> ("BroadcastSystem");
		if (feed != null) {
			foreach (UILabel label in feed.GetComponentsInChildren<UILabel> (true)) {
				if (shownFeed.Add (label)) {
					Say ("  feed: " + label.text);
				}
			}
		}
	}
}
