using UnityEngine;

/// <summary>
/// One row of the leaderboard: the rank and an entry's fields (name, id, wins).
/// </summary>
public class ChiJiPerWeekPlayerInfoUI : MonoBehaviour
{
	[SerializeField]
	private UILabel rankLabel;
	[SerializeField]
	private UILabel nameLabel;
	[SerializeField]
	private UILabel idLabel;
	[SerializeField]
	private UILabel chiJiCountLabel;

	public void Initialized (int rank, string playerName, string playerID, string chiJiCount)
	{
		rankLabel.text = rank.ToString ();
		nameLabel.text = playerName;
		idLabel.text = playerID;
		chiJiCountLabel.text = chiJiCount;
	}
}
