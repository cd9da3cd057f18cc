using System;
using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// Talks to the rank server, whose address is the RankServerURL line of GameSettings.txt (shipped
/// beside the game).
/// </summary>
public class GameNetwork : MonoBehaviour
{
	public IEnumerator GetTodayBestRank (GameLeaderboardMenu menu)
	{
		WWW www = new WWW (ReadSetting ("RankServerURL"));
		yield return www;

		if (string.IsNullOrEmpty (www.error)) {
			menu.GetPlayerInfoFromNetworkSucceed (www.text);
		} else {
			Debug.LogWarning ("GetTodayBestRank: " + www.error);
			menu.GetPlayerInfoFromNetworkFailed ();
		}
	}

	public static string ReadSetting (string key)
	{
		string[] lines = File.ReadAllLines (Path.Combine (AppContext.BaseDirectory, "GameSettings.txt"));
		for (int i = 0; i < lines.Length; i++) {
			if (lines [i].StartsWith (key + "=")) {
				return lines [i].Substring (key.Length + 1).Trim ();
			}
		}
		return string.Empty;
	}
}
