/*
 * Stands for one networked human or car inside the sync manager. It stores the identifiers used to
 * match and address events and tracks the position it was last synced to. It forwards received
 * state to the NetworkHuman or NetworkCar it wraps. It also counts unanswered online checks and
 * forces the human to die once too many pile up.
 */
using UnityEngine;

public class SycObj : MonoBehaviour
{
    public int viewID;//PhotonView的ID，房间里面分配的唯一ID
    public int createrID;//创建者玩家的ID
    public bool isHuman;//标记是人还是车
    public bool isMine;//标记是哪个玩家：是不是这个客户端玩家的

    public NetworkHuman networkHuman;//人物同步脚本
    public NetworkCar networkCar;//载具同步脚本

    /// <summary>
    /// Number of online asks left unanswered since the last reply.
    /// </summary>
    private int replyIsOnlineFailedCount;

    private Vector3 lastSycPosition;

    /// <summary>
    /// Counts up to 5; from then on, each further unanswered ask calls ForceDie. So the sixth
    /// consecutive ask without a reply, about 30 s at the manager's 5 s interval, is the first to
    /// kill the human.
    /// </summary>
    public void Online_Ask()
    {
        if (replyIsOnlineFailedCount >= 5)
        {
            if (networkHuman != null)
            {
                networkHuman.human.ForceDie();
            }
        }
        else
        {
            replyIsOnlineFailedCount++;
        }
    }

    public void Online_Reply()
    {
        replyIsOnlineFailedCount = 0;
    }

    /// <summary>
    /// Human proxies carry the owner ID and local flag; the car overload below leaves both unset.
    /// </summary>
    public void Initialized(int _viewID, int _createrID, NetworkHuman _networkHuman,bool _isMine)
    {
        isHuman = true;

        viewID = _viewID;
        isMine = _isMine;
        createrID = _createrID;
        networkHuman = _networkHuman;
    }

    public void Initialized(int _viewID, NetworkCar _networkCar)
    {
        isHuman = false;

        viewID = _viewID;
        networkCar = _networkCar;
    }

    /// <summary>
    /// A parented proxy is not moved. lastSycPosition still records its actual position, so
    /// NeedSync compares against where the proxy really is.
    /// </summary>
    public void SetSycObjPosition(Vector3 position)
    {
        if (transform.parent == null)
        {
            transform.position = position;
        }
        lastSycPosition = transform.position;
    }

    public void Sync_Human(Vector3 position, Vector3 lookDirection, Vector3 moveDirection)
    {
        if (transform.parent == null)
        {
            transform.position = position;
        }
        lastSycPosition = transform.position;
        if (networkHuman != null)
        {
            networkHuman.Sync(position, lookDirection, moveDirection);
        }
    }
    public void Sync_Human(Vector3 position)
    {
        if (transform.parent == null)
        {
            transform.position = position;
        }
        lastSycPosition = transform.position;
        if (networkHuman != null)
        {
            networkHuman.Sync(position);
        }
    }

    public void Sync_Car(Vector3 position, Quaternion rotation, Vector3 velocity)
    {
        if (transform.parent == null)
        {
            transform.position = position;
        }
        lastSycPosition = transform.position;
        if (networkCar != null)
        {
            networkCar.Sync(position, rotation, velocity);
        }
    }

    public void Sync_Car(Vector3 position)
    {
        if (transform.parent == null)
        {
            transform.position = position;
        }
        lastSycPosition = transform.position;

        if (networkCar != null)
        {
            networkCar.Sync2(position);
        }
    }

    /// <summary>
    /// The tolerance is per axis: a move of 0.0005 on every axis returns false, while 0.002 on x
    /// alone returns true.
    /// </summary>
    public bool NeedSync(Vector3 _position)
    {
        if (Mathf.Abs(_position.x - lastSycPosition.x) > 0.001f || Mathf.Abs(_position.y - lastSycPosition.y) > 0.001f || Mathf.Abs(_position.z - lastSycPosition.z) > 0.001f)
        {
            return true;
        }

        return false;
    }
}
