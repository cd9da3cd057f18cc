// Stand-in for the networking game server, in the same process as the client (no sockets):
// rooms, players and views in memory, plus the host side that plays the other clients.
using System.Collections.Generic;
using UnityEngine;

namespace ExitGames.Client.Photon
{
    public class Hashtable : Dictionary<object, object>
    {
        public new object this[object key]
        {
            get { object v; TryGetValue(key, out v); return v; }
            set { base[key] = value; }
        }
    }


    public class SentEvent
    {
        public byte code;
        public object content;
        public int[] targetActors; // null = all others
    }

    public class SentRPC
    {
        public int viewID;
        public string method;
        public PhotonTargets target;
        public object[] args;
    }

    public static class PhotonServer
    {
        internal const int MaxViewIds = 1000;
        public static List<SentEvent> sentEvents = new List<SentEvent>();
        public static List<SentRPC> sentRPCs = new List<SentRPC>();
        internal static List<Room> rooms = new List<Room>();
        internal static Room currentRoom;
        internal static PhotonPlayer localPlayer = new PhotonPlayer(1);
        internal static Dictionary<int, PhotonView> views = new Dictionary<int, PhotonView>();
        internal static Dictionary<GameObject, int> spawned = new Dictionary<GameObject, int>(); // root -> creator id
        static Dictionary<int, int> lastViewNumber = new Dictionary<int, int>();

        public static void Reset()
        {
            PhotonNetwork.connected = false;
            PhotonNetwork.OnEventCall = null;
            PhotonNetwork.Friends.Clear();
            sentEvents.Clear();
            sentRPCs.Clear();
            rooms.Clear();
            currentRoom = null;
            localPlayer = new PhotonPlayer(1);
            views.Clear();
            spawned.Clear();
            lastViewNumber.Clear();
        }

        // Another client's room with playerCount players (ids 2, 3, ... not in use); the first is its master.
        public static Room AddRoom(string name, int maxPlayers, int playerCount)
        {
            Room r = new Room(name, maxPlayers);
            int id = 2;
            for (int i = 0; i < playerCount; i++)
            {
                while (id == localPlayer.ID || rooms.Exists(x => x.players.Exists(p => p.ID == id))) id++;
                r.players.Add(new PhotonPlayer(id++));
            }
            if (playerCount > 0) r.masterId = r.players[0].ID;
            rooms.Add(r);
            return r;
        }

        // Joins the current room.
        public static PhotonPlayer AddRemotePlayer(int id)
        {
            PhotonPlayer p = new PhotonPlayer(id);
            currentRoom.players.Add(p);
            currentRoom.expectedUsers.Remove(id.ToString());
            PhotonNetwork.Callback("OnPhotonPlayerConnected", new object[] { p });
            return p;
        }

        // Another client's player in one of the rooms, such as a party leader that its members look for.
        public static void AddRemotePlayer(Room r, int id)
        {
            r.players.Add(new PhotonPlayer(id));
            if (r.masterId == 0) r.masterId = id;
        }

        // Leaves the current room: its networked objects go, then OnPhotonPlayerDisconnected to all.
        public static void RemoveRemotePlayer(int id)
        {
            PhotonPlayer p = PhotonPlayer.Find(id);
            if (p == null || p == localPlayer) return;
            Leave(currentRoom, p);
            foreach (KeyValuePair<GameObject, int> kv in new List<KeyValuePair<GameObject, int>>(spawned))
                if (kv.Value == id)
                {
                    spawned.Remove(kv.Key);
                    if (kv.Key != null) Object.Destroy(kv.Key);
                }
            PhotonNetwork.Callback("OnPhotonPlayerDisconnected", new object[] { p });
        }

        public static GameObject InstantiateRemote(PhotonPlayer owner, string prefabName, Vector3 pos, Quaternion rot)
        {
            return Spawn(owner.ID, prefabName, pos, rot);
        }

        // As if sent by another client.
        public static void DeliverEvent(byte code, object content, int senderId)
        {
            if (PhotonNetwork.OnEventCall != null) PhotonNetwork.OnEventCall(code, content, senderId);
        }

        public static void DeliverRPC(PhotonView view, string method, int senderId, params object[] args)
        {
            Execute(view, method, senderId, args);
        }

        public static void SetMaster(int playerId)
        {
            currentRoom.masterId = playerId;
        }

        internal static Room FindRoom(string name)
        {
            return rooms.Find(r => r.Name == name);
        }

        // Removes a player; the lowest id left becomes master; an empty room is closed.
        internal static void Leave(Room r, PhotonPlayer p)
        {
            r.players.Remove(p);
            if (r.masterId == p.ID)
            {
                r.masterId = 0;
                foreach (PhotonPlayer q in r.players)
                    if (r.masterId == 0 || q.ID < r.masterId) r.masterId = q.ID;
            }
            if (r.players.Count == 0) rooms.Remove(r);
        }

        // Clones the registered prefab with a new view id (owned by ownerId) for each of its views;
        // the ids are set on the prefab during the clone so that the clone's Awake sees them.
        internal static GameObject Spawn(int ownerId, string prefabName, Vector3 pos, Quaternion rot)
        {
            GameObject prefab = EngineHost.GetPrefab(prefabName);
            if (prefab == null)
            {
                Debug.LogError("PhotonNetwork.Instantiate: no prefab named " + prefabName);
                return null;
            }
            PhotonView[] prefabViews = prefab.GetComponentsInChildren<PhotonView>(true);
            foreach (PhotonView v in prefabViews)
            {
                int n;
                lastViewNumber.TryGetValue(ownerId, out n);
                lastViewNumber[ownerId] = ++n;
                v.SetId(ownerId * MaxViewIds + n);
            }
            GameObject go = Object.Instantiate(prefab, pos, rot);
            foreach (PhotonView v in prefabViews) v.SetId(0);
            foreach (PhotonView v in go.GetComponentsInChildren<PhotonView>(true)) views[v.viewID] = v;
            spawned[go] = ownerId;
            return go;
        }

        internal static void Execute(PhotonView view, string method, int senderId, object[] args)
        {
            PhotonMessageInfo info = new PhotonMessageInfo(PhotonPlayer.Find(senderId), PhotonNetwork.time, view);
            bool found = false;
            foreach (MonoBehaviour mb in view.GetComponents<MonoBehaviour>())
                if (PhotonNetwork.Call(mb, method, args ?? new object[0], true, info)) found = true;
            if (!found) Debug.LogError("PhotonView " + view.viewID + " has no [PunRPC] " + method + " taking " + (args == null ? 0 : args.Length) + " argument(s)");
        }
    }
}
