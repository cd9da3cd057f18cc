// Stand-in for the networking client library and its game server, in one process, no sockets.
// PhotonNetwork is the client side; its state lives in ExitGames.Client.Photon.PhotonServer.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;
using UnityEngine.SceneManagement;
using ExitGames.Client.Photon;

public static class PhotonNetwork
{
    public delegate void EventCallback(byte eventCode, object content, int senderId);

    public static EventCallback OnEventCall;
    public static List<FriendInfo> Friends = new List<FriendInfo>();
    public static bool connected { get; internal set; }
    public static Room room { get { return PhotonServer.currentRoom; } }
    public static PhotonPlayer player { get { return PhotonServer.localPlayer; } }
    public static PhotonPlayer masterClient { get { return room == null ? null : PhotonPlayer.Find(room.masterId); } }
    public static bool isMasterClient { get { return room != null && room.masterId == player.ID; } }
    /// <summary>
    /// Local Time.time in this stub, not the server-synchronised time that the client library
    /// returns.
    /// </summary>
    public static double time { get { return Time.time; } }

    public static bool ConnectUsingSettings(string gameVersion)
    {
        // Connects at once and calls OnConnectedToMaster before returning, with gameVersion
        // ignored; the client library connects asynchronously and reports the result later.
        connected = true;
        Callback("OnConnectedToMaster", new object[0]);
        return true;
    }

    // Fills Friends with each asked user's current room on the game server (empty when in none) and
    // delivers OnUpdatedFriendList; out of a room only, as the client library has it.
    public static bool FindFriends(string[] friendsToFind)
    {
        if (!connected || room != null) return false;
        Friends.Clear();
        foreach (string id in friendsToFind)
        {
            Room r = PhotonServer.rooms.Find(x => x.players.Exists(p => p.ID.ToString() == id));
            Friends.Add(new FriendInfo { Room = r == null ? string.Empty : r.Name });
        }
        Callback("OnUpdatedFriendList", new object[0]);
        return true;
    }

    public static RoomInfo[] GetRoomList()
    {
        return PhotonServer.rooms.ConvertAll(r => (RoomInfo)r).ToArray();
    }

    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby, string[] expectedUsers = null)
    {
        if (!connected || room != null) return false;
        if (PhotonServer.FindRoom(roomName) != null)
        {
            Callback("OnPhotonCreateRoomFailed", new object[] { new object[] { (short)32766, "A game with the specified id already exist." } });
            return true;
        }
        Room r = new Room(roomName, roomOptions == null ? 0 : roomOptions.maxPlayers);
        PhotonServer.rooms.Add(r);
        Enter(r, expectedUsers);
        Callback("OnCreatedRoom", new object[0]);
        Callback("OnJoinedRoom", new object[0]);
        return true;
    }

    public static bool JoinRoom(string roomName, string[] expectedUsers = null)
    {
        if (!connected || room != null) return false;
        Room r = PhotonServer.FindRoom(roomName);
        string me = player.ID.ToString();
        int reserved = 0;
        if (r != null)
        {
            List<string> all = new List<string>(r.expectedUsers);
            if (expectedUsers != null) all.AddRange(expectedUsers);
            foreach (string u in new HashSet<string>(all))
                if (u != me && r.players.Find(p => p.ID.ToString() == u) == null) reserved++;
        }
        if (r == null || (r.MaxPlayers > 0 && r.PlayerCount + reserved >= r.MaxPlayers))
        {
            Callback("OnPhotonJoinRoomFailed", new object[] { new object[] { (short)(r == null ? 32758 : 32765), r == null ? "Game does not exist" : "Game full" } });
            return true;
        }
        Enter(r, expectedUsers);
        Callback("OnJoinedRoom", new object[0]);
        return true;
    }

    static void Enter(Room r, string[] expectedUsers)
    {
        if (expectedUsers != null)
            foreach (string u in expectedUsers)
                if (!r.expectedUsers.Contains(u)) r.expectedUsers.Add(u);
        r.expectedUsers.Remove(player.ID.ToString());
        r.players.Add(player);
        if (r.masterId == 0) r.masterId = player.ID;
        PhotonServer.currentRoom = r;
    }

    public static bool LeaveRoom()
    {
        Room r = room;
        if (r == null) return false;
        PhotonServer.Leave(r, player);
        PhotonServer.currentRoom = null;
        Callback("OnLeftRoom", new object[0]);
        return true;
    }

    public static void LoadLevel(string levelName)
    {
        SceneManager.LoadScene(levelName);
    }

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data = null)
    {
        // The group and instantiation data are ignored here, and no other client is told of the
        // new object, unlike the client library.
        return PhotonServer.Spawn(player.ID, prefabName, position, rotation);
    }

    public static void Destroy(GameObject targetGo)
    {
        // Drops the object locally with no ownership check and no message to other clients; the
        // client library refuses objects the caller may not destroy and removes them on every
        // client.
        PhotonServer.spawned.Remove(targetGo);
        UnityEngine.Object.Destroy(targetGo);
    }

    // An event reaches the local OnEventCall when the local player is among the target actors;
    // the part for other actors (all others when TargetActors is null) is kept in PhotonServer.sentEvents.
    public static bool RaiseEvent(byte eventCode, object eventContent, bool sendReliable, RaiseEventOptions options)
    {
        int me = player.ID;
        int[] targets = options == null ? null : options.TargetActors;
        if (targets == null || Array.Exists(targets, a => a != me))
            PhotonServer.sentEvents.Add(new SentEvent { code = eventCode, content = eventContent, targetActors = targets });
        // Delivered synchronously here, while the client library delivers events through the
        // server on a later dispatch.
        if (targets != null && Array.IndexOf(targets, me) >= 0 && OnEventCall != null)
            OnEventCall(eventCode, eventContent, me);
        return true;
    }

    // Delivers a callback by name to every active MonoBehaviour, as the client library does.
    internal static void Callback(string method, object[] args)
    {
        foreach (MonoBehaviour mb in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
            if (mb != null) Call(mb, method, args, false, default(PhotonMessageInfo));
    }

    // Calls the first method of that name, from the most derived type up, whose parameters fit args;
    // for RPCs only [PunRPC] methods count and a trailing PhotonMessageInfo parameter is filled in.
    internal static bool Call(object target, string method, object[] args, bool rpc, PhotonMessageInfo info)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            foreach (MethodInfo m in t.GetMethods(flags))
            {
                if (m.Name != method || (rpc && !m.IsDefined(typeof(PunRPC), true))) continue;
                ParameterInfo[] ps = m.GetParameters();
                object[] callArgs = null;
                if (Fit(ps, args, ps.Length)) callArgs = args;
                else if (rpc && ps.Length == args.Length + 1 && ps[args.Length].ParameterType == typeof(PhotonMessageInfo) && Fit(ps, args, args.Length))
                {
                    callArgs = new object[ps.Length];
                    args.CopyTo(callArgs, 0);
                    callArgs[args.Length] = info;
                }
                else if (!rpc && ps.Length == 0) callArgs = new object[0];
                if (callArgs == null) continue;
                try { m.Invoke(target, callArgs); }
                catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
                return true;
            }
        return false;
    }

    static bool Fit(ParameterInfo[] ps, object[] args, int n)
    {
        if (args.Length != n) return false;
        for (int i = 0; i < n; i++)
        {
            Type p = ps[i].ParameterType;
            if (args[i] == null ? p.IsValueType : !p.IsInstanceOfType(args[i])) return false;
        }
        return true;
    }
}
