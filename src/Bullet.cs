/*
 * Moves a pooled bullet, damages the first car or human it hits that is not on the shooter's side,
 * and hands itself back to the pool. Active must run on every reuse: it stores shooter and damage
 * data, attaches a pooled smoke trail, sets velocity and schedules BulletDestroy after duration
 * seconds. A hit and the timeout both end in BulletDestroy, which runs its cleanup only once per
 * activation.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    [SerializeField]
    private int moveSpeed = 90;
    
    [SerializeField]
    private int duration = 3;   

    private string attacker_ID;
    private string attacker_TeamID;
    private int attacker_CarID;

    private DeathCauses deathCauses;

    private bool move;

    //子弹攻击力
    private int damage;
    //暴击率
    private int crit;
    //暴击伤害
    private int critDamage;
    //中毒几率
    private int poison;
    //减速数值
    private int slowDownPercent;

    private bool beDestroy;

    private ParticleControl particleControl;


    [SerializeField]
    private AudioClip hitCarSound;

    [SerializeField]
    private AudioClip hitHumanSound;

    /// <summary>
    /// 使子弹激活
    /// </summary>
    public void Active(string _id, string _teamID, int _carID, DeathCauses _deathCauses, int _damage, int _crit, int _critDamage, int _poison, int _slowDownPercent)
    {
        attacker_ID = _id;
        attacker_TeamID = _teamID;
        attacker_CarID = _carID;

        damage = _damage;
        crit = _crit;
        critDamage = _critDamage;
        poison = _poison;
        slowDownPercent = _slowDownPercent;
        deathCauses = _deathCauses;

        // A reused bullet would otherwise still be marked destroyed or still have its old timeout
        // pending.
        beDestroy = false;
        move = true;

        particleControl = GamePool.bulletSmokePool.Spawn(this.transform.position, this.transform.rotation).GetComponent<ParticleControl>();
        particleControl.Active(this.transform);

        // Velocity is set once along the forward axis; with the defaults of 90 and 3, the flight
        // covers about 270 units if nothing else changes its velocity.
        this.GetComponent<Rigidbody>().velocity = this.transform.forward * moveSpeed;

        CancelInvoke("BulletDestroy");
        Invoke("BulletDestroy", duration);   
    }

    /// <summary>
    /// 子弹销毁
    /// </summary>
    void BulletDestroy()
    {
        // The flag stops a second call, from the timer after a hit or from a later trigger, from
        // spawning sparks or recycling twice.
        if (!beDestroy)
        {
            CancelInvoke("BulletDestroy");
            beDestroy = true;
            GamePool.sparkParticlePool.Spawn(this.transform.position, new Vector3(270, 0, 0)).GetComponent<ParticleControl>().Active();

            // Unparenting the smoke before recycling lets DelayRecycle handle it apart from the
            // bullet.
            particleControl.transform.parent = null;
            particleControl.DelayRecycle();

            GamePool.bulletPool.Recycle(this.gameObject);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (!beDestroy)
        {
            switch (other.tag)
            {
                case "CarBody":
                    Car car = other.attachedRigidbody.GetComponent<Car>();

                    // A car is skipped when its id equals the shooter's car ID.
                    if (attacker_CarID != car.id)
                    {
                        bool isCrit = false;

                        // Integer Range(1, 101) yields 1..100, so crit is a percent chance and
                        // critDamage a percent multiplier. Damage 40 with critDamage 150 becomes
                        // 60, and the next Active resets damage.
                        if (Random.Range(1, 101) <= crit)
                        {
                            isCrit = true;
                            damage = (int)((damage) * (critDamage * 0.01f));
                        }

                        car.BeHit(damage, attacker_ID, isCrit);
                        AudioManager.PlayAudioClip_OneShot(hitCarSound, this.transform.position, 1f, 100, 1f, 1f);
                        BulletDestroy();
                    }

                    break;

                case "HumanBody":

                    Human human = other.attachedRigidbody.GetComponent<Human>();

                    // Humans on the shooter's team are ignored; this path also passes on the death
                    // cause, poison chance and slow-down.
                    if (attacker_TeamID != human.teamID)
                    {
                        bool isCrit = false;

                        if (Random.Range(1, 101) <= crit)
                        {
                            isCrit = true;
                            damage = (int)((damage) * (critDamage * 0.01f));
                        }

                        human.BeHit(damage, attacker_ID, deathCauses, isCrit, poison, slowDownPercent);
                        AudioManager.PlayAudioClip_OneShot(hitHumanSound, this.transform.position, 1f, 100, Random.Range(0.8f, 1f), Random.Range(0.8f, 1f));
                        BulletDestroy();
                    }

                    break;

                // The tags listed from here on let the bullet pass; any other tag destroys it.
                case "Bullet":

                    break;

                case "Rocket":

                    break;

                case "SoundTrigger":

                    break;

                case "River":

                    break;

                case "Item":

                    break;

                case "Grenade":

                    break;

                case "QiPaoTrigger":

                    break;

                default:
                    BulletDestroy();
                    break;
            }
        }
    }
}
