/*
 * For the locally owned human only, tracks the nearest car and the nearest item that enter this
 * trigger collider and turns them into on-screen prompts. The trigger callbacks keep one car and
 * one item at a time and show their ItemDescription, sized from the game camera's size. Update
 * then reads those two references every frame and shows or hides the get-on, car-full and pick-up
 * buttons on the player's button center. Three flags remember which buttons are up, so each show
 * or hide call is made once per change. CloseTrigger and OpenTrigger switch the whole object off
 * and on, and opening also starts a two-second delay before the get-on button may return.
 */
using UnityEngine;

public class HumanActionTrigger : MonoBehaviour {

    public Human human;

    public Transform nearestCar;
    bool isShowingGetOnCarButton;
    bool isShowingCarWasFullButton;

    public Transform nearestItem;
    bool isShowingPickItemButton;

    /// <summary>
    /// Stamped by OpenTrigger; Update compares Time.time against it to hold back the get-on button.
    /// </summary>
    float lastGetOffCarTime;

    HumanPlayerControl humanPlayerControl;



    void Start() {

        if (human.isMine) {

            humanPlayerControl = human.GetComponent<HumanPlayerControl>();
        }
    }

    void OnTriggerEnter(Collider other) {

        if (human.isMine) {

            switch (other.tag) {

                case "CarBody":

                    // Only one car is tracked: a newer car body replaces the previous one, whose
                    // description is hidden first, and a car already marked beDestroy is ignored.
                    if (!other.attachedRigidbody.GetComponent<Car>().beDestroy) {

                        if (nearestCar) {

                            nearestCar.GetComponent<ItemDescription>().Hide();
                        }

                        nearestCar = other.attachedRigidbody.transform;

                        ItemDescription temp = nearestCar.GetComponent<ItemDescription>();

                        temp.UpdatePosition();
                        temp.Show(human.gameCamera.size * 0.2166f);
                    }

                    break;

                case "Item":

                    if (nearestItem) {

                        nearestItem.GetComponent<ItemDescription>().Hide();
                    }

                    nearestItem = other.transform;

                    nearestItem.GetComponent<ItemDescription>().Show(human.gameCamera.size * 0.2166f);

                    break;
            }
        }
    }

    void OnTriggerExit(Collider other) {

        if (human.isMine) {

            switch (other.tag) {

                case "CarBody":

                    if (nearestCar != null) {

                        // Only the tracked car clears the reference, so leaving an older car after
                        // a newer one has entered keeps the newer one.
                        if (other.attachedRigidbody.transform == nearestCar) {

                            nearestCar.GetComponent<ItemDescription>().Hide();

                            nearestCar = null;
                        }
                    }

                    break;

                case "Item":

                    if (other.transform == nearestItem) {

                        nearestItem.GetComponent<ItemDescription>().Hide();

                        nearestItem = null;
                    }

                    break;
            }
        }
    }

    void Update() {

        if (human.isMine) {

            if (nearestCar != null) {

                Car temp = nearestCar.GetComponent<Car>();

                if (!temp.beDestroy) {

                    //有空座位
                    if (temp.HasEnptySeat() != -1) {

                        //上一次下車後兩秒鐘內不顯示上車按鈕
                        if (!isShowingGetOnCarButton && Time.time - lastGetOffCarTime >= 2) {

                            isShowingGetOnCarButton = true;
                            isShowingCarWasFullButton = false;
                            human.GetComponent<HumanPlayerControl>().gameItemButtonCenter.ShowGetOnCarButton();
                        }
                    }
                    //沒有空座位
                    else if (!isShowingCarWasFullButton) {

                        isShowingCarWasFullButton = true;
                        isShowingGetOnCarButton = false;
                        human.GetComponent<HumanPlayerControl>().gameItemButtonCenter.ShowCarWasFullButton();
                    }
                }
            }
            else {

                if (isShowingGetOnCarButton) {

                    isShowingGetOnCarButton = false;
                    human.GetComponent<HumanPlayerControl>().gameItemButtonCenter.HideGetOnCarButton();
                }

                if (isShowingCarWasFullButton) {

                    isShowingCarWasFullButton = false;
                    human.GetComponent<HumanPlayerControl>().gameItemButtonCenter.HideCarWasFullButton();
                }
            }

            // An item whose GameObject is inactive counts as no item, so the pick-up button hides
            // even while nearestItem still holds it.
            if (nearestItem != null && nearestItem.gameObject.activeSelf) {

                if (!isShowingPickItemButton) {

                    isShowingPickItemButton = true;
                    human.GetComponent<HumanPlayerControl>().gameItemButtonCenter.ShowPickItemButton();
                }
            }
            else if (isShowingPickItemButton) {

                isShowingPickItemButton = false;
                human.GetComponent<HumanPlayerControl>().gameItemButtonCenter.HidePickItemButton();
            }
        }
    }

    // 關閉觸發器
    public void CloseTrigger() {

        // The flags and the nearest car and item are reset; the caller is expected to hide the
        // buttons itself, and reopening the trigger finds what is near again.
        isShowingGetOnCarButton = false;
        isShowingCarWasFullButton = false;
        isShowingPickItemButton = false;
        nearestCar = null;
        nearestItem = null;

        // Deactivating the object also stops Update and the trigger callbacks until OpenTrigger
        // runs.
        gameObject.SetActive(false);
    }

    // 開啟觸發器
    public void OpenTrigger() {

        lastGetOffCarTime = Time.time;

        gameObject.SetActive(true);
    }
}
