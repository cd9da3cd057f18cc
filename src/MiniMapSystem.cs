using UnityEngine;

/// <summary>
/// Hands out the minimap signs: one for the local player, one per teammate. The human moves its
/// sign and destroys it.
/// </summary>
public class MiniMapSystem : MonoBehaviour
{
	[SerializeField]
	private MiniMap_Sign_Player playerSign_Prefab;
	[SerializeField]
	private MiniMap_Sign_Player teammateSign_Prefab;

	public MiniMap_Sign_Player GetPlayerSign ()
	{
		return Instantiate<MiniMap_Sign_Player> (playerSign_Prefab, transform);
	}

	public MiniMap_Sign_Player GetTeammateSign ()
	{
		return Instantiate<MiniMap_Sign_Player> (teammateSign_Prefab, transform);
	}
}
