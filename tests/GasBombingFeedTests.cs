/*
 * Checks the shared poison gas, the bombing raids, the broadcast feed and the object pools in a
 * BigWorld match. Each test builds a world, often sets the match clock with ClockAt as if a remote
 * master had sent it, and then advances time with HostFrames before asserting on positions, labels
 * and hp. Feed reads the broadcast labels in hierarchy order, and Named finds children even while
 * they are inactive. Schedule turns everything derived from a seed into one string, so two
 * schedules can be compared with a single equality check.
 */
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;
using Xunit;

/// <summary>Issue 4: the gas, the bombing raids, the broadcast feed and the pools in BigWorld.</summary>
public class GasBombingFeedTests
{
	/// <summary>
	/// Another client is the master and started the match clock that many seconds ago (its buffered RPC);
	/// frames of 0.1 s keep the waits cheap.
	/// </summary>
	static PoisonGas ClockAt (float seconds)
	{
		PoisonGas gas = World.Find<PoisonGas> ("PoisonGas");
		// Player 2 is added and made the master, so the clock this client uses is the one
		// delivered below rather than one it starts itself.
		PhotonServer.AddRemotePlayer (2);
		PhotonServer.SetMaster (2);
		// The argument is the clock's start time, so the gas acts as if that many seconds have
		// already passed. For example, at Time.time 100, ClockAt(90f) sends 10.
		PhotonServer.DeliverRPC (gas.photonView, "RPCInitializedPoisonGas", 2, (double)(Time.time - seconds));
		// At 0.1 s per frame, RunSeconds(2f) runs about twenty frames.
		EngineHost.frameStep = 0.1f;
		return gas;
	}

	static string[] Feed ()
	{
		// Labels come back in hierarchy order, and the feed test further down shows that this is
		// oldest message first.
		return World.Find<BroadcastSystem> ("BroadcastSystem").GetComponentsInChildren<UILabel> ().Select (l => l.text).ToArray ();
	}

	static GameObject Named (Component root, string name)
	{
		// Passing true includes inactive children, which matters for objects such as the safe
		// texture that start hidden. First throws if no child has the name.
		return root.GetComponentsInChildren<Transform> (true).First (t => t.name == name).gameObject;
	}

	static string Schedule (int seed)
	{
		World.BigWorld (seed);
		PoisonGas gas = ClockAt (90f);
		// Records the gas start position and every step target, which are fixed once the clock
		// arrives.
		string s = gas.transform.position + string.Join (",", gas.targetPositionOfStep);
		HostFrames.RunFrame ();
		// One frame at 90 s must have produced exactly one raid, otherwise Single throws.
		Bombing raid = Object.FindObjectsOfType<Bombing> ().Single ();
		// Index 299 requires the zone to hold at least 300 points and times. Comparing the last
		// entry covers the whole random sequence.
		return s + raid.transform.position + raid.bombingZone.bombingPoints [299] + raid.bombingZone.bombTime [299];
	}

	[Fact]
	public void Every_client_derives_the_same_gas_steps_and_bombing_zones_from_the_seed ()
	{
		string a = Schedule (7);
		// The same seed must reproduce the schedule exactly, and a different seed must change it.
		Assert.Equal (a, Schedule (7));
		Assert.NotEqual (a, Schedule (8));
		World.NoErrors ();
	}

	[Fact]
	public void The_master_client_starts_the_shared_gas_clock_and_sends_it_to_the_others ()
	{
		// No ClockAt here, so the local client stays master and has to start and send the clock
		// itself.
		World.BigWorld ();
		PoisonGas gas = World.Find<PoisonGas> ("PoisonGas");
		EngineHost.frameStep = 0.1f;
		HostFrames.RunSeconds (8.5f);
		SentRPC rpc = PhotonServer.sentRPCs.Single (r => r.method == "RPCInitializedPoisonGas");
		Assert.Equal (PhotonTargets.OthersBuffered, rpc.target);
		// The sent start time falls between 3 and 3.2, which means the clock started roughly 3 s
		// into the run.
		Assert.InRange ((double)rpc.args [0], 3f, 3.2f);
		// Elapsed time is now minus the sent start, allowing 0.01 below and up to about one 0.1 s
		// frame above.
		Assert.InRange (gas.totalPassTime, Time.time - (double)rpc.args [0] - 0.01, Time.time - (double)rpc.args [0] + 0.11);
		World.NoErrors ();
	}

	[Fact]
	public void The_gas_activates_at_its_start_time_then_shrinks_and_moves_to_the_first_step_and_says_so ()
	{
		World.BigWorld ();
		// The clock is at 29.5 s. The checks below put activation between 29.8 s (still inactive)
		// and 30.3 s (active, step 1).
		PoisonGas gas = ClockAt (29.5f);
		GameObject safe = Named (gas, "PoisonGas_SafeTexture");
		HostFrames.RunSeconds (0.3f);
		Assert.False (safe.activeSelf);
		Assert.Equal (0, gas.GetnowStep ());
		Vector3 start = gas.transform.position, target = gas.targetPositionOfStep [0];
		HostFrames.RunSeconds (0.5f);
		Assert.True (safe.activeSelf);
		Assert.Equal (1, gas.GetnowStep ());
		// The safe marker sits over the first target's x and z at a fixed height of 10.
		Assert.Equal (new Vector3 (target.x, 10f, target.z), safe.transform.position);
		Assert.Equal (new Vector3 (28f, 1f, 28f), safe.transform.localScale);
		// A scale just under 40 shows that shrinking has only just started.
		Assert.InRange (gas.transform.localScale.x, 39.9f, 39.99f);
		// Heights are zeroed so that only horizontal distance to the target is compared.
		start.y = target.y = 0f;
		Vector3 now = gas.transform.position;
		now.y = 0f;
		Assert.True ((now - target).magnitude < (start - target).magnitude);
		Assert.Equal ("[FF00C3FF]The poison gas is moving, get inside the white circle on the map", Feed ().Last ());
		float distance = (now - target).magnitude;
		HostFrames.RunSeconds (2f);
		now = gas.transform.position;
		now.y = 0f;
		// In 2 s the gas closes 9 to 11 units on the target, which is about 5 units per second.
		Assert.InRange (distance - (now - target).magnitude, 9f, 11f);
		World.NoErrors ();
	}

	[Theory]
	[InlineData ("English", "PoisonGasTimeRemaining_EN", "PoisonGasTimeRemaining_CN", "09.00s", "The poison gas shrinks again in {0} seconds")]
	[InlineData ("简体中文", "PoisonGasTimeRemaining_CN", "PoisonGasTimeRemaining_EN", "09.00秒", "距离下一次毒雾收缩还有{0}秒")]
	public void The_feed_counts_down_to_the_next_shrink_and_a_label_in_the_players_language_counts_the_last_ten_seconds (string language, string shown, string hidden, string text, string warning)
	{
		World.BigWorld ();
		Localization.language = language;
		ClockAt (154f);
		// A 0.02 s step keeps the countdown label within a frame of the exact value.
		EngineHost.frameStep = 0.02f;
		HostFrames.RunFrame ();
		// The 60 s warning is expected in Chinese for both languages, while the 45, 30 and 15 s
		// warnings use the theory's template.
		string[] warnings = new[] { "距离下一次毒雾收缩还有60秒" }.Concat (new[] { "45", "30", "15" }.Select (s => string.Format (warning, s))).ToArray ();
		// Where keeps only the warning texts, so this checks both that all four appear and their
		// order, ignoring other feed messages.
		Assert.Equal (warnings, Feed ().Where (warnings.Contains));
		HostFrames.RunSeconds (1f);
		Component uiRoot = World.Find<Camera> ("UICamera").transform.parent;
		// About 155 s into the match the label shows 9 s left, written in the format of the chosen
		// language.
		Assert.Equal (text, Named (uiRoot, shown).GetComponent<UILabel> ().text);
		Assert.False (Named (uiRoot, hidden).activeSelf);
		World.NoErrors ();
	}

	[Fact]
	public void The_safe_area_marker_and_the_gas_textures_follow_the_steps ()
	{
		World.BigWorld ();
		// The clock is at 276 s, and after 1.2 s more the gas is in step 3.
		PoisonGas gas = ClockAt (276f);
		GameObject safe = Named (gas, "SafeTextures"), poison = Named (gas, "PoisonTextures");
		HostFrames.RunSeconds (1.2f);
		Vector3 target = gas.targetPositionOfStep [2];
		Assert.Equal (3, gas.GetnowStep ());
		// Step 3 uses targetPositionOfStep[2], so the marker index is the step minus one.
		Assert.Equal (new Vector3 (target.x, 10f, target.z), safe.transform.parent.position);
		Assert.Equal (new Vector3 (10f, 1f, 10f), safe.transform.parent.localScale);
		Assert.InRange (gas.GetNowSize (), 17.5f, 18f);
		Assert.Contains ("距离下一次毒雾收缩还有50秒", Feed ());
		foreach (GameObject textures in new[] { safe, poison }) {
			// At this size both texture sets switch from the 512 sprite to the 256 sprite.
			Assert.False (Named (textures.transform, "Sprite_512").activeSelf);
			Assert.True (Named (textures.transform, "Sprite_256").activeSelf);
		}
		Assert.Equal (1f, Named (poison.transform, "Sprite_256").GetComponent<SpriteRenderer> ().color.a);
		World.NoErrors ();
	}

	[Fact]
	public void Every_pause_says_again_when_forty_five_seconds_are_left ()
	{
		World.BigWorld ();
		ClockAt (160f);
		HostFrames.RunFrame ();
		Assert.Contains ("The poison gas shrinks again in 45 seconds", Feed ());
		HostFrames.RunSeconds (75.5f);
		// This is about 235.5 s into the match. Feed messages expire after a few seconds, so this
		// must be a fresh 45 s warning from the next pause.
		Assert.Contains ("The poison gas shrinks again in 45 seconds", Feed ());
		World.NoErrors ();
	}

	[Fact]
	public void Outside_the_gas_the_local_human_is_warned_and_loses_hp_each_second_until_it_dies_of_it ()
	{
		Vector3 outside = new Vector3 (-900f, 0f, -900f);
		// (-900, 0, -900) is treated as outside the gas, and (2000, 0, 2000) further down as
		// inside.
		Human me = World.Landed (outside);
		GameObject warning = Named (World.Find<Camera> ("UICamera").transform.parent, "Warning_LeaveThePoisonGas");
		EngineHost.frameStep = 0.1f;
		HostFrames.RunSeconds (2f);
		Assert.True (warning.activeSelf);
		// After 2 s only 1 hp has been lost, starting from 100.
		Assert.Equal (99, (int)me.humanProperty.nowHp);
		Assert.Contains ("[b000ff]-1", Object.FindObjectsOfType<HpChangeValueText> ().Select (t => t.GetComponent<UILabel> ().text));
		me.transform.position = new Vector3 (2000f, 0f, 2000f);
		// Just over a second inside is enough for the warning to hide.
		HostFrames.RunSeconds (1.05f);
		Assert.False (warning.activeSelf);
		int hp = me.humanProperty.nowHp;
		HostFrames.RunSeconds (2f);
		Assert.Equal (hp, (int)me.humanProperty.nowHp);
		me.transform.position = outside;
		// At 1 hp, the next tick outside kills the human, and the feed's last message names the
		// gas as the cause.
		me.humanProperty.nowHp = 1;
		HostFrames.RunSeconds (2.2f);
		Assert.True (me.dead);
		Assert.EndsWith (" died in the poison gas", Feed ().Last ());
		World.NoErrors ();
	}

	[Fact]
	public void A_raid_is_announced_and_each_bomb_marks_the_ground_then_explodes_hurting_the_humans_and_cars_there ()
	{
		Human me = World.Landed (new Vector3 (2000f, 0f, 2000f));
		ClockAt (98f);
		// Player 2 leaves again before the frame that creates the raid runs.
		PhotonServer.RemoveRemotePlayer (2);
		HostFrames.RunFrame ();
		Bombing raid = Object.FindObjectsOfType<Bombing> ().Single ();
		Assert.Equal ("[FF0000FF]The red area is being bombed, watch the minimap and keep out of it", Feed ().Last ());
		Vector3 point = raid.bombingZone.bombingPoints [0];
		point.y = 0f;
		me.transform.position = point;
		// View 500 is moved 4 units from the first bomb point, close enough to be hit.
		PhotonView.Find (500).transform.position = point + new Vector3 (4f, 0f, 0f);
		HostFrames.RunSeconds (2.5f);
		// After 2.5 s the first bomb's warning mark lies 0.3 above the point and the human is
		// unhurt. The hit comes within the next 1.5 s.
		Assert.Contains (Object.FindObjectsOfType<SpriteRenderer> (), s => s.name == "BombWarning(Clone)" && s.transform.position == point + Vector3.up * 0.3f);
		Assert.Equal (100, (int)me.humanProperty.nowHp);
		HostFrames.RunSeconds (1.5f);
		// One explosion takes 70 of the human's 100 hp.
		Assert.Equal (30, (int)me.humanProperty.nowHp);
		// The car is reported hit through an RPC on its own view, with the two arguments shown.
		Assert.Equal (new object[] { 430, 70 }, PhotonServer.sentRPCs.Single (r => r.viewID == 500 && r.method == "RPCCarHit").args);
		Assert.Contains (Object.FindObjectsOfType<ParticleControl> (), p => p.name.StartsWith ("Particle_BombingParticle") && p.transform.position == point);
		Assert.Contains (Object.FindObjectsOfType<AudioSource> (), a => a.clip != null && a.clip.name == "Explosion" && a.transform.position == point);
		World.NoErrors ();
	}

	[Fact]
	public void Each_raid_goes_away_after_its_last_bomb_and_the_bombing_stops_after_the_tenth_zone ()
	{
		World.BigWorld ();
		// At 1500 s the system catches up on all raids, one per frame.
		ClockAt (1500f);
		BombingSystem bombing = Object.FindObjectsOfType<BombingSystem> ().Single ();
		HostFrames.RunFrames (9);
		Assert.True (bombing.enabled);
		HostFrames.RunFrame ();
		// The tenth frame creates the tenth raid and disables the bombing system.
		Assert.False (bombing.enabled);
		Assert.Equal (10, Object.FindObjectsOfType<Bombing> ().Length);
		HostFrames.RunSeconds (2.1f);
		// Within 2.1 s every raid has finished its last bomb and gone away.
		Assert.Empty (Object.FindObjectsOfType<Bombing> ());
		World.NoErrors ();
	}

	[Theory]
	[InlineData ("English", "1 Survivor been shot，0 Survivors left", "B was shot by A with an AK47", "C drowned")]
	[InlineData ("简体中文", "一名幸存者被击毙了，剩余0名", "B 被 A 用AK47击毙了", "C 被淹死了")]
	public void The_feed_stacks_messages_newest_at_the_bottom_and_drops_each_one_after_its_time (string language, string shot, string killed, string drowned)
	{
		World.BigWorld ();
		Localization.language = language;
		BroadcastSystem feed = World.Find<BroadcastSystem> ("BroadcastSystem");
		EngineHost.frameStep = 0.1f;
		// At match start the feed holds exactly one message, or Single throws.
		string plane = Feed ().Single ();
		feed.AddNewBroadcastMessage ("first");
		HostFrames.RunSeconds (3f);
		feed.AddNewBroadcastMessage (DeathCauses.AK47, "A", "B");
		feed.AddNewBroadcastMessage (GameBroadcastEventType.SurvivorBeKilledWithGunDown, "B");
		Assert.Equal (new[] { plane, "first", killed, shot }, Feed ());
		// Rows are 40 apart and the newest sits at y 0, so older messages move up.
		Assert.Equal (new[] { 120f, 80f, 40f, 0f }, feed.GetComponentsInChildren<UILabel> ().Select (l => l.transform.localPosition.y));
		// About 6 s after they were added, the first two messages have dropped, while the two
		// added 3.1 s ago remain. The lifetime therefore lies between those two ages.
		HostFrames.RunSeconds (3.1f);
		// An attacker of "-1" gives a message with only the victim named.
		feed.AddNewBroadcastMessage (DeathCauses.Drowned, "-1", "C");
		Assert.Equal (new[] { killed, shot, drowned }, Feed ());
		Assert.Equal (new[] { 80f, 40f, 0f }, feed.GetComponentsInChildren<UILabel> ().Select (l => l.transform.localPosition.y));
		World.NoErrors ();
	}

	[Fact]
	public void Every_pool_takes_its_objects_back_and_particles_go_back_after_their_time_but_the_item_hit_one_is_destroyed ()
	{
		World.BigWorld ();
		EngineHost.frameStep = 0.1f;
		GamePool.Pool[] particles = { GamePool.treeParticlePool, GamePool.bulletSmokePool, GamePool.sparkParticlePool,
			GamePool.explosionPool, GamePool.rocketSmokePool, GamePool.sprayOfWaterPool, GamePool.bombingPool };
		GameObject[] used = particles.Select (p => p.Spawn (Vector3.one, Vector3.zero)).ToArray ();
		// This particle is instantiated directly instead of being spawned from a pool.
		GameObject hit = (GameObject)Object.Instantiate (EngineHost.GetPrefab ("Particle_ItemBeHitParticle"));
		foreach (GameObject g in used.Append (hit)) {
			g.GetComponent<ParticleControl> ().Active ();
		}
		HostFrames.RunSeconds (1.9f);
		// At 1.9 s every particle is still playing, and by 2.1 s they have all finished.
		Assert.All (used.Append (hit), g => Assert.True (g.activeSelf));
		HostFrames.RunSeconds (0.2f);
		Assert.All (used, g => Assert.False (g.activeSelf));
		// A destroyed object compares equal to null in Unity, which is why == is used instead of
		// Assert.Null.
		Assert.True (hit == null);
		// Spawning again hands back the same objects in the same order, which shows the pools
		// reused them.
		Assert.Equal (used, particles.Select (p => p.Spawn ()));
		foreach (GamePool.Pool pool in new[] { GamePool.bulletPool, GamePool.rocketPool, GamePool.hpChangeValueText }) {
			GameObject g = pool.Spawn ();
			// Recycling deactivates the object, and the next Spawn returns that same instance.
			pool.Recycle (g);
			Assert.False (g.activeSelf);
			Assert.Same (g, pool.Spawn ());
		}
		World.NoErrors ();
	}
}
