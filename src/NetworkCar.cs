/*
 * Smooths a remote car's Rigidbody toward states received by RPC and lets the owner decide when to
 * send. A repeating distance check against the camera tagged GameCamera sets sycRate. Near cars
 * (rate 0) stay enabled and are extrapolated on every physics step. Far cars (rate 1) are disabled
 * and snap to each received state. On the sending side, NeedSync compares the live state with the
 * snapshot that UpdateLocalData last stored.
 */
using UnityEngine;

public class NetworkCar : Photon.PunBehaviour
{
    Rigidbody rb;
    private Vector3 correctPlayerPos;
    private Quaternion correctPlayerRot;
    private Vector3 currentVelocity;
    private float updateTime;
    Transform gameCamera;                           //摄像机
    float sycRate;                                  //同步频率：0——正常同步；1——稀疏同步

    float lastSycTime;
    public Vector3 lastSycPosition;
    public Quaternion lastSycRotation;
    public Vector3 lastSycVelocity;

    private void Awake()
    {
        rb = GetComponent<Rigidbody>();

        correctPlayerPos = transform.position;
        correctPlayerRot = transform.rotation;
        currentVelocity = rb.velocity;
        updateTime = Time.time;
        gameCamera = GameObject.FindWithTag("GameCamera").transform;
        // A random first delay of 0 to 1 s spreads the checks of many cars over different frames.
        Invoke("CheckDistance", Random.Range(0f, 1.01f));
    }

    //检测距离
    void CheckDistance()
    {
        // The distance is floored per 110 units and then clamped: 80 gives 0, while 250 gives
        // floor(2.27) = 2, which clamps to 1.
        sycRate = Mathf.Clamp(Mathf.FloorToInt((gameCamera.position - transform.position).magnitude / 110), 0, 1);
        if (sycRate == 0)
        {
            if (!enabled)
            {
                // Disabling the component stops FixedUpdate, but Invoke still fires on a disabled
                // component, so this check keeps repeating.
                enabled = true;
            }
        }
        else
        {
            if (enabled)
            {
                enabled = false;
            }
        }
        // Checks again after 0.1 s when the car is near and after 1.1 s when it is far.
        Invoke("CheckDistance", sycRate + 0.1f);
    }

    public void FixedUpdate()
    {
        if (sycRate == 0 && !photonView.isMine)
        {
            // Dead reckoning from the last packet; the elapsed time is capped at 2 s, so an old
            // packet cannot carry the estimate further than that.
            Vector3 estimatedPosition = correctPlayerPos + currentVelocity * Mathf.Clamp(Time.time - updateTime, 0, 2);
            // Each step covers a fraction of the gap: with a 0.02 s step, that is 0.2 of it.
            rb.position = Vector3.Lerp(rb.position, estimatedPosition, Time.deltaTime * 10);
            rb.rotation = Quaternion.Lerp(rb.rotation, correctPlayerRot, Time.deltaTime * 10);
        }
    }


    [PunRPC]
    public void Sync(Vector3 _position, Quaternion _rotation, Vector3 _velocity)   //接收
    {
        correctPlayerPos = _position;
        correctPlayerRot = _rotation;
        currentVelocity = _velocity;
        updateTime = Time.time;

        // Far cars run no interpolation, so they jump straight to the received state.
        if (sycRate == 1)
        {
            rb.position = correctPlayerPos;
            rb.rotation = correctPlayerRot;

        }
    }

    public void Sync2(Vector3 _position)   //接收
    {
        // The facing comes from the move since the previous position, so it must be computed
        // before correctPlayerPos is overwritten. A zero velocity stops extrapolation.
        correctPlayerRot = Quaternion.FromToRotation(Vector3.forward, (_position - correctPlayerPos).normalized);
        correctPlayerPos = _position;
        currentVelocity = Vector3.zero;
        updateTime = Time.time;

        if (sycRate == 1)
        {
            rb.position = correctPlayerPos;
            rb.rotation = correctPlayerRot;
        }
    }

    public bool NeedSync()
    {
        // A send is needed when any component has moved more than 0.001 from the stored snapshot;
        // this stays true until UpdateLocalData refreshes the snapshot.
        if (Mathf.Abs(transform.position.x - lastSycPosition.x) > 0.001f ||
            Mathf.Abs(transform.position.y - lastSycPosition.y) > 0.001f ||
            Mathf.Abs(transform.position.z - lastSycPosition.z) > 0.001f)
        {
            return true;
        }
        if (Mathf.Abs(transform.rotation.x - lastSycRotation.x) > 0.001f ||
            Mathf.Abs(transform.rotation.y - lastSycRotation.y) > 0.001f ||
            Mathf.Abs(transform.rotation.z - lastSycRotation.z) > 0.001f ||
            Mathf.Abs(transform.rotation.w - lastSycRotation.w) > 0.001f)
        {
            return true;
        }
        if (Mathf.Abs(rb.velocity.x - lastSycVelocity.x) > 0.001f ||
            Mathf.Abs(rb.velocity.y - lastSycVelocity.y) > 0.001f ||
            Mathf.Abs(rb.velocity.z - lastSycVelocity.z) > 0.001f)
        {
            return true;
        }
        return false;
    }

    public void UpdateLocalData()
    {
        // Stores the last sent state that NeedSync compares against.
        lastSycPosition = transform.position;
        lastSycRotation = transform.rotation;
        lastSycVelocity = rb.velocity;
    }
}
