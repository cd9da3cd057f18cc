using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// The human's stats. Percent values are whole percents (100 = normal). The Backpack adds
/// equipment bonuses to these fields and takes them off again.
/// </summary>
public class HumanProperty : MonoBehaviour {

	public ObscuredInt maxHp = 100;
	public ObscuredInt nowHp = 100;
	public ObscuredInt defensePercent = 0;
	public ObscuredInt moveSpeedPercent = 100;
	public ObscuredInt weaponAtkPercent = 100;
	public ObscuredInt critPercent = 0;
	public ObscuredInt critDamagePercent = 150;
	public ObscuredInt weaponReloadSpeedPercent = 100;

	//技能数值（毒伤、减速）
	private ObscuredInt poisonValue = 0;
	private ObscuredInt iceValue = 0;

	public int GetSkillTypeValue (SkillType skillType) {
		return skillType == SkillType.Poison ? poisonValue : iceValue;
	}

	/// <summary>
	/// Equipment with a skill adds its value here (a negative value takes it off again).
	/// </summary>
	public void AddSkillTypeValue (SkillType skillType, int value) {
		if (skillType == SkillType.Poison) {
			poisonValue += value;
		} else {
			iceValue += value;
		}
	}
}
