/*
 * A short-lived damage zone: Active copies the attacker's stats and schedules DestroyObj 0.1
 * seconds later, so only colliders that enter the trigger in that window are hit. Each car is hit
 * at most once, and the attacker's own car never; a human is hit unless it shares the attacker's
 * team ID. DestroyObj spawns a pooled explosion effect and removes the zone.
 */
using UnityEngine;
using System.Collections;
using System;

public class AreaDamage : UnityEngine.MonoBehaviour {

    private string attacker_ID;//伤害来源的ID
    private string attacker_TeamID;//伤害来源的teamID
    private int attacker_CarID;//伤害来源的carID
    private DeathCauses deathCauses;//死亡原因

    private int damage;//伤害来源的攻击力
    private int crit;//伤害来源的暴击几率
    private int critDamage;//伤害来源的爆炸伤害
    private int poison; //毒伤
    private int slowDownPercent;//减速的百分比

    private bool beDestroy = false;//是否摧毁了？

    private ArrayList markHitCars = new ArrayList();//标记过的载具

    //激活区域伤害
	public void Active(string _id, string _teamID, int _carID, DeathCauses _deathCauses, int _damage, int _crit, int _critDamage, int _poison, int _slowDownPercent){
        attacker_ID = _id;
        attacker_TeamID = _teamID;
        attacker_CarID = _carID;

        damage = _damage;
        crit = _crit;
        critDamage = _critDamage;
        poison = _poison;
        slowDownPercent = _slowDownPercent;
        deathCauses = _deathCauses;

        beDestroy = false;

		Invoke("DestroyObj", 0.1f);
	}

    //销毁区域伤害
    void DestroyObj() {
		//爆炸的粒子效果
		GameObject particles = GamePool.explosionPool.Spawn(transform.position, new Vector3(270f, 0, 0));
		particles.GetComponent<ParticleControl>().Active();

        Destroy(gameObject);
    }

    /// <summary>
    /// Has a side effect: an unseen car is recorded and false is returned, so the first query for a
    /// car lets damage through and every later one blocks it.
    /// </summary>
    bool WasMarkCar(Car car) {
        if (markHitCars.Count > 0) {
            for (int i = 0; i < markHitCars.Count; i++) {
				Car tmpCar = markHitCars[i] as Car;
                if (tmpCar == car) {
                    return true;
                }
            }
            markHitCars.Add(car);
            return false;
        } else {
            markHitCars.Add(car);
            return false;
        }
    }

    void OnTriggerEnter(Collider other) {
        switch (other.tag) {
            case "CarBody":
                //Car
                Car hitCar = other.attachedRigidbody.GetComponent<Car>();
                // The car ID test runs first, so the attacker's own car is never recorded.
                if (attacker_CarID != hitCar.id && !WasMarkCar(hitCar)) {
					bool isCrit = false;
					int finalDamage = damage;
					// Range(1, 101) yields 1 to 100, which makes crit a percent chance; damage 40
					// with critDamage 150 deals (int)(40 * 1.5) = 60.
					if (UnityEngine.Random.Range (1, 101) <= crit) { 
						isCrit = true;
						finalDamage = (int)(damage * (critDamage * 0.01f));
					}
                    hitCar.BeHit(finalDamage, attacker_ID, isCrit);
                }
                break;
            case "HumanBody":
                //Human
                Human hitHuman = other.attachedRigidbody.GetComponent<Human>();
                // Humans have no hit record, so each HumanBody trigger entry applies damage again.
                if (attacker_TeamID != (hitHuman).teamID) {
					bool isCrit = false;
					int finalDamage = damage;
					if (UnityEngine.Random.Range (1, 101) <= crit) {
						isCrit = true;
						finalDamage = (int)(damage * (critDamage * 0.01f));
					}
                    hitHuman.BeHit(finalDamage, attacker_ID, deathCauses, isCrit, poison, slowDownPercent);
                }
                break;
        }
    }
}
