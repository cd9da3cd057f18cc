using UnityEngine;

/// <summary>
/// Gear on an equipment item (virtual items 9-24). Its bonuses are added to the wearer's
/// HumanProperty while it sits in the equipment backpack, and taken off when it is dropped.
/// </summary>
public class Equipment : MonoBehaviour
{
	public int maxHp;
	public int defensePercent;
	public int moveSpeedPercent;
	public int weaponAtkPercent;
	public int critPercent;
	public int critDamagePercent;
	public int weaponReloadSpeedPercent;
	//附带技能（毒、冰），skillValue 为 0 时没有
	public SkillType skillType;
	public int skillValue;
}
