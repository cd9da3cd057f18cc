using UnityEngine;

/// <summary>
/// A chat message shown over whoever said it: it keeps its offset from the followed object and
/// goes away after a few seconds, or at once when that object is gone.
/// </summary>
public class ChatBubble : MonoBehaviour
{
	[SerializeField]
	private UILabel messageLabel;
	[SerializeField]
	private float lifeTime = 3f;

	private Transform follow;
	private Vector3 offset;

	public void SetMessage (string message, Transform _follow, Vector3 _offset, float scale)
	{
		messageLabel.text = message;
		follow = _follow;
		offset = _offset;
		transform.localScale = Vector3.one * scale;
		transform.position = follow.position + offset;
		Destroy (gameObject, lifeTime);
	}

	void LateUpdate ()
	{
		if (follow == null) {
			Destroy (gameObject);
		} else {
			transform.position = follow.position + offset;
		}
	}
}
