using UnityEngine;

/// <summary>
/// Timed states from hits: poison hurts through Human.Poison once a second, ice slows movement
/// (HumanControl subtracts slowDownPercent from moveSpeedPercent). A new hit restarts the state.
/// </summary>
public class HumanStatus : MonoBehaviour {

	//中毒次数、间隔
	const int PoisonTimes = 3;
	const float PoisonInterval = 1f;
	//减速持续时间
	const float IceTime = 2f;

	public int slowDownPercent;

	Human human;
	int poisonDamage;
	int leftPoisonTimes;

	void Awake () {
		human = GetComponent<Human> ();
	}

	public void Poison (int value) {
		poisonDamage = value;
		leftPoisonTimes = PoisonTimes;
		CancelInvoke ("PoisonTick");
		InvokeRepeating ("PoisonTick", PoisonInterval, PoisonInterval);
	}

	void PoisonTick () {
		human.Poison (poisonDamage);
		leftPoisonTimes--;
		if (leftPoisonTimes <= 0) {
			CancelInvoke ("PoisonTick");
		}
	}

	public void Ice (int percent) {
		slowDownPercent = percent;
		CancelInvoke ("IceEnd");
		Invoke ("IceEnd", IceTime);
	}

	void IceEnd () {
		slowDownPercent = 0;
	}
}
