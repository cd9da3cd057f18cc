/*
 * Drives the in-match touch controls by mirroring the backpack's weapon slots onto item buttons,
 * toggling the vehicle and pickup context buttons, and turning press, drag and release gestures
 * into backpack actions. Initialized must run before any handler, because almost every method
 * dereferences humanPlayerControl. A press locks input to that slot's index, shows the trash and
 * reload drop targets, and may activate the slot's aiming joystick, which Update polls every
 * frame. The matching release unlocks input and then uses, reloads or discards the item, depending
 * on flags set by the drop targets. The mode methods swap which control groups are visible.
 */
using System.Collections;
using UnityEngine;

public class GameItemButtonCenter : MonoBehaviour
{
	public EquipmentBackpackMenu equipmentBackpackMenu;

	private HumanPlayerControl humanPlayerControl;

	public GameItemButton[] gameItemButtons;

	public GameObject getOnCarButton;

	public GameObject getOffCarButton;

	public GameObject carWasFullButton;

	public GameObject pickItemButton;

	[SerializeField]
	private GameObject trash_Button;

	/// <summary>
	/// Set when a dragged item enters the trash target and cleared one frame after it leaves;
	/// ReleaseButton reads it to decide whether to discard.
	/// </summary>
	private bool isDragOverOnTrash;

	[SerializeField]
	private GameObject reload_Button;

	private bool isDragOverOnReload;

	/// <summary>
	/// Not read or written by any code shown here.
	/// </summary>
	private bool isThrowDown;

	[SerializeField]
	private GameObject humanJoystickController;

	[SerializeField]
	private GameObject humanItemButtons;

	[SerializeField]
	private GameObject carController;

	[SerializeField]
	private GameObject carWeaponButton;

	[SerializeField]
	private PlayerCreater playerCreater;

	[SerializeField]
	private Airplane airplane;

	[SerializeField]
	private GameCamera gameCamera;

	public bool isTouching;

	/// <summary>
	/// True while one item button is held down; it blocks other presses and also GetOnCar and
	/// PickItem.
	/// </summary>
	private bool buttonLock;

	/// <summary>
	/// Index of the held button, or -1 after unlocking; only a release with this same index clears
	/// the lock.
	/// </summary>
	private int buttonLockKey;

	[SerializeField]
	private Camera nguiCamera;

	public Vector3 moveDirection;

	/// <summary>
	/// Aiming joystick belonging to the currently pressed button, or null when no joystick is
	/// active.
	/// </summary>
	private Joystick joystick;

	public bool isTouchingJoystick;

	/// <summary>
	/// Finger id that owns the joystick; 99 means no finger is tracked.
	/// </summary>
	public int touchingJoystickID = 99;

	private Vector3 beganTouchPosition;

	/// <summary>
	/// True from touch start until the knob has moved past the dead zone; while it is set, no enemy
	/// search is sent.
	/// </summary>
	private bool canNotMove;

	/// <summary>
	/// Limits chat to one message per second; SendUnlock clears it.
	/// </summary>
	private bool sendLock;

	private void Update()
	{
		this.Joystick();
	}

	/// <summary>
	/// The loop runs over the backpack's weapon array, so gameItemButtons must have at least that
	/// many entries.
	/// </summary>
	public void Initialized(HumanPlayerControl humanPlayerControl)
	{
		this.humanPlayerControl = humanPlayerControl;
		for (int i = 0; i < humanPlayerControl.backpack.gameBackpackItemInfos_Weapon.Length; i++)
		{
			this.gameItemButtons[i].UpdateSprite(humanPlayerControl.backpack.gameBackpackItemInfos_Weapon[i].gameItemName);
			GameItemName gameItemName = humanPlayerControl.backpack.gameBackpackItemInfos_Weapon[i].gameItemName;
			switch (gameItemName)
			{
			case GameItemName.Pistol:
			case GameItemName.Shotgun:
			case GameItemName.AK47:
			case GameItemName.GatlingGun:
			case GameItemName.Grenade:
			case GameItemName.RPG:
				// Firearms and throwables with infinite ammo get no count update; the others show
				// their own ammunition.
				if (!humanPlayerControl.backpack.gameBackpackItemInfos_Weapon[i].isInfinite)
				{
					this.gameItemButtons[i].UpdateCount((int)humanPlayerControl.backpack.gameBackpackItemInfos_Weapon[i].weapon.ownAmmunitionQuantity);
				}
				break;
			default:
				// Medkits show itemCountOrAmmo, and every other item type gets no count at all.
				if (gameItemName == GameItemName.Medkit)
				{
					this.gameItemButtons[i].UpdateCount((int)humanPlayerControl.backpack.gameBackpackItemInfos_Weapon[i].itemCountOrAmmo);
				}
				break;
			}
		}
	}

	/// <summary>
	/// Each mode method calls this so that a stale joystick direction does not carry into the new
	/// mode.
	/// </summary>
	private void Reset()
	{
		this.moveDirection = Vector3.zero;
	}

	public void UpdateItemButtonSprite(int buttonIndex, GameItemName gameBackpackItem)
	{
		this.gameItemButtons[buttonIndex].UpdateSprite(gameBackpackItem);
	}

	public void UpdateItemButtonCount(int buttonIndex, int count)
	{
		this.gameItemButtons[buttonIndex].UpdateCount(count);
	}

	public void UpdateItemButtonCount(int buttonIndex, int ownAmmunitionQuantity, int bandolierAmmunitionQuantity)
	{
		this.gameItemButtons[buttonIndex].UpdateCount(ownAmmunitionQuantity, bandolierAmmunitionQuantity);
	}

	public void UpdateItemButtonReloading(int buttonIndex, float loadTime)
	{
		this.gameItemButtons[buttonIndex].Reloading(loadTime);
	}

	public void ShowPickItemButton()
	{
		// Showing the pickup button hides the get-on-car button, so the two never appear together.
		this.pickItemButton.SetActive(true);
		this.HideGetOnCarButton();
	}

	public void HidePickItemButton()
	{
		this.pickItemButton.SetActive(false);
	}

	public void ShowGetOnCarButton()
	{
		this.getOnCarButton.SetActive(true);
		this.getOffCarButton.SetActive(false);
		this.carWasFullButton.SetActive(false);
		// This mirrors ShowPickItemButton: showing the get-on-car button hides the pickup button,
		// and it also hides the other car buttons.
		this.HidePickItemButton();
	}

	public void HideGetOnCarButton()
	{
		this.getOnCarButton.SetActive(false);
	}

	public void ShowGetOffCarButton()
	{
		// GetOffCar also reaches this method through a delayed Invoke. When the human has no car,
		// pending invokes are cancelled and no button is shown.
		if (this.humanPlayerControl.human.nowCar == null)
		{
			base.CancelInvoke("ShowGetOffCarButton");
			return;
		}
		this.getOnCarButton.SetActive(false);
		this.getOffCarButton.SetActive(true);
		this.carWasFullButton.SetActive(false);
	}

	public void HideGetOffCarButton()
	{
		this.getOffCarButton.SetActive(false);
	}

	public void ShowCarWasFullButton()
	{
		this.getOnCarButton.SetActive(false);
		this.getOffCarButton.SetActive(false);
		this.carWasFullButton.SetActive(true);
	}

	public void HideCarWasFullButton()
	{
		this.carWasFullButton.SetActive(false);
	}

	public void GetOnCar()
	{
		if (!this.buttonLock)
		{
			this.HideGetOnCarButton();
			this.humanPlayerControl.GetOnCar();
		}
	}

	/// <summary>
	/// Unlike GetOnCar, this is not gated by buttonLock. The get-off button is scheduled to
	/// reappear after 10 seconds.
	/// </summary>
	public void GetOffCar()
	{
		this.HideGetOffCarButton();
		this.humanPlayerControl.GetOffCar();
		base.Invoke("ShowGetOffCarButton", 10f);
	}

	public void PickItem()
	{
		if (!this.buttonLock)
		{
			this.HidePickItemButton();
			this.humanPlayerControl.PickItem();
		}
	}

	public void Parachuting()
	{
		this.airplane.Jump();
		this.gameCamera.ParachutingMode();
		this.humanPlayerControl.human.Parachuting();
	}

	/// <summary>
	/// Overwrites any previous key; PressButton only calls this while input is unlocked.
	/// </summary>
	private void ButtonLock(int key)
	{
		this.buttonLock = true;
		this.buttonLockKey = key;
	}

	private void ButtonUnlock(int key)
	{
		if (key == this.buttonLockKey)
		{
			this.buttonLock = false;
			this.buttonLockKey = -1;
		}
	}

	/// <summary>
	/// Slot ranges: 0 shows only the reload target, 1 to 3 show both targets, and 4 and above show
	/// only the trash target. Slots 0 to 3 are weapons, so pressing one switches the equipped
	/// weapon.
	/// </summary>
	public void PressButton(int buttonIndex)
	{
		if (!this.buttonLock)
		{
			this.ButtonLock(buttonIndex);
			this.isTouching = true;
			if (buttonIndex == 0)
			{
				this.trash_Button.SetActive(false);
				this.reload_Button.SetActive(true);
			}
			else if (buttonIndex > 0 && buttonIndex < 4)
			{
				this.trash_Button.SetActive(true);
				this.reload_Button.SetActive(true);
			}
			else if (buttonIndex >= 4)
			{
				this.trash_Button.SetActive(true);
				this.reload_Button.SetActive(false);
			}
			if (buttonIndex >= 0 && buttonIndex < 4)
			{
				this.humanPlayerControl.human.humanFireControlSystem.ChangeWeapon(this.humanPlayerControl.backpack.gameBackpackItemInfos_Weapon[buttonIndex].weapon);
				if (this.humanPlayerControl.backpack.IsSniperRifle(buttonIndex))
				{
					// A pending delayed close from an earlier tap is cancelled first, so it cannot
					// shut the scope that was just opened. Movement is frozen while scoped.
					base.CancelInvoke("DelayCloseSniperRifleMode");
					this.gameCamera.SniperRifleMode_Open();
					this.humanPlayerControl.canMove = false;
				}
				else
				{
					this.gameCamera.SniperRifleMode_Close();
					this.humanPlayerControl.canMove = true;
				}
			}
			// Any previous joystick is reset and hidden before the new button's joystick, if it
			// has one, is adopted.
			if (this.joystick != null)
			{
				this.joystick.ResetPosition();
				this.joystick.gameObject.SetActive(false);
				this.joystick = null;
			}
			if (this.gameItemButtons[buttonIndex].joystick != null)
			{
				this.joystick = this.gameItemButtons[buttonIndex].joystick;
				this.joystick.gameObject.SetActive(true);
			}
		}
	}

	public void ReleaseButton(int buttonIndex)
	{
		// A release with a different index leaves the lock in place and does nothing else.
		this.ButtonUnlock(buttonIndex);
		if (!this.buttonLock)
		{
			this.isTouching = false;
			this.trash_Button.SetActive(false);
			this.reload_Button.SetActive(false);
			this.humanPlayerControl.canMove = true;
			this.gameCamera.SniperRifleMode_PauseAddSize();
			// The trash target is hidden for slot 0, so this branch sees slots 1 to 3 as weapons
			// and maps 4 and above to heal slots; for example, button 5 unloads heal slot 1.
			if (this.isDragOverOnTrash)
			{
				base.CancelInvoke("DelayCloseSniperRifleMode");
				this.gameCamera.SniperRifleMode_Close();
				if (buttonIndex > 0 && buttonIndex < 4)
				{
					this.humanPlayerControl.backpack.UnloadWeapon(buttonIndex, false);
				}
				else
				{
					this.humanPlayerControl.backpack.UnloadHeal(buttonIndex - 4, false);
				}
			}
			else if (this.isDragOverOnReload)
			{
				base.CancelInvoke("DelayCloseSniperRifleMode");
				this.gameCamera.SniperRifleMode_Close();
				this.humanPlayerControl.backpack.ReloadWeapon(buttonIndex);
			}
			else
			{
				// A plain release uses the item, and the scope closes 0.5 seconds later unless a
				// new press cancels the close.
				base.CancelInvoke("DelayCloseSniperRifleMode");
				base.Invoke("DelayCloseSniperRifleMode", 0.5f);
				this.humanPlayerControl.backpack.UseItem(buttonIndex);
			}
		}
	}

	private void DelayCloseSniperRifleMode()
	{
		this.gameCamera.SniperRifleMode_Close();
	}

	public void DragOverButtonOnTrash()
	{
		this.isDragOverOnTrash = true;
	}

	public void DragOutButtonOnTrash()
	{
		// The flag is cleared only at the end of the frame, so a release in the same frame as the
		// drag-out still counts as a drop on the trash.
		base.StartCoroutine(this.DelayDragOverTrash());
	}

	private IEnumerator DelayDragOverTrash()
	{
		yield return new WaitForEndOfFrame();
		this.isDragOverOnTrash = false;
		yield break;
	}

	public void DragOverButtonOnReload()
	{
		this.isDragOverOnReload = true;
	}

	public void DragOutButtonOnReload()
	{
		base.StartCoroutine(this.DelayDragOverReload());
	}

	private IEnumerator DelayDragOverReload()
	{
		yield return new WaitForEndOfFrame();
		this.isDragOverOnReload = false;
		yield break;
	}

	private void SearchEnemy(Vector3 direction)
	{
		this.humanPlayerControl.SearchEnemy(direction);
	}

	private void StopSearchEnemy()
	{
		this.humanPlayerControl.StopSearchEnemy();
	}

	/// <summary>
	/// Handles touch input for the aiming joystick. Only a touch that begins on the right half of
	/// the screen while no finger is tracked can claim it. Positions go through the UI camera's
	/// ScreenToWorldPoint.
	/// </summary>
	private void Joystick()
	{
		if (this.joystick != null)
		{
			if (!this.joystick.isInitialized)
			{
				this.joystick.Initialized();
			}
			for (int i = 0; i < Input.touchCount; i++)
			{
				TouchPhase phase = Input.touches[i].phase;
				if (phase == TouchPhase.Began)
				{
					if ((float)Input.touches[i].position.x > (float)Screen.width * 0.5f && this.touchingJoystickID == 99 && this.joystick != null)
					{
						this.isTouchingJoystick = true;
						this.touchingJoystickID = Input.touches[i].fingerId;
						this.canNotMove = true;
						this.moveDirection = this.joystick.UpdateJoystick_Moved(this.nguiCamera.ScreenToWorldPoint(Input.touches[i].position));
						this.beganTouchPosition = this.joystick.joystick_Texture2.position;
					}
				}
				else if (phase == TouchPhase.Moved)
				{
					if (Input.touches[i].fingerId == this.touchingJoystickID && this.joystick != null)
					{
						this.moveDirection = this.joystick.UpdateJoystick_Moved(this.nguiCamera.ScreenToWorldPoint(Input.touches[i].position));
						if (this.canNotMove)
						{
							// The dead zone ends once the knob has moved 0.05 units from its
							// start, since 0.0025 is 0.05 squared.
							if ((this.beganTouchPosition - this.joystick.joystick_Texture2.position).sqrMagnitude >= 0.0025f)
							{
								this.canNotMove = false;
							}
						}
						else if ((this.joystick.joystick_Texture1.position - this.joystick.joystick_Texture2.position).sqrMagnitude >= 0.01f)
						{
							this.SearchEnemy(this.moveDirection);
						}
					}
				}
				else if (phase == TouchPhase.Ended || phase == TouchPhase.Canceled)
				{
					if (Input.touches[i].fingerId == this.touchingJoystickID)
					{
						// When the owning finger lifts, the tracking is reset and the joystick is
						// hidden and dropped, so each joystick lasts for one touch.
						this.touchingJoystickID = 99;
						this.isTouchingJoystick = false;
						if (this.joystick != null)
						{
							this.joystick.ResetPosition();
							this.joystick.gameObject.SetActive(false);
							this.joystick = null;
						}
						this.StopSearchEnemy();
					}
				}
			}
		}
	}

	/// <summary>
	/// Mouse version of Joystick using the left button. It has no screen-half check, and on release
	/// it only resets the knob, keeping the joystick active.
	/// </summary>
	private void Joystick_PCTest()
	{
		if (this.joystick != null)
		{
			if (Input.GetMouseButtonDown(0))
			{
				this.isTouchingJoystick = true;
				this.canNotMove = true;
				this.moveDirection = this.joystick.UpdateJoystick_Moved(this.nguiCamera.ScreenToWorldPoint(Input.mousePosition));
				this.beganTouchPosition = this.joystick.joystick_Texture2.position;
			}
			if (Input.GetMouseButton(0))
			{
				this.moveDirection = this.joystick.UpdateJoystick_Moved(this.nguiCamera.ScreenToWorldPoint(Input.mousePosition));
				if (this.canNotMove)
				{
					if ((this.beganTouchPosition - this.joystick.joystick_Texture2.position).sqrMagnitude >= 0.0025f)
					{
						this.canNotMove = false;
					}
				}
				else if ((this.joystick.joystick_Texture1.position - this.joystick.joystick_Texture2.position).sqrMagnitude >= 0.01f)
				{
					this.SearchEnemy(this.moveDirection);
				}
			}
			if (Input.GetMouseButtonUp(0))
			{
				this.isTouchingJoystick = false;
				this.joystick.ResetPosition();
				this.StopSearchEnemy();
			}
		}
	}

	/// <summary>
	/// The four modes set these groups as follows: driver shows only the car controller, passenger
	/// only the item buttons, human the joystick and the item buttons, and parachute only the
	/// joystick. The car weapon button is hidden in every mode.
	/// </summary>
	public void DriverMode()
	{
		this.Reset();
		this.humanJoystickController.SetActive(false);
		this.humanItemButtons.SetActive(false);
		this.carController.SetActive(true);
		this.carWeaponButton.SetActive(false);
	}

	public void PassengerMode()
	{
		this.Reset();
		this.humanJoystickController.SetActive(false);
		this.humanItemButtons.SetActive(true);
		this.carController.SetActive(false);
		this.carWeaponButton.SetActive(false);
	}

	public void HumanMode()
	{
		this.Reset();
		this.humanJoystickController.SetActive(true);
		this.humanItemButtons.SetActive(true);
		this.carController.SetActive(false);
		this.carWeaponButton.SetActive(false);
	}

	public void ParachuteMode()
	{
		this.Reset();
		this.humanJoystickController.SetActive(true);
		this.humanItemButtons.SetActive(false);
		this.carController.SetActive(false);
		this.carWeaponButton.SetActive(false);
	}

	public void UnloadEquipment(int equipmentBackpackIndex)
	{
		this.humanPlayerControl.backpack.UnloadEquipment(equipmentBackpackIndex);
	}

	public void Attack()
	{
		this.SendChat("发现敌人！");
	}

	public void Defend()
	{
		this.SendChat("我需要帮助！");
	}

	public void Retreat()
	{
		this.SendChat("一起上！");
	}

	public void SendChat(string message)
	{
		// Spaces are removed before the block-word check. A blocked message is replaced by a fixed
		// placeholder, and both language branches use the same one.
		if (SenesitiveWord.HasBlockWords(SenesitiveWord.RemoveChar(message, new string[]
		{
			" "
		})))
		{
			if (Localization.language == "English")
			{
				message = "喵喵喵?";
			}
			else
			{
				message = "喵喵喵?";
			}
		}
		// Empty messages are dropped, and so is any call within one second of the last send. The
		// published text has the form "#Message|name|networkId|teamId|text" and goes to the room
		// channel.
		if (!this.sendLock && message != string.Empty)
		{
			this.sendLock = true;
			ChatHandler.Instance.Client.PublishMessage(PlayerInformation.MyRoomChannel, string.Concat(new string[]
			{
				"#Message|",
				PlayerInformation.MyName,
				"|",
				PlayerInformation.GetPlayerNetworkID(),
				"|",
				PlayerInformation.MyTeamID,
				"|",
				message
			}), false);
			base.Invoke("SendUnlock", 1f);
		}
	}

	private void SendUnlock()
	{
		this.sendLock = false;
	}
}
