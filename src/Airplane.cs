/*
 * Flies a shared drop plane along a randomly chosen line across the map, and decides when the
 * local player may or must parachute. Start seeds UnityEngine.Random with the game seed before
 * RandomPosition, so the route follows from that seed. It then polls Initialized until a start
 * time exists. The master client stamps the start with network time and sends it to the others by
 * RPC. Each side then adds frame time to totalPassTime and resyncs it to network time every five
 * seconds. FixedUpdate places the plane from that elapsed time, and Update drives the parachute
 * button and the propellers.
 */
using UnityEngine;
using System;

// 游戏中的飞机！可跳伞用

public class Airplane : Photon.PunBehaviour
{
	public Vector3 mapCenterPoint;//地图的中心点
	public Vector3 startPosition;//在空中的起始点
	public Vector3 endPosition;//在终点
	public Vector3 startJumpPosition;//开始允许跳伞的起始点
	public Vector3 endJumpPosition;//终止允许跳伞的终止点
	public float moveSpeed;//飞机的移动速度

	[SerializeField] double lastNetworkTime;//上一次网络时间
	[SerializeField] double realTotalPassTime;//矫正之后的时间
	[SerializeField] double totalPassTime;//总共所经过的时间
	/// <summary>
	/// Stays false until a start time is known, so Update and FixedUpdate neither count time nor
	/// move the plane before then.
	/// </summary>
	bool active;//飞机是否激活

	bool isInitialized;//是否已经初始化了？

	[SerializeField] GameObject parachutingButton;//跳伞按钮

	[SerializeField] CloudSystem cloudSystem;//飞机自身携带的云朵系统

	[SerializeField] Transform[] propellors;//螺旋桨

	[SerializeField] ChatBubble chatBubble_Prefab;//聊天气泡预制体
	[SerializeField] Transform chatBubbleRoot;

	void Start()
	{
		UnityEngine.Random.InitState(GameManager.gameRandomSeed);
		RandomPosition();
		InvokeRepeating("Initialized", 3.0f, 3.0f);//每隔几秒执行一次初始化方法，等待初始化成功之后再进行初始化内容的cancel！！！

		if(Localization.language == "English")
		{
			GameObject.FindWithTag("BroadcastSystem").GetComponent<BroadcastSystem>().AddNewBroadcastMessage("The plane is flying in, wait a few seconds before jumping");
		}
		else
		{
			GameObject.FindWithTag("BroadcastSystem").GetComponent<BroadcastSystem>().AddNewBroadcastMessage("飞机正在前进，稍等数秒方可跳伞");
		}
	}

	//随机计算位置（随机种子全局同步）
	public void RandomPosition()
	{
		startJumpPosition = mapCenterPoint + MyRandom.BetweenTwoCubesRandomPoint2D(2000f, 2000f);
		// startPosition lies 500 units past the first jump point, on the side away from the map
		// centre, so the plane appears before the jump window opens.
		startPosition = startJumpPosition + (startJumpPosition - mapCenterPoint).normalized * 500f;

		bool jump = false;
		// Redraws the end jump point until the angle at startJumpPosition, between the way to the
		// centre and the way to the end point, is under 25 degrees, which keeps the line close to
		// the centre; there is no retry limit.
		while(jump == false){
			endJumpPosition = mapCenterPoint + MyRandom.BetweenTwoCubesRandomPoint2D(2000f, 2000f);

			//飞机的方向（开始--结束）应该与（地图的中心点--结束）的夹角近似相等
			if(Vector3.Angle((mapCenterPoint - startJumpPosition).normalized, (endJumpPosition - startJumpPosition).normalized) < 25f)
			{
				jump = true;
			}
		}
		endPosition = endJumpPosition + (endJumpPosition - startJumpPosition).normalized * 1500f;

		transform.position = startPosition;//真是的飞机所在位置
        transform.rotation = Quaternion.FromToRotation(Vector3.forward, endJumpPosition - startJumpPosition);//根据向量求四元数

		//实例化飞机携带的云朵（指定布置云）
		cloudSystem.PersetInstantiateCloud(startPosition);
	}

	//初始化飞机（给予一个初始时间，每帧根据此初始时间+真实运行时间的总和来增加飞机的移动进度）
    void Initialized()
    {
		//游戏要有主客户端来控制！
		if (PhotonNetwork.isMasterClient && isInitialized == false){
			// Set before the RPC so later Invoke ticks do nothing; other clients keep getting
			// these ticks until RPCInitializedAirplane cancels them.
			isInitialized = true;

			// The master counts from zero at its own network time and sends that time buffered, so
			// players who join later still receive it.
			lastNetworkTime = PhotonNetwork.time;//上一次网络时间
			realTotalPassTime = 0;//矫正之后的时间（0）
			InvokeRepeating("CalculateRealTotalPassTime", 5f, 5f);//每隔一段时间进行一次总时间的矫正！
			
			//远程广播RPC！初始化所用的时间！即可开始执行Update的内容了！
			photonView.RPC("RPCInitializedAirplane", PhotonTargets.OthersBuffered, PhotonNetwork.time);
			
			active = true;

			CancelInvoke("Initialized");
		}
    }

	//初始化飞机（给予一个初始时间，每帧根据此初始时间+真实运行时间的总和来增加飞机的移动进度）：单机测试用
    void Initialized_LocalTest()
    {
		lastNetworkTime = PhotonNetwork.time;//上一次网络时间
		realTotalPassTime = 0;//矫正之后的时间（0）
		active = true;
    }

	//【服务器RPC】初始化AIRPLANE：远程广播所用的时间！即可开始执行Update的内容了！
	[PunRPC]
	void RPCInitializedAirplane(double _startNetworkTime)
	{
		if(isInitialized == false)
		{
			isInitialized = true;

			Debug.Log("收到主客户端发送时间：" + _startNetworkTime);
			
			// Elapsed time is the current network time minus the master's stamp: a stamp of 100.0
			// read at 103.5 gives 3.5. If the clock reads lower than the stamp, the constant is
			// added instead: stamp 4294960 read at 5 gives 4294967.5 − 4294960 + 5 = 12.5.
			lastNetworkTime = (double)_startNetworkTime;

			#region 矫正时间戳
				//如果大于0代表没有溢出
				if(PhotonNetwork.time - lastNetworkTime < 0)
				{
					realTotalPassTime = 4.2949675e+06 - lastNetworkTime + PhotonNetwork.time;
					Debug.Log("溢出，时间修正：" + realTotalPassTime);
				}
				else
				{
					realTotalPassTime = PhotonNetwork.time - lastNetworkTime;
					Debug.Log("没有溢出，时间修正：" + realTotalPassTime);
				}
				lastNetworkTime = PhotonNetwork.time;

				totalPassTime = realTotalPassTime;//总的所经过时间 = 矫正之后的时间戳
			#endregion

			#region 后续矫正时间戳的方法
				InvokeRepeating("CalculateRealTotalPassTime", 5f, 5f);//每隔一段时间进行一次总时间的矫正！
			#endregion

			active = true;

			CancelInvoke("Initialized");
		}
	}

	//每过一段时间进行一次CalculateRealTotalPassTime的计算
	void CalculateRealTotalPassTime()
	{
		#region 矫正时间戳
			//如果大于0代表没有溢出
			if(PhotonNetwork.time - lastNetworkTime < 0)
			{
				realTotalPassTime += 4.2949675e+06 - lastNetworkTime + PhotonNetwork.time;
			}
			else
			{
				realTotalPassTime += PhotonNetwork.time - lastNetworkTime;
			}
			lastNetworkTime = PhotonNetwork.time;

			// Overwrites the frame-time total built up in Update, so any drift from Time.deltaTime
			// is dropped every five seconds.
			totalPassTime = realTotalPassTime;//总的所经过时间 = 矫正之后的时间戳
		#endregion
	}

	//移动飞机，到达一个位置之后让玩家执行【非正常跳伞】方式进行跳伞失败的情况（类似绝地岛）
	void Move()
	{
		Vector3 normalDirection = (endPosition - startPosition).normalized;
		normalDirection.y = 0;

		// The position is recomputed from startPosition each step, not moved step by step, so a
		// resync of totalPassTime sends the plane straight to the matching point.
		float dis = (float)totalPassTime * moveSpeed;//计算所经过的距离

		transform.position = startPosition + (float)totalPassTime * moveSpeed * normalDirection;//位置 = 当前位置 + 所经过的时间 * 速度 * 当前方向

		if(isJump == false)//如果玩家还没有进行跳伞，让玩家继续待在飞机上，如果到达一个一定的位置之后，强迫玩家进行跳伞
		{
			// Forces the jump 250 units before the last jump point: with 3000 units to that point
			// and moveSpeed 50, it fires after (3000 − 250) / 50 = 55 seconds.
			if(dis > (startPosition - endJumpPosition).magnitude - 250f)
			{
				Jump();
				GameObject.FindGameObjectWithTag("GameCamera").GetComponent<GameCamera>().ParachutingMode();

				//非正常跳伞
				GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().FindHumanByID(PlayerInformation.GetPlayerNetworkID()).Parachuting();
			}
		}
	}

	bool isJump;

	void Update() {
		if(active == true)
		{
			totalPassTime += Time.deltaTime;
		}

		#region 跳伞按钮的逻辑
			if(isJump == false)//如果玩家没有进行跳伞，如果摄像机还在空中
			{

				// The button shows only while the player has not jumped and the plane is strictly
				// inside 0 to 4000 on both x and z; the activeSelf checks avoid calling SetActive
				// every frame.
				if(transform.position.x > 0 && transform.position.x < 4000)
				{
					if(transform.position.z > 0 && transform.position.z < 4000)
					{
						if(parachutingButton.activeSelf == false)
						{
							parachutingButton.SetActive(true);
						}
					}else{
						if(parachutingButton.activeSelf == true)
						{
							parachutingButton.SetActive(false);
						}
					}
				}else{
					if(parachutingButton.activeSelf == true)
					{
						parachutingButton.SetActive(false);
					}
				}

			}else{//如果玩家进行了跳伞

				if(parachutingButton.activeSelf == true)
				{
					parachutingButton.SetActive(false);
				}

			}
		#endregion

		//螺旋桨的连续旋转
		for(int i=0; i<propellors.Length; i++)
		{
			// 12 * 600 = 7200 degrees per second about each propeller's local z axis.
			propellors[i].Rotate(0, 0, 12 * 600 * Time.deltaTime);
		}
	}

	//视景更新中执行移动规划(视景的更新计算时间跟设备的性能有关，尽量避免直接移动操作，但是飞机模型比较小，误差不大，可以直接移动)
	void FixedUpdate()
	{
		if(active == true)
		{
			Move();
		}
	}

	//非正常跳伞
	public void Jump()
	{
		isJump = true;
		parachutingButton.SetActive(false);
	}

	#region 聊天气泡的逻辑
		public void Say(string message)
		{
			// Offset of up to 150 units in the horizontal plane, lifted to a fixed height of 172.
			Vector3 point = MyRandom.BetweenTwoSpheresRandomPoint2D(0f, 150);
			point.y = 172;//气泡的Y值
			ChatBubble chatBubble = (ChatBubble)Instantiate(chatBubble_Prefab,//加载气泡
															transform.position + point,//气泡的位置（角色的位置+气泡相对于角色的偏移值）
															Quaternion.Euler(new Vector3(90, 45, 0)),//气泡的旋转角度
															chatBubbleRoot);
			chatBubble.GetComponent<ChatBubble>().SetMessage(message, transform, point, 150);//给气泡设置信息
		}
	#endregion
}
