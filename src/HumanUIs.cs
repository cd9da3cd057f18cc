using UnityEngine;

/// <summary>
/// The human's HP bar with its name (made under the human, so it follows it and goes with it) and
/// its chat bubble.
/// </summary>
public class HumanUIs : MonoBehaviour
{
	[SerializeField]
	private HpUI hpUI_Prefab;
	[SerializeField]
	private Vector3 hpUIOffset = new Vector3 (0, 3, 0);
	[SerializeField]
	private ChatBubble chatBubble_Prefab;
	[SerializeField]
	private Vector3 chatBubbleOffset = new Vector3 (0, 5, 0);
	[SerializeField]
	private float chatBubbleScale = 1f;

	[HideInInspector]
	public HpUI hpUI;
	private ChatBubble chatBubble;

	public void InstantiateHpUI (float percent)
	{
		hpUI = Instantiate<HpUI> (hpUI_Prefab, transform);
		hpUI.transform.localPosition = hpUIOffset;
		SetHpPercent (percent);
	}

	public void SetHpPercent (float percent)
	{
		hpUI.hpBar.SetPercent (percent);
	}

	public void SetName (string playerName)
	{
		hpUI.nameLabel.text = playerName;
	}

	public void ShowName ()
	{
		hpUI.nameLabel.gameObject.SetActive (true);
	}

	public void Hide ()
	{
		hpUI.gameObject.SetActive (false);
	}

	public void Show ()
	{
		hpUI.gameObject.SetActive (true);
	}

	public void RecycleHpUI ()
	{
		if (hpUI != null) {
			Destroy (hpUI.gameObject);
		}
	}

	/// <summary>
	/// A new message replaces the bubble still showing.
	/// </summary>
	public void SetMessage (string message)
	{
		if (chatBubble != null) {
			Destroy (chatBubble.gameObject);
		}
		chatBubble = Instantiate<ChatBubble> (chatBubble_Prefab, transform.position + chatBubbleOffset, chatBubble_Prefab.transform.rotation);
		chatBubble.SetMessage (message, transform, chatBubbleOffset, chatBubbleScale);
	}

	/// <summary>
	/// The HP bar object: the bar (a ProgressBarUI on a child, so setting it does not show a hidden
	/// bar), its fill sprite coloured by team and the name label.
	/// </summary>
	public class HpUI : MonoBehaviour
	{
		public ProgressBarUI hpBar;
		public UISprite hpBarSprite;
		public UILabel nameLabel;

		public void BlueColor ()
		{
			hpBarSprite.spriteName = "HpBar_Blue";
		}

		public void RedColor ()
		{
			hpBarSprite.spriteName = "HpBar_Red";
		}
	}
}
