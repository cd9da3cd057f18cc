/*
 * Smooths a remote human toward a target position, look direction and move direction received
 * through two Sync overloads. Unlike the car, this component stays enabled: CheckDistance only
 * sets sycRate, and FixedUpdate smooths only remote humans within 110 units of the camera. Far
 * humans are placed directly inside Sync. NeedSync and UpdateLocalData give the owner a change
 * test against the last sent state.
 */
using UnityEngine;

public class NetworkHuman : Photon.PunBehaviour
{
    [HideInInspector] public Human human;
    Transform bodys;
    Rigidbody rb;
    HumanControl humanControl;

    Vector3 correctPlayerPos;
    Vector3 lookDirection;
    Vector3 currentMoveDirection;
    float updateTime;

    Transform gameCamera;                       //摄像机
    float sycRate;                              //同步频率：0——同步；1——暂停同步

    float lastSycTime;                          //上次更新的时间
    public Vector3 lastSycPosition;             //上次更新时的 位置、瞄准方向、移动方向
    public Vector3 lastSycLookDirection;
    public Vector3 lastSycMoveDirection;

    private void Awake()
    {
        human = GetComponent<Human>();
        bodys = human.bodys.transform;
        humanControl = GetComponent<HumanControl>();
        rb = GetComponent<Rigidbody>();

        //记录传来的数据
        correctPlayerPos = transform.position;
        lookDirection = humanControl.lookDirection;
        currentMoveDirection = Vector3.zero;
        updateTime = Time.time;
        gameCamera = GameObject.FindWithTag("GameCamera").transform;
        // A random first delay staggers the distance checks.
        Invoke("CheckDistance", Random.Range(0f, 1.01f));
    }

    /// <summary>
    /// Setting the target and the transform together keeps FixedUpdate from pulling the human back
    /// toward an old target.
    /// </summary>
    public void SetPosition(Vector3 position)
    {
        correctPlayerPos = position;
        transform.position = correctPlayerPos;
    }

    //检测距离
    void CheckDistance()
    {
        // Under 110 units gives 0 and anything farther gives 1; the check repeats after 0.1 s or
        // 1.1 s.
        sycRate = Mathf.Clamp(Mathf.FloorToInt((gameCamera.position - transform.position).magnitude / 110), 0, 1);
        Invoke("CheckDistance", sycRate + 0.1f);
    }

    /// <summary>
    /// FixedUpdate 为固定频率的更新帧，在开帧率不固定的机器上比较容易实现
    /// </summary>
    public void FixedUpdate()
    {
        if (!photonView.isMine && sycRate == 0)
        {
            // Extrapolation along the move direction stops 0.25 s after the last packet, so a
            // packet that is 0.6 s old still uses 0.25.
            Vector3 estimatedPosition = correctPlayerPos + currentMoveDirection * Mathf.Clamp(Time.time - updateTime, 0, 0.25F);
            transform.position = Vector3.Lerp(transform.position, estimatedPosition, Time.deltaTime * 10);
            // The look direction is applied on every step and is not interpolated here.
            humanControl.Look(lookDirection);
        }
    }

    //接收Sync同步并更新关键的数据
    public void Sync(Vector3 _correctPlayerPos, Vector3 _lookDirection, Vector3 _moveDirection)
    {
        correctPlayerPos = _correctPlayerPos;
        lookDirection = _lookDirection;
        currentMoveDirection = _moveDirection;
        updateTime = Time.time;

        // Far humans get no interpolation, so they are placed at once. While parachuting, the
        // facing is set with LookAtOnce instead of Look.
        if (sycRate == 1)
        {
            if (!human.isParachuting)
            {
                transform.position = correctPlayerPos;
                humanControl.Look(lookDirection);
            }
            else
            {
                transform.position = correctPlayerPos;
                humanControl.LookAtOnce(lookDirection);
            }
        }
    }

    public void Sync(Vector3 _correctPlayerPos)
    {
        // The facing is the direction of travel from the previous target, so it must be read
        // before the target is replaced. Receiving the same position twice gives a zero vector.
        lookDirection = (_correctPlayerPos - correctPlayerPos).normalized;
        correctPlayerPos = _correctPlayerPos;
        // A zero move direction stops extrapolation past this position.
        currentMoveDirection = Vector3.zero;
        updateTime = Time.time;

        if (sycRate == 1)
        {
            transform.position = correctPlayerPos;
            humanControl.LookAtOnce(lookDirection);
        }
    }

    public bool NeedSync()
    {
        // Only position and look direction are tested, each component against a 0.001 tolerance.
        if (Mathf.Abs(transform.position.x - lastSycPosition.x) > 0.001f ||
            Mathf.Abs(transform.position.y - lastSycPosition.y) > 0.001f ||
            Mathf.Abs(transform.position.z - lastSycPosition.z) > 0.001f)
        {
            return true;
        }
        if (Mathf.Abs(humanControl.lookDirection.x - lastSycLookDirection.x) > 0.001f ||
            Mathf.Abs(humanControl.lookDirection.y - lastSycLookDirection.y) > 0.001f ||
            Mathf.Abs(humanControl.lookDirection.z - lastSycLookDirection.z) > 0.001f)
        {
            return true;
        }
        return false;
    }

    public void UpdateLocalData()
    {
        lastSycPosition = transform.position;
        lastSycLookDirection = humanControl.lookDirection;
        // Stores the snapshot that NeedSync compares against.
        lastSycMoveDirection = humanControl.realMoveDirection;
    }
}
