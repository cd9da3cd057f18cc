/*
 * Covers the leaderboard served over HTTP by a local rank server, the lighting presets and
 * recording keys, the audio helpers and the small UI parts. Part<T> builds a standalone GameObject
 * named after the type, and SceneBuilder.Add sets its fields from alternating name and value
 * arguments. Most tests start from World.Fresh and drive the parts with HostFrames, checking
 * volumes, texts, fill values, scales and active flags. The leaderboard helper waits in real time,
 * because the HTTP answer arrives outside the simulated frames.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>Issue 9: leaderboard, lighting, recording keys, audio and the small UI parts.</summary>
public class ScreensAndPartsTests
{
	/// <summary>
	/// Fields are passed as alternating name and value, for example ("volume", 0f).
	/// </summary>
	static T Part<T> (params object[] fields) where T : Component
	{
		return SceneBuilder.Add<T> (new GameObject (typeof (T).Name), fields);
	}

	static string Sounds (GameObject g)
	{
		// Joins each source's clip name and volume, for example "DryFire0.7", and gives "" when
		// there are no sources.
		return string.Join (",", g.GetComponentsInChildren<AudioSource> ().Select (s => s.clip.name + s.volume));
	}

	static void Key (KeyCode key)
	{
		// The key is held and then one frame runs so that the key handler sees it.
		Input.SetKey (key);
		HostFrames.RunFrame ();
	}

	/// <summary>The menu's leaderboard opened with the rank server serving that many entries; waits (real time) for the rows.</summary>
	static GameLeaderboardMenu Leaderboard (int entries)
	{
		World.Menu ();
		// The rank server serves this temp file as the leaderboard.
		string file = Path.Combine (Path.GetTempPath (), "game-tests-ranks.txt");
		// Each entry is score|name|value/, so entry 1 is "101|P1|19/" and entry 8 is "108|P8|12/".
		File.WriteAllText (file, string.Concat (Enumerable.Range (1, entries).Select (i => (100 + i) + "|P" + i + "|" + (20 - i) + "/")));
		RankServer.Start ("http://127.0.0.1:8765/", file);
		// The menu starts inactive, so the search includes inactive children under the UI root.
		GameLeaderboardMenu board = Object.FindObjectsOfType<Transform> ().First (t => t.name == "UI Root").GetComponentInChildren<GameLeaderboardMenu> (true);
		board.OpenMenu ();
		WaitForRows (board, entries);
		return board;
	}

	static ChiJiPerWeekPlayerInfoUI[] WaitForRows (GameLeaderboardMenu board, int count)
	{
		Stopwatch clock = Stopwatch.StartNew ();
		// Waits at most 3 s of real time, and each sleep gives the server thread time to answer.
		while (board.GetComponentsInChildren<ChiJiPerWeekPlayerInfoUI> (true).Length != count && clock.ElapsedMilliseconds < 3000) {
			HostFrames.RunFrame ();
			Thread.Sleep (5);
		}
		return board.GetComponentsInChildren<ChiJiPerWeekPlayerInfoUI> (true);
	}

	static string[] Texts (Component row)
	{
		return row.GetComponentsInChildren<UILabel> (true).Select (l => l.text).ToArray ();
	}

	[Fact]
	public void Leaderboard_OpeningShowsTheRankServersEntriesAsRowsInTheGridCullingFarRows ()
	{
		try {
			GameLeaderboardMenu board = Leaderboard (8);
			HostFrames.RunSeconds (0.2f);
			ChiJiPerWeekPlayerInfoUI[] rows = board.GetComponentsInChildren<ChiJiPerWeekPlayerInfoUI> (true);
			Assert.True (board.gameObject.activeSelf);
			Assert.Equal (new[] { "1", "P1", "101", "19" }, Texts (rows [0]));
			Assert.Equal (new[] { "8", "P8", "108", "12" }, Texts (rows [7]));
			Assert.Equal (-420f, rows [7].transform.localPosition.y); //60 apart, beyond the cull distance of 400
			Assert.True (rows [0].gameObject.activeSelf);
			Assert.False (rows [7].gameObject.activeSelf);
		} finally {
			RankServer.Stop ();
		}
		World.NoErrors ();
	}

	[Fact]
	public void Leaderboard_WhenTheRankServerCannotBeReachedTheMenuStaysAsItIs ()
	{
		GameLeaderboardMenu board = Leaderboard (2);
		RankServer.Stop ();
		board.OpenMenu ();
		// Waiting for zero rows never succeeds while the old rows remain, so this runs the full 3
		// s and lets the failed request finish.
		ChiJiPerWeekPlayerInfoUI[] rows = WaitForRows (board, 0);
		Assert.Equal (new[] { "2", "P2", "102", "18" }, Texts (rows [1]));
		Assert.True (board.gameObject.activeSelf);
		World.NoErrors ();
	}

	[Fact]
	public void Lighting_WhenTheMatchStartsOneOfTheFourPresetsIsPicked ()
	{
		World.BigWorld ();
		Transform ambient = Object.FindObjectsOfType<AmbientSystem> () [0].transform;
		int[] on = Enumerable.Range (0, 4).Where (i => ambient.GetChild (i).gameObject.activeSelf).ToArray ();
		Assert.Single (on);
		// Preset 3 has ambient red 0.2274, and the other three have 0.5451.
		Assert.Equal (on [0] == 3 ? 0.2274f : 0.5451f, RenderSettings.ambientLight.r);
		World.NoErrors ();
	}

	[Theory]
	[InlineData (KeyCode.A, 0, 0.5451f, 1f, 1f, 121)]
	[InlineData (KeyCode.S, 1, 0.5451f, 1f, 1f, 121)]
	[InlineData (KeyCode.D, 2, 0.5451f, 212f / 255f, 212f / 255f, 75)]
	[InlineData (KeyCode.F, 3, 0.2274f, 152f / 255f, 174f / 255f, 83)]
	public void RecordingKeys_ASDFPickTheLightPresetWithItsAmbientMiniMapCloudAndMiniMapCameraColours (KeyCode key, int light, float ambientR, float mapR, float cloudG, int cameraG)
	{
		World.BigWorld ();
		Key (key);
		Transform ambient = Object.FindObjectsOfType<AmbientSystem> () [0].transform;
		Assert.Equal (new[] { light }, Enumerable.Range (0, 4).Where (i => ambient.GetChild (i).gameObject.activeSelf));
		Assert.Equal (ambientR, RenderSettings.ambientLight.r);
		// Child 5 of the ambient system is the minimap sprite, and child 6 is the minimap camera.
		Assert.Equal (mapR, ambient.GetChild (5).GetComponent<SpriteRenderer> ().color.r, 3);
		Assert.Equal (cloudG, World.Find<Airplane> ("Airplane").transform.GetChild (1).GetComponent<SpriteRenderer> ().color.g, 3);
		Assert.Equal (cameraG / 255f, ambient.GetChild (6).GetComponent<Camera> ().backgroundColor.g, 3);
		World.NoErrors ();
	}

	[Fact]
	public void RecordingKeys_PPausesAndResumesADigitSlowsTimeAndPhysicsAndHHidesAndShowsTheUICamera ()
	{
		World.BigWorld ();
		Camera ui = World.Find<Camera> ("UICamera");
		Key (KeyCode.P);
		float paused = Time.time;
		HostFrames.RunFrames (5);
		// While paused, frames pass but game time stays frozen.
		Assert.Equal (paused, Time.time);
		Key (KeyCode.P);
		Assert.Equal (1f, Time.timeScale);
		Key (KeyCode.Alpha5);
		Assert.Equal (0.5f, Time.timeScale);
		// A fixed step of 0.01 matches the default of 0.02 scaled by the new time scale of 0.5.
		Assert.Equal (0.01f, Time.fixedDeltaTime, 5);
		Key (KeyCode.H);
		Assert.False (ui.enabled);
		Key (KeyCode.H);
		Assert.True (ui.enabled);
		World.NoErrors ();
	}

	[Fact]
	public void Audio_OneShotSoundsGoAfterTheirClipAndALoopingSoundGoesWithItsParent ()
	{
		World.Fresh ();
		GameObject parent = new GameObject ("Speaker");
		// A one-second clip, so at 0.9 s the sounds are still playing and by 2.9 s the one-shots
		// are gone.
		AudioClip clip = AudioClip.Create ("Clip", 1f);
		AudioSource shot = AudioManager.PlayAudioClip_OneShot (clip, Vector3.one, 1f, 10f, 0.5f);
		AudioSource child = AudioManager.PlayAudioClip_OneShotAsChild (clip, parent.transform, 1f, 10f, 0.5f);
		AudioSource loop = AudioManager.PlayAudioClip_LoopAsChild (clip, parent.transform, 1f, 10f, 0.5f);
		HostFrames.RunSeconds (0.9f);
		Assert.True (shot.isPlaying && child.isPlaying && child.transform.parent == parent.transform);
		HostFrames.RunSeconds (2f);
		Assert.True (shot == null && child == null && loop.isPlaying);
		Object.Destroy (parent);
		// Destroying the parent takes the looping child with it.
		HostFrames.RunFrame ();
		Assert.True (loop == null);
		World.NoErrors ();
	}

	[Fact]
	public void Audio_AFadeDownCancelsTheFadeUpAndDestroysTheSourceWhenSilent ()
	{
		World.Fresh ();
		AudioSource source = Part<AudioSource> ("volume", 0f);
		AudioController fader = source.gameObject.AddComponent<AudioController> ();
		fader.VolumeUpToMax (1f);
		HostFrames.RunSeconds (0.5f);
		// Halfway through the one-second fade up, the volume is about 0.5.
		Assert.InRange (source.volume, 0.45f, 0.55f);
		fader.VolumeDownToMin (0f, true);
		HostFrames.RunSeconds (0.3f);
		// The fade down drops about 0.3 in 0.3 s, so the fade up no longer pushes the volume back.
		Assert.InRange (source.volume, 0.15f, 0.25f);
		HostFrames.RunSeconds (0.3f);
		// The volume reaches zero in about 0.5 s and the source is destroyed.
		Assert.True (source == null);
		World.NoErrors ();
	}

	[Fact]
	public void Audio_PersonSpeakDropsALineAskedForWhileOneIsPlaying ()
	{
		World.Fresh ();
		PersonSpeak speak = Part<PersonSpeak> ("voice_Kill", new[] { AudioClip.Create ("Kill", 1.5f) }, "voice_Hurt", new[] { AudioClip.Create ("Hurt", 1f) });
		speak.PlayKill ();
		HostFrames.RunSeconds (0.6f);
		AudioSource line = Object.FindObjectsOfType<AudioSource> ().Single (s => s.isPlaying && s.clip.name == "Kill");
		speak.PlayHurt ();
		// A hurt line asked for during the kill line schedules nothing.
		Assert.False (speak.IsInvoking ("DelayPlay"));
		HostFrames.RunSeconds (1.5f);
		Assert.True (line == null);
		// Once the kill line's source is gone, a hurt line is scheduled again.
		speak.PlayHurt ();
		Assert.True (speak.IsInvoking ("DelayPlay"));
		World.NoErrors ();
	}

	[Fact]
	public void Audio_AReloadSequencePlaysItsStepsOnTimeUntilCancelled ()
	{
		World.Fresh ();
		WeaponAudio audio = Part<WeaponAudio> ("dryFire", AudioClip.Create ("DryFire", 0.3f), "clipOut", AudioClip.Create ("ClipOut", 0.3f),
			"clipIn", AudioClip.Create ("ClipIn", 0.3f), "slidePull", AudioClip.Create ("SlidePull", 0.3f), "slideRelease", AudioClip.Create ("SlideRelease", 0.3f));
		HostFrames.RunFrame ();
		// 0.7 is the volume the reload steps play at, as Sounds shows.
		audio.PlayPistolReload (0.7f);
		HostFrames.RunSeconds (0.55f);
		// At 0.55 s only the dry fire plays, and by 1.55 s it has been replaced by the clip-out
		// step.
		Assert.Equal ("DryFire0.7", Sounds (audio.gameObject));
		HostFrames.RunSeconds (1f);
		Assert.Equal ("ClipOut0.7", Sounds (audio.gameObject));
		audio.StopPistolReload ();
		// After the stop, four seconds pass without any further step.
		HostFrames.RunSeconds (4f);
		Assert.Equal ("", Sounds (audio.gameObject));
		World.NoErrors ();
	}

	[Fact]
	public void Audio_WinLabelRevealsItsCaptionPieceByPiece ()
	{
		World.Fresh ();
		WinLabel win = Part<WinLabel> ("sound", AudioClip.Create ("Win", 0.5f));
		UILabel label = win.gameObject.AddComponent<UILabel> ();
		EngineHost.SetField (win, "win_UILabel", label);
		win.Active ();
		HostFrames.RunSeconds (1.1f);
		// The caption appears letter by letter with spaces: "  W" after 1.1 s and "  W I N" after
		// 2.1 s.
		Assert.Equal ("  W", label.text);
		HostFrames.RunSeconds (1f);
		Assert.Equal ("  W I N", label.text);
		World.NoErrors ();
	}

	[Fact]
	public void SmallUI_BarsAndTheGasCountdownRunOverTheirTimeAndClose ()
	{
		World.Fresh ();
		Transform fill = new GameObject ("Fill").transform;
		ProgressBarUI bar = Part<ProgressBarUI> ("slider1", fill);
		UISprite sprite = Part<UISprite> ();
		ReloadingUI reload = Part<ReloadingUI> ("uiSprite", sprite);
		UISlider slider = Part<UISlider> ();
		NetworkProgressBarUI net = Part<NetworkProgressBarUI> ("slider1", slider);
		UILabel label = Part<UILabel> ();
		PoisonGasTimeRemainingMessageUI countdown = Part<PoisonGasTimeRemainingMessageUI> ("time_UILabel", label);
		net.gameObject.SetActive (false);
		countdown.gameObject.SetActive (false);
		// The bar runs for 1 s, the reload for 2 s, the network slider moves from 0.2 toward 0.8
		// and the countdown runs for 3 s.
		bar.SetPercent_Auto (1f);
		reload.SetPercent_Auto (2f);
		net.Initialized (0.2f);
		net.SetTargetSliderValue (0.8f);
		countdown.Initialized (3f);
		// The countdown is shown as two-digit seconds with two decimals and a trailing "s".
		Assert.Equal ("03.00s", label.text);
		HostFrames.RunSeconds (0.5f);
		// Calling Initialized again while the countdown runs does not restart it: the label still
		// shows 02.50s.
		countdown.Initialized (9f);
		Assert.InRange (fill.localScale.x, 0.45f, 0.55f);
		// The reload fill counts down from 1, so at 0.5 of 2 s it is about 0.75.
		Assert.InRange (sprite.fillAmount, 0.7f, 0.8f);
		// The slider has moved from 0.2 to about 0.7 toward its target.
		Assert.InRange (slider.value, 0.65f, 0.75f);
		Assert.Equal ("02.50s", label.text);
		net.SetTargetSliderValue (0.1f);
		HostFrames.RunSeconds (0.6f);
		Assert.False (bar.gameObject.activeSelf);
		// When closed, the bar is reset to full scale.
		Assert.Equal (1f, fill.localScale.x);
		// A lower target is reached exactly within 0.6 s.
		Assert.Equal (0.1f, slider.value);
		HostFrames.RunSeconds (2f);
		// After 3.1 s the reload is hidden with its fill at zero, and the countdown is hidden too.
		Assert.False (reload.gameObject.activeSelf);
		Assert.Equal (0f, sprite.fillAmount);
		Assert.False (countdown.gameObject.activeSelf);
		World.NoErrors ();
	}

	static Transform ItemModel (Vector3 position)
	{
		// The model is a child of an "Item" object, and it is the parent that gets placed.
		GameObject model = SceneBuilder.Obj ("Model", new GameObject ("Item").transform);
		model.transform.parent.position = position;
		model.AddComponent<MeshRenderer> ();
		// The effect spins the model at 90 degrees per second and floats it with the tween.
		SceneBuilder.Add<GameItemEffect> (model, "effect", 2, "tweenPosition", model.AddComponent<TweenPosition> (), "rotateSpeed", 90f);
		return model.transform;
	}

	[Fact]
	public void SmallUI_ItemsInViewSpinAndFloatThePlaneBobsTheAimRayTurnsOrangeTheMiniMapSignFollowsAndDontDestroyOutlivesTheScene ()
	{
		Human me = World.Landed (new Vector3 (2000f, 0f, 2000f));
		Transform near = ItemModel (me.transform.position + Vector3.right * 5f), far = ItemModel (me.transform.position + Vector3.right * 500f);
		Transform planeModel = World.Find<Airplane> ("Airplane").transform.GetChild (0);
		GameObject kept = Part<DontDestroy> ().gameObject, lost = new GameObject ("Lost");
		float bob = planeModel.position.y;
		HostFrames.RunSeconds (1f);
		// The near item turns about 90 degrees in one second, while the far one, out of view,
		// stays still.
		Assert.InRange (near.eulerAngles.y, 85f, 95f);
		Assert.Equal (0f, far.eulerAngles.y);
		// The float settles the model at a local height of 0.3.
		Assert.Equal (0.3f, near.localPosition.y, 3);
		// The plane model bobs a little around a height of 300.
		Assert.InRange (planeModel.position.y, 300f, 302f);
		Assert.NotEqual (bob, planeModel.position.y);
		WeaponAimRay aim = me.GetComponentInChildren<WeaponAimRay> (true);
		aim.SetColor_Orange ();
		// Orange sets the aim ray's green component to 0.298.
		Assert.Equal (0.298f, aim._material.color.g);
		Assert.Equal (me.transform.position, World.Find<MiniMapSystem> ("MiniMapSystem").GetComponentInChildren<MiniMap_Sign_Player> ().transform.position);
		// Loading the menu keeps the DontDestroy object and destroys the plain one.
		EngineHost.LoadScene ("Menu");
		Assert.True (kept != null && lost == null);
		World.NoErrors ();
	}
}
