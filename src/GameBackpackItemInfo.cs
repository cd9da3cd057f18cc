using UnityEngine;

/// <summary>
/// One backpack slot, or what a map item gives when picked: a weapon with its owned ammunition, or
/// a stack of heals. A value type, so a slot is copied, never shared with the item it came from.
/// </summary>
[System.Serializable]
public struct GameBackpackItemInfo
{
	public GameItemName gameItemName;
	//无限弹药（手枪）
	public bool isInfinite;
	//背包里实例化出来的武器
	public Weapon weapon;
	//道具数量或武器拥有的弹药
	public int itemCountOrAmmo;
}
