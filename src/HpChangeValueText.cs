using UnityEngine;

/// <summary>
/// A floating number over a human: red for damage, green for healing, purple for poison. It rises
/// for a moment and goes back to GamePool.hpChangeValueText.
/// </summary>
public class HpChangeValueText : MonoBehaviour
{
	[SerializeField]
	private UILabel valueLabel;
	[SerializeField]
	private float duration = 1f;
	[SerializeField]
	private float riseSpeed = 2f;

	public void Damage (int value, Vector3 position)
	{
		Show ("[ff0000]-" + value, position);
	}

	public void Heal (int value, Vector3 position)
	{
		Show ("[00ff00]+" + value, position);
	}

	public void Poison (int value, Vector3 position)
	{
		Show ("[b000ff]-" + value, position);
	}

	void Show (string text, Vector3 position)
	{
		valueLabel.text = text;
		transform.position = position;
		CancelInvoke ("Recycle");
		Invoke ("Recycle", duration);
	}

	void Update ()
	{
		transform.position += Vector3.up * riseSpeed * Time.deltaTime;
	}

	void Recycle ()
	{
		GamePool.hpChangeValueText.Recycle (gameObject);
	}
}
