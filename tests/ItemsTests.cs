/*
 * Covers the item system in a BigWorld match: items placed at create points from the shared seed,
 * their bobbing and labels, picking through the master client, backpack slots and buttons,
 * equipment bonuses, healing, trash drops and drops at death. Helpers look up CreateManager and
 * the button center afresh on each use. NextTo lands the local human beside an item and runs a
 * frame so proximity is evaluated. Pick presses the pick button and then runs one more frame,
 * because the pick only takes effect on that frame.
 */
using System;
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;
using Xunit;

/// <summary>Issue 6: items on the map, picking them through the master, the backpack, using and dropping.</summary>
public class ItemsTests
{
	static CreateManager Create { get { return World.Find<CreateManager> ("CreateManager"); } }

	static GameItemButtonCenter Buttons { get { return World.Find<GameItemButtonCenter> ("GameButtonCenter"); } }

	static bool IsWeapon (GameItem g)
	{
		// The test treats anything without equipment and with a name ordered before Medkit as a
		// weapon. Names from Medkit onward are treated as heal items.
		return g.equipment == null && g.gameItemName < GameItemName.Medkit;
	}

	/// <summary>The first item the match spawned that is of the kind.</summary>
	static GameItem Spawned (Func<GameItem, bool> kind)
	{
		// Ids 0 to 63 cover the 64 create points, and First throws if no spawned item matches.
		return Enumerable.Range (0, 64).Select (Create.FindGameItem).First (g => g != null && kind (g));
	}

	static T Child<T> (Component c, string name) where T : Component
	{
		return c.GetComponentsInChildren<T> (true).First (x => x.name == name);
	}

	/// <summary>The local human lands right beside the item.</summary>
	static Human NextTo (GameItem item)
	{
		Human me = World.Me ();
		// The offset of 1.5 units sideways and 0.5 down counts as standing beside the item.
		World.Land (me, item.transform.position + new Vector3 (1.5f, -0.5f, 0f));
		HostFrames.RunFrame ();
		return me;
	}

	static void Pick ()
	{
		Buttons.PickItem ();
		HostFrames.RunFrame ();
	}

	static string[] ItemNames (int seed)
	{
		World.BigWorld (seed);
		// Returns the item names in id order, so equal arrays mean the same layout.
		return Enumerable.Range (0, 64).Select (i => Create.FindGameItem (i).name).ToArray ();
	}

	[Fact]
	public void MatchStartFillsEveryItemCreatePointWithAVirtualItemFromTheSharedSeedThatFindGameItemFinds ()
	{
		Assert.Equal (ItemNames (7), ItemNames (7));
		// A different seed must change at least one item.
		Assert.NotEqual (ItemNames (8), ItemNames (7));
		RandomItemsCreatePoint[] points = Create.GetComponentsInChildren<RandomItemsCreatePoint> ();
		Assert.Equal (64, points.Length);
		for (int i = 0; i < points.Length; i++) {
			GameItem item = Create.FindGameItem (i);
			Assert.True (points [i].hasItem);
			// Item id i sits exactly at create point i.
			Assert.Equal (points [i].transform.position, item.transform.position);
			Assert.Equal ("Item", item.tag);
			Assert.NotEqual (GameItemName.SniperRifle, item.gameItemName);
			// Labels start hidden until a human is near.
			Assert.False (Child<UILabel> (item, "Label").gameObject.activeSelf);
		}
		GameItem[] all = points.Select ((p, i) => Create.FindGameItem (i)).ToArray ();
		Assert.Contains (all, g => g.gameItemName >= GameItemName.Medkit);
		Assert.Contains (all, IsWeapon);
		Assert.Contains (all, g => g.equipment != null);
		// Id 64 is one past the last point, so nothing is found.
		Assert.Null (Create.FindGameItem (64));
		World.NoErrors ();
	}

	[Fact]
	public void ItemsBobUpAndDownAndSpinOnlyWhileTheGameCameraSeesThem ()
	{
		World.BigWorld ();
		Transform near = Child<Transform> (Create.FindGameItem (27), "Model"), far = Child<Transform> (Create.FindGameItem (28), "Model");
		Human me = NextTo (Create.FindGameItem (27));
		// 250 frames span 5 s, which means each frame is 0.02 s.
		float[] heights = Enumerable.Range (0, 250).Select (i => { //5 s
			HostFrames.RunFrame ();
			return near.localPosition.y;
		}).ToArray ();
		// A turn is a frame where the height's direction changes sign, so an up-and-down cycle
		// gives two turns.
		int turns = Enumerable.Range (1, 248).Count (i => (heights [i] - heights [i - 1]) * (heights [i + 1] - heights [i]) < 0f);
		Assert.Equal (0.3f, heights.Max (), 2);
		Assert.Equal (0f, heights.Min (), 2);
		Assert.InRange (turns, 4, 6); //a turn each second
		Assert.InRange (near.localEulerAngles.y, 45f, 135f);
		// The far item stays unrotated because it is not seen.
		Assert.Equal (0f, far.localEulerAngles.y);
		me.transform.position = far.position + new Vector3 (1.5f, -0.5f, 0f);
		HostFrames.RunSeconds (0.5f);
		float stopped = near.localEulerAngles.y;
		HostFrames.RunSeconds (0.5f);
		// Once the human moves to the far item, the near one stops spinning and the far one
		// starts.
		Assert.Equal (stopped, near.localEulerAngles.y);
		Assert.NotEqual (0f, far.localEulerAngles.y);
		World.NoErrors ();
	}

	[Fact]
	public void StandingNextToAnItemShowsItsLabelAndThePickButtonAndWalkingOffHidesThem ()
	{
		World.BigWorld ();
		GameItem item = Create.FindGameItem (27);
		Human me = NextTo (item);
		GameObject label = Child<UILabel> (item, "Label").gameObject;
		Assert.True (label.activeSelf);
		Assert.True (Buttons.pickItemButton.activeSelf);
		me.transform.position += new Vector3 (10f, 0f, 0f);
		// Ten units away is enough to hide both within two frames.
		HostFrames.RunFrames (2);
		Assert.False (label.activeSelf);
		Assert.False (Buttons.pickItemButton.activeSelf);
		me.transform.position -= new Vector3 (10f, 0f, 0f);
		HostFrames.RunFrames (2);
		Assert.True (Buttons.pickItemButton.activeSelf);
		// The label's scale is checked again after coming back.
		Assert.Equal (30f * 0.2166f, label.transform.localScale.x, 3);
		World.NoErrors ();
	}

	[Fact]
	public void PickingAWeaponPutsItIntoTheFirstFreeSlotUpdatesItsButtonAndTakesTheItemOffTheMap ()
	{
		World.BigWorld ();
		GameItem item = Spawned (IsWeapon);
		int id = item.id, ammo = item.gameBackpackItemInfo.itemCountOrAmmo;
		GameItemName name = item.gameItemName;
		Human me = NextTo (item);
		Pick ();
		// The picked weapon lands in slot 1, because slot 0 holds the pistol, as the death test
		// shows.
		Weapon weapon = me.backpack.gameBackpackItemInfos_Weapon [1].weapon;
		Assert.Equal (name, me.backpack.gameBackpackItemInfos_Weapon [1].gameItemName);
		Assert.Equal (name, weapon.gameItemName);
		Assert.Equal (ammo, (int)weapon.ownAmmunitionQuantity);
		Assert.Equal (me.transform, weapon.transform.parent);
		Assert.Equal (name.ToString (), Child<UISprite> (Buttons.gameItemButtons [1], "Icon").spriteName);
		// The count reads bandolier ammo, then a slash, then the ammo the item carried.
		Assert.Equal ((int)weapon.bandolierAmmunitionQuantity + "/" + ammo, Child<UILabel> (Buttons.gameItemButtons [1], "Count").text);
		// Weapon items are destroyed on pick, unlike equipment, which is only hidden.
		Assert.True (item == null);
		Assert.Null (Create.FindGameItem (id));
		Assert.False (Buttons.pickItemButton.activeSelf);
		// The local client is master here, so it answers its own request with the callback RPC.
		Assert.Contains (PhotonServer.sentRPCs, r => r.method == "PickItem_RequestCallBack" && (int)r.args [0] == id);
		World.NoErrors ();
	}

	[Fact]
	public void PackedEquipmentAddsItsBonusesAndUnloadEquipmentPutsItBackOnTheMapWithoutThem ()
	{
		World.BigWorld ();
		GameItem item = Spawned (g => g.equipment != null && g.equipment.maxHp > 0);
		Equipment e = item.equipment;
		Human me = NextTo (item);
		HumanProperty p = me.humanProperty;
		Pick ();
		Assert.Equal (e, me.backpack.equipments [0]);
		// Packing raises both max and current hp by the bonus, starting from 100.
		Assert.Equal (100 + e.maxHp, (int)p.maxHp);
		Assert.Equal (100 + e.maxHp, (int)p.nowHp);
		Assert.Equal (e.defensePercent, (int)p.defensePercent);
		// Equipment is hidden rather than destroyed, so unloading can show the same object again.
		Assert.False (item.gameObject.activeSelf);
		Buttons.UnloadEquipment (0);
		HostFrames.RunFrames (2);
		Assert.Null (me.backpack.equipments [0]);
		Assert.Equal (100, (int)p.maxHp);
		Assert.Equal (100, (int)p.nowHp);
		Assert.Equal (0, (int)p.defensePercent);
		Assert.True (item.gameObject.activeSelf);
		// The returned item keeps its id, and the pick button comes back because the human is
		// still beside it.
		Assert.Equal (item, Create.FindGameItem (item.id));
		Assert.True (Buttons.pickItemButton.activeSelf);
		World.NoErrors ();
	}

	[Fact]
	public void TakingEquipmentOffTakesBackTheHpItAddedButLeavesTheHumanAlive ()
	{
		World.BigWorld ();
		GameItem item = Spawned (g => g.equipment != null && g.equipment.maxHp > 0);
		Human me = NextTo (item);
		HumanProperty p = me.humanProperty;
		p.nowHp = 73;
		Pick ();
		// From 73 hp, packing adds the bonus and unloading takes it away again.
		Assert.Equal (73 + item.equipment.maxHp, (int)p.nowHp);
		Buttons.UnloadEquipment (0);
		HostFrames.RunFrames (2);
		Assert.Equal (73, (int)p.nowHp);
		Pick ();
		p.nowHp = 5;
		Buttons.UnloadEquipment (0);
		HostFrames.RunFrames (2);
		// At 5 hp, removing the bonus would go below 1, so hp stops at 1 and the human stays
		// alive.
		Assert.Equal (1, (int)p.nowHp);
		Assert.False (me.dead);
		World.NoErrors ();
	}

	[Fact]
	public void TappingAHealSlotHealsAndCountsItDownButNotAtFullHealthOrWhenEmpty ()
	{
		World.BigWorld ();
		Human me = NextTo (Spawned (g => g.gameItemName == GameItemName.Bandage));
		Pick ();
		// Button 5 maps to heal slot 1.
		UILabel count = Child<UILabel> (Buttons.gameItemButtons [5], "Count");
		Assert.Equal ("1", count.text);
		Buttons.PressButton (5);
		// At full hp the tap is ignored and the count stays at 1.
		Buttons.ReleaseButton (5);
		Assert.Equal (1, me.backpack.gameBackpackItemInfos_Heal [1].itemCountOrAmmo);
		me.BeHit (50, "-1", DeathCauses.AK47, false, 0, 0);
		for (int i = 0; i < 2; i++) {
			Buttons.PressButton (5);
			Buttons.ReleaseButton (5);
			HostFrames.RunFrame ();
		}
		// After the 50 damage, the first tap uses the one bandage and adds 25 hp. The second tap
		// finds the slot empty and does nothing.
		Assert.Equal (75, (int)me.humanProperty.nowHp);
		Assert.Equal (0, me.backpack.gameBackpackItemInfos_Heal [1].itemCountOrAmmo);
		// A count of zero shows as an empty label.
		Assert.Equal (string.Empty, count.text);
		World.NoErrors ();
	}

	[Theory]
	[InlineData (false, "Weapon slots are full")]
	[InlineData (true, "Equipment backpack is full")]
	public void AFullBackpackShowsTheTipAndLeavesTheItemOnTheMap (bool equipment, string tip)
	{
		World.BigWorld ();
		GameItem item = Spawned (g => equipment ? g.equipment != null : g.gameItemName == GameItemName.AK47);
		Human me = NextTo (item);
		for (int i = 0; i < 6; i++) {
			if (equipment) {
				// Spawned returns the first equipment other than the target, so the same equipment
				// is packed six times.
				me.backpack.GetEquipment (Spawned (g => g.equipment != null && g != item).equipment);
			} else if (i < 3) {
				// Three weapons are packed, each two enum values apart starting at Shotgun, which
				// with the pistol fills every weapon slot.
				me.backpack.GetItem (new GameBackpackItemInfo { gameItemName = GameItemName.Shotgun + 2 * i, itemCountOrAmmo = 5 });
			}
		}
		Pick ();
		Assert.Equal (tip, Child<UILabel> (UnityEngine.Object.FindObjectsOfType<MessageWindow> () [0], "Message").text);
		Assert.True (item.gameObject.activeSelf);
		// A refused pick leaves the item on the map, not marked as picked, and still findable.
		Assert.False (item.bePick);
		Assert.Equal (item, Create.FindGameItem (item.id));
		World.NoErrors ();
	}

	[Fact]
	public void WithEverySlotTakenAWeaponOfAKindAlreadyPackedAddsItsAmmoToThatSlot ()
	{
		World.BigWorld ();
		GameItem item = Spawned (g => g.gameItemName == GameItemName.AK47);
		Human me = NextTo (item);
		foreach (GameItemName name in new[] { GameItemName.Shotgun, GameItemName.AK47, GameItemName.RPG }) {
			me.backpack.GetItem (new GameBackpackItemInfo { gameItemName = name, itemCountOrAmmo = 5 });
		}
		Pick ();
		// The AK47 already packed in slot 2 had 5 ammo, so 65 means the item added 60 to that slot
		// rather than needing a free one.
		Assert.Equal (65, (int)me.backpack.gameBackpackItemInfos_Weapon [2].weapon.ownAmmunitionQuantity);
		Assert.Equal ("5/65", Child<UILabel> (Buttons.gameItemButtons [2], "Count").text);
		Assert.True (item == null);
		// Merging ammo counts as success, so no tip window opens.
		Assert.Empty (UnityEngine.Object.FindObjectsOfType<MessageWindow> ());
		World.NoErrors ();
	}

	[Fact]
	public void AClientThatIsNotTheMasterAsksTheMasterAndGetsTheItemOnlyWhenTheMasterGivesIt ()
	{
		World.BigWorld ();
		GameItem item = Spawned (IsWeapon);
		GameItemName name = item.gameItemName;
		Human me = NextTo (item);
		PhotonServer.AddRemotePlayer (2);
		PhotonServer.SetMaster (2);
		Pick ();
		// As a non-master, the client only sends the request to the master client and packs
		// nothing yet.
		Assert.Contains (PhotonServer.sentRPCs, r => r.method == "PickItem_RequestToMasterClient" && r.target == PhotonTargets.MasterClient && (int)r.args [0] == item.id);
		Assert.Equal (GameItemName.None, me.backpack.gameBackpackItemInfos_Weapon [1].gameItemName);
		Assert.True (item != null);
		// The callback from player 2 completes the pick on the next frame.
		PhotonServer.DeliverRPC (me.photonView, "PickItem_RequestCallBack", 2, item.id);
		HostFrames.RunFrame ();
		Assert.Equal (name, me.backpack.gameBackpackItemInfos_Weapon [1].gameItemName);
		Assert.True (item == null);
		World.NoErrors ();
	}

	[Fact]
	public void TheMasterGivesAnItemOnceAndThePickButtonGoesWhenAnotherPlayerTookIt ()
	{
		World.BigWorld ();
		GameItem item = Spawned (g => g.equipment != null);
		Human me = NextTo (item);
		Assert.True (Buttons.pickItemButton.activeSelf);
		// The local client is master and receives the other player's request.
		Human other = World.Other (2, "T2", item.transform.position - new Vector3 (1.5f, 0.5f, 0f));
		PhotonServer.DeliverRPC (other.photonView, "PickItem_RequestToMasterClient", 2, item.id);
		HostFrames.RunFrame ();
		Assert.Equal (item.equipment, other.backpack.equipments [0]);
		Assert.Contains (PhotonServer.sentRPCs, r => r.method == "PickItem_RequestCallBack" && r.viewID == other.photonView.viewID);
		// The local pick button hides once another player has taken the item.
		Assert.False (Buttons.pickItemButton.activeSelf);
		me.PickItem_Request (item.id);
		// A second request for the same id, from either side, gives nothing, so the item goes out
		// only once.
		PhotonServer.DeliverRPC (other.photonView, "PickItem_RequestToMasterClient", 2, item.id);
		Assert.Null (me.backpack.equipments [0]);
		Assert.Null (other.backpack.equipments [1]);
		World.NoErrors ();
	}

	[Fact]
	public void AWeaponDraggedOntoTrashIsDroppedInFrontAsTheNearestItemWithItsAmmoAndCanBePickedBack ()
	{
		World.BigWorld ();
		GameItem heal = Spawned (g => g.gameItemName == GameItemName.Medkit);
		Human me = NextTo (heal);
		me.backpack.GetItem (new GameBackpackItemInfo { gameItemName = GameItemName.AK47, itemCountOrAmmo = 45 });
		Buttons.PressButton (1);
		// Dragging over the trash before releasing drops the slot's weapon instead of using it.
		Buttons.DragOverButtonOnTrash ();
		Buttons.ReleaseButton (1);
		HostFrames.RunFrame ();
		Assert.Equal (GameItemName.None, me.backpack.gameBackpackItemInfos_Weapon [1].gameItemName);
		Assert.Equal (string.Empty, Child<UISprite> (Buttons.gameItemButtons [1], "Icon").spriteName);
		// Id 200000 is where the dropped item is found.
		GameItem dropped = Create.FindGameItem (200000);
		Assert.Equal (GameItemName.AK47, dropped.gameItemName);
		Assert.Equal (45, dropped.gameBackpackItemInfo.itemCountOrAmmo);
		// The drop lands 1.5 units from the human.
		Assert.Equal (1.5f, Vector3.Distance (me.transform.position, dropped.transform.position), 3);
		Assert.True (Child<UILabel> (dropped, "Label").gameObject.activeSelf);
		// Only the nearest item shows its label, so the medkit's label is hidden.
		Assert.False (Child<UILabel> (heal, "Label").gameObject.activeSelf);
		Pick ();
		// Picking the drop back restores its 45 ammo, and the medkit stays on the map.
		Assert.Equal (45, (int)me.backpack.gameBackpackItemInfos_Weapon [1].weapon.ownAmmunitionQuantity);
		Assert.True (heal != null);
		World.NoErrors ();
	}

	[Fact]
	public void AtDeathTheBackpackDropsEveryWeaponHealAndEquipmentAroundTheBodyButNotThePistol ()
	{
		World.BigWorld ();
		GameItem equipment = Spawned (g => g.equipment != null);
		Human me = NextTo (equipment);
		Pick ();
		me.backpack.GetItem (new GameBackpackItemInfo { gameItemName = GameItemName.AK47, itemCountOrAmmo = 60 });
		me.backpack.GetItem (new GameBackpackItemInfo { gameItemName = GameItemName.Medkit, itemCountOrAmmo = 2 });
		// 1000 damage kills the human outright.
		me.BeHit (1000, "-1", DeathCauses.AK47, false, 0, 0);
		HostFrames.RunFrame ();
		GameItem[] dropped = UnityEngine.Object.FindObjectsOfType<GameItem> ().Where (g => Vector3.Distance (g.transform.position, me.transform.position) < 2.1f).ToArray ();
		// Exactly three items lie within 2.1 units of the body: the AK47 with its 60 ammo, the two
		// medkits and the equipment.
		Assert.Equal (3, dropped.Length);
		Assert.Contains (dropped, g => g.gameItemName == GameItemName.AK47 && g.gameBackpackItemInfo.itemCountOrAmmo == 60);
		Assert.Contains (dropped, g => g.gameItemName == GameItemName.Medkit && g.gameBackpackItemInfo.itemCountOrAmmo == 2);
		Assert.Contains (equipment, dropped);
		Assert.Null (me.backpack.equipments [0]);
		// The pistol stays in slot 0 and is never dropped.
		Assert.Equal (GameItemName.Pistol, me.backpack.gameBackpackItemInfos_Weapon [0].gameItemName);
		World.NoErrors ();
	}
}
