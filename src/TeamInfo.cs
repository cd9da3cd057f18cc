/*
 * Serializable value types that describe a team: its leader, ID, channel, and members with ready
 * flags. Member lists travel as text, with entries like id|name|True joined by commas.
 * GetTeammateInfoListToString writes this text and SyncTeamPlayerList reads it back. After a sync
 * or a removal, the first member in the list is taken as leader.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public struct TeammateInfo
{
    public string playerId;
    public string playerName;
    public bool playerIsReady;

    public TeammateInfo(string _playerId, string _playerName, bool _playerIsReady)
    {
        playerId = _playerId;
        playerName = _playerName;
        playerIsReady = _playerIsReady;
    }

    /// <summary>
    /// Setters change only the struct instance they are called on. An element read from
    /// teammateInfoList is a copy, so it must be stored back for a change to stay.
    /// </summary>
    public void SetPlayerID(string _playerId)
    {
        playerId = _playerId;
    }
    public void SetPlayerName(string _playerName)
    {
        playerName = _playerName;
    }
    public void SetReady(bool _playerIsReady)
    {
        playerIsReady = _playerIsReady;
    }
}

/// <summary>
/// Copies of this struct share the same teammateInfoList object until SyncTeamPlayerList replaces
/// it with a new list.
/// </summary>
[Serializable]
public struct TeamInfo {
    public string leaderID;
    public string teamID;
    public string channelName;
    public List<TeammateInfo> teammateInfoList;

    /// <summary>
    /// Parses text such as "a|Ann|True,b|Bob|False" into two members, with Ann ready, and makes a
    /// the leader. Each entry needs at least three '|'-separated parts, and only the exact text
    /// "True" counts as ready.
    /// </summary>
    public void SyncTeamPlayerList(string _playersStr)
    {
        string[] playersStr = _playersStr.Split(',');
        teammateInfoList = new List<TeammateInfo>();

        for (int i = 0; i < playersStr.Length; i++)
        {
            string[] playerStr = playersStr[i].Split('|');
            teammateInfoList.Add(new TeammateInfo(playerStr[0], playerStr[1], playerStr[2] == "True" ? true : false));
        }

        leaderID = teammateInfoList[0].playerId;
        
        Debug.Log("现在队伍人员：" + DebugList());
    }

    public TeamInfo(string _leaderID , string _leaderName ,string _teamID, string _channelName)
    {
        leaderID = _leaderID;
        teamID = _teamID;
        channelName = _channelName;

        teammateInfoList = new List<TeammateInfo>();
        teammateInfoList.Add(new TeammateInfo(_leaderID, _leaderName, false));
    }

    public void AddPlayer(string playerID,string playerName)
    {
        teammateInfoList.Add(new TeammateInfo(playerID, playerName, false));
        Debug.Log("现在队伍人员：" + DebugList());
    }

    /// <summary>
    /// Removes the first member with that ID, then gives leadership to whoever is now first; it
    /// expects at least one member to remain.
    /// </summary>
    public void RemovePlayer(string playerID)
    {
        for(int i = 0; i < teammateInfoList.Count; i++)
        {
            if(teammateInfoList[i].playerId == playerID)
            {
                teammateInfoList.RemoveAt(i);
                break;
            }
        }
        
        leaderID = teammateInfoList[0].playerId;
        
        if(leaderID == PlayerInformation.GetPlayerNetworkID())
        {
            Debug.Log("我成为了队长");
        }

        Debug.Log("现在队伍人员：" + DebugList());
    }

    public string DebugList()
    {
        string playerIDStr = string.Empty;
        for (int i = 0; i < teammateInfoList.Count; i++)
        {
            playerIDStr += teammateInfoList[i].playerId + "|" + teammateInfoList[i].playerName + "|" +teammateInfoList[i].playerIsReady;
            if (i != teammateInfoList.Count - 1)
            {
                playerIDStr += ",";
            }
        }
        return playerIDStr;
    }

    public string[] PlayerIDListToString()
    {
        string[] players = new string[teammateInfoList.Count];

        for (int i = 0; i < teammateInfoList.Count; i++)
        {
            players[i] = teammateInfoList[i].playerId;
        }

        return players;
    }

    /// <summary>
    /// Returns every ID except the first one (the leader), or null when the leader is alone.
    /// </summary>
    public string[] PlayerIDListToString_RemoveLeader()
    {
        if (teammateInfoList.Count != 1)
        {
            string[] players = new string[teammateInfoList.Count - 1];

            for (int i = 1; i < teammateInfoList.Count; i++)
            {
                players[i - 1] = teammateInfoList[i].playerId;
            }

            return players;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Produces the same format SyncTeamPlayerList parses; bool values print as True or False.
    /// </summary>
    public string GetTeammateInfoListToString()
    {
        string playerIDStr = string.Empty;
        for (int i = 0; i < teammateInfoList.Count; i++)
        {
            playerIDStr += teammateInfoList[i].playerId + "|" + teammateInfoList[i].playerName + "|" +teammateInfoList[i].playerIsReady;
            if (i != teammateInfoList.Count - 1)
            {
                playerIDStr += ",";
            }
        }
        return playerIDStr;
    }
}

/// <summary>
/// Plain holder pairing a player's name and ID with the view ID of that player's human.
/// </summary>
[Serializable]
public struct TeamPlayerInfo
{
    public string playerName;
    public string playerID;
    public int playerHumanViewID;

    public TeamPlayerInfo(string _playerName, string _playerID, int _playerHumanViewID)
    {
        playerName = _playerName;
        playerID = _playerID;
        playerHumanViewID = _playerHumanViewID;
    }
}
