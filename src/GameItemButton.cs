using UnityEngine;

/// <summary>
/// One item slot button: the item's icon, its count (or bandolier/owned ammo), the reloading
/// fill, and the aiming joystick shown while the button is held.
/// </summary>
public class GameItemButton : MonoBehaviour {

	public Joystick joystick;

	[SerializeField]
	private UISprite itemSprite;

	[SerializeField]
	private UILabel countLabel;

	[SerializeField]
	private ReloadingUI reloadingUI;

	//图标名与物品名相同；空格子没有图标和数量
	public void UpdateSprite (GameItemName gameItemName) {
		if (gameItemName == GameItemName.None) {
			itemSprite.spriteName = string.Empty;
			countLabel.text = string.Empty;
			reloadingUI.Close ();
		} else {
			itemSprite.spriteName = gameItemName.ToString ();
		}
	}

	public void UpdateCount (int count) {
		countLabel.text = count > 0 ? count.ToString () : string.Empty;
	}

	public void UpdateCount (int ownAmmunitionQuantity, int bandolierAmmunitionQuantity) {
		countLabel.text = bandolierAmmunitionQuantity + "/" + ownAmmunitionQuantity;
	}

	public void Reloading (float time) {
		reloadingUI.SetPercent_Auto (time);
	}
}
