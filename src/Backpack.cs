using UnityEngine;

/// <summary>
/// A human's backpack: 4 weapon slots (buttons 0-3, slot 0 the infinite pistol), the heal slots
/// after them (buttons 4-6: medkits, bandages, energy drinks) and the equipment backpack. Picks run
/// on every client (Human.GetItem); drops are sent by the owner to every client, each putting the
/// same item with the same id back on the map.
/// </summary>
public class Backpack : Photon.PunBehaviour
{
	[HideInInspector]
	public GameBackpackItemInfo[] gameBackpackItemInfos_Weapon;
	[HideInInspector]
	public GameBackpackItemInfo[] gameBackpackItemInfos_Heal;
	[HideInInspector]
	public Equipment[] equipments;
	[HideInInspector]
	public HumanFireControlSystem humanFireControlSystem;

	[SerializeField]
	private int equipmentBackpackSize = 6;

	//无限弹药的武器（手枪）拥有的弹药
	private const int InfiniteAmmunition = 9999;

	private Human human;
	private HumanAudio humanAudio;
	private bool isMine;
	private int dropCount;

	void Awake ()
	{
		human = GetComponent<Human> ();
		humanAudio = GetComponent<HumanAudio> ();
		humanFireControlSystem = human.humanFireControlSystem;

		//每个人物都以 0 号格子的手枪开局（Human.Initialized 只给自己的人物传入同样的格子），
		//这样别的玩家的背包副本里格子编号也一致
		gameBackpackItemInfos_Weapon = new GameBackpackItemInfo[] {
			new GameBackpackItemInfo{ gameItemName = GameItemName.Pistol, isInfinite = true },
			new GameBackpackItemInfo (),
			new GameBackpackItemInfo (),
			new GameBackpackItemInfo ()
		};
		gameBackpackItemInfos_Heal = new GameBackpackItemInfo[] {
			new GameBackpackItemInfo{ gameItemName = GameItemName.Medkit },
			new GameBackpackItemInfo{ gameItemName = GameItemName.Bandage },
			new GameBackpackItemInfo{ gameItemName = GameItemName.EnergyDrink }
		};
		equipments = new Equipment[equipmentBackpackSize];
	}

	public void Initialized (bool isMine, GameBackpackItemInfo[] weapons)
	{
		this.isMine = isMine;
		gameBackpackItemInfos_Weapon = weapons;

		for (int i = 0; i < weapons.Length; i++) {
			if (weapons [i].gameItemName != GameItemName.None && weapons [i].weapon == null) {
				if (weapons [i].isInfinite) {
					weapons [i].itemCountOrAmmo = InfiniteAmmunition;
				}
				weapons [i].weapon = InstantiateWeapon (weapons [i].gameItemName, weapons [i].itemCountOrAmmo);
			}
			UpdateWeaponButton (i);
		}
		for (int i = 0; i < gameBackpackItemInfos_Heal.Length; i++) {
			UpdateHealButton (i);
		}

		humanFireControlSystem.ChangeWeapon (weapons [0].weapon);
	}

	/// <summary>
	/// Makes the weapon object of a slot, kept hidden under the human until ChangeWeapon mounts it.
	/// </summary>
	public Weapon InstantiateWeapon (GameItemName gameItemName, int ownAmmunitionQuantity)
	{
		GameObject weaponObject = GameObject.FindWithTag ("WeaponsAndItemsDepot").GetComponent<WeaponsAndItemsDepot> ()
			.GetWeapon (gameItemName, transform.position, transform.rotation);
		if (weaponObject == null) {
			return null;
		}
		weaponObject.transform.parent = transform;
		weaponObject.transform.localPosition = Vector3.zero;

		Weapon weapon = weaponObject.GetComponent<Weapon> ();
		ShowWeapon (weapon, false);
		weapon.Initialize (human, ownAmmunitionQuantity);
		return weapon;
	}

	/// <summary>
	/// Full when no slot is free and no slot holds the same (not infinite) weapon to add ammo to.
	/// </summary>
	public bool WeapnBackpackIsFull (GameBackpackItemInfo gameBackpackItemInfo)
	{
		for (int i = 0; i < gameBackpackItemInfos_Weapon.Length; i++) {
			if (gameBackpackItemInfos_Weapon [i].gameItemName == GameItemName.None) {
				return false;
			}
			if (gameBackpackItemInfos_Weapon [i].gameItemName == gameBackpackItemInfo.gameItemName && !gameBackpackItemInfos_Weapon [i].isInfinite) {
				return false;
			}
		}
		return true;
	}

	public bool EquipmentBackpackIsFull ()
	{
		for (int i = 0; i < equipments.Length; i++) {
			if (equipments [i] == null) {
				return false;
			}
		}
		return true;
	}

	public bool IsSniperRifle (int buttonIndex)
	{
		return buttonIndex < gameBackpackItemInfos_Weapon.Length && gameBackpackItemInfos_Weapon [buttonIndex].gameItemName == GameItemName.SniperRifle;
	}

	/// <summary>
	/// A heal is counted in its slot; a weapon adds its ammo to the same weapon, or goes into a free
	/// slot. False when the weapon slots are full.
	/// </summary>
	public bool GetItem (GameBackpackItemInfo gameBackpackItemInfo)
	{
		int healIndex = HealIndex (gameBackpackItemInfo.gameItemName);
		if (healIndex != -1) {
			gameBackpackItemInfos_Heal [healIndex].itemCountOrAmmo += gameBackpackItemInfo.itemCountOrAmmo;
			UpdateHealButton (healIndex);
			humanAudio.PlayGetItem ();
			return true;
		}

		for (int i = 0; i < gameBackpackItemInfos_Weapon.Length; i++) {
			GameBackpackItemInfo slot = gameBackpackItemInfos_Weapon [i];
			if (slot.gameItemName == gameBackpackItemInfo.gameItemName && !slot.isInfinite && slot.weapon != null) {
				slot.weapon.ownAmmunitionQuantity = (int)slot.weapon.ownAmmunitionQuantity + gameBackpackItemInfo.itemCountOrAmmo;
				gameBackpackItemInfos_Weapon [i].itemCountOrAmmo = (int)slot.weapon.ownAmmunitionQuantity;
				UpdateWeaponButton (i);
				humanAudio.PlayGetWeapon ();
				return true;
			}
		}
		for (int i = 0; i < gameBackpackItemInfos_Weapon.Length; i++) {
			if (gameBackpackItemInfos_Weapon [i].gameItemName == GameItemName.None) {
				//别的玩家的背包里，重放射击（RPCOpenFire）可能在空格子里留下武器
				if (gameBackpackItemInfos_Weapon [i].weapon != null) {
					Destroy (gameBackpackItemInfos_Weapon [i].weapon.gameObject);
				}
				GameBackpackItemInfo slot = gameBackpackItemInfo;
				slot.weapon = InstantiateWeapon (slot.gameItemName, slot.itemCountOrAmmo);
				gameBackpackItemInfos_Weapon [i] = slot;
				UpdateWeaponButton (i);
				humanAudio.PlayGetWeapon ();
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Puts the equipment in a free slot and adds its bonuses (on every client, so remote copies hit
	/// as hard as the owner). False when the equipment backpack is full.
	/// </summary>
	public bool GetEquipment (Equipment equipment)
	{
		for (int i = 0; i < equipments.Length; i++) {
			if (equipments [i] == null) {
				equipments [i] = equipment;
				AddEquipmentProperty (equipment, 1);
				humanAudio.PlayGetItem ();
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Buttons 0-3 fire the slot's weapon, buttons 4-6 use one heal (not at full health).
	/// </summary>
	public void UseItem (int buttonIndex)
	{
		if (buttonIndex < gameBackpackItemInfos_Weapon.Length) {
			if (gameBackpackItemInfos_Weapon [buttonIndex].weapon != null) {
				human.OpenFire (buttonIndex);
			}
			return;
		}

		int healIndex = buttonIndex - gameBackpackItemInfos_Weapon.Length;
		if (gameBackpackItemInfos_Heal [healIndex].itemCountOrAmmo <= 0 || (int)human.humanProperty.nowHp >= (int)human.humanProperty.maxHp) {
			return;
		}
		switch (gameBackpackItemInfos_Heal [healIndex].gameItemName) {
		case GameItemName.Medkit:
			human.Heal (100);
			break;
		case GameItemName.Bandage:
			human.Heal (25);
			break;
		case GameItemName.EnergyDrink:
			human.RepeatHeal (10, 4);
			break;
		}
		gameBackpackItemInfos_Heal [healIndex].itemCountOrAmmo--;
		UpdateHealButton (healIndex);
	}

	public void ReloadWeapon (int buttonIndex)
	{
		if (buttonIndex < gameBackpackItemInfos_Weapon.Length) {
			Weapon weapon = gameBackpackItemInfos_Weapon [buttonIndex].weapon;
			if (weapon != null && !weapon.reloading) {
				weapon.Reload (buttonIndex);
			}
		}
	}

	/// <summary>
	/// Drops the slot's weapon with its ammo back on the map (not the infinite pistol). isDead:
	/// dropped with everything else around the body, otherwise in front of the human.
	/// </summary>
	public void UnloadWeapon (int index, bool isDead)
	{
		GameBackpackItemInfo slot = gameBackpackItemInfos_Weapon [index];
		if (slot.gameItemName == GameItemName.None || slot.isInfinite) {
			return;
		}
		int ammunition = slot.weapon != null ? (int)slot.weapon.ownAmmunitionQuantity : slot.itemCountOrAmmo;
		photonView.RPC ("RPCUnloadWeapon", PhotonTargets.All, new object[] {
			index, (int)slot.gameItemName, ammunition, human.createManager.NewDropItemID (), DropPosition (isDead)
		});
	}

	[PunRPC]
	void RPCUnloadWeapon (int index, int gameItemName, int ammunition, int gameItemID, Vector3 position)
	{
		RemoveWeapon (index);
		human.createManager.DropGameItem (gameItemID, (GameItemName)gameItemName, ammunition, position);
	}

	/// <summary>
	/// Drops the whole stack of a heal slot (index 0-2) back on the map as one item.
	/// </summary>
	public void UnloadHeal (int index, bool isDead)
	{
		if (index < 0 || index >= gameBackpackItemInfos_Heal.Length || gameBackpackItemInfos_Heal [index].itemCountOrAmmo <= 0) {
			return;
		}
		photonView.RPC ("RPCUnloadHeal", PhotonTargets.All, new object[] {
			index, gameBackpackItemInfos_Heal [index].itemCountOrAmmo, human.createManager.NewDropItemID (), DropPosition (isDead)
		});
	}

	[PunRPC]
	void RPCUnloadHeal (int index, int count, int gameItemID, Vector3 position)
	{
		gameBackpackItemInfos_Heal [index].itemCountOrAmmo = 0;
		UpdateHealButton (index);
		human.createManager.DropGameItem (gameItemID, gameBackpackItemInfos_Heal [index].gameItemName, count, position);
	}

	public void UnloadEquipment (int equipmentBackpackIndex)
	{
		UnloadEquipment (equipmentBackpackIndex, false);
	}

	void UnloadEquipment (int equipmentBackpackIndex, bool isDead)
	{
		if (equipments [equipmentBackpackIndex] != null) {
			photonView.RPC ("RPCUnloadEquipment", PhotonTargets.All, new object[] {
				equipments [equipmentBackpackIndex].GetComponent<GameItem> ().id, DropPosition (isDead)
			});
		}
	}

	/// <summary>
	/// Takes the bonuses off and puts the same item object back on the map, pickable again.
	/// </summary>
	[PunRPC]
	void RPCUnloadEquipment (int gameItemID, Vector3 position)
	{
		for (int i = 0; i < equipments.Length; i++) {
			if (equipments [i] != null && equipments [i].GetComponent<GameItem> ().id == gameItemID) {
				GameItem gameItem = equipments [i].GetComponent<GameItem> ();
				AddEquipmentProperty (equipments [i], -1);
				equipments [i] = null;

				gameItem.transform.position = position;
				gameItem.bePick = false;
				gameItem.gameObject.SetActive (true);
				return;
			}
		}
	}

	/// <summary>
	/// At death (Die runs on every client): the owner drops every weapon, heal and equipment.
	/// </summary>
	public void UnloadAll ()
	{
		if (!photonView.isMine) {
			return;
		}
		for (int i = 0; i < gameBackpackItemInfos_Weapon.Length; i++) {
			UnloadWeapon (i, true);
		}
		for (int i = 0; i < gameBackpackItemInfos_Heal.Length; i++) {
			UnloadHeal (i, true);
		}
		for (int i = 0; i < equipments.Length; i++) {
			UnloadEquipment (i, true);
		}
	}

	/// <summary>
	/// A weapon out of ammunition falls from the hand and disappears 2 s later.
	/// </summary>
	public void ThrowDownItemEffect (int index)
	{
		Weapon weapon = gameBackpackItemInfos_Weapon [index].weapon;
		if (weapon == null) {
			return;
		}
		gameBackpackItemInfos_Weapon [index].weapon = null;
		if (humanFireControlSystem.weapon == weapon) {
			humanFireControlSystem.ChangeWeapon (gameBackpackItemInfos_Weapon [0].weapon);
		}
		weapon.transform.parent = null;
		ShowWeapon (weapon, true);
		weapon.Invoke ("DestroyObj", 0f);
	}

	void ShowWeapon (Weapon weapon, bool show)
	{
		for (int i = 0; i < weapon.myMeshRenderers.Length; i++) {
			weapon.myMeshRenderers [i].enabled = show;
		}
	}

	/// <summary>
	/// Empties a weapon slot; the owner sends it to the other clients so their copy stays the same.
	/// </summary>
	[PunRPC]
	public void ClearWeaponInfo (int index)
	{
		RemoveWeapon (index);
		if (photonView.isMine) {
			photonView.RPC ("ClearWeaponInfo", PhotonTargets.Others, new object[]{ index });
		}
	}

	void RemoveWeapon (int index)
	{
		Weapon weapon = gameBackpackItemInfos_Weapon [index].weapon;
		gameBackpackItemInfos_Weapon [index] = new GameBackpackItemInfo ();
		if (weapon != null) {
			if (humanFireControlSystem.weapon == weapon) {
				humanFireControlSystem.ChangeWeapon (gameBackpackItemInfos_Weapon [0].weapon);
			}
			Destroy (weapon.gameObject);
		}
		UpdateWeaponButton (index);
	}

	void AddEquipmentProperty (Equipment equipment, int sign)
	{
		HumanProperty humanProperty = human.humanProperty;
		humanProperty.maxHp += sign * equipment.maxHp;
		if (sign > 0) {
			humanProperty.nowHp += equipment.maxHp;
		} else if ((int)humanProperty.nowHp > 0) {
			// Takes off what picking it up added, but leaves the human alive.
			humanProperty.nowHp -= equipment.maxHp;
			if (humanProperty.nowHp < 1) {
				humanProperty.nowHp = 1;
			}
		}
		humanProperty.defensePercent += sign * equipment.defensePercent;
		humanProperty.moveSpeedPercent += sign * equipment.moveSpeedPercent;
		humanProperty.weaponAtkPercent += sign * equipment.weaponAtkPercent;
		humanProperty.critPercent += sign * equipment.critPercent;
		humanProperty.critDamagePercent += sign * equipment.critDamagePercent;
		humanProperty.weaponReloadSpeedPercent += sign * equipment.weaponReloadSpeedPercent;
		if (equipment.skillValue != 0) {
			humanProperty.AddSkillTypeValue (equipment.skillType, sign * equipment.skillValue);
		}
		GetComponent<HumanUIs> ().SetHpPercent (1f / humanProperty.maxHp * humanProperty.nowHp);
	}

	Vector3 DropPosition (bool isDead)
	{
		if (isDead) {
			return transform.position + Quaternion.Euler (0f, dropCount++ * 45f, 0f) * new Vector3 (0f, 0f, 2f);
		}
		return transform.position + humanFireControlSystem.body.forward * 1.5f;
	}

	int HealIndex (GameItemName gameItemName)
	{
		for (int i = 0; i < gameBackpackItemInfos_Heal.Length; i++) {
			if (gameBackpackItemInfos_Heal [i].gameItemName == gameItemName) {
				return i;
			}
		}
		return -1;
	}

	void UpdateWeaponButton (int index)
	{
		if (isMine) {
			GameItemButtonCenter center = human.humanPlayerControl.gameItemButtonCenter;
			GameBackpackItemInfo slot = gameBackpackItemInfos_Weapon [index];
			center.UpdateItemButtonSprite (index, slot.gameItemName);
			if (slot.weapon != null) {
				center.UpdateItemButtonCount (index, (int)slot.weapon.ownAmmunitionQuantity, (int)slot.weapon.bandolierAmmunitionQuantity);
			} else {
				center.UpdateItemButtonCount (index, 0);
			}
		}
	}

	void UpdateHealButton (int index)
	{
		if (isMine) {
			GameItemButtonCenter center = human.humanPlayerControl.gameItemButtonCenter;
			int buttonIndex = gameBackpackItemInfos_Weapon.Length + index;
			center.UpdateItemButtonSprite (buttonIndex, gameBackpackItemInfos_Heal [index].gameItemName);
			center.UpdateItemButtonCount (buttonIndex, gameBackpackItemInfos_Heal [index].itemCountOrAmmo);
		}
	}
}
