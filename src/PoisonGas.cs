/*
 * Runs a gas zone that shrinks and moves on a timeline shared over the network. Awake seeds Random
 * with the game seed, places the zone and works out a target centre and start time for every step
 * in advance. The master client then sends its network start time by a buffered RPC, and every
 * client keeps totalPassTime current by adding frame time and resyncing from PhotonNetwork.time
 * every 5 seconds. Update compares that clock with the schedule to advance the gas step and the
 * safe-area step and to send countdown broadcasts. FixedUpdate turns the same clock into the
 * current size and position and animates the materials.
 */
using UnityEngine;

public class PoisonGas : Photon.PunBehaviour
{
    [SerializeField] private SafePoint safePoint;

    /// <summary>
    /// Starting scale of the zone. nowSize begins here and shrinks at reduceSpeedPerSecond, and
    /// textureScaleRate is derived from it.
    /// </summary>
    [SerializeField] private float maxSize = 25;
    /// <summary>
    /// Lower end of the full shrink used for reduceSpeedPerSecond. The material animations stop
    /// once nowSize equals it exactly.
    /// </summary>
    [SerializeField] private float minSize = 1;
    [SerializeField] private Vector3 centerPosition;
    /// <summary>
    /// World units per second that the centre travels. It also scales the offset distance of each
    /// random target in GetRandomCenterPoint.
    /// </summary>
    [SerializeField] private float moveSpeed = 1;


    Transform myTransform;

    float nowSize;
    /// <summary>
    /// Its x and y are halved and truncated to int, then passed to MyRandom as the bounds of the
    /// random start offset around centerPosition.
    /// </summary>
    [SerializeField] Vector2 moveRangeX;
    [SerializeField] Vector3 targetPosition;
    /// <summary>
    /// Seconds of totalPassTime before the zone activates. It is also the start time of step 0.
    /// </summary>
    [SerializeField] int startTime = 30;
    /// <summary>
    /// Minutes for a shrink from maxSize to minSize, not counting pauses. It is a divisor in Awake,
    /// so it must be above zero. Example: maxSize 25, minSize 1 and 8 minutes give 24 / 480 = 0.05
    /// units per second.
    /// </summary>
    public float toMinimumSizeUsedTime_Minute;
    public float reduceSpeedPerSecond;
    bool once = true;
    bool active;




    [SerializeField] Material myMaterial;
    [SerializeField] float textureScale;
    /// <summary>
    /// Texture tiling per unit of size, so that the tiling stays proportional to nowSize.
    /// </summary>
    float textureScaleRate;
    bool needUpdateData;



    //#毒雾大小变化

    [SerializeField]
    int step;
    /// <summary>
    /// step and safeAreaStep count the stages entered so far, starting at 1. Value n uses index n-1
    /// of the per-step arrays, and 0 means no stage has started.
    /// </summary>
    [SerializeField]
    int safeAreaStep;
    /// <summary>
    /// Floor size of each step. Its length sets the length of the derived per-step arrays, and
    /// shrink durations come from the drop between consecutive entries.
    /// </summary>
    public float[] sizeOfStep;
    /// <summary>
    /// Read through GetNowStepDamage, where entry n-1 belongs to step n.
    /// </summary>
    [SerializeField]
    float[] damagePercentOfStep;
    /// <summary>
    /// Seconds the zone holds at a step's floor size before the next shrink starts. It is read at
    /// index i-1 and safeAreaStep-2, so it needs at least sizeOfStep.Length-1 entries.
    /// </summary>
    [SerializeField]
    public float[] pauseTimeOfStep;
    /// <summary>
    /// Centre the zone travels to during each step, filled in order by InitializedData.
    /// </summary>
    public Vector3[] targetPositionOfStep;
    /// <summary>
    /// Value of totalPassTime at which the gas enters step i+1.
    /// </summary>
    public float[] startTimeOfStep;
    /// <summary>
    /// Each entry falls pauseTimeOfStep[i-1] seconds before the matching startTimeOfStep entry,
    /// that is, when the previous shrink has ended.
    /// </summary>
    public float[] safeAreaStartTimeOfStep;//每一步开始时间
  
    /// <summary>
    /// Last PhotonNetwork.time sample. Each resync adds the difference from it to
    /// realTotalPassTime.
    /// </summary>
    [SerializeField]
    double lastNetworkTime;//上一次记录的网络时间
    /// <summary>
    /// Moves only on resync. totalPassTime is overwritten with it every 5 seconds and advances by
    /// frame time in between.
    /// </summary>
    [SerializeField]
    double realTotalPassTime;//修正总、过去时间
    public double totalPassTime;//修正总、过去时间

    #region 材质移动

    /// <summary>
    /// Marker for the next safe circle. It is reparented away from the gas when the zone activates.
    /// </summary>
    [SerializeField]
    private Transform poisonGas_SafeTexture;
    /// <summary>
    /// Distance from the zone to the step target at the moment the step began. Move counts down
    /// from it.
    /// </summary>
    private float totalDistanceOfNowStep;
    /// <summary>
    /// startTime plus all completed pauses. FixedUpdate subtracts it from elapsed time so that the
    /// size stays flat during pauses.
    /// </summary>
    private float totalPausePassTime;
    #endregion

    [SerializeField]
    PoisonGasTextures poisonGasTextures_Poison;
    [SerializeField]
    PoisonGasTextures poisonGasTextures_Safe;
    BroadcastSystem broadcastSystem;
    [SerializeField]
    PoisonGasTimeRemainingMessageUI poisonGasTimeRemainingMessageUI_CN;
    [SerializeField]
    PoisonGasTimeRemainingMessageUI poisonGasTimeRemainingMessageUI_EN;
    [SerializeField]
    UILabel debug_UILabel;
    [SerializeField]
    UILabel debug_UILabel2;
    [SerializeField]
    UILabel debug_UILabel3;
    GameCamera gameCamera;

    void Awake()
    {
        // Needs an object tagged GameCamera, because Move reads its height on every physics step.
        gameCamera = GameObject.FindWithTag("GameCamera").GetComponent<GameCamera>();
        myTransform = transform;

        //材质初始化
        myMaterial.mainTextureScale = new Vector2(textureScale, textureScale);
        // Taken while the size is still maxSize, so the tiling at full size equals textureScale.
        textureScaleRate = textureScale / maxSize;

        //初始化尺寸
        nowSize = maxSize;
        gameObject.SetActive(true);
        // The renderers are enabled one second later through ShowRenderer.
        Invoke("ShowRenderer", 1);
        //初始化每秒缩小速度，计算缩小尺寸所需要时间
        reduceSpeedPerSecond = (maxSize - minSize) / (toMinimumSizeUsedTime_Minute * 60);
        step = 0;



        // The seed is set just before placement and schedule building. RandomStartPosition must
        // run before InitializedData because the step 0 target is offset from the current
        // position.
        Random.InitState(GameManager.gameRandomSeed);
        RandomStartPosition();
        InitializedData();
        // Retried every 3 seconds until it runs as master. Once isInitialized is set, by this path
        // or by the RPC, later calls do nothing.
        InvokeRepeating("Initialized", 3, 3);
     



    }
    bool isInitialized;
    /// <summary>
    /// Starts the master's clock at zero and sends its network time once. OthersBuffered also
    /// delivers it to clients that join later.
    /// </summary>
    void Initialized()//由主客户端发送初始化数据参数给子客户端
    {
        if (PhotonNetwork.isMasterClient && !isInitialized)
        {
            isInitialized = true;
            lastNetworkTime = PhotonNetwork.time;
            realTotalPassTime = 0;
            //开始记录游戏时长
            InvokeRepeating("CalculateRealTotalPassTime", 5, 5);
            photonView.RPC("RPCInitializedPoisonGas", PhotonTargets.OthersBuffered, PhotonNetwork.time);
        }
      
    }

    void Initialized_LocalTest()
    {
        lastNetworkTime = PhotonNetwork.time;
        realTotalPassTime = 0;
    }

    /// <summary>
    /// Works out how long the master has been running from the sent start time and this client's
    /// PhotonNetwork.time, then jumps totalPassTime there so a late joiner enters the schedule
    /// mid-way. Example: sent 1000.0 and received at 1042.5 gives 42.5 seconds.
    /// </summary>
    [PunRPC]
    void RPCInitializedPoisonGas(double _startNetworkTime)
    {
        if (!isInitialized)
        {
            isInitialized = true;
            Debug.Log("收到主客户端发送时间：" + _startNetworkTime);
            lastNetworkTime = _startNetworkTime;

            if (PhotonNetwork.time - lastNetworkTime < 0)
            {
                // A negative difference is treated as the network clock having wrapped, so the
                // constant is added to cover the wrap.
                realTotalPassTime = 4294967.296f - lastNetworkTime + PhotonNetwork.time;
                Debug.Log("溢出，时间修正：" + realTotalPassTime);
            }
            else
            {
                realTotalPassTime = PhotonNetwork.time - lastNetworkTime;
                Debug.Log("没有溢出，时间修正：" + realTotalPassTime);
            }
            // Re-bases the sample so the next resync adds only time after this point.
            lastNetworkTime = PhotonNetwork.time;
            totalPassTime = realTotalPassTime;

            //开始记录游戏时长
            InvokeRepeating("CalculateRealTotalPassTime", 5, 5);
        }

    }

    /// <summary>
    /// Builds the schedule. Example: startTime 30, maxSize 25, rate 0.05, sizeOfStep[0] 20, pause0
    /// 60. Step 1 starts at 5 / 0.05 + 30 + 60 = 190, and its safe circle appears at 190 - 60 =
    /// 130, when the gas has just reached 20.
    /// </summary>
    void InitializedData()
    {
        targetPositionOfStep = new Vector3[sizeOfStep.Length];
        startTimeOfStep = new float[sizeOfStep.Length];
        safeAreaStartTimeOfStep = new float[sizeOfStep.Length];
        for (int i = 0; i < targetPositionOfStep.Length; i++)
        {
            // Targets are filled in index order because each one is offset from the previous
            // entry.
            targetPositionOfStep[i] = GetRandomCenterPoint(i);
            if (i == 0)
            {
                startTimeOfStep[0] = startTime;
                safeAreaStartTimeOfStep[0] = startTime;
            }
            else if (i == 1)
            {
                startTimeOfStep[i] = (maxSize - sizeOfStep[0]) / reduceSpeedPerSecond + startTimeOfStep[i - 1] + pauseTimeOfStep[i - 1];
                // The safe circle for step i appears when the pause before it begins.
                safeAreaStartTimeOfStep[i] = startTimeOfStep[i] - pauseTimeOfStep[i - 1];
            }
            else
            {
                startTimeOfStep[i] = (sizeOfStep[i - 2] - sizeOfStep[i - 1]) / reduceSpeedPerSecond + startTimeOfStep[i - 1] + pauseTimeOfStep[i - 1];
                safeAreaStartTimeOfStep[i] = startTimeOfStep[i] - pauseTimeOfStep[i - 1];
            }
        }
    }
    void RandomStartPosition()
    {
        myTransform.position = centerPosition + MyRandom.BetweenTwoCubesRandomPoint2D((int)(moveRangeX.x * 0.5f), (int)(moveRangeX.y * 0.5f));
    }
    /// <summary>
    /// Adds the network time elapsed since the last sample, using the same wrap handling as the
    /// RPC. It then overwrites totalPassTime, which discards the drift from frame time.
    /// </summary>
    void CalculateRealTotalPassTime()
    {
        if (PhotonNetwork.time - lastNetworkTime < 0)
        {
            realTotalPassTime += 4294967.296f - lastNetworkTime + PhotonNetwork.time;
        }
        else
        {
            realTotalPassTime += PhotonNetwork.time - lastNetworkTime;
        }
        lastNetworkTime = PhotonNetwork.time;
        totalPassTime = realTotalPassTime;
    }

    public int GetnowStep()
    {
        return step;
    }
    public float GetNowSize()
    {
        return nowSize;
    }
    /// <summary>
    /// Step n uses entry n-1. Step 0 falls back to entry 0, and steps past the array use the last
    /// entry. Example: step 3 with 5 entries returns index 2.
    /// </summary>
    public float GetNowStepDamage()
    {
        if(step - 1 < 0)
        {
            return damagePercentOfStep[0];
        }
        else if(step -1 < damagePercentOfStep.Length)
        {
            return damagePercentOfStep[step - 1];
        }
        else
        {
            return damagePercentOfStep[damagePercentOfStep.Length - 1];
        }
    }
    public void Pause()
    {
        active = false;
    }
    /// <summary>
    /// Guarded so the marker is reparented only once. Moving it to this object's parent stops it
    /// from inheriting the gas's scaling and movement.
    /// </summary>
    public void Active()
    {
        if (!active)
        {
            active = true;
            poisonGas_SafeTexture.gameObject.SetActive(true);
            poisonGas_SafeTexture.parent = transform.parent;
        }

    }
    public void Reset()
    {
        // Only visibility and activity are cleared. The step, schedule and clock fields keep their
        // values.
        gameObject.SetActive(false);
        HideRenderer();
        once = true;
        active = false;
        CancelInvoke("ChangeCenterPoint");
    }

    bool was1On;
    void Update()
    {
        // Runs before initialization as well, so a client that has not yet received the RPC runs
        // on its own clock.
        totalPassTime += Time.deltaTime;

        //激活毒雾
        if (!active && totalPassTime >= startTime)
        {
            Active();
        }

        // Scheduling stops once step reaches the number of entries.
        if (active && step < startTimeOfStep.Length)
        {
            //毒雾
            if (totalPassTime >= startTimeOfStep[step])
            {
                // Advances at most one step per frame, so a late joiner with a large totalPassTime
                // catches up over several frames.
                SetNowStep(step + 1);
            }

            //安全区域
            for (int i = safeAreaStartTimeOfStep.Length - 1; i >= 0; i--)
            {
                if (totalPassTime >= safeAreaStartTimeOfStep[i])
                {
                    SetNowStepSafeArea(i + 1);
                    break;
                }
            }

            // startTimeOfStep[step] is the start of the next shrink, so these countdowns need step
            // to be at least 1 and still inside the array.
            if (step != 0 && step < startTimeOfStep.Length)
            {
                //显示时间
                if (!wasShowTimeRemainingMessage && startTimeOfStep[step] - totalPassTime <= 10)
                {
                    wasShowTimeRemainingMessage = true;
                    if (Localization.language=="English")
                    {
                        poisonGasTimeRemainingMessageUI_EN.Initialized(10);
                    }
                    else
                        poisonGasTimeRemainingMessageUI_CN.Initialized(10);
                }


                #region 提示毒雾开始缩小
                // Each threshold fires once per stage. SetNowStepSafeArea re-arms only the
                // thresholds that fall inside the coming pause.
                if (!wasShow60 && startTimeOfStep[step] - totalPassTime <= 60)
                {
                    Debug.Log("if(!wasShow60 && startTimeOfStep[step] - totalPassTime <= 60){");
                    wasShow60 = true;
                    if (Localization.language == "简体中文")
                    {
                        SendBroadcast("距离下一次毒雾收缩还有60秒");
                    }
                    else
                    {
                        SendBroadcast("The poison gas shrinks again in 60 seconds");
                    }
                }
                if (!wasShow45 && startTimeOfStep[step] - totalPassTime <= 45)
                {
                    wasShow45 = true;
                    if (Localization.language == "简体中文")
                    {
                        SendBroadcast("距离下一次毒雾收缩还有45秒");
                    }
                    else
                    {
                        SendBroadcast("The poison gas shrinks again in 45 seconds");
                    }
                }
                if (!wasShow30 && startTimeOfStep[step] - totalPassTime <= 30)
                {
                    wasShow30 = true;
                    if (Localization.language == "简体中文")
                    {
                        SendBroadcast("距离下一次毒雾收缩还有30秒");
                    }
                    else
                    {
                        SendBroadcast("The poison gas shrinks again in 30 seconds");
                    }
                }
                if (!wasShow15 && startTimeOfStep[step] - totalPassTime <= 15)
                {
                    wasShow15 = true;
                    if (Localization.language == "简体中文")
                    {
                        SendBroadcast("距离下一次毒雾收缩还有15秒");
                    }
                    else
                    {
                        SendBroadcast("The poison gas shrinks again in 15 seconds");
                    }
                }
                #endregion
            }
        }
    }

    /// <summary>
    /// On entering a step, records the distance to its target and recomputes the pause total.
    /// Example: step 3 gives startTime + pause0 + pause1.
    /// </summary>
    void SetNowStep(int _step)
    {
        if (step != _step)
        {
            step = _step;

            //毒雾到达收缩目标地点开始运动时
            totalDistanceOfNowStep = (targetPositionOfStep[step - 1] - transform.position).magnitude;
            totalPausePassTime = startTime;
            for (int i = 1; i < step; i++)
            {
                totalPausePassTime += pauseTimeOfStep[i - 1];
            }

            // The texture layers use zero-based step indices.
            poisonGasTextures_Poison.SetStep(step - 1);
            if (Localization.language == "简体中文")
            {
                SendBroadcast("[FF00C3FF]毒雾开始转移，请移动到地图白圈安全区域内");
            }
            else
            {
                SendBroadcast("[FF00C3FF]The poison gas is moving, get inside the white circle on the map");
            }


        }
    }
    void SetNowStepSafeArea(int _safeAreaStep)
    {
        if (safeAreaStep != _safeAreaStep)
        {
            safeAreaStep = _safeAreaStep;

            wasShowTimeRemainingMessage = false;
            // Places the marker over the new target at a fixed height of 10 and scales it to that
            // step's floor size.
            poisonGas_SafeTexture.transform.position = new Vector3(targetPositionOfStep[safeAreaStep - 1].x, 10, targetPositionOfStep[safeAreaStep - 1].z);
            poisonGas_SafeTexture.transform.localScale = new Vector3(sizeOfStep[safeAreaStep - 1], 1, sizeOfStep[safeAreaStep - 1]);
            poisonGasTextures_Safe.SetStep(safeAreaStep - 1);
            Debug.Log("safeAreaStep1 : " + safeAreaStep);
            // Warnings for thresholds at or beyond the pause length are pre-marked as shown,
            // because that time has already passed when the pause begins.
            if (safeAreaStep != 1)
            {
                Debug.Log("safeAreaStep2 : " + safeAreaStep);
                // Example: a 40-second pause marks the 60 and 45 warnings as shown and leaves the
                // 30 and 15 warnings armed.
                if (pauseTimeOfStep[safeAreaStep - 2] > 60)
                {
                    wasShow60 = false;
                    Debug.Log("wasShow60 = false");
                }
                else
                {
                    Debug.Log("wasShow60 = true");
                    wasShow60 = true;
                }
                if (pauseTimeOfStep[safeAreaStep - 2] > 45)
                    wasShow45 = false;
                else
                    wasShow45 = true;
                if (pauseTimeOfStep[safeAreaStep - 2] > 30)
                    wasShow30 = false;
                else
                    wasShow30 = true;
                if (pauseTimeOfStep[safeAreaStep - 2] > 15)
                    wasShow15 = false;
                else
                    wasShow15 = true;
                SendBroadcast("距离下一次毒雾收缩还有" + pauseTimeOfStep[safeAreaStep-2] + "秒");
            }
        }
    }

    /// <summary>
    /// Caches the BroadcastSystem found by tag on first use. If no tagged object exists, the
    /// message is dropped.
    /// </summary>
    void SendBroadcast(string message)
    {
        //增加广播
        if (broadcastSystem)
        {

            broadcastSystem.AddNewBroadcastMessage(message);
        }
        else
        {
            GameObject broadcastSystemGameObject = GameObject.FindWithTag("BroadcastSystem");
            if (broadcastSystemGameObject)
            {
                broadcastSystem = broadcastSystemGameObject.GetComponent<BroadcastSystem>();
                broadcastSystem.AddNewBroadcastMessage(message);
            }
        }

    }

    /// <summary>
    /// Looks the system up by tag on every call without caching. It does nothing if the object is
    /// missing.
    /// </summary>
    void SendBroadcast(GameBroadcastEventType gameBroadcastEventType, string who)
    {
        //增加广播
        GameObject broadcastSystemGameObject = GameObject.FindWithTag("BroadcastSystem");
        if (broadcastSystemGameObject)
        {
            broadcastSystemGameObject.GetComponent<BroadcastSystem>().AddNewBroadcastMessage(gameBroadcastEventType, who);
        }
    }

    void FixedUpdate()
    {
        if (active)
        {
            //计算大小
            nowSize = maxSize - (float)((totalPassTime - totalPausePassTime) * reduceSpeedPerSecond);
            // Needs step of at least 1. Update ensures this in the activating frame, because step
            // 0 starts exactly at startTime.
            nowSize = nowSize < sizeOfStep[step-1] ? sizeOfStep[step - 1] : nowSize;

            // Only x and z follow the size. The y scale stays at 2.
            myTransform.localScale = new Vector3(nowSize, 2, nowSize);

            Move();


            //材质尺寸+偏移,县城性能消耗大
            MaterialScale();
            MaterialOffset();
            RotateWu();
        }
    }

    /// <summary>
    /// Chooses the centre for a step. The distance argument is the step's shrink duration times
    /// moveSpeed, and points are redrawn until x and z fall inside the square checked below.
    /// Example: 25 to 20 at 0.05 per second and speed 1 gives 100.
    /// </summary>
    Vector3 GetRandomCenterPoint(int _step)
    {
        if (_step == 0)
        {
            while (true)
            {
                Vector3 _targetPoint = myTransform.position + MyRandom.SpheresSideRandomPoint2D((maxSize - sizeOfStep[0]) / reduceSpeedPerSecond * moveSpeed);
                if(_targetPoint.x > 0 && _targetPoint.x < 4000 && _targetPoint.z > 0 && _targetPoint.z < 4000)
                {
                    return _targetPoint;
                }
            }
        }
        else
        {
            while (true)
            {
                Vector3 _targetPoint = targetPositionOfStep[_step-1] + MyRandom.SpheresSideRandomPoint2D((sizeOfStep[_step-1] - sizeOfStep[_step]) / reduceSpeedPerSecond * moveSpeed);
                if (_targetPoint.x > 0 && _targetPoint.x < 4000 && _targetPoint.z > 0 && _targetPoint.z < 4000)
                {
                    return _targetPoint;
                }
            }
        }
            

    }

    /// <summary>
    /// 开始移动
    /// </summary>
    void Move()
    {
        //请求：一抵达目标，就保持位置不变
        //计算当前位置已走过距离
        Vector3 direction = (myTransform.position - targetPositionOfStep[step - 1]).normalized;
        direction.y = 0;

        // The local holds the distance still left to travel. Example: 100 units at speed 1, 30
        // seconds into the step, leaves 70.
        float _totalPausePassTime = totalDistanceOfNowStep - (float)((totalPassTime - startTimeOfStep[step - 1])) * moveSpeed;
        // Clamped at zero so the zone stays on the target once it arrives.
        _totalPausePassTime = _totalPausePassTime < 0 ? 0 : _totalPausePassTime;

        myTransform.position = targetPositionOfStep[step - 1] + _totalPausePassTime * direction;
        // The height is pinned one unit above the game camera each physics step.
        myTransform.position = new Vector3(myTransform.position.x, gameCamera.transform.position.y + 1, myTransform.position.z);
    }

    void SafePointFollowPoisonGas()
    {
        Vector3 poisonGasTransform = myTransform.position;
        poisonGasTransform.y = 1.5f;
        safePoint.transform.position = poisonGasTransform;
    }


    /// <summary>
    /// Keeps the tiling proportional to size, so the texture at maxSize tiles at textureScale.
    /// </summary>
    void MaterialScale()
    {
        //保证shader动态缩放
        if (nowSize != minSize)
        {
            scaleVector2.x = textureScaleRate * nowSize;
            scaleVector2.y = textureScaleRate * nowSize;
            myMaterial.mainTextureScale = scaleVector2;
        }
    }
    void MaterialOffset()
    {
        //保证shader动态缩放
        if (nowSize != minSize)
        {
            offsetVector2.x += Time.deltaTime * offsetVector2Speed.x;
            offsetVector2.y += Time.deltaTime * offsetVector2Speed.y;

            // Each axis wraps back to 0 once it passes 1.
            offsetVector2.x = offsetVector2.x > 1 ? 0 : offsetVector2.x;
            offsetVector2.y = offsetVector2.y > 1 ? 0 : offsetVector2.y;

            myMaterial.mainTextureOffset = offsetVector2;
        }
    }

    void RotateWu()
    {
        //保证shader动态缩放
        if (nowSize != minSize)
        {
            // Scrolls only the x offset of the second renderer, wrapping past 1 the same way.
            wu2OffsetVector2.x += Time.deltaTime * wu2Speed;
            wu2OffsetVector2.x = wu2OffsetVector2.x > 1 ? 0 : wu2OffsetVector2.x;
            wu2Renderer.material.mainTextureOffset = wu2OffsetVector2;
        }
    }
    bool wasShow60;
    bool wasShow45;
    bool wasShow30;
    bool wasShow15;
    bool wasShowTimeRemainingMessage;
    Vector2 scaleVector2;
    Vector2 offsetVector2;
    [SerializeField]
    Vector2 offsetVector2Speed;

    [SerializeField]
    private Renderer wuRenderer;
    [SerializeField]
    private Renderer wu2Renderer;
    [SerializeField]
    private float wu2Speed;

    Vector2 wu2OffsetVector2;

    void ShowRenderer()
    {
        wuRenderer.enabled = true;
        wu2Renderer.enabled = true;
    }

    void HideRenderer()
    {
        wuRenderer.enabled = false;
        wu2Renderer.enabled = false;
    }
}
