using UnityEngine;

/// <summary>
/// The in-match menu; shows the backpack tips through its message window.
/// </summary>
public class GamePlayingMenu : MonoBehaviour
{
	[SerializeField]
	private MessageWindow messageWindow;

	public void ShowTipsBackpackWasFull()
	{
		messageWindow.ShowMessage(Localization.language == "English" ? "Equipment backpack is full" : "装备背包已满");
	}

	public void ShowTipsWeaponWasFull()
	{
		messageWindow.ShowMessage(Localization.language == "English" ? "Weapon slots are full" : "武器栏已满");
	}
}
