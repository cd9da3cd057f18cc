using UnityEngine;

/// <summary>
/// Added by code to the local player's human. Turns the move joystick (touches on the left half
/// of the screen; the right half belongs to the item buttons' aiming joysticks) into
/// HumanControl.Move/Look and moveDirection (the car reads it while driving), and passes the
/// buttons' actions to the human.
/// </summary>
public class HumanPlayerControl : MonoBehaviour {

	const int NoFinger = 99;

	public Human human;
	public Backpack backpack;
	public bool canMove = true;
	public GameItemButtonCenter gameItemButtonCenter;

	HumanControl humanControl;
	//移动摇杆（tag HumanJoystick）、开车摇杆（tag CarJoystick）与 UI 摄像机（tag UICamera）
	Joystick humanJoystick;
	Joystick carJoystick;
	Joystick usedJoystick;
	Camera uiCamera;
	int moveFingerID = NoFinger;
	bool isSearchEnemy;

	//摇杆的输入（XZ 平面，松开为零）：走路，开车时 Car 也读它
	public Vector3 moveDirection;

	public void Initialized (bool isMine) {
		human = GetComponent<Human> ();
		backpack = GetComponent<Backpack> ();
		humanControl = GetComponent<HumanControl> ();
		gameItemButtonCenter = GameObject.FindWithTag ("GameButtonCenter").GetComponent<GameItemButtonCenter> ();
		uiCamera = GameObject.FindWithTag ("UICamera").GetComponent<Camera> ();
	}

	void Start () {
		//背包在 Human.Initialized 的最后才装好
		gameItemButtonCenter.Initialized (this);
	}

	void Update () {
		//人物模式/跳伞模式显示移动摇杆，开车时显示开车摇杆
		Joystick joystick = FindJoystick (ref humanJoystick, "HumanJoystick");
		if (joystick == null) {
			joystick = FindJoystick (ref carJoystick, "CarJoystick");
		}
		if (joystick != usedJoystick) {
			ReleaseMoveJoystick ();
			usedJoystick = joystick;
		}

		if (usedJoystick != null) {
			for (int i = 0; i < Input.touchCount; i++) {
				Touch touch = Input.touches [i];
				if (touch.phase == TouchPhase.Began) {
					if (moveFingerID == NoFinger && touch.position.x < Screen.width * 0.5f) {
						moveFingerID = touch.fingerId;
						moveDirection = usedJoystick.UpdateJoystick_Moved (uiCamera.ScreenToWorldPoint (touch.position));
					}
				} else if (touch.fingerId == moveFingerID) {
					if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
						ReleaseMoveJoystick ();
					} else {
						moveDirection = usedJoystick.UpdateJoystick_Moved (uiCamera.ScreenToWorldPoint (touch.position));
					}
				}
			}
		}

		//开车时 Car 读 moveDirection，人物不动
		if (human.nowCar == null) {
			if (canMove && !human.dead && moveDirection != Vector3.zero) {
				humanControl.Move (moveDirection, true);
				if (!isSearchEnemy) {
					humanControl.Look (moveDirection);
				}
			} else {
				humanControl.Move (Vector3.zero, false);
			}
		}
	}

	//摇杆对象隐藏时 FindWithTag 找不到它，所以等它显示时再找
	Joystick FindJoystick (ref Joystick joystick, string tag) {
		if (joystick == null) {
			GameObject go = GameObject.FindWithTag (tag);
			if (go == null) {
				return null;
			}
			joystick = go.GetComponent<Joystick> ();
			joystick.Initialized ();
		}
		return joystick.gameObject.activeInHierarchy ? joystick : null;
	}

	void ReleaseMoveJoystick () {
		if (moveFingerID != NoFinger) {
			moveFingerID = NoFinger;
			usedJoystick.ResetPosition ();
		}
		moveDirection = Vector3.zero;
	}

	public void GetOnCar () {
		human.GetOnCar_Request ();
	}

	public void GetOffCar () {
		human.GetOffCar_Request ();
	}

	public void PickItem () {
		human.PickItem_Request ();
	}

	/// <summary>
	/// The aiming joystick moves: face that way and look for an enemy in that direction.
	/// </summary>
	public void SearchEnemy (Vector3 direction) {
		isSearchEnemy = true;
		humanControl.IsSearchEnemy (true);
		humanControl.LookAtOnce (direction);
		human.humanFireControlSystem.SearchEnemy (direction);
	}

	public void StopSearchEnemy () {
		isSearchEnemy = false;
		humanControl.IsSearchEnemy (false);
		human.humanFireControlSystem.StopSearchEnemy ();
	}
}
