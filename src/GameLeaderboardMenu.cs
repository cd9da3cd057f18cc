/*
 * Fetches a ranking through a GameNetwork coroutine and rebuilds the scrolling list from the
 * reply. The reply is a set of records separated by '/', each with fields separated by '|'. On
 * success the list is cleared, the scroll position is reset, one row is instantiated per record,
 * and the grid and culling are refreshed.
 */
using System;
using UnityEngine;

public class GameLeaderboardMenu : MonoBehaviour
{
	[SerializeField]
	private GameNetwork gameNetwork;

	public ChiJiPerWeekPlayerInfoUI chiJiPerWeekPlayerInfoUI_Prafab;

	[SerializeField]
	private Transform listRoot;

	private bool canUpdate;

	[SerializeField]
	private UICullContent uiCullContent;

	[SerializeField]
	private UIPanel scrollView_UIPanel;

	[SerializeField]
	private UIGrid uiGrid;

	public void UpdateLeaderboardList(string[] playerInfos)
	{
		this.ClearFriendsInfoUIs();
		this.ClearFriendsInfoUIs();
		this.uiCullContent.Reset();
		// Both the panel position and its clip offset are zeroed, so the rebuilt list starts at
		// the top.
		this.scrollView_UIPanel.transform.localPosition = Vector3.zero;
		this.scrollView_UIPanel.clipOffset = Vector2.zero;
		// The last '/' segment never becomes a row; for example, "a|b|c/d|e|f/" splits into three
		// parts and yields rows ranked 1 and 2.
		for (int i = 0; i < playerInfos.Length - 1; i++)
		{
			string[] array = playerInfos[i].Split("|".ToCharArray());
			// Fields are passed in the order 1, 0, 2, along with the 1-based rank.
			UnityEngine.Object.Instantiate<ChiJiPerWeekPlayerInfoUI>(this.chiJiPerWeekPlayerInfoUI_Prafab, Vector3.zero, Quaternion.identity, this.listRoot).Initialized(i + 1, array[1], array[0], array[2]);
		}
		this.uiGrid.Reposition();
		// Culling is initialized 0.1 seconds later, after Reposition has laid out the new rows.
		this.uiCullContent.Invoke("Initialize", 0.1f);
	}

	public void OpenMenu()
	{
		base.gameObject.SetActive(true);
		this.GetPlayerInfoFromNetwork();
	}

	public void CloseMenu()
	{
		base.gameObject.SetActive(false);
	}

	private void GetPlayerInfoFromNetwork()
	{
		// GameNetwork is found by tag here, not taken from the serialized field.
		GameNetwork network = GameObject.FindWithTag("GameNetwork").GetComponent<GameNetwork>();
		network.StartCoroutine(network.GetTodayBestRank(this));
	}

	public void GetPlayerInfoFromNetworkSucceed(string playerInfoss)
	{
		string[] playerInfos = playerInfoss.Split("/".ToCharArray());
		this.canUpdate = false;
		base.CancelInvoke("Wait");
		// canUpdate stays false for 30 seconds after each successful load.
		base.Invoke("Wait", 30f);
		this.UpdateLeaderboardList(playerInfos);
	}

	public void GetPlayerInfoFromNetworkFailed()
	{
	}

	private void ClearFriendsInfoUIs()
	{
		for (int i = this.listRoot.childCount - 1; i >= 0; i--)
		{
			UnityEngine.Object.Destroy(this.listRoot.GetChild(i).gameObject);
		}
	}

	private void Wait()
	{
		this.canUpdate = true;
	}
}
