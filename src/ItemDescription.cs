using UnityEngine;

/// <summary>
/// The name label of an item or car, a child object shown while the local player stands next to it.
/// </summary>
public class ItemDescription : MonoBehaviour
{
	[SerializeField]
	private GameObject label;
	[SerializeField]
	private Vector3 offset = new Vector3 (0f, 2f, 0f);
	//标签朝向的摄像机
	[HideInInspector]
	public Transform faceCamera;

	public void Show (float scale)
	{
		label.transform.localScale = Vector3.one * scale;
		label.SetActive (true);
	}

	public void Hide ()
	{
		label.SetActive (false);
	}

	/// <summary>
	/// Puts the label above the object, upright however the object turned, facing the game camera.
	/// </summary>
	public void UpdatePosition ()
	{
		label.transform.position = transform.position + offset;
		label.transform.rotation = faceCamera != null ? faceCamera.rotation : Quaternion.identity;
	}
}
