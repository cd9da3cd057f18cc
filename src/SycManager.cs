/*
 * Sends this client's own human position, and the positions of cars it controls, to other players
 * through Photon events. How often each recipient gets an update depends on how far that
 * recipient's proxy is. Each networked human or car registers through Login, which creates a
 * SycObj proxy and keeps it in one of two lists. Update reads those lists every frame, sorts
 * recipients into four distance tiers and raises one event per tier. OnEvent looks proxies up by
 * view ID and applies incoming updates, and the master client also polls other players with ask
 * and reply events.
 */
using Photon;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class SycManager : PunBehaviour
{
    //Sync相关
    [SerializeField]
    private SycObj sycObj_Prefab;
    /// <summary>
    /// Event codes passed to RaiseEvent and matched in OnEvent; every client must use the same
    /// values for events to be understood.
    /// </summary>
    private const int Human = 0;
    private const int Car = 1;
    private const int OnlineAsk = 2;
    private const int OnlineReply = 3;

    [SerializeField]
    private GameCamera gameCamera;
    /// <summary>
    /// Proxy of the human this client controls. Distances for the human tiers are measured from it,
    /// and it stays null until Login receives a human with isMine set.
    /// </summary>
    private SycObj myHumanSycObj;
    public Human myHuman;

    /// <summary>
    /// Squared distance limits for the tiers, compared against sqrMagnitude so no square root is
    /// taken. They are set in Awake and then recomputed every Update from the scene and the local
    /// human's state.
    /// </summary>
    private int distance_1s;
    private int distance_3s;
    private int distance_5s;

    private float tempDistance;
    /// <summary>
    /// Holds the payload of the most recently received event; it is reassigned on every OnEvent
    /// call.
    /// </summary>
    private Hashtable inHash = new Hashtable();

    //根据距离算出来的同步要用的传输实例化对象
    private List<SycObj> sycObjList_Human = new List<SycObj>();
    /// <summary>
    /// Proxies of every logged-in human, local and remote. Remote entries supply both the recipient
    /// positions and the createrID values used as Photon target actors.
    /// </summary>
    private List<SycObj> sycObjList_Car = new List<SycObj>();

    //同步东西
    private float lastUpdateTime01s_Human;
    /// <summary>
    /// Time each human tier last sent. A tier's timer is shared by all recipients in that tier, and
    /// it is only reset when that tier actually sends.
    /// </summary>
    private float lastUpdateTime1s_Human;
    private float lastUpdateTime3s_Human;
    private float lastUpdateTime5s_Human;
    private float lastUpdateTime10s_Human;

    /// <summary>
    /// Tier timers for cars. Unlike the human ones, these are reset at the end of each car pass
    /// whenever their interval has elapsed, whether or not anything was sent.
    /// </summary>
    private float lastUpdateTime01s_Car;
    private float lastUpdateTime1s_Car;
    private float lastUpdateTime3s_Car;
    private float lastUpdateTime5s_Car;
    private float lastUpdateTime10s_Car;


    /// <summary>
    /// Recipient actor IDs for the four tiers, rebuilt on every send pass. Group 1 is also reused
    /// to target the online check.
    /// </summary>
    private List<int> playerIDGroup1 = new List<int>();
    private List<int> playerIDGroup2 = new List<int>();
    private List<int> playerIDGroup3 = new List<int>();
    private List<int> playerIDGroup4 = new List<int>();

    /// <summary>
    /// Hooks up the event handler and sets the starting tier distances. The online check first runs
    /// after 15 minutes and then repeats every 5 seconds.
    /// </summary>
    private void Awake()
    {
        // Assigning with = replaces any handler already set on OnEventCall, so incoming events
        // reach this manager's OnEvent.
        PhotonNetwork.OnEventCall = OnEvent;

        // Only these two scene names set distances. In any other scene the limits stay 0, so any
        // remote proxy not at exactly the same point lands in the farthest tier.
        switch (SceneManager.GetActiveScene().name)
        {
            case "WaittingRoom":
                distance_1s = 60 * 60;
                distance_3s = 75 * 75;
                distance_5s = 90 * 90;
                break;
            case "BigWorld":
                distance_1s = 110 * 110;
                distance_3s = 150 * 150;
                distance_5s = 180 * 180;
                break;
        }

        lastUpdateTime01s_Human = Time.time;
        lastUpdateTime1s_Human = Time.time;
        lastUpdateTime3s_Human = Time.time;
        lastUpdateTime5s_Human = Time.time;
        lastUpdateTime10s_Human = Time.time;

        InvokeRepeating("CheckPlayerIsOnline", 15 * 60, 5);
    }

    /// <summary>
    /// Creates the proxy for a networked human and records the owner's actor ID. Later events are
    /// checked against that ID as sender, and sends are targeted at it. When the human is local,
    /// its proxy also becomes the origin for the distance tiers.
    /// </summary>
    public SycObj Login(Human human)
    {
        SycObj sycObj = Instantiate(sycObj_Prefab);
        sycObj.Initialized(human.photonView.viewID, human.photonView.owner.ID, human.networkHuman, human.isMine);
        sycObjList_Human.Add(sycObj);

        if (human.isMine)
        {
            myHumanSycObj = sycObj;
            myHuman = human;
        }

        return sycObj;
    }

    /// <summary>
    /// A car proxy gets only a view ID; createrID and isMine keep their defaults. Whether a car is
    /// sent depends instead on its photonView ownership, checked in Update.
    /// </summary>
    public SycObj Login(Car car)
    {
        SycObj carSycObj = Instantiate(sycObj_Prefab);
        carSycObj.Initialized(car.photonView.viewID, car.networkCar);
        sycObjList_Car.Add(carSycObj);
        return carSycObj;
    }

    /// <summary>
    /// Removes the proxy from the list its isHuman flag selects and destroys it. A null argument is
    /// ignored, which OnPhotonPlayerDisconnected relies on when no proxy matches.
    /// </summary>
    public void Logout(SycObj sycObj)
    {
        if (sycObj != null)
        {
            if (sycObj.isHuman)
            {
                sycObjList_Human.Remove(sycObj);
                Destroy(sycObj.gameObject);
            }
            else
            {
                sycObjList_Car.Remove(sycObj);
                Destroy(sycObj.gameObject);
            }
        }
    }

    /// <summary>
    /// Runs only on the master client. Each remote human proxy is asked once per call, which raises
    /// its unanswered count. Then a single OnlineAsk event goes to all of their owners, and a reply
    /// resets the count through OnEvent.
    /// </summary>
    private void CheckPlayerIsOnline()
    {
        if (PhotonNetwork.isMasterClient)
        {
            playerIDGroup1.Clear();
            for (int i=0; i < sycObjList_Human.Count; i++)
            {
                if (sycObjList_Human[i] != null && !sycObjList_Human[i].isMine)
                {
                    playerIDGroup1.Add(sycObjList_Human[i].createrID);
                    sycObjList_Human[i].Online_Ask();
                }
            }
            PhotonNetwork.RaiseEvent(OnlineAsk, new Hashtable(), false, new RaiseEventOptions { TargetActors = playerIDGroup1.ToArray() });
        }
    }

    /// <summary>
    /// Tier distances are recomputed every frame. While on the plane or parachuting, the BigWorld
    /// ranges widen, with the nearest tier growing to 450 units. In the waiting room the farthest
    /// limit becomes 100 units instead of the 90 set in Awake.
    /// </summary>
    private void Update()
    {
        switch (SceneManager.GetActiveScene().name)
        {
            case "WaittingRoom":
                distance_1s = 60 * 60;
                distance_3s = 75 * 75;
                distance_5s = 100 * 100;
                break;
            case "BigWorld":
                if (myHuman != null)
                {
                    if (myHuman.onPlane || myHuman.isParachuting)
                    {
                        distance_1s = 450 * 450;
                        distance_3s = 500 * 500;
                        distance_5s = 600 * 600;
                    }
                    else
                    {
                        distance_1s = 110 * 110;
                        distance_3s = 150 * 150;
                        distance_5s = 200 * 200;
                    }
                }
                else
                {
                    distance_1s = 110 * 110;
                    distance_3s = 150 * 150;
                    distance_5s = 200 * 200;
                }
                break;
        }

        // Cleared here for the human pass; the car pass below clears them again for each car.
        playerIDGroup1.Clear();
        playerIDGroup2.Clear();
        playerIDGroup3.Clear();
        playerIDGroup4.Clear();

        //Human发送逻辑
        if (myHumanSycObj != null && Time.time - lastUpdateTime01s_Human > 0.1f)
        {
            // lastUpdateTime01s_Human is reset only when group 1 sends. So when nobody is within
            // distance_1s, this block is entered every frame, and NeedSync or the 14 s timer
            // decide whether recipients are gathered.
            if (myHumanSycObj.networkHuman != null)
            {
                // Nothing is sent for the local human while it is on the plane or in a car, and
                // the 14 s timer is not reset during that time.
                if (myHuman != null && !myHuman.onPlane && myHuman.nowCar == null)
                {
                    // Sends when the human has moved, or when 14 s have passed since the last
                    // forced pass, so an idle player still reaches distant recipients
                    // periodically.
                    if (myHumanSycObj.networkHuman.NeedSync() || Time.time - lastUpdateTime10s_Human > 14)
                    {
                        myHumanSycObj.networkHuman.UpdateLocalData();
                        // The proxy is moved to the latest synced position before distances are
                        // measured from it.
                        myHumanSycObj.SetSycObjPosition(myHumanSycObj.networkHuman.lastSycPosition);
                        for (int j = 0; j < sycObjList_Human.Count; j++)
                        {
                            if (sycObjList_Human != null && !sycObjList_Human[j].isMine)
                            {
                                tempDistance = (sycObjList_Human[j].transform.position - myHumanSycObj.transform.position).sqrMagnitude;

                                // Worked example in BigWorld on foot: a recipient 80 units away
                                // gives 6400 ≤ 12100 and joins group 1. At 120 units, 14400 falls
                                // in the second tier and joins only if more than 1 s has passed
                                // since that tier last sent. Beyond 200 units a recipient waits
                                // for the 7 s tier.
                                if (tempDistance <= distance_1s)
                                {
                                    playerIDGroup1.Add(sycObjList_Human[j].createrID);
                                }
                                else if (tempDistance <= distance_3s)
                                {
                                    if (Time.time - lastUpdateTime1s_Human > 1)
                                    {
                                        playerIDGroup2.Add(sycObjList_Human[j].createrID);
                                    }
                                }
                                else if (tempDistance <= distance_5s)
                                {
                                    if (Time.time - lastUpdateTime3s_Human > 3)
                                    {
                                        playerIDGroup3.Add(sycObjList_Human[j].createrID);
                                    }
                                }
                                else//离的最远的是属于7秒一发的
                                {
                                    if (Time.time - lastUpdateTime5s_Human > 7)
                                    {
                                        playerIDGroup4.Add(sycObjList_Human[j].createrID);
                                    }
                                }
                            }
                        }
                    }

                    //紧密1： 0.1s
                    if (playerIDGroup1.Count > 0)
                    {
                        // The two near tiers carry position, look direction and move direction.
                        // The receiver tells this full form from the short one by whether the
                        // lookDirection key is present.
                        Hashtable hashtable = new Hashtable();
                        hashtable["viewID"] = myHumanSycObj.viewID;
                        hashtable["position"] = myHumanSycObj.networkHuman.lastSycPosition;
                        hashtable["lookDirection"] = myHumanSycObj.networkHuman.lastSycLookDirection;
                        hashtable["moveDirection"] = myHumanSycObj.networkHuman.lastSycMoveDirection;
                        this.lastUpdateTime01s_Human = Time.time;
                        PhotonNetwork.RaiseEvent(Human, hashtable, false, new RaiseEventOptions { TargetActors = playerIDGroup1.ToArray() });
                    }

                    //紧密2： 1s
                    if (playerIDGroup2.Count > 0)
                    {
                        Hashtable hashtable = new Hashtable();
                        hashtable["viewID"] = myHumanSycObj.viewID;
                        hashtable["position"] = myHumanSycObj.networkHuman.lastSycPosition;
                        hashtable["lookDirection"] = myHumanSycObj.networkHuman.lastSycLookDirection;
                        hashtable["moveDirection"] = myHumanSycObj.networkHuman.lastSycMoveDirection;
                        this.lastUpdateTime1s_Human = Time.time;
                        PhotonNetwork.RaiseEvent(Human, hashtable, false, new RaiseEventOptions { TargetActors = playerIDGroup2.ToArray() });
                    }

                    //中等： 3s
                    if (playerIDGroup3.Count > 0)
                    {
                        // The far tiers send position only, which OnEvent routes to the
                        // one-argument Sync_Human.
                        Hashtable hashtable = new Hashtable();
                        hashtable["viewID"] = myHumanSycObj.viewID;
                        hashtable["position"] = myHumanSycObj.networkHuman.lastSycPosition;
                        this.lastUpdateTime3s_Human = Time.time;
                        PhotonNetwork.RaiseEvent(Human, hashtable, false, new RaiseEventOptions { TargetActors = playerIDGroup3.ToArray() });
                    }

                    //远距离： 7s
                    if (playerIDGroup4.Count > 0)
                    {
                        Hashtable hashtable = new Hashtable();
                        hashtable["viewID"] = myHumanSycObj.viewID;
                        hashtable["position"] = myHumanSycObj.networkHuman.lastSycPosition;
                        this.lastUpdateTime5s_Human = Time.time;
                        PhotonNetwork.RaiseEvent(Human, hashtable, false, new RaiseEventOptions { TargetActors = playerIDGroup4.ToArray() });
                    }

                    //长时间的离线确认： 14s
                    if (Time.time - lastUpdateTime10s_Human > 14)
                    {
                        lastUpdateTime10s_Human = Time.time;
                    }
                }
            }
            else
            {
                // With no NetworkHuman on the local proxy, the game camera's position is broadcast
                // instead. Sending is gated by the proxy's own movement check rather than by a
                // timer.
                if (myHumanSycObj.NeedSync(gameCamera.transform.position))
                {
                    myHumanSycObj.SetSycObjPosition(gameCamera.transform.position);
                    for (int j = 0; j < sycObjList_Human.Count; j++)
                    {
                        if (sycObjList_Human != null && !sycObjList_Human[j].isMine)
                        {
                            tempDistance = (sycObjList_Human[j].transform.position - myHumanSycObj.transform.position).sqrMagnitude;
                            if (tempDistance <= distance_1s)
                            {
                                playerIDGroup1.Add(sycObjList_Human[j].createrID);
                            }
                            else if (tempDistance <= distance_3s)
                            {
                                if (Time.time - lastUpdateTime1s_Human > 1)
                                {
                                    playerIDGroup2.Add(sycObjList_Human[j].createrID);
                                }
                            }
                            else if (tempDistance <= distance_5s)
                            {
                                if (Time.time - lastUpdateTime3s_Human > 3)
                                {
                                    playerIDGroup3.Add(sycObjList_Human[j].createrID);
                                }
                            }
                            else//离的最远的是属于7秒一发的
                            {
                                if (Time.time - lastUpdateTime5s_Human > 7)
                                {
                                    playerIDGroup4.Add(sycObjList_Human[j].createrID);
                                }
                            }
                        }
                    }
                }

                //紧密1： 0.1s
                if (playerIDGroup1.Count > 0)
                {
                    // This branch sends only position in every tier, so receivers always use the
                    // short Sync_Human form.
                    Hashtable hashtable = new Hashtable();
                    hashtable["viewID"] = myHumanSycObj.viewID;
                    hashtable["position"] = myHumanSycObj.transform.position;
                    this.lastUpdateTime01s_Human = Time.time;
                    PhotonNetwork.RaiseEvent(Human, hashtable, false, new RaiseEventOptions { TargetActors = playerIDGroup1.ToArray() });
                }

                //紧密2： 1s
                if (playerIDGroup2.Count > 0)
                {
                    Hashtable hashtable = new Hashtable();
                    hashtable["viewID"] = myHumanSycObj.viewID;
                    hashtable["position"] = myHumanSycObj.transform.position;
                    this.lastUpdateTime1s_Human = Time.time;
                    PhotonNetwork.RaiseEvent(Human, hashtable, false, new RaiseEventOptions { TargetActors = playerIDGroup2.ToArray() });
                }

                //中等： 3s
                if (playerIDGroup3.Count > 0)
                {
                    Hashtable hashtable = new Hashtable();
                    hashtable["viewID"] = myHumanSycObj.viewID;
                    hashtable["position"] = myHumanSycObj.transform.position;
                    this.lastUpdateTime3s_Human = Time.time;
                    PhotonNetwork.RaiseEvent(Human, hashtable, false, new RaiseEventOptions { TargetActors = playerIDGroup3.ToArray() });
                }

                //远距离： 7s
                if (playerIDGroup4.Count > 0)
                {
                    Hashtable hashtable = new Hashtable();
                    hashtable["viewID"] = myHumanSycObj.viewID;
                    hashtable["position"] = myHumanSycObj.transform.position;
                    this.lastUpdateTime5s_Human = Time.time;
                    PhotonNetwork.RaiseEvent(Human, hashtable, false, new RaiseEventOptions { TargetActors = playerIDGroup4.ToArray() });
                }

                //长时间的离线确认： 14s
                if (Time.time - lastUpdateTime10s_Human > 14)
                {
                    lastUpdateTime10s_Human = Time.time;
                }
            }
        }

        //Car发送逻辑
        if (Time.time - lastUpdateTime01s_Car > 0.1f)
        {
            // One pass over all cars every 0.1 s. Only cars whose photonView belongs to this
            // client, and which report NeedSync, are sent.
            for (int i = 0; i < sycObjList_Car.Count; i++)
            {
                // Clearing per car keeps one car's recipients out of the next car's events.
                playerIDGroup1.Clear();
                playerIDGroup2.Clear();
                playerIDGroup3.Clear();
                playerIDGroup4.Clear();

                //算出应该给谁
                if (sycObjList_Car[i] != null && sycObjList_Car[i].networkCar != null && sycObjList_Car[i].networkCar.photonView.isMine && sycObjList_Car[i].networkCar.NeedSync())
                {
                    sycObjList_Car[i].networkCar.UpdateLocalData();
                    sycObjList_Car[i].SetSycObjPosition(sycObjList_Car[i].networkCar.lastSycPosition);
                    for (int j = 0; j < sycObjList_Human.Count; j++)
                    {
                        if (sycObjList_Human != null && !sycObjList_Human[j].isMine)
                        {
                            // Car tiers are measured from the car proxy to each remote human,
                            // using the same squared limits as the human tiers.
                            tempDistance = (sycObjList_Human[j].transform.position - sycObjList_Car[i].transform.position).sqrMagnitude;
                            if (tempDistance <= distance_1s)
                            {
                                playerIDGroup1.Add(sycObjList_Human[j].createrID);
                            }
                            else if (tempDistance <= distance_3s)
                            {
                                if (Time.time - lastUpdateTime1s_Car > 1)
                                {
                                    playerIDGroup2.Add(sycObjList_Human[j].createrID);
                                }
                            }
                            else if (tempDistance <= distance_5s)
                            {
                                if (Time.time - lastUpdateTime3s_Car > 3)
                                {
                                    playerIDGroup3.Add(sycObjList_Human[j].createrID);
                                }
                            }
                            else//离的最远的是属于7秒一发的
                            {
                                if (Time.time - lastUpdateTime5s_Car > 7)
                                {
                                    playerIDGroup4.Add(sycObjList_Human[j].createrID);
                                }
                            }
                        }
                    }


                    //紧密1： 0.1s
                    if (playerIDGroup1.Count > 0)
                    {
                        // Rotation and velocity go only to the two near tiers. OnEvent picks the
                        // full Sync_Car when the rotation key is present, and the position-only
                        // form otherwise.
                        Hashtable hashtable = new Hashtable();
                        hashtable["viewID"] = sycObjList_Car[i].viewID;
                        hashtable["position"] = sycObjList_Car[i].networkCar.lastSycPosition;
                        hashtable["rotation"] = sycObjList_Car[i].networkCar.lastSycRotation;
                        hashtable["velocity"] = sycObjList_Car[i].networkCar.lastSycVelocity;
                        PhotonNetwork.RaiseEvent(Car, hashtable, false, new RaiseEventOptions { TargetActors = playerIDGroup1.ToArray() });
                    }

                    //紧密2： 1s
                    if (playerIDGroup2.Count > 0)
                    {
                        Hashtable hashtable = new Hashtable();
                        hashtable["viewID"] = sycObjList_Car[i].viewID;
                        hashtable["position"] = sycObjList_Car[i].networkCar.lastSycPosition;
                        hashtable["rotation"] = sycObjList_Car[i].networkCar.lastSycRotation;
                        hashtable["velocity"] = sycObjList_Car[i].networkCar.lastSycVelocity;
                        PhotonNetwork.RaiseEvent(Car, hashtable, false, new RaiseEventOptions { TargetActors = playerIDGroup2.ToArray() });
                    }

                    //中等： 3s
                    if (playerIDGroup3.Count > 0)
                    {
                        Hashtable hashtable = new Hashtable();
                        hashtable["viewID"] = sycObjList_Car[i].viewID;
                        hashtable["position"] = sycObjList_Car[i].networkCar.lastSycPosition;
                        PhotonNetwork.RaiseEvent(Car, hashtable, false, new RaiseEventOptions { TargetActors = playerIDGroup3.ToArray() });
                    }

                    //远距离： 7s
                    if (playerIDGroup4.Count > 0)
                    {
                        Hashtable hashtable = new Hashtable();
                        hashtable["viewID"] = sycObjList_Car[i].viewID;
                        hashtable["position"] = sycObjList_Car[i].networkCar.lastSycPosition;
                        PhotonNetwork.RaiseEvent(Car, hashtable, false, new RaiseEventOptions { TargetActors = playerIDGroup4.ToArray() });
                    }
                }
            }

            //记录时间
            if (Time.time - lastUpdateTime01s_Car > 0.1f)
            {
                // Timers advance after all cars are handled, so every car in one pass sees the
                // same tier windows. For example, a car in the 3 s tier is sent on a pass only if
                // more than 3 s have passed since lastUpdateTime3s_Car was last reset here.
                this.lastUpdateTime01s_Car = Time.time;
            }
            if (Time.time - lastUpdateTime1s_Car > 1)
            {
                this.lastUpdateTime1s_Car = Time.time;
            }
            if (Time.time - lastUpdateTime3s_Car > 3)
            {
                this.lastUpdateTime3s_Car = Time.time;
            }
            if (Time.time - lastUpdateTime5s_Car > 7)
            {
                this.lastUpdateTime5s_Car = Time.time;
            }
        }
    }

    /// <summary>
    /// Applies incoming events, but human and car updates only when the sender owns the target:
    /// humans are checked by createrID, cars through IsControlledBy. An OnlineAsk is answered with
    /// this client's actor ID, sent to the master client alone.
    /// </summary>
    public void OnEvent(byte eventCode, object content, int senderId)
    {
        PhotonPlayer player = PhotonPlayer.Find(senderId);
        inHash = content as Hashtable;

        switch (eventCode)
        {
            case Human:
                // The cast expects viewID to be an int in the payload, as Update sends it.
                SycObj human = FindSycObj_HumanByViewID((int)inHash["viewID"]);
                if (human != null && human.createrID == senderId)
                {
                    if (inHash.ContainsKey("lookDirection"))
                    {
                        human.Sync_Human((Vector3)inHash["position"], (Vector3)inHash["lookDirection"], (Vector3)inHash["moveDirection"]);
                    }
                    else
                    {
                        human.Sync_Human((Vector3)inHash["position"]);
                    }
                }
                break;
            case Car:
                SycObj car = FindSycObj_Car((int)inHash["viewID"]);
                if (car != null && car.networkCar != null && IsControlledBy(car.networkCar.photonView, senderId))
                {
                    if (inHash.ContainsKey("rotation"))
                    {
                        car.Sync_Car((Vector3)inHash["position"], (Quaternion)inHash["rotation"], (Vector3)inHash["velocity"]);
                    }
                    else
                    {
                        car.Sync_Car((Vector3)inHash["position"]);
                    }
                }
                break;
            case OnlineAsk:
                Hashtable temp2 = new Hashtable();
                temp2.Add("createrID", PhotonNetwork.player.ID);
                PhotonNetwork.RaiseEvent(OnlineReply, temp2, false, new RaiseEventOptions { TargetActors = new int[] { PhotonNetwork.masterClient.ID } });
                break;
            case OnlineReply:
                // A reply is ignored unless it comes from the same actor whose ID it carries.
                SycObj sycObj = FindSycObj_HumanByCreaterID((int)inHash["createrID"]);
                if (sycObj != null && sycObj.createrID == senderId)
                {
                    sycObj.Online_Reply();
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// An owner ID of 0 marks a view with no player owner; updates for it are accepted only from
    /// the current master client.
    /// </summary>
    private static bool IsControlledBy(PhotonView view, int senderId)
    {
        if (view == null)
        {
            return false;
        }
        if (view.ownerId == 0)
        {
            return PhotonNetwork.masterClient != null && PhotonNetwork.masterClient.ID == senderId;
        }
        return view.ownerId == senderId;
    }

    /// <summary>
    /// Linear scan that returns the first human proxy with that view ID, or null when none matches.
    /// </summary>
    private SycObj FindSycObj_HumanByViewID(int viewID)
    {
        for (int i = 0; i < sycObjList_Human.Count; i++)
        {
            if (sycObjList_Human[i].viewID == viewID)
            {
                return sycObjList_Human[i];
            }
        }

        return null;
    }

    private SycObj FindSycObj_Car(int viewID)
    {
        for (int i = 0; i < sycObjList_Car.Count; i++)
        {
            if (sycObjList_Car[i].viewID == viewID)
            {
                return sycObjList_Car[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Matches by owning actor ID and returns the first match, or null.
    /// </summary>
    private SycObj FindSycObj_HumanByCreaterID(int createrID)
    {
        for (int i = 0; i < sycObjList_Human.Count; i++)
        {
            if (sycObjList_Human[i].isHuman && sycObjList_Human[i].createrID == createrID)
            {
                return sycObjList_Human[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Drops the leaving player's human proxy, so it no longer appears as a send target or receives
    /// updates.
    /// </summary>
    private void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
    {
        Logout(FindSycObj_HumanByCreaterID(otherPlayer.ID));
    }
}
