// Stand-in for the networking client library: network views, RPCs and their helper types, in one process.
using System;
using System.Collections.Generic;
using UnityEngine;
using ExitGames.Client.Photon;

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer }

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public struct PhotonMessageInfo
{
    public readonly PhotonPlayer sender;
    public readonly double timestamp;
    public readonly PhotonView photonView;

    public PhotonMessageInfo(PhotonPlayer sender, double timestamp, PhotonView view)
    {
        this.sender = sender;
        this.timestamp = timestamp;
        this.photonView = view;
    }
}

public class PhotonStream
{
    readonly List<object> data;
    int readIndex;

    public PhotonStream(bool write, object[] incoming)
    {
        isWriting = write;
        data = incoming == null ? new List<object>() : new List<object>(incoming);
    }

    public bool isWriting { get; private set; }
    public void SendNext(object obj) { data.Add(obj); }
    public object ReceiveNext() { return data[readIndex++]; }
}

public static class PhotonViewExtensions
{
    public static PhotonView GetPhotonView(this GameObject go) { return go.GetComponent<PhotonView>(); }
}

// A view id carries its owner: ownerId = viewID / 1000 (0 = a scene view, run by the master client).
public class PhotonView : MonoBehaviour
{
    [SerializeField] int viewIdField;
    public int ownerId;

    public int viewID
    {
        get { return viewIdField; }
        set { SetId(value); if (value != 0) PhotonServer.views[value] = this; }
    }

    internal void SetId(int id)
    {
        viewIdField = id;
        ownerId = id / PhotonServer.MaxViewIds;
    }

    public PhotonPlayer owner { get { return PhotonPlayer.Find(ownerId); } }
    public bool isMine { get { return ownerId == PhotonNetwork.player.ID || (ownerId == 0 && PhotonNetwork.isMasterClient); } }

    public static PhotonView Find(int viewID)
    {
        PhotonView v;
        PhotonServer.views.TryGetValue(viewID, out v);
        return v != null ? v : null;
    }

    /// <summary>
    /// Only changes the local field; the client library also tells the other clients of the new
    /// owner.
    /// </summary>
    public void TransferOwnership(PhotonPlayer newOwner) { ownerId = newOwner.ID; }

    // Runs here for All*/MasterClient-when-master; the part that goes to other clients is kept in
    // PhotonServer.sentRPCs.
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        // AllViaServer and AllBufferedViaServer run here at once, while the client library runs
        // them only when the server echoes them back.
        bool local = target != PhotonTargets.Others && target != PhotonTargets.OthersBuffered
            && (target != PhotonTargets.MasterClient || PhotonNetwork.isMasterClient);
        if (target != PhotonTargets.MasterClient || !PhotonNetwork.isMasterClient)
            PhotonServer.sentRPCs.Add(new SentRPC { viewID = viewID, method = methodName, target = target, args = parameters });
        if (local) PhotonServer.Execute(this, methodName, PhotonNetwork.player.ID, parameters);
    }
}
