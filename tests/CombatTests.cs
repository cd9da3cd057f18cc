/*
 * Tests combat in a headless BigWorld match with the local human (player 1, "Team1") against other
 * clients' humans. The static fields me and foe are set afresh by Fight, or me alone by
 * World.Landed in tests that never read foe. Give, Tap and Touch each advance frames, so asserts
 * after them see what those frames did. Count reads a slot button's label as loaded/total carried,
 * which is empty once the slot is empty. Outcomes are read from sent RPCs, labels, hp and scene
 * objects.
 */
using System.Linq;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Combat in BigWorld: the local human (id 1, "Team1") against other clients' humans, from the item
/// buttons and the engine's trigger messages down to the kill feed and the end of the match.
/// </summary>
public class CombatTests
{
	static Human me, foe;

	static GameItemButtonCenter Buttons { get { return World.Find<GameItemButtonCenter> ("GameButtonCenter"); } }

	/// <summary>
	/// nowHp starts at 100 in these tests, as the hit and healing asserts show.
	/// </summary>
	static int Hp { get { return me.humanProperty.nowHp; } }

	static string Feed { get { return string.Join ("\n", World.Find<BroadcastSystem> ("BroadcastSystem").GetComponentsInChildren<UILabel> ().Select (l => l.text)); } }

	/// <summary>The local human landed, an enemy's human (id 2, "Team2") east of it, weapons past their first shot interval.</summary>
	static void Fight (float foeEast = 10f)
	{
		// Running 1.5 s after landing lets the weapons' first shot interval pass before a test
		// fires.
		me = World.Landed (new Vector3 (2000f, 0f, 2000f));
		foe = World.Other (2, "Team2", new Vector3 (2000f + foeEast, 0f, 2000f));
		HostFrames.RunSeconds (1.5f);
	}

	/// <summary>An item dropped at the local human's feet and picked up.</summary>
	static void Give (GameItemName item, int count)
	{
		CreateManager createManager = World.Find<CreateManager> ("CreateManager");
		// A new drop id is taken so the drop does not clash with existing items; the pickup
		// request then needs one frame.
		int id = createManager.NewDropItemID ();
		createManager.DropGameItem (id, item, count, me.transform.position);
		me.PickItem_Request (id);
		HostFrames.RunFrame ();
	}

	static void Tap (int slot)
	{
		Buttons.PressButton (slot);
		HostFrames.RunFrame ();
		Buttons.ReleaseButton (slot);
		HostFrames.RunFrame ();
	}

	static string Count (int slot)
	{
		// Inactive children are searched too, so an empty slot reads as an empty string rather
		// than failing.
		return Buttons.gameItemButtons [slot].GetComponentInChildren<UILabel> (true).text;
	}

	/// <summary>One finger on the screen for a frame (the UI camera maps 360 pixels to one unit around the centre).</summary>
	static void Touch (int finger, TouchPhase phase, float x, float y)
	{
		// Clearing both before and after keeps the touch to exactly this one frame.
		Input.touchList.Clear ();
		Input.touchList.Add (new Touch { fingerId = finger, phase = phase, position = new Vector2 (x, y) });
		HostFrames.RunFrame ();
		Input.touchList.Clear ();
	}

	/// <summary>The shooter's client replays a shot of its slot 1 at the local human.</summary>
	static void ShootAtMe (Human shooter, GameItemName weapon)
	{
		// The targeted form of RPCOpenFire: slot 1, the target's view id, the kind "Human", the
		// direction from shooter to target and the weapon. The untargeted form, seen below,
		// carries just the slot, the direction and the weapon.
		PhotonServer.DeliverRPC (shooter.photonView, "RPCOpenFire", shooter.photonView.ownerId, 1, me.photonView.viewID, "Human",
			me.transform.position - shooter.transform.position, (int)weapon);
	}

	static string Label (string name)
	{
		// Single throws unless exactly one label has that object name.
		return Object.FindObjectsOfType<UILabel> ().Single (l => l.gameObject.name == name).text;
	}

	static int Active<T> () where T : Component
	{
		return Object.FindObjectsOfType<T> ().Length;
	}

	static GameItem DroppedNearMe (GameItemName item)
	{
		// The first matching item within 3 units of the local human counts, or null if there is
		// none.
		return Object.FindObjectsOfType<GameItem> ().FirstOrDefault (i => i.gameItemName == item && (i.transform.position - me.transform.position).magnitude < 3f);
	}

	// ---------------------------------------------------------------- item buttons

	[Fact]
	public void HoldingASniperSlotOpensTheScopeAndStopsMoving_ARightHalfTouchAimsAtTheEnemy_ReleasingFiresAtIt ()
	{
		Fight ();
		Give (GameItemName.SniperRifle, 10);
		Assert.Equal ("12/9999", Count (0));
		// Counts are loaded/total carried: pistol 12 of an endless 9999; 10 sniper rounds load 5.
		Assert.Equal ("5/10", Count (1));

		Buttons.PressButton (1);
		Assert.Equal (GameItemName.SniperRifle, me.humanFireControlSystem.weapon.gameItemName);
		//移动摇杆（左下，屏幕 208,198）向上推一秒：开着瞄准镜不动
		Touch (0, TouchPhase.Began, 208f, 198f);
		for (int i = 0; i < 50; i++) {
			Touch (0, TouchPhase.Moved, 208f, 298f);
		}
		Touch (0, TouchPhase.Ended, 208f, 298f);
		// Fifty frames of pushing the move stick leave the human in place while the scope is open;
		// the wide orthographic size is the scope view.
		Assert.Equal (new Vector3 (2000f, 0f, 2000f), me.transform.position);
		Assert.True (World.Find<Camera> ("GameCamera").orthographicSize > 50f);

		//瞄准摇杆（右下，屏幕 1072,198）向右拖，朝东边的敌人
		GameObject aimRay = me.GetComponentInChildren<WeaponAimRay> (true).gameObject;
		Touch (1, TouchPhase.Began, 1072f, 198f);
		// A 100-pixel drag right needs two Moved frames before the body faces east toward the foe.
		Touch (1, TouchPhase.Moved, 1172f, 198f);
		Touch (1, TouchPhase.Moved, 1172f, 198f);
		Assert.True (aimRay.activeSelf);
		Assert.True (Vector3.Angle (Vector3.right, me.humanFireControlSystem.body.forward) < 1f);
		Touch (1, TouchPhase.Ended, 1172f, 198f);
		Assert.False (aimRay.activeSelf);

		Buttons.ReleaseButton (1);
		HostFrames.RunFrame ();
		// One shot takes one round from both numbers: 5/10 becomes 4/9.
		Assert.Equal ("4/9", Count (1));
		SentRPC shot = PhotonServer.sentRPCs.Last (r => r.method == "RPCOpenFire");
		// A targeted shot puts the foe's view id in the second argument.
		Assert.Equal (foe.photonView.viewID, shot.args [1]);
		World.NoErrors ();
	}

	[Fact]
	public void WhileOneItemButtonIsHeld_AnotherButtonsPressAndReleaseDoNothing ()
	{
		Fight ();
		Give (GameItemName.Shotgun, 10);
		Buttons.PressButton (0);
		Buttons.PressButton (1);
		// Slot 0 already owns the press, so slot 1 neither selects its weapon nor fires on
		// release.
		Assert.Equal (GameItemName.Pistol, me.humanFireControlSystem.weapon.gameItemName);
		Buttons.ReleaseButton (1);
		HostFrames.RunFrame ();
		Assert.Equal ("5/10", Count (1));
		Assert.Equal ("12/9999", Count (0));
		Buttons.ReleaseButton (0);
		HostFrames.RunFrame ();
		Assert.Equal ("11/9999", Count (0));
		World.NoErrors ();
	}

	[Fact]
	public void ReleasingASlotOverTheReloadButtonReloadsIt_OverTheTrashButtonDropsTheWeaponOnTheMap ()
	{
		Fight ();
		Give (GameItemName.AK47, 60);
		Tap (1);
		HostFrames.RunSeconds (0.3f);
		// The AK47 fires a 3-round burst: 30/60 becomes 27/57.
		Assert.Equal ("27/57", Count (1));

		Buttons.PressButton (1);
		Buttons.DragOverButtonOnReload ();
		Buttons.ReleaseButton (1);
		Buttons.DragOutButtonOnReload ();
		HostFrames.RunSeconds (2.1f);
		// Reloading refills the loaded rounds from the carried ones, so the total stays 57 while
		// loaded goes back to 30.
		Assert.Equal ("30/57", Count (1));

		Buttons.PressButton (1);
		Buttons.DragOverButtonOnTrash ();
		Buttons.ReleaseButton (1);
		Buttons.DragOutButtonOnTrash ();
		HostFrames.RunFrame ();
		Assert.Equal (string.Empty, Count (1));
		// The dropped weapon keeps the whole total of 57 it carried.
		Assert.Equal (57, DroppedNearMe (GameItemName.AK47).gameBackpackItemInfo.itemCountOrAmmo);
		World.NoErrors ();
	}

	[Fact]
	public void AnUnfiredWeaponReloadedFromItsSlotShowsItsCountOnThatSlotsButton ()
	{
		Fight ();
		Give (GameItemName.GatlingGun, 10);
		string pistol = Count (0);
		Buttons.PressButton (1);
		Buttons.DragOverButtonOnReload ();
		Buttons.ReleaseButton (1);
		Buttons.DragOutButtonOnReload ();
		HostFrames.RunSeconds (5f);
		Assert.Equal (pistol, Count (0));
		// A reload on slot 1 updates slot 1's label only; slot 0 keeps the pistol's count.
		Assert.Equal ("10/10", Count (1));
		World.NoErrors ();
	}

	// ---------------------------------------------------------------- firing

	[Theory]
	[InlineData (GameItemName.Pistol, 0, "11/9999", 1, 0)]
	[InlineData (GameItemName.Shotgun, 10, "4/9", 5, 0)]
	[InlineData (GameItemName.AK47, 10, "7/7", 3, 0)]
	[InlineData (GameItemName.GatlingGun, 10, "9/9", 1, 0)]
	[InlineData (GameItemName.RPG, 10, "0/9", 0, 1)]
	[InlineData (GameItemName.Grenade, 3, "1/2", 0, 1)]
	[InlineData (GameItemName.SniperRifle, 10, "4/9", 1, 0)]
	public void EachWeaponFiresItsOwnShotStraightAheadWithNoEnemyInView_AndItsButtonCountFollowsTheAmmo (GameItemName weapon, int ammo, string count, int bullets, int explosives)
	{
		me = World.Landed (new Vector3 (2000f, 0f, 2000f));
		HostFrames.RunSeconds (1.5f);
		int slot = weapon == GameItemName.Pistol ? 0 : 1;
		if (slot == 1) {
			Give (weapon, ammo);
		}
		Tap (slot);
		HostFrames.RunSeconds (0.6f);
		Assert.Equal (count, Count (slot));
		Assert.Equal (bullets, Active<Bullet> ());
		Assert.Equal (explosives, Active<Rocket> () + Active<Grenade> ());
		SentRPC shot = PhotonServer.sentRPCs.Single (r => r.method == "RPCOpenFire");
		// With no enemy in view the shot is untargeted and goes along the body's forward.
		Assert.Equal (new object[] { slot, me.humanFireControlSystem.body.forward, (int)weapon }, shot.args);
		World.NoErrors ();
	}

	[Fact]
	public void AnAK47BurstEndsWithTheLastRound ()
	{
		me = World.Landed (new Vector3 (2000f, 0f, 2000f));
		HostFrames.RunSeconds (1.5f);
		Give (GameItemName.AK47, 1);
		Tap (1);
		HostFrames.RunSeconds (0.6f);
		Assert.Equal (1, Active<Bullet> ());
		// A single round gives a one-bullet burst and empties the slot.
		Assert.Equal (string.Empty, Count (1));
		World.NoErrors ();
	}

	[Fact]
	public void ATapWithinTheWeaponsShotIntervalDoesNotFire ()
	{
		Fight ();
		Give (GameItemName.Shotgun, 10);
		Tap (1);
		HostFrames.RunSeconds (0.5f);
		Tap (1);
		// A second tap 0.5 s later is ignored; one 0.6 s after that (1.1 s) fires, so the
		// shotgun's interval is between the two.
		Assert.Equal ("4/9", Count (1));
		HostFrames.RunSeconds (0.6f);
		Tap (1);
		Assert.Equal ("3/8", Count (1));
		World.NoErrors ();
	}

	[Fact]
	public void AnEmptyBandolierReloadsInTheTimeScaledByReloadSpeed_ShowingTheReloadingBarOnTheButton ()
	{
		Fight ();
		Give (GameItemName.RPG, 3);
		me.humanProperty.weaponReloadSpeedPercent = 150;
		Tap (1);
		GameObject bar = Buttons.gameItemButtons [1].GetComponentInChildren<ReloadingUI> (true).gameObject;
		Assert.Equal ("0/2", Count (1));
		Assert.True (bar.activeSelf);
		HostFrames.RunSeconds (1.3f);
		Assert.Equal ("0/2", Count (1));
		HostFrames.RunSeconds (0.3f);
		// At 150% reload speed the reload ends between 1.3 and 1.6 s after the shot, and the bar
		// hides with it.
		Assert.Equal ("1/2", Count (1));
		Assert.False (bar.activeSelf);
		World.NoErrors ();
	}

	[Fact]
	public void FiringTheLastRoundDropsTheWeaponAndGoesBackToThePistol ()
	{
		Fight ();
		Give (GameItemName.RPG, 1);
		Tap (1);
		Assert.Equal (string.Empty, Count (1));
		// Slot 1 is cleared and the pistol is selected again in the same Tap.
		Assert.Equal (GameItemName.None, me.backpack.gameBackpackItemInfos_Weapon [1].gameItemName);
		Assert.Equal (GameItemName.Pistol, me.humanFireControlSystem.weapon.gameItemName);
		Assert.Contains (PhotonServer.sentRPCs, r => r.method == "ClearWeaponInfo");
		HostFrames.RunSeconds (2.1f);
		// The dropped RPG object is gone within 2.1 s.
		Assert.DoesNotContain (Object.FindObjectsOfType<Weapon> (), w => w.gameItemName == GameItemName.RPG);
		World.NoErrors ();
	}

	[Fact]
	public void AGrenadeIsThrownHalfASecondAfterTheTap_TowardWhereThePlayerAimed ()
	{
		me = World.Landed (new Vector3 (2000f, 0f, 2000f));
		HostFrames.RunSeconds (1.5f);
		Give (GameItemName.Grenade, 3);
		Buttons.PressButton (1);
		Touch (1, TouchPhase.Began, 1072f, 198f);
		Touch (1, TouchPhase.Moved, 1172f, 198f);
		Touch (1, TouchPhase.Moved, 1172f, 198f);
		Touch (1, TouchPhase.Ended, 1172f, 198f);
		Buttons.ReleaseButton (1);
		HostFrames.RunSeconds (0.4f);
		// The grenade is not out at 0.4 s and is out by 0.6 s.
		Assert.Equal (0, Active<Grenade> ());
		HostFrames.RunSeconds (0.2f);
		Grenade grenade = Object.FindObjectsOfType<Grenade> ().Single ();
		HostFrames.RunSeconds (0.8f);
		Vector3 flown = grenade.transform.position - me.transform.position;
		// 0.8 s later it is over 8 units east of the human and within 1 unit of its z, along the
		// aim.
		Assert.True (flown.x > 8f && Mathf.Abs (flown.z) < 1f, flown.ToString ());
		World.NoErrors ();
	}

	// ---------------------------------------------------------------- hits and health

	[Fact]
	public void AnEnemysReplayedShotHitsTheLocalHuman_ScaledByItsAttackPercentAndCrit_WithHpBarAndHpText ()
	{
		Fight ();
		foe.humanProperty.weaponAtkPercent = 200;
		foe.humanProperty.critPercent = 100;
		ShootAtMe (foe, GameItemName.Pistol);
		HostFrames.RunSeconds (0.3f);
		// 30 damage at 200% attack and 100% crit (×1.5, as in the car test) takes 100 to 70.
		Assert.Equal (70, Hp);
		// The hp bar is scaled to nowHp over 100, here 0.7.
		Assert.Equal (0.7f, me.GetComponent<HumanUIs> ().hpUI.hpBarSprite.transform.localScale.x, 3);
		Assert.Contains ("[ff0000]-30", Object.FindObjectsOfType<HpChangeValueText> ().Select (t => t.GetComponent<UILabel> ().text));
		Assert.Equal (0, Active<Bullet> ());
		// RPCHit carries the damage 30, the shooter id "2" and true for the crit.
		Assert.Equal (new object[] { 30, "2", true, 0, 0 }, PhotonServer.sentRPCs.Single (r => r.method == "RPCHit").args);
		World.NoErrors ();
	}

	[Fact]
	public void ABulletFliesOnPastTheShootersTeammatesAndItems_AndStopsAtATree ()
	{
		me = World.Landed (new Vector3 (2003f, 0f, 2040f));
		Human mate = World.Other (3, "Team1", new Vector3 (2015f, 0f, 2040f));
		World.Find<CreateManager> ("CreateManager").DropGameItem (7, GameItemName.Medkit, 1, new Vector3 (2008f, 0.5f, 2040f));
		PhotonServer.DeliverRPC (mate.photonView, "RPCOpenFire", 3, 1, Vector3.left, (int)GameItemName.Pistol);
		HostFrames.RunSeconds (0.2f);
		Bullet bullet = Object.FindObjectsOfType<Bullet> ().Single ();
		// The teammate at x 2015 fires west; within 0.2 s the bullet has passed the local human at
		// 2003 and the medkit at 2008 without harm.
		Assert.True (bullet.transform.position.x < 2002f);
		Assert.Equal (100, Hp);
		HostFrames.RunSeconds (0.25f);
		// By 0.45 s the bullet is inactive, stopped, as the test name says, by a tree.
		Assert.False (bullet.gameObject.activeSelf);
		World.NoErrors ();
	}

	[Theory]
	[InlineData (GameItemName.RPG, 40)]
	[InlineData (GameItemName.Grenade, 50)]
	public void AnEnemysRocketOrGrenadeExplodesIntoAnAreaDamageThatHurtsTheLocalHuman (GameItemName weapon, int hpLeft)
	{
		// The foe stands 17 units away so the explosive travels before its area damage lands.
		Fight (17f);
		ShootAtMe (foe, weapon);
		HostFrames.RunSeconds (2.2f);
		Assert.Equal (hpLeft, Hp);
		World.NoErrors ();
	}

	[Fact]
	public void AHitLessDefensePoisonsAndSlows_PoisonTicksThreeTimes_AnEnergyDrinkHealsUpToFull ()
	{
		Fight ();
		me.humanProperty.defensePercent = 50;
		foe.humanProperty.AddSkillTypeValue (SkillType.Poison, 3);
		foe.humanProperty.AddSkillTypeValue (SkillType.Ice, 25);
		ShootAtMe (foe, GameItemName.Pistol);
		HostFrames.RunSeconds (0.2f);
		// 50% defense cuts the pistol hit to 5.
		Assert.Equal (95, Hp);

		Touch (0, TouchPhase.Began, 208f, 198f);
		for (int i = 0; i < 50; i++) {
			Touch (0, TouchPhase.Moved, 208f, 298f);
		}
		Touch (0, TouchPhase.Ended, 208f, 298f);
		// Slowed by the ice skill, fifty frames of the move stick carry the human 6 units.
		Assert.Equal (6f, me.transform.position.z - 2000f, 0);

		HostFrames.RunSeconds (2f);
		// Three poison ticks of 3 each: 95 to 86.
		Assert.Equal (86, Hp);
		Give (GameItemName.EnergyDrink, 1);
		// Slot 6 holds the picked energy drink.
		Tap (6);
		HostFrames.RunSeconds (2f);
		Assert.Equal (98, Hp);
		HostFrames.RunSeconds (2f);
		// Healing goes 86, 98, then stops at full 100.
		Assert.Equal (100, Hp);
		World.NoErrors ();
	}

	[Fact]
	public void WalkingOffTheMapsEdgeWithTheMoveStickFallsAndDrownsTheLocalHuman ()
	{
		me = World.Landed (new Vector3 (4995f, 0f, 2000f)); //the ground ends at x 5000
		Vector3 stick = World.Find<Joystick> ("HumanJoystick").joystick_Texture1.position + Vector3.right * 0.25f;
		// The stick point is turned into pixels at 360 per unit around the screen centre (640,
		// 360); the touch is never cleared, so it stays held as Began.
		Input.touchList.Add (new Touch { position = new Vector2 (640f + stick.x * 360f, 360f + stick.y * 360f), phase = TouchPhase.Began });
		HostFrames.RunSeconds (1.5f);
		Assert.True (me.transform.position.y < -1f);
		Assert.False (me.dead);
		// The human is below y -1 after 1.5 s but still alive; it dies between 1.5 and 7.5 s.
		HostFrames.RunSeconds (6f);
		Assert.True (me.dead);
		Assert.Contains (" drowned", Feed);
		World.NoErrors ();
	}

	// ---------------------------------------------------------------- death and the end of the match

	[Fact]
	public void KillingTheLastEnemyAnnouncesItInGreen_CountsTheKill_HidesAndRemovesTheBody_AndShowsWin ()
	{
		Fight ();
		// The foe (player 2) dies to killer "1", the local player, by pistol.
		PhotonServer.DeliverRPC (foe.photonView, "Die", 2, "1", (int)DeathCauses.Pistol);
		HostFrames.RunFrame ();
		// A kill by the local player is shown in green.
		Assert.Contains ("Player2 was shot by [00ff00]", Feed);
		Assert.Equal ("1", Label ("KillCount"));
		// One survivor left means the local human wins.
		Assert.Equal (1, GameManager.leftSurvivorCount);
		Assert.All (foe.bodys.GetComponentsInChildren<Renderer> (), r => Assert.False (r.enabled));
		HostFrames.RunSeconds (2.6f);
		Assert.Equal ("  W I N", Label ("WinLabel"));
		Assert.Equal ("#1", Label ("Rank"));
		Assert.True (foe != null);
		HostFrames.RunSeconds (0.5f);
		// The body is removed between 2.6 and 3.1 s.
		Assert.True (foe == null);
		World.NoErrors ();
	}

	[Fact]
	public void ATeammatesKillAndATeammatesDeathAreAnnouncedInTheTeammatesColour_WithoutCountingAKill ()
	{
		Fight ();
		Human mate = World.Other (3, "Team1", new Vector3 (1990f, 0f, 2000f));
		World.Other (4, "Team2", new Vector3 (2000f, 0f, 1990f));
		PhotonServer.DeliverRPC (foe.photonView, "Die", 2, "3", (int)DeathCauses.AK47);
		PhotonServer.DeliverRPC (mate.photonView, "Die", 3, "4", (int)DeathCauses.Shotgun);
		HostFrames.RunFrame ();
		// A teammate, as killer or victim, is shown in yellow, and its kill is not counted as the
		// local player's.
		Assert.Contains ("Player2 was shot by [ffff00]Player3[ffffff] with an AK47", Feed);
		Assert.Contains ("[ffff00]Player3[ffffff] was shot by Player4 with a shotgun", Feed);
		Assert.Equal ("0", Label ("KillCount"));
		World.NoErrors ();
	}

	[Fact]
	public void AnEnemyKillingTheLocalHumanEndsItsMatch_DropsItsBackpackAroundTheBody_AndRemovesItAfterThreeSeconds ()
	{
		Fight ();
		Give (GameItemName.Shotgun, 10);
		Give (GameItemName.Medkit, 1);
		// With 10 hp, a single pistol hit kills.
		me.humanProperty.nowHp = 10;
		ShootAtMe (foe, GameItemName.Pistol);
		HostFrames.RunSeconds (0.3f);
		Assert.True (me.dead);
		Assert.Contains (" was shot by Player2 with a pistol", Feed);
		Assert.Contains (PhotonServer.sentRPCs, r => r.method == "Die");
		Assert.Equal ("#2", Label ("Rank"));
		// The shotgun drops with its total of 10.
		Assert.Equal (10, DroppedNearMe (GameItemName.Shotgun).gameBackpackItemInfo.itemCountOrAmmo);
		Assert.NotNull (DroppedNearMe (GameItemName.Medkit));
		HostFrames.RunSeconds (3f);
		Assert.True (me == null);
		World.NoErrors ();
	}

	[Fact]
	public void ForceDieKicksAnUnresponsivePlayerWithoutAnAnnouncement_EvenFromAnIntactCar_AKickedLocalPlayerLeavesForTheMenu ()
	{
		Fight ();
		// View id 500 is the car from the first create point.
		Car car = PhotonView.Find (500).GetComponent<Car> ();
		Human rider = World.Other (3, "Team3", car.transform.position + new Vector3 (6f, 0f, 0f));
		PhotonServer.DeliverRPC (car.photonView, "GetOnCar_RequestToMasterClient", 3, rider.photonView.viewID);
		rider.ForceDie ();
		HostFrames.RunFrame ();
		Assert.True (rider.dead && rider.nowCar == null);
		foe.ForceDie ();
		HostFrames.RunFrame ();
		Assert.True (foe.dead);
		// ForceDie adds no feed line, but a Die RPC is still sent for the foe's view.
		Assert.DoesNotContain ("Player2", Feed);
		Assert.Contains (PhotonServer.sentRPCs, r => r.method == "Die" && r.viewID == foe.photonView.viewID);
		// A Die for the local human with killer "-1" sends it back to the Menu scene within two
		// frames.
		PhotonServer.DeliverRPC (me.photonView, "Die", 2, "-1", (int)DeathCauses.Fighting);
		HostFrames.RunFrames (2);
		Assert.Equal ("Menu", SceneManager.GetActiveScene ().name);
		World.NoErrors ();
	}

	[Theory]
	[InlineData (0, true, 10)]
	[InlineData (5, false, 4)]
	public void TheRatePromptOpensAtTheEndOfEveryTenthMatch_RatingReturnsToTheMenu (int rateCountdown, bool shown, int savedCountdown)
	{
		Fight ();
		PlayerPrefs.SetInt ("Rate", rateCountdown);
		foe.ForceDie ();
		HostFrames.RunSeconds (3.1f);
		RateWindow rateWindow = Object.FindObjectsOfType<RateWindow> ().SingleOrDefault ();
		Assert.Equal (shown, rateWindow != null);
		Assert.Equal (savedCountdown, PlayerPrefs.GetInt ("Rate", 0));
		if (shown) {
			rateWindow.Rate ();
			HostFrames.RunFrames (2);
			Assert.Equal ("market://details?id=YOUR_PACKAGE_ID", Application.lastOpenedURL);
			Assert.Equal ("Menu", SceneManager.GetActiveScene ().name);
		}
		World.NoErrors ();
	}

	[Fact]
	public void TamperingWithAnObscuredStatIsDetectedAndTheCheaterLeavesTheRoomForTheMenu ()
	{
		Fight ();
		object attack = me.humanProperty.weaponAtkPercent;
		// The ObscuredInt is boxed so reflection can set its private fakeValue in place; the
		// unboxed copy is then stored back on humanProperty.
		typeof(ObscuredInt).GetField ("fakeValue", BindingFlags.Instance | BindingFlags.NonPublic).SetValue (attack, 999);
		me.humanProperty.weaponAtkPercent = (ObscuredInt)attack;
		// Firing reads the altered stat, which leads back to the Menu within two frames.
		Tap (0);
		HostFrames.RunFrames (2);
		Assert.Equal ("Menu", SceneManager.GetActiveScene ().name);
		World.NoErrors ();
	}
}
