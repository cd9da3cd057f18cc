/*
 * Moves and turns a human. For the locally owned human, FixedUpdate turns the input stored by Move
 * into a CharacterController step, either walking with gravity or a parachute descent that
 * switches back to walking and calls human.Ground on landing. For any human not on the plane, the
 * body eases toward lookDirection unless firing or searching for an enemy. LookAtOnce turns the
 * body, or the car turret after GetOnCar, at once. OpenFire holds the firing state for half a
 * second after the last call.
 */
using UnityEngine;

public class HumanControl : MonoBehaviour {

    Human human = null;

    Rigidbody myRigidbody = null;

    private Vector3 moveDirection = Vector3.zero;

    public Vector3 lookDirection = Vector3.zero;

    [SerializeField]
    private float moveSpeed = 8.0f;

    float nowMoveSpeed = 0;

    bool isMove = false;
    bool isOpenFire = false;
    bool isSearchEnemy = false;
    bool isGetOnCar = false;

    [SerializeField]
    private Transform body = null;

    Transform turret = null;

    PhotonView myPhotonView = null;

    CharacterController characterController;

    public Vector3 realMoveDirection;

    bool isParachuting = false;

    void Awake() {

        //找到Human腳本
        human = GetComponent<Human>();

        //找到自己的RigidBody
        myRigidbody = gameObject.GetComponent<Rigidbody>();

        //找到CharacterController
        characterController = gameObject.GetComponent<CharacterController>();

        //找到PhotonView
        myPhotonView = GetComponent<PhotonView>();
    }

    void FixedUpdate() {

        if (human.onPlane == false) {

            if (human.isMine) {

                if (isMove) {

                    // Percentages net out before scaling: moveSpeedPercent 100 with
                    // slowDownPercent 30 gives 0.7 × 8 = 5.6. The speed is only refreshed while
                    // moving; otherwise the direction is zeroed instead.
                    nowMoveSpeed = (((int)human.humanProperty.moveSpeedPercent - human.humanStatus.slowDownPercent) / 100.0f) * moveSpeed;
                }
                else {

                    moveDirection = Vector3.zero;
                }

                if (!isParachuting) {

                    realMoveDirection.x = moveDirection.x * nowMoveSpeed;
                    realMoveDirection.z = moveDirection.z * nowMoveSpeed;

                    if (characterController.isGrounded) {

                        realMoveDirection.y = 0;
                    }
                    else {

                        // The vertical speed persists between steps, so it builds up while
                        // airborne: after 0.5 s it is -20, and touching ground resets it.
                        realMoveDirection.y -= 40 * Time.fixedDeltaTime;
                    }
                }
                //傘兵模式
                else {

                    // Both sides are capped at 30.
                    realMoveDirection.x = Mathf.Clamp(moveDirection.x * 50, -30, 30);
                    realMoveDirection.z = Mathf.Clamp(moveDirection.z * 50, -30, 30);

                    if (characterController.isGrounded) {

                        GroundMode();
                    }
                    else {

                        // Falling is a steady 10 units per second until grounded.
                        realMoveDirection.y = -10;
                    }
                }

                if (GameManager.gameState != GameState.End) {

                    //移動
                    characterController.Move(realMoveDirection * Time.fixedDeltaTime);
                }
            }

            if (!isSearchEnemy && !isOpenFire && human.isShowBody) {

                // With factor fixedDeltaTime × 10, for example 0.2 at a 0.02 s step, the body
                // covers a fifth of the remaining turn each step; pitch and roll are then zeroed.
                body.rotation = Quaternion.Lerp(body.rotation, Quaternion.FromToRotation(Vector3.forward, lookDirection), Time.fixedDeltaTime * 10);

                body.localEulerAngles = new Vector3(0, body.localEulerAngles.y, 0);
            }
        }
    }

    public void Move(Vector3 _moveDirection, bool isMove) {

        if (!isParachuting) {

            this.isMove = isMove;

            moveDirection = _moveDirection;
        }
        //傘兵模式
        else {

            this.isMove = true;

            // While parachuting, input only nudges the direction: with a 0.02 s step each call
            // moves it 2% of the way, and isMove is forced true.
            moveDirection = Vector3.Lerp(moveDirection, _moveDirection, Time.fixedDeltaTime);
        }
    }

    public void Look(Vector3 lookDirection) {

        this.lookDirection = lookDirection;
    }

    public void LookAtOnce(Vector3 lookDirection) {

        this.lookDirection = lookDirection;

        if (!isGetOnCar) {

            body.rotation = Quaternion.FromToRotation(Vector3.forward, lookDirection);

            body.localEulerAngles = new Vector3(0, body.localEulerAngles.y, 0);
        }
        else {

            turret.rotation = Quaternion.FromToRotation(Vector3.forward, lookDirection);

            turret.localEulerAngles = new Vector3(0, turret.localEulerAngles.y, 0);
        }
    }

    public void OpenFire() {

        isOpenFire = true;

        // Cancelling first means StopFire runs 0.5 s after the latest call.
        CancelInvoke("StopFire");

        Invoke("StopFire", 0.5f);
    }

    void StopFire() {

        isOpenFire = false;
    }

    public void IsSearchEnemy(bool _isSearchEnemy) {

        isSearchEnemy = _isSearchEnemy;
    }

    //死亡
    public void Dead() {

    }

    //上車
    public void GetOnCar(Transform _turret) {

        isGetOnCar = true;

        turret = _turret;
    }

    //下車
    public void GetOffCar() {

        isGetOnCar = false;

        turret = null;
    }

    //開傘
    public void ParachutingMode() {

        isParachuting = true;
    }

    //落地
    public void GroundMode() {

        isParachuting = false;

        human.Ground();
    }
}
