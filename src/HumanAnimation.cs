/*
 * Drives a human model's Animator parameters for idling, running, weapon type, shooting and
 * reloading. Every public call is skipped unless the visible flag is set. That flag is refreshed
 * by CheckVisible, which reschedules itself with Invoke at an interval that grows with distance
 * from the game camera. Shooting and reloading set a bool parameter and schedule StopShot or
 * Reloaded to clear it, cancelling any pending call first so repeated calls extend the timer.
 * isRun and isIdle keep Idle and Run from resending a state that is already set.
 */
using UnityEngine;

public class HumanAnimation : MonoBehaviour {

    [SerializeField]
    private Animator animator = null;

    [SerializeField]
    private bool isRun = false;

    [SerializeField]
    private bool isIdle = false;

    GameCamera gameCamera;

    /// <summary>
    /// Calls made while this is false are dropped entirely, flags included, so the Animator keeps
    /// its last state until a call arrives after visibility returns.
    /// </summary>
    bool visible = false;


    void Start() {

        //找到場景中的GameCamera
        gameCamera = GameObject.FindWithTag("GameCamera").GetComponent<GameCamera>();

        // Checking before Idle lets the first Idle call see the current visibility; if the model
        // is not visible then, isIdle stays false.
        CheckVisible();

        Idle();
    }

    void CheckVisible() {

        visible = GameCommonlyMethod.CheckVisible(transform);

        //下次檢查時間 = Mathf.Clamp(離鏡頭的距離 / 110, 1, 3) 無條件捨去
        Invoke("CheckVisible", Mathf.Clamp(Mathf.FloorToInt((gameCamera.transform.position - transform.position).magnitude / 110), 1, 3));
    }

    // 閒置
    public void Idle() {

        if (visible && !isIdle) {

            isIdle = true;
            isRun = false;

            animator.SetInteger("Animation_int", 0);
            // Idle resets the weapon parameter to 1, the same value SetWeaponType uses for Pistol.
            animator.SetInteger("WeaponType_int", 1);
            animator.SetFloat("Speed_f", 0);
        }
    }

    // 設定武器類型
    public void SetWeaponType(GameItemName gameItemName) {

        if (visible) {

            // Values: Pistol 1, AK47 2, Shotgun 4, RPG 8, GatlingGun 9; any other item leaves the
            // parameter unchanged, and Shot and Reloading use the same mapping.
            switch (gameItemName) {

                case GameItemName.Pistol:
                    animator.SetInteger("WeaponType_int", 1);
                    break;
                case GameItemName.Shotgun:
                    animator.SetInteger("WeaponType_int", 4);
                    break;
                case GameItemName.AK47:
                    animator.SetInteger("WeaponType_int", 2);
                    break;
                case GameItemName.RPG:
                    animator.SetInteger("WeaponType_int", 8);
                    break;
                case GameItemName.GatlingGun:
                    animator.SetInteger("WeaponType_int", 9);
                    break;
            }
        }
    }

    //跑動
    public void Run() {

        // Run only sets Speed_f; the weapon and shooting parameters are left as they are.
        if (visible && !isRun) {

            isRun = true;
            isIdle = false;

            animator.SetFloat("Speed_f", 1);
        }
    }

    // 射擊
    public void Shot(GameItemName gameItemName) {

        if (visible) {

            switch (gameItemName) {

                case GameItemName.Pistol:
                    animator.SetInteger("WeaponType_int", 1);
                    animator.SetBool("Shoot_b", true);

                    // Restarting the timer keeps Shoot_b true until one second after the last
                    // shot, so shots at t = 0 and t = 0.6 end at t = 1.6.
                    if (IsInvoking("StopShot")) {

                        CancelInvoke("StopShot");
                    }

                    Invoke("StopShot", 1.0f);
                    break;

                case GameItemName.Shotgun:
                    animator.SetInteger("WeaponType_int", 4);
                    // Unlike the pistol, the other weapons also offset head and body horizontally,
                    // and StopShot sets both back to 0.
                    animator.SetFloat("Head_Horizontal_f", -0.9f);
                    animator.SetFloat("Body_Horizontal_f", 0.6f);
                    animator.SetBool("Shoot_b", true);

                    if (IsInvoking("StopShot")) {

                        CancelInvoke("StopShot");
                    }

                    Invoke("StopShot", 1.0f);
                    break;

                case GameItemName.AK47:
                    animator.SetInteger("WeaponType_int", 2);
                    animator.SetFloat("Head_Horizontal_f", -0.9f);
                    animator.SetFloat("Body_Horizontal_f", 0.6f);
                    animator.SetBool("Shoot_b", true);

                    if (IsInvoking("StopShot")) {

                        CancelInvoke("StopShot");
                    }

                    Invoke("StopShot", 1.0f);
                    break;

                case GameItemName.RPG:
                    animator.SetInteger("WeaponType_int", 8);
                    animator.SetFloat("Head_Horizontal_f", -0.9f);
                    animator.SetFloat("Body_Horizontal_f", 0.6f);
                    animator.SetBool("Shoot_b", true);

                    if (IsInvoking("StopShot")) {

                        CancelInvoke("StopShot");
                    }

                    Invoke("StopShot", 1.0f);
                    break;

                case GameItemName.GatlingGun:
                    animator.SetInteger("WeaponType_int", 9);
                    animator.SetFloat("Head_Horizontal_f", -0.9f);
                    animator.SetFloat("Body_Horizontal_f", 0.6f);
                    animator.SetBool("Shoot_b", true);

                    if (IsInvoking("StopShot")) {

                        CancelInvoke("StopShot");
                    }

                    Invoke("StopShot", 1.0f);
                    break;
            }
        }
    }

    // 停止射擊
    void StopShot() {

        // StopShot resets the shared Shoot_b and both offsets whichever weapon fired.
        if (visible) {

            animator.SetFloat("Head_Horizontal_f", 0);
            animator.SetFloat("Body_Horizontal_f", 0);

            animator.SetBool("Shoot_b", false);
        }
    }

    // 開始換彈
    public void Reloading(GameItemName gameItemName, float reloadingTime) {

        if (visible) {

            switch (gameItemName) {

                case GameItemName.Pistol:
                    animator.SetInteger("WeaponType_int", 1);
                    animator.SetBool("Reload_b", true);
                    break;
                case GameItemName.Shotgun:
                    animator.SetInteger("WeaponType_int", 4);
                    animator.SetBool("Reload_b", true);
                    break;
                case GameItemName.AK47:
                    animator.SetInteger("WeaponType_int", 2);
                    animator.SetBool("Reload_b", true);
                    break;
                case GameItemName.RPG:
                    animator.SetInteger("WeaponType_int", 8);
                    animator.SetBool("Reload_b", true);
                    break;
                case GameItemName.GatlingGun:
                    animator.SetInteger("WeaponType_int", 9);
                    animator.SetBool("Reload_b", true);
                    break;
            }

            // Reloaded runs reloadingTime seconds after the latest Reloading call; an earlier
            // pending one is cancelled, and an unlisted item still schedules it.
            if (IsInvoking("Reloaded")) {

                CancelInvoke("Reloaded");
            }

            Invoke("Reloaded", reloadingTime);
        }
    }

    // 換彈完成
    public void Reloaded() {

        // Because Reloaded is public, a direct call can end a reload early; the still-scheduled
        // call then only clears Reload_b again.
        if (visible) {

            animator.SetBool("Reload_b", false);
        }
    }
}
