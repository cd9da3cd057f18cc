/*
 * Drives one carried gun or grenade for a Human: it tracks magazine and total rounds, gates shots
 * by a cooldown and a reload flag, and spawns pooled bullets or rockets, or new grenades, with
 * damage scaled by the owner's stats. Initialize must run first, since every firing path reads
 * human. Fire goes through Shot, which checks readiness and spends rounds, then
 * CheckAmmunitionQuantity, for the local owner only, syncs the backpack and button and then either
 * reloads or drops the weapon. RPCFire replays only projectiles, sound and effect. buttonNum, set
 * by Fire and Reload(int), is the slot that later updates target, including the delayed Reloaded.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat.Detectors;

public class Weapon : Photon.PunBehaviour
{
    [SerializeField]
    public GameItemName gameItemName;

    public int range;

    [SerializeField]
    private float accuracy;

    public int ammunitionQuantityPerBandolier;

    /// <summary>
    /// Minimum seconds between the local owner's shots, compared strictly in CheckIsReady.
    /// </summary>
    [SerializeField]
    private ObscuredFloat shotInterval;

    /// <summary>
    /// Base reload seconds, scaled by the owner's reload-speed percent in Reload.
    /// </summary>
    [SerializeField]
    private ObscuredFloat reloadingTime;

    [SerializeField]
    private int damage;

    [SerializeField]
    private DeathCauses deathCauses;

    /// <summary>
    /// Origin and aim of every projectile; the LookAt methods turn it.
    /// </summary>
    public Transform firePoint;

    public MeshRenderer[] myMeshRenderers;

    private int ammunitionQuantity;

    /// <summary>
    /// True from Reload until Reloaded runs; Shot refuses to fire while it is set.
    /// </summary>
    public bool reloading;

    private bool beDestroy;
    private bool beLock;

    private Human human;

    private WeaponAudio weaponAudio;

    private GameManager gameManager;

    [SerializeField]
    private GameObject grenadePrefab;

    [SerializeField]
    private FireEffect fireEffect;

    /// <summary>
    /// Total rounds carried, magazine included; written back to the backpack slot after each owner
    /// shot.
    /// </summary>
    public ObscuredInt ownAmmunitionQuantity;
    /// <summary>
    /// Rounds left in the current magazine; Initialize and Reloaded cap it at
    /// ammunitionQuantityPerBandolier.
    /// </summary>
    public ObscuredInt bandolierAmmunitionQuantity;

    /// <summary>
    /// Time.time of the last accepted shot.
    /// </summary>
    private float lastShotTime;

    private Car targetCar;

    /// <summary>
    /// Backpack and button slot used by CheckAmmunitionQuantity, Reload and Reloaded; the last Fire
    /// or Reload(int) call sets it.
    /// </summary>
    private int buttonNum;

    /// <summary>
    /// Rounds still due in the current AK47 burst.
    /// </summary>
    private int ak47ShotCount;

    public float bulletSpeed = 150f;

    /// <summary>
    /// Callback for the anti-cheat detector; only the local owner leaves the room.
    /// </summary>
    private void OnCheaterDetected()
    {
        if (human.isMine)
        {
            Debug.Log("作弊！！！！！！！强制退出");
            human.gameManager.LeaveRoom();
        }
    }

    public void Initialize(Human human, int _ownAmmunitionQuantity)
    {
        if (human.isMine)
        {
            // Detection starts only for the locally owned human's weapon.
            ObscuredCheatingDetector.StartDetection(OnCheaterDetected);
        }
        weaponAudio = GetComponent<WeaponAudio>();

        this.human = human;
        this.ownAmmunitionQuantity = _ownAmmunitionQuantity;

        beDestroy = false;

        // The magazine starts full, or holds every carried round if there are fewer: 45 carried
        // with 30 per magazine gives 30, 12 carried gives 12.
        if (this.ownAmmunitionQuantity > ammunitionQuantityPerBandolier)
        {
            bandolierAmmunitionQuantity = ammunitionQuantityPerBandolier;
        }
        else
        {
            bandolierAmmunitionQuantity = this.ownAmmunitionQuantity;
        }

        // Found by tag, so an object tagged GameManager must exist when the weapon is initialized.
        gameManager = GameObject.FindWithTag("GameManager").GetComponent<GameManager>();
    }

    public void Fire(int buttonNum)
    {
        Shot(buttonNum);
    }

    /// <summary>
    /// Replay path for a shot fired elsewhere, with no cooldown, reload or ammunition check.
    /// </summary>
    public void RPCFire()
    {
        RPCShot();
    }

    public void LookAtCarCore(Transform carCore)
    {
        firePoint.LookAt(carCore);
    }

    public void LookAtPosition(Vector3 position)
    {
        firePoint.LookAt(position);
    }

    /// <summary>
    /// bodyDirection is read as Euler angles; only its yaw is kept, so the aim ends up level with
    /// zero pitch and roll.
    /// </summary>
    public void LookAtFront(Vector3 bodyDirection)
    {
        firePoint.eulerAngles = new Vector3(0, bodyDirection.y, 0);
    }

    /// <summary>
    /// Only a weapon whose human is set and local is throttled; other copies always report ready,
    /// so replicated shots are never dropped. With shotInterval 0.5 and the last shot at 10.0, a
    /// call at 10.5 still returns false, one at 10.51 returns true.
    /// </summary>
    public bool CheckIsReady()
    {
        if (human != null && human.isMine)
        {
            if (Time.time - lastShotTime > shotInterval)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Stores the slot first, then fires only when not reloading and past the cooldown, stamping
    /// lastShotTime before the dispatch by weapon kind.
    /// </summary>
    private void Shot(int _buttonNum)
    {
        buttonNum = _buttonNum;
        if (!reloading && CheckIsReady())
        {
            lastShotTime = Time.time;

            switch (gameItemName)
            {
                case GameItemName.Shotgun:
                    {
                        // Five pellets cost one round, one sound and one effect.
                        ShotgunShot();

                        PlayFireSound();
                        PlayFireEffect();

                        bandolierAmmunitionQuantity--;
                        ownAmmunitionQuantity--;

                        CheckAmmunitionQuantity();
                        break;
                    }
                case GameItemName.AK47:
                    {
                        // Starts a three-round burst; AK47Shot spends and checks ammunition per
                        // round, so nothing is decremented here.
                        ak47ShotCount = 3;
                        AK47Shot();
                        break;
                    }
                default:
                    {
                        // Captured for the single-projectile kinds, which fire straight along
                        // firePoint with no spread; Grenade reads its own angles later.
                        Vector3 eulerAngles = firePoint.eulerAngles;

                        switch (gameItemName)
                        {
                            case GameItemName.Pistol:
                                {
                                    // Damage is the base times the attack percent truncated to an
                                    // integer, over 100, rounded: 30 at 150% gives 30 * 150 * 0.01
                                    // = 45. This case decrements only the magazine count, not
                                    // ownAmmunitionQuantity.
                                    SpawnBullet(firePoint.position, eulerAngles, Mathf.RoundToInt(damage * (int)(human.humanProperty.weaponAtkPercent) * 0.01f),
                                        (int)human.humanProperty.critPercent, (int)human.humanProperty.critDamagePercent, (int)human.humanProperty.GetSkillTypeValue(SkillType.Poison),
                                        (int)human.humanProperty.GetSkillTypeValue(SkillType.Ice));

                                    PlayFireSound();
                                    PlayFireEffect();
                                    bandolierAmmunitionQuantity--;

                                    CheckAmmunitionQuantity();
                                    break;
                                }
                            // RPG and TankGun spawn from the rocket pool instead of the bullet
                            // pool.
                            case GameItemName.RPG:
                                {
                                    SpawnRPG(firePoint.position, eulerAngles, Mathf.RoundToInt(damage * (int)(human.humanProperty.weaponAtkPercent) * 0.01f),
                                        (int)human.humanProperty.critPercent, (int)human.humanProperty.critDamagePercent, (int)human.humanProperty.GetSkillTypeValue(SkillType.Poison),
                                        (int)human.humanProperty.GetSkillTypeValue(SkillType.Ice));

                                    PlayFireSound();
                                    PlayFireEffect();

                                    bandolierAmmunitionQuantity--;
                                    ownAmmunitionQuantity--;

                                    CheckAmmunitionQuantity();
                                    break;
                                }
                            case GameItemName.GatlingGun:
                                {
                                    SpawnBullet(firePoint.position, eulerAngles, Mathf.RoundToInt(damage * (int)(human.humanProperty.weaponAtkPercent) * 0.01f),
                                       (int)human.humanProperty.critPercent, (int)human.humanProperty.critDamagePercent, (int)human.humanProperty.GetSkillTypeValue(SkillType.Poison),
                                       (int)human.humanProperty.GetSkillTypeValue(SkillType.Ice));

                                    PlayFireSound();
                                    PlayFireEffect();
                                    bandolierAmmunitionQuantity--;
                                    ownAmmunitionQuantity--;

                                    CheckAmmunitionQuantity();
                                    break;
                                }
                            case GameItemName.TankGun:
                                {
                                    SpawnRPG(firePoint.position, eulerAngles, Mathf.RoundToInt(damage * (int)(human.humanProperty.weaponAtkPercent) * 0.01f),
                                        (int)human.humanProperty.critPercent, (int)human.humanProperty.critDamagePercent, (int)human.humanProperty.GetSkillTypeValue(SkillType.Poison),
                                        (int)human.humanProperty.GetSkillTypeValue(SkillType.Ice));

                                    PlayFireSound();
                                    PlayFireEffect();

                                    bandolierAmmunitionQuantity--;
                                    ownAmmunitionQuantity--;

                                    CheckAmmunitionQuantity();
                                    break;
                                }
                            case GameItemName.Grenade:
                                {
                                    // The grenade leaves 0.5 s later through ReadyThrowGrenade,
                                    // but its round is spent now.
                                    Invoke("ReadyThrowGrenade", 0.5f);

                                    PlayThrowGrenadeSound();

                                    bandolierAmmunitionQuantity--;
                                    ownAmmunitionQuantity--;

                                    CheckAmmunitionQuantity();
                                    break;
                                }
                            // Any other kind, such as SniperRifle, fires one pooled bullet, like
                            // GatlingGun.
                            default:
                                {
                                    SpawnBullet(firePoint.position, eulerAngles, Mathf.RoundToInt(damage * (int)(human.humanProperty.weaponAtkPercent) * 0.01f),
                                       (int)human.humanProperty.critPercent, (int)human.humanProperty.critDamagePercent, (int)human.humanProperty.GetSkillTypeValue(SkillType.Poison),
                                       (int)human.humanProperty.GetSkillTypeValue(SkillType.Ice));

                                    PlayFireSound();
                                    PlayFireEffect();
                                    bandolierAmmunitionQuantity--;
                                    ownAmmunitionQuantity--;

                                    CheckAmmunitionQuantity();
                                    break;
                                }
                        }
                        break;
                    }
            }
        }
    }

    /// <summary>
    /// For the local owner only: mirrors ownAmmunitionQuantity into the backpack slot and button,
    /// then acts on an empty magazine by reloading if rounds remain, or else dropping the weapon,
    /// switching fire control off and clearing the slot. Only a magazine count of exactly zero
    /// triggers this.
    /// </summary>
    private void CheckAmmunitionQuantity()
    {
        if (human.isMine)
        {
            human.backpack.gameBackpackItemInfos_Weapon[buttonNum].itemCountOrAmmo = ownAmmunitionQuantity;
            human.humanPlayerControl.gameItemButtonCenter.UpdateItemButtonCount(buttonNum, ownAmmunitionQuantity, bandolierAmmunitionQuantity);
            if (bandolierAmmunitionQuantity == 0)
            {
                if (ownAmmunitionQuantity > 0)
                {
                    Reload();
                }
                else
                {
                    Debug.Log("子弹耗尽，扔出武器");
                    human.backpack.ThrowDownItemEffect(buttonNum);
                    human.backpack.humanFireControlSystem.FireControl(false);
                    human.backpack.ClearWeaponInfo(buttonNum);
                    // The button is updated again after the slot is cleared, this time without a
                    // magazine count.
                    human.humanPlayerControl.gameItemButtonCenter.UpdateItemButtonCount(buttonNum, ownAmmunitionQuantity);
                }
            }
        }
    }

    /// <summary>
    /// Reloads the current buttonNum with no fullness check. The delay is reloadingTime times (200
    /// - reloadSpeedPercent) / 100: 2 s at 100% stays 2 s, at 150% becomes 1 s. The button gets the
    /// same scaled time so its display matches when Reloaded runs and clears reloading.
    /// </summary>
    public void Reload()
    {
        reloading = true;
        Invoke("Reloaded", reloadingTime * ((200 - human.humanProperty.weaponReloadSpeedPercent) * 0.01f));

        PlayReloadSound();

        human.humanPlayerControl.gameItemButtonCenter.UpdateItemButtonReloading(buttonNum, reloadingTime * ((200 - human.humanProperty.weaponReloadSpeedPercent) * 0.01f));
    }

    /// <summary>
    /// Reload requested for a slot; skipped when the magazine is already full, otherwise the same
    /// as Reload().
    /// </summary>
    public void Reload(int _buttonNum)
    {
        buttonNum = _buttonNum;
        if (bandolierAmmunitionQuantity != ammunitionQuantityPerBandolier)
        {
            reloading = true;
            Invoke("Reloaded", reloadingTime * ((200 - human.humanProperty.weaponReloadSpeedPercent) * 0.01f));

            PlayReloadSound();

            human.humanPlayerControl.gameItemButtonCenter.UpdateItemButtonReloading(_buttonNum, reloadingTime * ((200 - human.humanProperty.weaponReloadSpeedPercent) * 0.01f));
        }
    }



    /// <summary>
    /// Mirrors Shot's dispatch for replicated shots, spawning the same projectiles with this copy's
    /// owner stats but touching no counters, except that AK47Shot spends rounds when human.isMine.
    /// </summary>
    private void RPCShot()
    {
        switch (gameItemName)
        {
            case GameItemName.Shotgun:
                {
                    ShotgunShot();
                    PlayFireSound();
                    PlayFireEffect();
                    break;
                }
            case GameItemName.AK47:
                {
                    ak47ShotCount = 3;
                    AK47Shot();
                    break;
                }
            default:
                {
                    Vector3 eulerAngles = firePoint.eulerAngles;

                    switch (gameItemName)
                    {
                        case GameItemName.Pistol:
                            {
                                SpawnBullet(firePoint.position, eulerAngles, Mathf.RoundToInt(damage * (int)(human.humanProperty.weaponAtkPercent) * 0.01f),
                                    (int)human.humanProperty.critPercent, (int)human.humanProperty.critDamagePercent,
                                    (int)human.humanProperty.GetSkillTypeValue(SkillType.Poison), (int)human.humanProperty.GetSkillTypeValue(SkillType.Ice));
                                PlayFireSound();
                                PlayFireEffect();
                                break;
                            }
                        case GameItemName.RPG:
                            {
                                SpawnRPG(firePoint.position, eulerAngles, Mathf.RoundToInt(damage * (int)(human.humanProperty.weaponAtkPercent) * 0.01f),
                                        (int)human.humanProperty.critPercent, (int)human.humanProperty.critDamagePercent, (int)human.humanProperty.GetSkillTypeValue(SkillType.Poison),
                                        (int)human.humanProperty.GetSkillTypeValue(SkillType.Ice));

                                PlayFireSound();
                                PlayFireEffect();
                                break;
                            }
                        case GameItemName.GatlingGun:
                            {
                                SpawnBullet(firePoint.position, eulerAngles, Mathf.RoundToInt(damage * (int)(human.humanProperty.weaponAtkPercent) * 0.01f),
                                    (int)human.humanProperty.critPercent, (int)human.humanProperty.critDamagePercent, (int)human.humanProperty.GetSkillTypeValue(SkillType.Poison),
                                    (int)human.humanProperty.GetSkillTypeValue(SkillType.Ice));
                                PlayFireSound();
                                PlayFireEffect();
                                break;
                            }
                        case GameItemName.TankGun:
                            {
                                SpawnRPG(firePoint.position, eulerAngles, Mathf.RoundToInt(damage * (int)(human.humanProperty.weaponAtkPercent) * 0.01f),
                                        (int)human.humanProperty.critPercent, (int)human.humanProperty.critDamagePercent, (int)human.humanProperty.GetSkillTypeValue(SkillType.Poison),
                                        (int)human.humanProperty.GetSkillTypeValue(SkillType.Ice));
                                PlayFireSound();
                                PlayFireEffect();
                                break;
                            }
                        case GameItemName.Grenade:
                            {
                                Invoke("ReadyThrowGrenade", 0.5f);
                                PlayThrowGrenadeSound();
                                break;
                            }
                        default:
                            {
                                SpawnBullet(firePoint.position, eulerAngles, Mathf.RoundToInt(damage * (int)(human.humanProperty.weaponAtkPercent) * 0.01f),
                                       (int)human.humanProperty.critPercent, (int)human.humanProperty.critDamagePercent, (int)human.humanProperty.GetSkillTypeValue(SkillType.Poison),
                                       (int)human.humanProperty.GetSkillTypeValue(SkillType.Ice));
                                PlayFireSound();
                                PlayFireEffect();
                                break;
                            }
                    }
                    break;
                }
        }

    }

    /// <summary>
    /// Fires five pellets from firePoint, each with its own yaw offset drawn from about minus 5 to
    /// plus 5 degrees; pitch stays as aimed.
    /// </summary>
    private void ShotgunShot()
    {
        Vector3 eulerAngles;
        for (int i = 0; i < 5; i++)
        {
            eulerAngles = firePoint.eulerAngles;
            eulerAngles.y += Random.Range(-5.01f, 5.01f);
            SpawnBullet(firePoint.position, eulerAngles, Mathf.RoundToInt(damage * (int)(human.humanProperty.weaponAtkPercent) * 0.01f),
                    (int)human.humanProperty.critPercent, (int)human.humanProperty.critDamagePercent,
                    (int)human.humanProperty.GetSkillTypeValue(SkillType.Poison), (int)human.humanProperty.GetSkillTypeValue(SkillType.Ice));
        }
    }

    //突突突
    private void AK47Shot()
    {
        // One burst round, re-invoked every 0.1 s. The owner stops early on an empty magazine,
        // while remote copies always fire all three. With 2 in the magazine: round one leaves 1
        // and count 2, round two leaves 0 and count 1, so no third round follows and
        // CheckAmmunitionQuantity reloads.
        Vector3 eulerAngles = firePoint.eulerAngles;
        SpawnBullet(firePoint.position, eulerAngles, Mathf.RoundToInt(damage * (int)(human.humanProperty.weaponAtkPercent) * 0.01f),
            (int)human.humanProperty.critPercent, (int)human.humanProperty.critDamagePercent,
            (int)human.humanProperty.GetSkillTypeValue(SkillType.Poison), (int)human.humanProperty.GetSkillTypeValue(SkillType.Ice));
        PlayFireSound();
        PlayFireEffect();
        if (human.isMine)
        {
            bandolierAmmunitionQuantity--;
            ownAmmunitionQuantity--;
        }
        ak47ShotCount--;
        if (ak47ShotCount > 0 && (!human.isMine || bandolierAmmunitionQuantity > 0))
        {
            Invoke("AK47Shot", 0.1f);
        }

        if (human.isMine)
        {
            // Runs after every burst round, so the button count follows each round.
            CheckAmmunitionQuantity();
        }
    }

    /// <summary>
    /// Takes a bullet from the shared pool at the given pose and arms it with the shooter's id,
    /// team, car id and this weapon's deathCauses, plus damage, crit and effect values.
    /// </summary>
    public void SpawnBullet(Vector3 position, Vector3 eulerAngles, int _damage, int crit, int critDamage, int poison, int slowDownPercent)
    {
        GamePool.bulletPool.Spawn(position, eulerAngles).GetComponent<Bullet>().Active(human.id, human.teamID, human.GetCarID(), deathCauses, _damage, crit, critDamage, poison, slowDownPercent);
    }

    /// <summary>
    /// Same as SpawnBullet but from the rocket pool, and no death cause is passed.
    /// </summary>
    public void SpawnRPG(Vector3 position, Vector3 eulerAngles, int _damage, int crit, int critDamage, int poison, int slowDownPercent)
    {
        GamePool.rocketPool.Spawn(position, eulerAngles).GetComponent<Rocket>().Active(human.id, human.teamID, human.GetCarID(), _damage, crit, critDamage, poison, slowDownPercent);
    }

    /// <summary>
    /// Pitch is zeroed, so the grenade flies level along the aim.
    /// </summary>
    private void ReadyThrowGrenade()
    {
        Vector3 eulerAngles = firePoint.eulerAngles;
        eulerAngles.x = 0;
        ThrowGrenade(firePoint.position, eulerAngles, Mathf.RoundToInt(damage * (int)(human.humanProperty.weaponAtkPercent) * 0.01f),
                    (int)human.humanProperty.critPercent, (int)human.humanProperty.critDamagePercent, (int)human.humanProperty.GetSkillTypeValue(SkillType.Poison),
                    (int)human.humanProperty.GetSkillTypeValue(SkillType.Ice));
    }

    /// <summary>
    /// Grenades are instantiated fresh from the prefab rather than taken from a pool.
    /// </summary>
    public void ThrowGrenade(Vector3 position, Vector3 eulerAngles, int _damage, int crit, int critDamage, int poison, int slowDownPercent)
    {
        GameObject enhancedGrenadeClone = Instantiate(grenadePrefab, position, Quaternion.Euler(eulerAngles)) as GameObject;
        enhancedGrenadeClone.GetComponent<Grenade>().Active(human.id, human.teamID, human.GetCarID(), _damage, crit, critDamage, poison, slowDownPercent);
    }

    /// <summary>
    /// Refills the magazine from carried rounds, capped at one magazine, then clears reloading and
    /// refreshes the slot's button. Since ownAmmunitionQuantity includes the magazine, 40 carried
    /// with 30 per magazine gives 30, and 8 carried gives 8.
    /// </summary>
    public void Reloaded()
    {
        if (ownAmmunitionQuantity > ammunitionQuantityPerBandolier)
        {
            bandolierAmmunitionQuantity = ammunitionQuantityPerBandolier;
        }
        else
        {
            bandolierAmmunitionQuantity = ownAmmunitionQuantity;
        }
        reloading = false;
        human.humanPlayerControl.gameItemButtonCenter.UpdateItemButtonCount(buttonNum, ownAmmunitionQuantity, bandolierAmmunitionQuantity);
    }

    private void DelayAddCollider()
    {
        gameObject.AddComponent<BoxCollider>();
    }

    /// <summary>
    /// Marks the weapon destroyed, then removes its GameObject after 2 seconds.
    /// </summary>
    private void DestroyObj()
    {
        BeDestroy();
        Destroy(gameObject, 2f);
    }

    /// <summary>
    /// 被拾起后消失
    /// </summary>
    public void BeDestroy()
    {
        beDestroy = true;
    }

    public void Lock()
    {
        beLock = true;
    }

    public void Unlock()
    {
        beLock = false;
    }

    private void PlayFireSound()
    {
        weaponAudio.PlayFire();
    }

    private void PlayFireEffect()
    {
        // fireEffect is optional; weapons without one skip the muzzle effect.
        if (fireEffect)
        {
            fireEffect.Play();
        }
    }

    private void PlayThrowGrenadeSound()
    {
        weaponAudio.PlayThrowGrenade();
    }

    /// <summary>
    /// Picks the reload sound sequence by kind: AK47 and SniperRifle reuse the pistol one, Shotgun
    /// and RPG play at half volume, and any other kind, such as Grenade or TankGun, plays nothing.
    /// </summary>
    private void PlayReloadSound()
    {
        switch (gameItemName)
        {
            case GameItemName.Pistol:
                {
                    weaponAudio.PlayPistolReload(1);
                    break;
                }
            case GameItemName.GatlingGun:
                {
                    weaponAudio.PlayMachineGunReload(1);
                    break;
                }
            case GameItemName.Shotgun:
                {
                    weaponAudio.PlayShotgunReload(0.5f);
                    break;
                }
            case GameItemName.RPG:
                {
                    weaponAudio.PlayRPGReload(0.5f);
                    break;
                }
            case GameItemName.AK47:
                {
                    weaponAudio.PlayPistolReload(1);
                    break;
                }
            case GameItemName.SniperRifle:
                {
                    weaponAudio.PlayPistolReload(1);
                    break;
                }
        }
    }

    /// <summary>
    /// Cancels whichever sequence PlayReloadSound started for the same kind.
    /// </summary>
    private void StopReloadSound()
    {
        switch (gameItemName)
        {
            case GameItemName.Pistol:
                {
                    weaponAudio.StopPistolReload();
                    break;
                }
            case GameItemName.GatlingGun:
                {
                    weaponAudio.StopMachineGunReload();
                    break;
                }
            case GameItemName.Shotgun:
                {
                    weaponAudio.StopShotgunReload();
                    break;
                }
            case GameItemName.RPG:
                {
                    weaponAudio.StopRPGReload();
                    break;
                }
            case GameItemName.AK47:
                {
                    weaponAudio.StopPistolReload();
                    break;
                }
            case GameItemName.SniperRifle:
                {
                    weaponAudio.StopPistolReload();
                    break;
                }
        }
    }
}
