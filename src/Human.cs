/*
 * Drives a networked player or AI character: spawn, health, death, vehicles, item pickup, firing,
 * visibility and the parachute drop. The client that owns the Photon view decides each change,
 * updates its own copy, then sends an RPC. Every other client applies the same numbers to its
 * replica, so HP values stay equal without being recomputed. Awake gathers scene managers by tag
 * and sibling components, and Initialized then splits local and remote setup. Vehicle entry and
 * exit and item pickups go through the master client, which relays the result with buffered or
 * plain RPCs.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;

/// <summary>
/// One instance exists per character on every client. The isMine field is set by Initialized, while
/// photonView.isMine reflects Photon ownership. Most mutations check one of these two so that only
/// one client is the source of truth.
/// </summary>
public class Human : Photon.PunBehaviour {

	/// <summary>
	/// Holds targeting, weapon switching and firing. It is enabled only on the local human, and it
	/// is also moved onto vehicle turrets while seated.
	/// </summary>
	public HumanFireControlSystem humanFireControlSystem;
	private HumanUIs humanUIs;
	private HumanControl humanControl;
	[HideInInspector]
	public Backpack backpack;
	[HideInInspector]
	public HumanProperty humanProperty;
	[HideInInspector]
	public HumanStatus humanStatus;

	/// <summary>
	/// Set in Initialized. It is true only when this client spawned and controls the human; remote
	/// replicas keep it false.
	/// </summary>
	public bool isMine;
	public bool isAI;
	/// <summary>
	/// Network player ID, assigned through SetIDAndName. It is matched against attacker IDs in Die
	/// and against teammate lookups.
	/// </summary>
	public string id;
	/// <summary>
	/// Empty until FindMyTeam runs. Remote replicas compare it with the local player's team to
	/// choose HP bar colour and minimap sign.
	/// </summary>
	public string teamID = string.Empty;
	public string playerName;
	bool waittingIDCallBack = true;
	bool canControl;
	bool isFreezeRig;
	/// <summary>
	/// Trigger that targeting resolves as a human's aim point. It is hidden while seated in a car
	/// and destroyed on death, so a dead human can no longer be targeted.
	/// </summary>
	public Transform coreTrigger;
	/// <summary>
	/// Guards every damage, heal and death path. Once set by Die it is never cleared, and later
	/// RPCs for this human become no-ops.
	/// </summary>
	public bool dead;

	private HumanAudio humanAudio;

	[HideInInspector]
	public GameManager gameManager;

	[SerializeField]
	private Rigidbody myRig;
	[SerializeField]
	private CapsuleCollider myFootCollider;
	[SerializeField]
	private BoxCollider myBodyCollider;
	private CharacterController characterController;
	[SerializeField]
	private BoxCollider myBodyTrigger;

	public GameObject bodys;

	[HideInInspector]
	public HumanActionTrigger humanActionTrigger;

	/// <summary>
	/// Seat index inside nowCar. It is sent back to the car when requesting to leave.
	/// </summary>
	int seatIndex;
	CarSeatAndTurret nowCarSeatAndTurret;

	/// <summary>
	/// Photon owner and owner ID captured at Awake, before any ownership transfer can happen.
	/// </summary>
	PhotonPlayer oldPhotonPlayer;
	int oldPhotonViewID;

	/// <summary>
	/// Non-null exactly while seated. Body and UI toggles, poison-gas checks and animation all
	/// branch on it.
	/// </summary>
	[HideInInspector]
	public Car nowCar;
	[HideInInspector]
	public Transform miniMap_Sign_Player;

	GameTeamMatchSystem gameTeamMatchSystem;

	[HideInInspector]
	public NetworkHuman networkHuman;

	[SerializeField]
	private HumanPhotonVoice humanPhotonVoice;
	[HideInInspector]
	public CreateManager createManager;
	[HideInInspector]
	public GameCamera gameCamera;
	[HideInInspector]
	public BroadcastSystem broadcastSystem;
	[HideInInspector]
	public HumanPlayerControl humanPlayerControl;

	[SerializeField]
	private GameObject parachute;
	private TeammateManager teammateManager;
	/// <summary>
	/// The human animation.
	/// </summary>
	public HumanAnimation humanAnimation;
	private PoisonGas poisonGas;
	/// <summary>
	/// Edge flag for the gas: it makes EnterPoisonGas and ExitPoisonGas act only on a change of
	/// state, not on every one-second check.
	/// </summary>
	private bool isEnterPoisionGas;
	private SycObj mySycObj;
	/// <summary>
	/// Whether a remote human is currently on screen. CheckVisible refreshes it, and remote damage
	/// and heal popups are skipped while it is false.
	/// </summary>
	private bool visible;
	/// <summary>
	/// Attacker to credit when poison finally kills. It is set by poisoned hits and used by Poison
	/// and by GetOffCar when HP has already reached 0.
	/// </summary>
	string lastPoison_AttackerID;

	/// <summary>
	/// Remaining ticks of the heal-over-time started by RepeatHeal.
	/// </summary>
	int leftRepeatCount;
	int repeatHealValue;

	public bool isShowBody;
	public bool isShowUI;

	public bool onPlane;
	public bool isParachuting;

	/// <summary>
	/// Last time a remote human's animation was switched. FixedUpdate uses it to limit remote
	/// animation changes to one every 0.1 seconds.
	/// </summary>
	float time;
	/// <summary>
	/// Position at the end of the previous FixedUpdate. Movement between physics steps decides run
	/// or idle.
	/// </summary>
	Vector3 lastPosition;
	/// <summary>
	/// Position stored in LateUpdate. GetVelocityAndDirection measures displacement from it to
	/// estimate current speed.
	/// </summary>
	Vector3 anticipationPosition;



	/// <summary>
	/// Runs before Initialized. The waiting-room match system and the teammate manager are only
	/// looked up in their own game state, so they stay null in other states. Remote views are
	/// initialised here as non-local, non-AI. For owned views Initialized is not called here, so
	/// humanUIs and mySycObj stay unset until it runs.
	/// </summary>
	void Awake () {
		createManager = GameObject.FindWithTag ("CreateManager").GetComponent<CreateManager> ();

		if (GameManager.gameState == GameState.OnWaittingRoom) {
			gameTeamMatchSystem = GameObject.FindWithTag ("GameTeamMatchSystem").GetComponent<GameTeamMatchSystem> ();
		}

		gameManager = GameObject.FindWithTag ("GameManager").GetComponent<GameManager> ();
		humanProperty = GetComponent<HumanProperty> ();
		humanStatus = GetComponent<HumanStatus> ();
		humanControl = GetComponent<HumanControl> ();
		backpack = GetComponent<Backpack> ();
		humanAudio = GetComponent<HumanAudio> ();
		characterController = GetComponent<CharacterController> ();
		networkHuman = GetComponent<NetworkHuman> ();
		gameCamera = GameObject.FindWithTag ("GameCamera").GetComponent<GameCamera> ();
		broadcastSystem = GameObject.FindWithTag ("BroadcastSystem").GetComponent<BroadcastSystem> ();
		if (GameManager.gameState == GameState.OnBigWorld) {
			teammateManager = GameObject.FindWithTag ("TeammateManager").GetComponent<TeammateManager> ();
		}

		if (!photonView.isMine) {
			Initialized (false, false);
		}

		oldPhotonPlayer = photonView.owner;
		oldPhotonViewID = photonView.ownerId;

		gameManager.LoginHuman (this);
	}

	/// <summary>
	/// Shared setup for local and remote humans. The HP bar starts at nowHp / maxHp; for example,
	/// maxHp 200 and nowHp 200 give 1.0. The local branch sets up the camera, input, the poison-gas
	/// and height checks, and a broadcast of identity. The remote branch disables the character
	/// controller, firing and action triggers, and starts visibility polling. In the big world
	/// every human starts parented to the airplane with its body hidden.
	/// </summary>
	public void Initialized (bool isMine, bool isAI) {
		humanAnimation.Idle ();

		this.isMine = isMine;
		this.isAI = isAI;

		humanPhotonVoice.Initialized (this.isMine);

		humanFireControlSystem.Initialize (this, isMine, false, 30);

		humanUIs = GetComponent<HumanUIs> ();
		humanUIs.InstantiateHpUI (1f / humanProperty.maxHp * humanProperty.nowHp);

		isShowUI = true;
		isShowBody = true;
		visible = true;

		// Registers with the sync manager. The returned object is parented to the human so it
		// follows it until Die unparents it.
		mySycObj = GameObject.FindWithTag ("SycManager").GetComponent<SycManager> ().Login (this);
		mySycObj.transform.position = transform.position;
		mySycObj.transform.parent = transform;

		if (isMine) {
			gameObject.name = "MyHuman";
			
			if (gameTeamMatchSystem != null) {
				gameTeamMatchSystem.myHuman = this;
			}

			if (GameManager.gameState == GameState.OnBigWorld) {
				// A player entering the big world without a team gets a team created before
				// SetIDAndName broadcasts the team ID.
				if (PlayerInformation.MyTeamID == null || PlayerInformation.MyTeamID == string.Empty) {
					TeamInfosManager.MyTeamInfo_Create ();
				}
				miniMap_Sign_Player = GameObject.FindWithTag ("MiniMapSystem").GetComponent<MiniMapSystem> ().GetPlayerSign ().transform;

				poisonGas = GameObject.FindWithTag ("PoisonGas").GetComponent<PoisonGas> ();
				// Both checks tick once per second, starting after one second, for the lifetime of
				// the local human.
				InvokeRepeating ("CheckIsEnterPoisonGas", 1f, 1f);

				InvokeRepeating ("CheckHeight", 1f, 1f);
			}

			SetIDAndName (PlayerInformation.GetPlayerNetworkID (), PlayerInformation.MyTeamID, PlayerInformation.MyName);

			humanPlayerControl = gameObject.AddComponent<HumanPlayerControl> ();
			humanPlayerControl.Initialized (isMine);

			gameCamera.SetTarget (transform);

			gameObject.AddComponent<RoofCheck> ();

			humanFireControlSystem.gameObject.SetActive (true);
			humanActionTrigger.gameObject.SetActive (true);
		} else {
			characterController.enabled = false;
			humanFireControlSystem.gameObject.SetActive (false);
			humanActionTrigger.gameObject.SetActive (false);
			// Starts a self-rescheduling poll that runs only on remote replicas.
			CheckVisible ();
		}

		if (GameManager.gameState == GameState.OnBigWorld) {
			GetOnPlane ();

			CloseBodyRenderer ();
		}

		// Only the Photon owner seeds the backpack with an infinite pistol and three empty slots.
		// Remote replicas create weapons on demand in RPCOpenFire.
		if (photonView.isMine) {
			backpack.Initialized (isMine,
				new GameBackpackItemInfo[4]{
					new GameBackpackItemInfo{ gameItemName = GameItemName.Pistol, isInfinite = true },
					new GameBackpackItemInfo{ gameItemName = GameItemName.None },
					new GameBackpackItemInfo{ gameItemName = GameItemName.None },
					new GameBackpackItemInfo{ gameItemName = GameItemName.None }
				});
		}
	}

	/// <summary>
	/// Reschedules itself: every 0.1 s while visible and every 1 s while off screen, so hidden
	/// replicas cost less.
	/// </summary>
	void CheckVisible () {
		visible = GameCommonlyMethod.CheckVisible (transform);
		Invoke ("CheckVisible", visible ? 0.1f : 1f);
	}

	[PunRPC]
	void SetIDAndName (string _id, string _teamID, string _playerName) {
		id = _id;
		teamID = _teamID;
		playerName = _playerName;

		humanUIs.SetName (playerName);
		humanUIs.ShowName ();

		if (isMine) {
			photonView.RPC ("SetIDAndName", PhotonTargets.OthersBuffered, new object[]{
				id, teamID, playerName
			});

			// Team handling is chained from here, so FindMyTeam runs on the owner only after the
			// ID is known.
			FindMyTeam (teamID);
		} else {
			if (GameManager.gameState == GameState.OnBigWorld) {
				if (teamID == PlayerInformation.MyTeamID) {
					PlayerInformation.LastTeammate = id + "|" + playerName;
				}
			}
		}
	}

	public int GetCarID () {
		if (nowCar != null) {
			return nowCar.id;
		} else {
			return -1;
		}
	}

	[PunRPC]
	public void FindMyTeam (string _teamID) {
		if (isMine) {
			if (_teamID != string.Empty) {
				teamID = _teamID;
				humanPhotonVoice.SetTeamVoice ();
				if (GameManager.gameState == GameState.OnBigWorld) {
					teammateManager.Login (this);
				}

				photonView.RPC ("FindMyTeam", PhotonTargets.OthersBuffered, new object[]{ 
					teamID
				});
			} else {
				Debug.Log ("waittingRoom 单排时会进入此处");
			}
		} else {
			teamID = _teamID;
			if (teamID == PlayerInformation.MyTeamID) {
				humanUIs.hpUI.BlueColor ();
				if (miniMap_Sign_Player == null) {
					if (GameManager.gameState == GameState.OnBigWorld) {
						miniMap_Sign_Player = GameObject.FindWithTag ("MiniMapSystem").GetComponent<MiniMapSystem> ().GetTeammateSign ().transform;

					}
				}
				if (GameManager.gameState == GameState.OnBigWorld) {
					teammateManager.Login (this);
				}

			} else {
				humanUIs.hpUI.RedColor ();
				if (miniMap_Sign_Player != null) {
					Destroy (miniMap_Sign_Player.gameObject);
				}
			}
		}
	}

	/// <summary>
	/// Only the owner applies damage, after defence reduction. For example, damage 100 with
	/// defensePercent 25 gives 100 - 25 = 75. HP is clamped at 0, and the reduced value goes to
	/// RPCHit so replicas subtract exactly the same amount. In the big world, reaching 0 sends Die
	/// to all clients with the given cause.
	/// </summary>
	public void BeHit (int damage, string attackerID, DeathCauses deathCauses, bool isCrit, int poison, int slowDownPercent) {
		if (!dead) {
			if (photonView.isMine) {
				// The defence percentage is truncated to an int before the multiply, so a
				// fractional defence percentage loses its fractional part.
				damage -= (int)(damage * (int)humanProperty.defensePercent * 0.01f);

				humanProperty.nowHp -= damage;
				if (humanProperty.nowHp < 0) {
					humanProperty.nowHp = 0;
				}

				// HP fraction is computed as 1 / maxHp * nowHp; for example, maxHp 200 and nowHp
				// 50 give 0.25.
				humanUIs.SetHpPercent (1f / humanProperty.maxHp * humanProperty.nowHp);

				// Random offset within a unit circle in the XZ plane, one unit above the human, so
				// stacked damage numbers do not overlap.
				Vector3 pos = UnityEngine.Random.insideUnitCircle;
				GamePool.hpChangeValueText.Spawn ().GetComponent<HpChangeValueText>
				().Damage (damage, new Vector3 (transform.position.x + pos.x, transform.position.y + 1, transform.position.z + pos.y));

				if (poison != 0) {
					// Poison and slow are started only on the owner, who then sends the later
					// per-tick poison damage through Poison and RPCPoison.
					humanStatus.Poison (poison);
					lastPoison_AttackerID = attackerID;
				}

				if (slowDownPercent != 0) {
					humanStatus.Ice (slowDownPercent);
				}

				photonView.RPC ("RPCHit", PhotonTargets.Others, new object[]{
					damage, attackerID, isCrit, poison, slowDownPercent
				});

				if (GameManager.gameState == GameState.OnBigWorld && humanProperty.nowHp == 0) {
					photonView.RPC ("Die", PhotonTargets.AllBuffered, new object[]{
						attackerID, (int)deathCauses
					});
				}
			}
		}
	}

	[PunRPC]
	public void RPCHit (int damage, string attackerID, bool isCrit, int poison, int slowDownPercent) {
		if (!dead) {
			humanProperty.nowHp -= damage;
			if (humanProperty.nowHp < 0) {
				humanProperty.nowHp = 0;
			}

			humanUIs.SetHpPercent (1f / humanProperty.maxHp * humanProperty.nowHp);

			//主客户端让中毒的乘客下车时用它判定击杀
			if (poison != 0) {
				lastPoison_AttackerID = attackerID;
			}

			if (visible) {
				Vector3 pos = UnityEngine.Random.insideUnitCircle;
				GamePool.hpChangeValueText.Spawn ().GetComponent<HpChangeValueText>
					().Damage (damage, new Vector3 (transform.position.x + pos.x, transform.position.y + 1, transform.position.z + pos.y));
			}
		}
	}


	/// <summary>
	/// Restarts any running heal-over-time. The first tick fires immediately and then once per
	/// second; for example, repeatCount 3 heals at 0, 1 and 2 seconds.
	/// </summary>
	public void RepeatHeal (int repeatCount, int healValue) {
		leftRepeatCount = repeatCount;
		repeatHealValue = healValue;
		CancelInvoke ("RepeatHeal2");
		InvokeRepeating ("RepeatHeal2", 0f, 1f);
	}

	/// <summary>
	/// Counts down before healing, so even a repeatCount of 0 still heals once before cancelling.
	/// </summary>
	void RepeatHeal2() {
		leftRepeatCount--;
		Heal (repeatHealValue);
		if (leftRepeatCount <= 0) {
			CancelInvoke ("RepeatHeal2");
		}
	}

	/// <summary>
	/// The heal is a percentage of max HP; for example, maxHp 200 and 10 give 20. Only the owner
	/// applies it, and only when below max. HP is clamped to maxHp, but the unclamped amount is
	/// sent, so each replica clamps on its own.
	/// </summary>
	public void Heal (int healValuePercent) {
		if (!dead) {
			int healValue = (int)((int)humanProperty.maxHp * healValuePercent * 0.01f);
			if (photonView.isMine) {
				if (humanProperty.nowHp < humanProperty.maxHp) {
					humanProperty.nowHp += healValue;
					humanProperty.nowHp = humanProperty.nowHp > humanProperty.maxHp ? humanProperty.maxHp : humanProperty.nowHp;
					humanUIs.SetHpPercent ((1f / humanProperty.maxHp) * humanProperty.nowHp);
					Vector3 pos = UnityEngine.Random.insideUnitCircle;
					GamePool.hpChangeValueText.Spawn ().GetComponent<HpChangeValueText> 
					().Heal (healValue, new Vector3 (transform.position.x + pos.x, transform.position.y + 1, transform.position.z + pos.y));

					photonView.RPC ("RPCHeal", PhotonTargets.Others, new object[]{
						healValue
					});
				}
			}
		}
	}

	[PunRPC]
	public void RPCHeal (int healValue) {
		if (!dead) {
			humanProperty.nowHp += healValue;
			humanProperty.nowHp = humanProperty.nowHp > humanProperty.maxHp ? humanProperty.maxHp : humanProperty.nowHp;
			humanUIs.SetHpPercent ((1f / humanProperty.maxHp) * (int)humanProperty.nowHp);

			if (visible && isShowUI) {
				Vector3 pos = UnityEngine.Random.insideUnitCircle;
				GamePool.hpChangeValueText.Spawn ().GetComponent<HpChangeValueText> 
				().Heal (healValue, new Vector3 (transform.position.x + pos.x, transform.position.y + 1, transform.position.z + pos.y));
			}
		}
	}


	/// <summary>
	/// Owner-side poison tick. If HP reaches 0 while seated, the human is first sent out of the
	/// car, and GetOffCar then issues the poison death. On foot, the human dies at once, credited
	/// to the last poisoner.
	/// </summary>
	public void Poison (int poisonDamage) {
		if (!dead) {
			if (photonView.isMine) {
				humanProperty.nowHp -= poisonDamage;
				if (humanProperty.nowHp < 0) {
					humanProperty.nowHp = 0;
				}

				humanUIs.SetHpPercent (1f / humanProperty.maxHp * humanProperty.nowHp);

				Vector3 pos = UnityEngine.Random.insideUnitCircle;
				GamePool.hpChangeValueText.Spawn ().GetComponent<HpChangeValueText>
				().Poison (poisonDamage, new Vector3 (transform.position.x + pos.x, transform.position.y + 1, transform.position.z + pos.y));

				photonView.RPC ("RPCPoison", PhotonTargets.Others, new object[]{
					poisonDamage
				});

				if (GameManager.gameState == GameState.OnBigWorld && humanProperty.nowHp == 0) {
					if (nowCar != null) {
						GetOffCar_Request ();
					} else {
						photonView.RPC ("Die", PhotonTargets.AllBuffered, new object[]{
							lastPoison_AttackerID, (int)DeathCauses.Poison
						});
					}
				}
			}
		}
	}
	[PunRPC]
	public void RPCPoison (int poisonDamage) {
		if (!dead) {
			humanProperty.nowHp -= poisonDamage;
			if (humanProperty.nowHp < 0) {
				humanProperty.nowHp = 0;
			}

			humanUIs.SetHpPercent (1f / humanProperty.maxHp * humanProperty.nowHp);
			if (visible && isShowUI) {

				Vector3 pos = UnityEngine.Random.insideUnitCircle;
				GamePool.hpChangeValueText.Spawn ().GetComponent<HpChangeValueText>
					().Poison (poisonDamage, new Vector3 (transform.position.x + pos.x, transform.position.y + 1, transform.position.z + pos.y));
			}
		}
	}

	/// <summary>
	/// Used as the out-of-bounds death. It plays a water splash and sends Die with attacker "-1"
	/// only in the big world, with no HP change first.
	/// </summary>
	public void Drowned () {
		if (!dead) {
			if (GameManager.gameState == GameState.OnBigWorld) {
				GamePool.sprayOfWaterPool.Spawn (transform.position, new Vector3 (270f, 0, 0)).GetComponent<ParticleControl> ().Active ();
				humanAudio.PlayFellIntoWater ();

				photonView.RPC ("Die", PhotonTargets.AllBuffered, new object[]{
					"-1", (int)DeathCauses.Drowned
				});
			}
		}
	}

	/// <summary>
	/// Starts the one-second gas damage loop when entering, and shows the warning only to the local
	/// player. The IsInvoking check keeps a second repeating loop from starting.
	/// </summary>
	void EnterPoisonGas () {
		if (GameManager.gameState == GameState.OnBigWorld) {
			if (!isEnterPoisionGas) {
				isEnterPoisionGas = true;
				if (isMine) {
					gameManager.ShowWarning_LeaveThePoisonGas ();
				}
				if (!IsInvoking ("PoisonGas")) {
					InvokeRepeating ("PoisonGas", 1f, 1f);
				}
			}
		}
	}

	/// <summary>
	/// Stops the damage loop and hides the warning. GetOnCar also calls this, because gas checks
	/// are skipped while seated.
	/// </summary>
	void ExitPoisonGas () {
		if (GameManager.gameState == GameState.OnBigWorld) {
			if (isEnterPoisionGas) {
				isEnterPoisionGas = false;
				CancelInvoke ("PoisonGas");
				if (isMine) {
					gameManager.HideWarning_LeaveThePoisonGas ();
				}
			}
		}
	}

	/// <summary>
	/// Compares horizontal distance to the gas centre against 100 times the current size. For
	/// example, size 2 means a safe radius of 200; standing 250 away counts as inside the gas.
	/// Nothing happens while seated in a car.
	/// </summary>
	void CheckIsEnterPoisonGas () {
		if (nowCar == null) {
			if ((new Vector3 (transform.position.x, 0, transform.position.z) - 
				new Vector3 (poisonGas.transform.position.x, 0, poisonGas.transform.position.z)).magnitude < 100f * poisonGas.GetNowSize ()) {
				ExitPoisonGas ();
			} else {
				EnterPoisonGas ();
			}
		}
	}



	/// <summary>
	/// The owner takes a fraction of max HP each second; for example, maxHp 200 with step damage
	/// 0.05 gives RoundToInt(10) = 10. The amount is mirrored to replicas, and at 0 HP in the big
	/// world the human dies with attacker "-1" and the PoisonGas cause.
	/// </summary>
	void PoisonGas () {
		if (!dead) {
			if (photonView.isMine) {
				int poisonDamage = Mathf.RoundToInt ((int)humanProperty.maxHp * poisonGas.GetNowStepDamage ());
				humanProperty.nowHp -= poisonDamage;
				if (humanProperty.nowHp < 0) {
					humanProperty.nowHp = 0;
				}

				humanUIs.SetHpPercent (1f / humanProperty.maxHp * humanProperty.nowHp);

				Vector3 pos = UnityEngine.Random.insideUnitCircle;
				GamePool.hpChangeValueText.Spawn ().GetComponent<HpChangeValueText>
				().Poison (poisonDamage, new Vector3 (transform.position.x + pos.x, transform.position.y + 1, transform.position.z + pos.y));

				photonView.RPC ("RPCPoisonGas", PhotonTargets.Others, new object[]{
					poisonDamage
				});

				if (GameManager.gameState == GameState.OnBigWorld && humanProperty.nowHp == 0) {
					photonView.RPC ("Die", PhotonTargets.AllBuffered, new object[]{
						"-1", (int)DeathCauses.PoisonGas
					});
				}
			}
		}
	}
	[PunRPC]
	public void RPCPoisonGas (int poisonDamage) {
		if (!dead) {
			humanProperty.nowHp -= poisonDamage;
			if (humanProperty.nowHp < 0) {
				humanProperty.nowHp = 0;
			}

			humanUIs.SetHpPercent (1f / humanProperty.maxHp * humanProperty.nowHp);
			if (visible && isShowUI) {
				Vector3 pos = UnityEngine.Random.insideUnitCircle;
				GamePool.hpChangeValueText.Spawn ().GetComponent<HpChangeValueText>
					().Poison (poisonDamage, new Vector3 (transform.position.x + pos.x, transform.position.y + 1, transform.position.z + pos.y));
			}
		}
	}



	[PunRPC]
	void Die (string attackerID, int deathCauses) {
		if (!dead) {
			dead = true;

			if (deathCauses == 0 && photonView.ownerId == PhotonNetwork.player.ID) 
			{
				Debug.Log ("photonView.ownerId == PhotonNetwork.player.ID");
				PhotonNetwork.Destroy (gameObject);
				PhotonNetwork.LeaveRoom ();
			} else {
				if (isParachuting) {
					// Landing resets the parachute state and body scale before the death teardown.
					Ground ();
				}

				humanControl.Dead ();
				humanFireControlSystem.Dead ();
				Destroy (coreTrigger.gameObject);

				if (miniMap_Sign_Player != null) {
					Destroy (miniMap_Sign_Player.gameObject);
				}

				humanUIs.RecycleHpUI ();

				// Kill message naming, checked in this order: the local player as killer gets a
				// coloured own name, then a teammate killer gets its team colour, then a teammate
				// victim gets its team colour, and otherwise plain names are looked up by ID.
				if (deathCauses != 0) {
					if (attackerID == PlayerInformation.GetPlayerNetworkID ()) {
						SendBroadcast ((DeathCauses)deathCauses, "[00ff00]" + PlayerInformation.MyName + "[ffffff]", gameManager.FindHumanNameByID (id));
					} else if (teammateManager.IsMyTeammate (attackerID)) {
						HumanIdNameColor hinc = teammateManager.FindHumanIdNameColorByID (attackerID);
						SendBroadcast ((DeathCauses)deathCauses, hinc.color + hinc.name + "[ffffff]", gameManager.FindHumanNameByID (id));
					} else if (teammateManager.IsMyTeammate (id)) {
						HumanIdNameColor hinc = teammateManager.FindHumanIdNameColorByID (id);
						SendBroadcast ((DeathCauses)deathCauses, gameManager.FindHumanNameByID (attackerID), hinc.color + hinc.name + "[ffffff]");
					} else {
						SendBroadcast ((DeathCauses)deathCauses, gameManager.FindHumanNameByID (attackerID), gameManager.FindHumanNameByID (id));
					}
				}

				gameManager.SurvivorDie (isMine, this);

				if (attackerID == PlayerInformation.GetPlayerNetworkID ()) {
					gameManager.PlayerKill ();
				}

				backpack.UnloadAll ();

				if (mySycObj != null) {
					// Detached so the sync object is not destroyed together with the human.
					mySycObj.transform.parent = null;
				}

				CloseBodyRenderer ();

				// The 3-second delay leaves the corpse in place before removal.
				Invoke ("DelayDie", 3f);
			}
		}
	}



	/// <summary>
	/// Only the owner may network-destroy the object; other clients destroy their local copy.
	/// </summary>
	void DelayDie () {
		if (photonView.isMine) {
			PhotonNetwork.Destroy (gameObject);
		} else {
			Destroy (gameObject);
		}
	}

	/// <summary>
	/// Every path sends the same Fighting death with attacker "-1". A human in an intact car asks
	/// to leave it first, while a destroyed car is not asked.
	/// </summary>
	public void ForceDie () {
		if (nowCar != null) {
			if (!nowCar.beDestroy) {
				GetOffCar_Request ();
				photonView.RPC ("Die", PhotonTargets.AllBuffered, new object[]{
					"-1", (int)DeathCauses.Fighting
				});
			} else {
				photonView.RPC ("Die", PhotonTargets.AllBuffered, new object[]{
					"-1", (int)DeathCauses.Fighting
				});
			}
		} else {
			photonView.RPC ("Die", PhotonTargets.AllBuffered, new object[]{
				"-1", (int)DeathCauses.Fighting
			});
		}
	}



	void DestroyObj () {
		Destroy (gameObject);
	}

	public void ForceDestroyObj () {
		humanUIs.RecycleHpUI ();
		Destroy (gameObject);
	}



	/// <summary>
	/// Looks up the broadcast system again by tag if the cached reference is missing, and drops the
	/// message if none is found.
	/// </summary>
	void SendBroadcast (DeathCauses deathCauses, string attackerID, string deadID) {
		if (broadcastSystem) {
			broadcastSystem.AddNewBroadcastMessage (deathCauses, attackerID, deadID);
		} else {
			GameObject bs = GameObject.FindWithTag ("BroadcastSystem");
			if (bs) {
				broadcastSystem = bs.GetComponent<BroadcastSystem> ();
				broadcastSystem.AddNewBroadcastMessage (deathCauses, attackerID, deadID);
			}
		}
	}

	/// <summary>
	/// Ticked each second on the local big-world human. Leaving the vertical band of ±500 counts as
	/// drowning.
	/// </summary>
	private void CheckHeight () {
		if (transform.position.y <= -500 || transform.position.y >= 500) {
			Drowned ();
		}
	}

	public void GetOnCar_Request () {
		// Seat assignment is decided by the car, which answers through the GetOnCar RPC.
		humanActionTrigger.nearestCar.GetComponent<Car> ().GetOnCar_Request (photonView.viewID);
	}

	[PunRPC]
	public void GetOnCar (int _seatIndex, int carViewID) {
		if (_seatIndex == -1)
			return;

		Car _nowCar = PhotonView.Find (carViewID).GetComponent<Car> ();

		if (_nowCar.beDestroy)
			return;

		CloseUI ();

		nowCar = _nowCar;
		seatIndex = _seatIndex;
		nowCarSeatAndTurret = nowCar.GetCarSeatAndTurret (seatIndex);

		humanFireControlSystem.GetOnCar (nowCarSeatAndTurret.turret, nowCar.carCore);
		humanControl.GetOnCar (nowCarSeatAndTurret.turret);

		if (isMine) {
			characterController.enabled = false;
			_nowCar.GetComponent<ItemDescription> ().Hide ();
		}

		bodys.SetActive (false);
		myBodyTrigger.enabled = false;
		humanControl.enabled = false;
		coreTrigger.gameObject.SetActive (false);

		if (nowCarSeatAndTurret.index == 0) {
			nowCarSeatAndTurret.turret.gameObject.SetActive (false);

			nowCar.DriverOnLine (isMine);
			// Car ownership moves to whoever drives, so that the driver's client controls the car.
			if (photonView.isMine && nowCar.photonView.owner != PhotonNetwork.player) {
				nowCar.photonView.TransferOwnership (PhotonNetwork.player);
			}
		} else {
			nowCarSeatAndTurret.turret.gameObject.SetActive (true);
		}

		nowCar.GetOnCar (seatIndex, this);
		humanActionTrigger.CloseTrigger ();

		transform.position = nowCarSeatAndTurret.seat.position;
		transform.parent = nowCarSeatAndTurret.seat;
		transform.localEulerAngles = nowCarSeatAndTurret.seat.localEulerAngles;

		bodys.transform.localEulerAngles = Vector3.zero;

		if (isMine) {
			HumanPlayerControl humanPlayerControl = GetComponent<HumanPlayerControl> ();
			humanPlayerControl.gameItemButtonCenter.ShowGetOffCarButton ();
			GameObject.FindWithTag ("GameCamera").GetComponent<GameCamera>().getOnCar = true;

			if (nowCarSeatAndTurret.index == 0) {
				humanPlayerControl.gameItemButtonCenter.DriverMode ();
			} else {
				humanPlayerControl.gameItemButtonCenter.PassengerMode ();
			}
		}

		ExitPoisonGas ();
		// Movement sync is paused while parented to a seat, and its target is set to the seat so
		// it does not snap back later.
		networkHuman.enabled = false;
		networkHuman.SetPosition (nowCarSeatAndTurret.seat.position);

		if (PhotonNetwork.isMasterClient) {
			photonView.RPC ("GetOnCar", PhotonTargets.OthersBuffered, new object[]{
				_seatIndex, carViewID
			});
		}
	}

	public void GetOffCar_Request () {
		// Requires nowCar. The car answers with GetOffCar or ForceGetOffCar.
		nowCar.GetOffCar_Request (seatIndex, photonView.viewID);
	}

	[PunRPC]
	public void GetOffCar (int _seatIndex, int carViewID) {
		seatIndex = _seatIndex;
		nowCar = PhotonView.Find (carViewID).GetComponent<Car> ();
		nowCarSeatAndTurret = nowCar.GetCarSeatAndTurret (seatIndex);

		humanFireControlSystem.GetOffCar ();
		humanControl.GetOffCar ();

		if (nowCarSeatAndTurret.index == 0) {
			nowCar.DriverOffLine ();
		}

		humanActionTrigger.OpenTrigger ();

		Vector3 getOffPoint = Vector3.zero;

		if (isMine) {
			getOffPoint = nowCar.FindGetOffCarPoint (seatIndex);
		} else {
			getOffPoint = nowCarSeatAndTurret.getOffPoint.position;
		}

		transform.position = getOffPoint;
		transform.parent = null;
		transform.eulerAngles = Vector3.zero;

		if (isMine) {
			characterController.enabled = true;
		}

		bodys.SetActive (true);
		myBodyTrigger.enabled = true;
		humanControl.enabled = true;
		coreTrigger.gameObject.SetActive (true);


		if (isMine) {
			HumanPlayerControl humanPlayerControl = GetComponent<HumanPlayerControl> ();
			humanPlayerControl.gameItemButtonCenter.HideGetOffCarButton ();
			humanPlayerControl.gameItemButtonCenter.HumanMode ();
			GameObject.FindWithTag ("GameCamera").GetComponent<GameCamera> ().getOnCar = false;
		}

		nowCarSeatAndTurret.turret.gameObject.SetActive (true);
		nowCar.GetOffCar (seatIndex);

		nowCar = null;

		if (visible || isMine) {
			OpenUI ();
		}
		networkHuman.enabled = true;
		networkHuman.SetPosition (getOffPoint);

		if (PhotonNetwork.isMasterClient) {
			photonView.RPC ("GetOffCar", PhotonTargets.OthersBuffered, new object[]{
				_seatIndex, carViewID
			});
		}

		// Completes the poison death that Poison postponed while the human was seated.
		if (GameManager.gameState == GameState.OnBigWorld && humanProperty.nowHp == 0) {
			photonView.RPC ("Die", PhotonTargets.AllBuffered, new object[]{
				lastPoison_AttackerID, (int)DeathCauses.Poison
			});
		}
	}

	/// <summary>
	/// Forces the get off car.
	/// </summary>
	/// <param name="_seatIndex">Seat index.</param>
	/// <param name="carViewID">Car view ID.</param>
	/// <param name="sendRPC">If set to <c>true</c> send RPC.</param>
	[PunRPC]
	public void ForceGetOffCar (int _seatIndex, int carViewID, bool sendRPC) {
		seatIndex = _seatIndex;
		nowCar = PhotonView.Find (carViewID).GetComponent<Car> ();
		nowCarSeatAndTurret = nowCar.GetCarSeatAndTurret (seatIndex);

		humanFireControlSystem.GetOffCar ();
		humanControl.GetOffCar ();

		if (nowCarSeatAndTurret.index == 0) {
			nowCar.DriverOffLine ();
		}

		humanActionTrigger.OpenTrigger ();

		Vector3 getOffPoint = Vector3.zero;

		if (isMine) {
			getOffPoint = nowCar.FindGetOffCarPoint (seatIndex);
		} else {
			getOffPoint = nowCarSeatAndTurret.getOffPoint.position;
		}

		transform.position = getOffPoint;
		transform.parent = null;
		transform.eulerAngles = Vector3.zero;

		if (isMine) {
			characterController.enabled = true;
		}

		bodys.SetActive (true);
		myBodyTrigger.enabled = true;
		humanControl.enabled = true;
		coreTrigger.gameObject.SetActive (true);


		if (isMine) {
			HumanPlayerControl humanPlayerControl = GetComponent<HumanPlayerControl> ();
			humanPlayerControl.gameItemButtonCenter.HideGetOffCarButton ();
			humanPlayerControl.gameItemButtonCenter.HumanMode ();
			GameObject.FindWithTag ("GameCamera").GetComponent<GameCamera> ().getOnCar = false;
		}

		nowCarSeatAndTurret.turret.gameObject.SetActive (true);
		nowCar.GetOffCar (seatIndex);

		nowCar = null;

		if (visible || isMine) {
			OpenUI ();
		}
		networkHuman.enabled = true;
		networkHuman.SetPosition (getOffPoint);

		if (sendRPC) {
			photonView.RPC ("ForceGetOffCar", PhotonTargets.Others, new object[]{
				_seatIndex, carViewID, false
			});
		}
	}

	/// <summary>
	/// Checks locally for free space before asking the master client. Equipment needs room in the
	/// equipment backpack, and weapons need a weapon slot. Consumables are always requested, and
	/// item names not listed are ignored.
	/// </summary>
	public void PickItem_Request () {
		if (humanActionTrigger.nearestItem != null) {
			GameItem gameItem = humanActionTrigger.nearestItem.GetComponent<GameItem> ();

			if (gameItem.equipment != null) {
				if (!backpack.EquipmentBackpackIsFull ()) {
					PickItem_Request (gameItem.id);
				} else {
					GameObject.FindWithTag ("GamePlayingMenu").GetComponent<GamePlayingMenu> ().ShowTipsBackpackWasFull ();
				}
			} else {
				switch (gameItem.gameItemName) {
				case GameItemName.Pistol:
				case GameItemName.Shotgun:
				case GameItemName.AK47:
				case GameItemName.GatlingGun:
				case GameItemName.Grenade:
				case GameItemName.RPG:
				case GameItemName.SniperRifle:
					if (!backpack.WeapnBackpackIsFull (gameItem.gameBackpackItemInfo)) {
						PickItem_Request (gameItem.id);
					} else {
						GameObject.FindWithTag ("GamePlayingMenu").GetComponent<GamePlayingMenu> ().ShowTipsWeaponWasFull ();
					}

					break;

				case GameItemName.Medkit:
				case GameItemName.Bandage:
				case GameItemName.EnergyDrink:
					PickItem_Request (gameItem.id);
					break;
				}
			}
		}
	}


	/// <summary>
	/// Runs on the master client and then on every other client through the callback. bePick is set
	/// first and reset if the backpack rejects the item. Equipment only hides the world object,
	/// while other items are picked and removed from the item registry.
	/// </summary>
	public void GetItem (int gameItemID) {
		GameItem gameItem = createManager.FindGameItem (gameItemID);
		if (gameItem == null) {
			return;
		}
		gameItem.bePick = true;

		if (gameItem.equipment != null) {
			if (backpack.GetEquipment (gameItem.equipment)) {
				gameItem.CloseGameObject ();
			} else {
				gameItem.bePick = false;
				if (isMine) {
					GameObject.FindWithTag ("GamePlayingMenu").GetComponent<GamePlayingMenu> ().ShowTipsBackpackWasFull ();
				}
			}
		} else {
			if (backpack.GetItem (gameItem.gameBackpackItemInfo)) {
				gameItem.BePick ();
				createManager.RemoveGameItem (gameItemID);
			} else {
				gameItem.bePick = false;
				if (isMine) {
					GameObject.FindWithTag ("GamePlayingMenu").GetComponent<GamePlayingMenu> ().ShowTipsWeaponWasFull ();
				}
			}
		}
	}

	/// <summary>
	/// The master client is the only one that decides pickups. Other clients forward the request to
	/// it.
	/// </summary>
	public void PickItem_Request (int gameItemID) {
		if (!PhotonNetwork.isMasterClient) {
			photonView.RPC ("PickItem_RequestToMasterClient", PhotonTargets.MasterClient, new object[]{
				gameItemID
			});
		} else {
			PickItem_RequestToMasterClient (gameItemID);
		}
	}

	[PunRPC]
	public void PickItem_RequestToMasterClient (int gameItemID) {
		GameItem gameItem = createManager.FindGameItem (gameItemID);
		if (gameItem != null) {
			if (!gameItem.bePick) {
				GetItem (gameItemID);

				photonView.RPC ("PickItem_RequestCallBack", PhotonTargets.Others, new object[]{ 
					gameItemID
				});
			}
		}

	}

	[PunRPC]
	public void PickItem_RequestCallBack (int gameItemID) {
		GetItem (gameItemID);
	}


	/// <summary>
	/// Refreshes the target if there is none or it is off screen, switches to the weapon in slot
	/// index, and fires only if that weapon is ready and not reloading. The owner then sends the
	/// targeted RPCOpenFire overload, or the direction overload using body forward, or turret
	/// forward when seated. Photon chooses the overload by the number and types of arguments.
	/// </summary>
	public void OpenFire (int index) {
		if (!dead) {
			if (humanFireControlSystem.targetInfo.coreTrigger == null) {
				humanFireControlSystem.GetNearestEnemy ();
			} else {
				if (!GameCommonlyMethod.CheckVisible (humanFireControlSystem.targetInfo.coreTrigger)) {
					humanFireControlSystem.targetInfo.coreTrigger = null;
					humanFireControlSystem.GetNearestEnemy ();
				}
			}

			humanFireControlSystem.ChangeWeapon (backpack.gameBackpackItemInfos_Weapon [index].weapon);

			if (humanFireControlSystem.weapon.CheckIsReady () && !humanFireControlSystem.weapon.reloading) {
				GameItemName gameItemName = backpack.gameBackpackItemInfos_Weapon [index].weapon.gameItemName;
				humanFireControlSystem.OpenFire (index);
				if (photonView.isMine) {
					if (humanFireControlSystem.targetInfo.coreTrigger) {
						photonView.RPC ("RPCOpenFire", PhotonTargets.Others, new object[]{ 
							index,
							humanFireControlSystem.targetInfo.targetRootPhotonView.viewID,
							humanFireControlSystem.targetInfo.targetType,
							humanControl.lookDirection, (int)gameItemName
						});
					} else {
						if (!nowCar) {
							photonView.RPC ("RPCOpenFire", PhotonTargets.Others, new object[]{ 
								index,
								humanFireControlSystem.body.forward, (int)gameItemName
							});
						} else {
							photonView.RPC ("RPCOpenFire", PhotonTargets.Others, new object[]{ 
								index,
								humanFireControlSystem.turret.forward, (int)gameItemName
							});
						}
					}
				}
			}
		}
	}

	[PunRPC]
	public void RPCOpenFire (int _index, Vector3 _lookDirection, int _gameItemName) {
		if (_index < 0 || _index >= backpack.gameBackpackItemInfos_Weapon.Length) {
			return;
		}
		if (backpack.gameBackpackItemInfos_Weapon [_index].weapon == null) {
			backpack.gameBackpackItemInfos_Weapon [_index].weapon = backpack.InstantiateWeapon ((GameItemName)_gameItemName, 6);
		}

		humanFireControlSystem.ChangeWeapon (backpack.gameBackpackItemInfos_Weapon [_index].weapon);
		humanControl.LookAtOnce (_lookDirection);

		humanFireControlSystem.OpenFire ();
	}

	[PunRPC]
	public void RPCOpenFire (int _index, int _targetViewID, string _targetType, Vector3 _lookDirection, int _gameItemName) {
		if (_index < 0 || _index >= backpack.gameBackpackItemInfos_Weapon.Length) {
			return;
		}
		if (backpack.gameBackpackItemInfos_Weapon [_index].weapon == null) {
			backpack.gameBackpackItemInfos_Weapon [_index].weapon = backpack.InstantiateWeapon ((GameItemName)_gameItemName, 6);
		}

		humanFireControlSystem.ChangeWeapon (backpack.gameBackpackItemInfos_Weapon [_index].weapon);

		Transform target = null;
		switch (_targetType) {
		case "Car":
			if (PhotonView.Find (_targetViewID)) {
				target = PhotonView.Find (_targetViewID).GetComponent<Car> ().carCore;
			}
			break;
		case "Human":
			if (PhotonView.Find (_targetViewID)) {
				target = PhotonView.Find (_targetViewID).GetComponent<Human> ().coreTrigger;
			}
			break;
		}

		humanControl.LookAtOnce (_lookDirection);
		humanFireControlSystem.OpenFire (target);
	}

	/// <summary>
	/// The isShowBody flag means the renderers are walked only on a change of state. The call does
	/// nothing while seated.
	/// </summary>
	public void CloseBodyRenderer () {
		if (nowCar == null) {
			if (isShowBody) {
				isShowBody = false;
				Renderer[] renderers = bodys.GetComponentsInChildren<Renderer> ();
				for (int i = 0; i < renderers.Length; i++) {
					renderers [i].enabled = false;
				}
			}
		}
	}

	/// <summary>
	/// Refuses while on the plane, seated or dead, so those states cannot be made visible by
	/// mistake.
	/// </summary>
	public void OpenBodyRenderer () {
		if (!onPlane) {
			if (nowCar == null && !dead) {
				if (!isShowBody) {
					isShowBody = true;

					Renderer[] renderers = bodys.GetComponentsInChildren<Renderer> ();
					for (int i = 0; i < renderers.Length; i++) {
						renderers [i].enabled = true;
					}
				}
			}
		}
	}





	public void CloseUI () {
		if (nowCar == null) {
			if (isShowUI) {
				isShowUI = false;
				humanUIs.Hide ();
			}
		}
	}

	public void OpenUI () {
		if (nowCar == null && !dead) {
			if (!isShowUI) {
				isShowUI = true;
				humanUIs.Show ();
			}
		}
	}

	/// <summary>
	/// Movement of at least 0.01 units per physics step, a squared distance of 0.0001, counts as
	/// running. Remote humans switch animation at most once per 0.1 s to hide jitter in synced
	/// positions. Seated humans always idle. This method also moves the minimap sign and, while
	/// falling, opens the parachute below a height of 250.
	/// </summary>
	void FixedUpdate () {
		if (nowCar == null) {
			if ((transform.position - lastPosition).sqrMagnitude >= 0.0001f) {
				if (!isMine) {
					if (Time.time - time > 0.1f) {
						time = Time.time;
						humanAnimation.Run ();
					}
				} else {
					humanAnimation.Run ();
				}
				humanAudio.PlayFootsteps ();
			} else {
				if (!isMine) {
					if (Time.time - time > 0.1f) {
						time = Time.time;
						humanAnimation.Idle ();
					}
				} else {
					humanAnimation.Idle ();
				}
				humanAudio.StopFootsteps ();
			}
		} else {
			if (!isMine) {
				if (Time.time - time > 0.1f) {
					time = Time.time;
					humanAnimation.Idle ();
				}
			} else {
				humanAnimation.Idle ();
			}
			humanAudio.StopFootsteps ();
		}
		lastPosition = transform.position;

		if (miniMap_Sign_Player != null) {
			miniMap_Sign_Player.SetPositionAndRotation (transform.position, bodys.transform.rotation);
		}

		if (isParachuting) {
			if (transform.position.y < 250) {
				isParachuting = true;
				OpenParachute ();
			}

			// Body scale grows with height, with negative heights treated as 0; for example, y =
			// 250 gives about 6.83 and y = 0 gives 1.
			bodys.transform.localScale = Vector3.one * (0.023333333f * (transform.position.y < 0 ? 0 : transform.position.y) + 1);
		}
	}

	void LateUpdate () {
		// Captured after all Update calls, so the next frame can measure how far the human has
		// moved since.
		anticipationPosition = transform.position;
	}

	/// <summary>
	/// Speed is displacement since the last LateUpdate divided by deltaTime; for example, 0.2 units
	/// in 0.02 s gives 10 units per second. A call after LateUpdate in the same frame sees zero
	/// displacement.
	/// </summary>
	public VelocityAndDirection GetVelocityAndDirection () {
		return new VelocityAndDirection ((transform.position - anticipationPosition).magnitude * (1 / Time.deltaTime), (transform.position - anticipationPosition).normalized);
	}



	/// <summary>
	/// Removes the sign only from remote replicas; the local player's own sign is kept.
	/// </summary>
	public void DestroyMiniMapSign () {
		if (!isMine) {
			if (miniMap_Sign_Player != null) {
				Destroy (miniMap_Sign_Player.gameObject);
			}
		}
	}


	/// <summary>
	/// The human rides parented to the airplane until Parachuting detaches it.
	/// </summary>
	void GetOnPlane () {
		onPlane = true;

		Transform ap = GameObject.FindWithTag ("Airplane").transform;
		if (ap) {
			transform.parent = ap;
			transform.position = ap.position;
		}
	}

	/// <summary>
	/// The local jump switches the buttons to parachute mode, makes the camera follow the human
	/// again and sends the exit position buffered. Players who join later therefore see the human
	/// in the air.
	/// </summary>
	public void Parachuting () {
		onPlane = false;
		isParachuting = true;
		transform.parent = null;
		OpenBodyRenderer ();

		if (isMine) {
			GameItemButtonCenter giButtonCenter = GameObject.FindWithTag ("GameButtonCenter").GetComponent<GameItemButtonCenter> ();
			giButtonCenter.ParachuteMode ();

			gameCamera.SetTarget (transform);

			photonView.RPC ("RPCParachuting", PhotonTargets.OthersBuffered, new object[]{ id, transform.position });
		}
	}

	[PunRPC]
	void RPCParachuting (string playerID, Vector3 position) {
		gameObject.SetActive (true);

		onPlane = false;
		isParachuting = true;
		transform.parent = null;
		transform.position = position;
		OpenBodyRenderer ();

		HumanIdNameColor hinc = teammateManager.FindHumanIdNameColorByID (playerID);
		if (hinc != null) {
			if (Localization.language == "English") {
				broadcastSystem.AddNewBroadcastMessage ("Your teammate "+hinc.color + hinc.name + " [ffffff]has jumped out of the plane");
			} else {
				broadcastSystem.AddNewBroadcastMessage ("你的队友 "+hinc.color + hinc.name + " [ffffff]已经跳出飞机");
			}
		}
	}

	void OpenParachute () {
		parachute.SetActive (true);
		humanControl.ParachutingMode ();
	}

	[PunRPC]
	public void Ground () {
		isParachuting = false;
		bodys.transform.localScale = Vector3.one;

		if (parachute) {
			Destroy (parachute);
		}

		if (isMine) {
			GameItemButtonCenter giButtonCenter = GameObject.FindWithTag ("GameButtonCenter").GetComponent<GameItemButtonCenter> ();
			giButtonCenter.HumanMode ();

			gameCamera.GroundMode ();

			photonView.RPC ("Ground", PhotonTargets.OthersBuffered, new object[]{ });
		}
	}

	/// <summary>
	/// While on the plane, chat is shown through the airplane instead of this human's UI.
	/// </summary>
	public void Say (string message) {
		if (!onPlane) {
			humanUIs.SetMessage (message);
		} else {
			GameObject.FindWithTag ("Airplane").GetComponent<Airplane> ().Say (message);
		}
	}
}
