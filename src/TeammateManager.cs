using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The humans of this player's team in the match, the local one too, each with its own colour.
/// </summary>
public class TeammateManager : MonoBehaviour
{
	private static readonly string[] colors = { "[00ffff]", "[ffff00]", "[ff8000]", "[ff00ff]" };

	private List<HumanIdNameColor> teammates = new List<HumanIdNameColor> ();

	public void Login (Human human)
	{
		HumanIdNameColor hinc = FindHumanIdNameColorByID (human.id);
		if (hinc != null) {
			hinc.name = human.playerName;
		} else {
			teammates.Add (new HumanIdNameColor (human.id, human.playerName, colors [teammates.Count % colors.Length]));
		}
	}

	public bool IsMyTeammate (string id)
	{
		return FindHumanIdNameColorByID (id) != null;
	}

	public HumanIdNameColor FindHumanIdNameColorByID (string id)
	{
		for (int i = 0; i < teammates.Count; i++) {
			if (teammates [i].id == id) {
				return teammates [i];
			}
		}
		return null;
	}
}
