using UnityEngine;

/// <summary>
/// A short message on screen that hides itself after showTime seconds.
/// </summary>
public class MessageWindow : MonoBehaviour
{
	[SerializeField]
	private UILabel message_UILabel;
	[SerializeField]
	private float showTime = 2f;

	public void ShowMessage(string message)
	{
		message_UILabel.text = message;
		gameObject.SetActive(true);
		CancelInvoke("Hide");
		Invoke("Hide", showTime);
	}

	private void Hide()
	{
		gameObject.SetActive(false);
	}
}
