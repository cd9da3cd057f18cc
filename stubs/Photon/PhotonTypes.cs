// Stand-in for the networking client library: players, rooms and options, kept in memory by PhotonServer.
using System.Collections.Generic;

public class PhotonPlayer
{
    public PhotonPlayer(int id)
    {
        ID = id;
    }

    public int ID { get; private set; }

    public static PhotonPlayer Find(int id)
    {
        if (id == PhotonNetwork.player.ID) return PhotonNetwork.player;
        return PhotonNetwork.room == null ? null : PhotonNetwork.room.players.Find(p => p.ID == id);
    }
}

public class RoomInfo
{
    internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
    internal readonly List<string> expectedUsers = new List<string>(); // user ids (player ID as text) with a reserved place
    internal int masterId;

    public string Name { get; protected set; }
    public int MaxPlayers { get; protected set; } // 0 = no limit
    public int PlayerCount { get { return players.Count; } }
}

public class Room : RoomInfo
{
    internal Room(string name, int maxPlayers)
    {
        Name = name;
        MaxPlayers = maxPlayers;
    }
}

public class RoomOptions
{
    public byte maxPlayers;
}

public class TypedLobby { }

public class RaiseEventOptions
{
    public int[] TargetActors;
}

public enum DisconnectCause { ExceptionOnConnect, DisconnectByServerTimeout }

public class FriendInfo
{
    public string Room { get; set; } = string.Empty;
}
