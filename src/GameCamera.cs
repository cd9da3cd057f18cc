using UnityEngine;

/// <summary>
/// The top-down orthographic camera at a fixed height: follows its target across the map and sets
/// its size by mode (plane and parachute, ground, car, sniper rifle scope).
/// </summary>
public class GameCamera : MonoBehaviour
{
	[SerializeField]
	private Vector3 offset = new Vector3(0f, 100f, 0f);
	[SerializeField]
	private float groundSize = 30f;
	[SerializeField]
	private float carSize = 40f;
	[SerializeField]
	private float parachutingSize = 60f;
	[SerializeField]
	private float sniperRifleMaxSize = 80f;
	[SerializeField]
	private float sniperRifleAddSizePerSecond = 25f;

	public float size;
	public bool getOnCar;

	private Camera myCamera;
	private Transform target;
	private bool isParachuting;
	private bool isSniperRifleOpen;
	private bool isSniperRifleAddingSize;

	private void Awake()
	{
		myCamera = GetComponent<Camera>();
		size = groundSize;
	}

	private void Start()
	{
		//大世界开局在飞机上
		if (GameManager.gameState == GameState.OnBigWorld)
		{
			ParachutingMode();
		}
	}

	public void SetTarget(Transform _target)
	{
		target = _target;
	}

	public void ParachutingMode()
	{
		isParachuting = true;
		SniperRifleMode_Close();
	}

	public void GroundMode()
	{
		isParachuting = false;
	}

	/// <summary>
	/// The view widens while the sniper rifle button is held, up to sniperRifleMaxSize.
	/// </summary>
	public void SniperRifleMode_Open()
	{
		isSniperRifleOpen = true;
		isSniperRifleAddingSize = true;
	}

	/// <summary>
	/// Keeps the current scope size.
	/// </summary>
	public void SniperRifleMode_PauseAddSize()
	{
		isSniperRifleAddingSize = false;
	}

	public void SniperRifleMode_Close()
	{
		isSniperRifleOpen = false;
		isSniperRifleAddingSize = false;
	}

	private void LateUpdate()
	{
		if (isSniperRifleOpen)
		{
			if (isSniperRifleAddingSize)
			{
				size = Mathf.Clamp(size + sniperRifleAddSizePerSecond * Time.deltaTime, groundSize, sniperRifleMaxSize);
			}
		}
		else
		{
			size = isParachuting ? parachutingSize : (getOnCar ? carSize : groundSize);
		}
		myCamera.orthographicSize = size;

		//只跟随目标的水平位置，高度固定（毒气等按相机高度摆放）
		if (target != null)
		{
			transform.position = new Vector3(target.position.x + offset.x, offset.y, target.position.z + offset.z);
		}
	}
}
