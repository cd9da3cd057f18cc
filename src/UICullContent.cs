using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps only the rows of a scroll view near its visible area active: a row is shown while its
/// height is within cullDistance of the panel's clip centre.
/// </summary>
public class UICullContent : MonoBehaviour
{
	[SerializeField]
	private UIPanel panel;
	[SerializeField]
	private Transform content;
	[SerializeField]
	private float cullDistance = 400f;

	private List<Transform> rows = new List<Transform> ();

	/// <summary>
	/// Forgets the rows, so culling stops until the next Initialize.
	/// </summary>
	public void Reset ()
	{
		rows.Clear ();
	}

	/// <summary>
	/// Takes the content's rows as they are laid out now.
	/// </summary>
	public void Initialize ()
	{
		rows.Clear ();
		for (int i = 0; i < content.childCount; i++) {
			rows.Add (content.GetChild (i));
		}
	}

	void Update ()
	{
		for (int i = 0; i < rows.Count; i++) {
			if (rows [i] != null) {
				float y = content.localPosition.y + rows [i].localPosition.y;
				bool visible = Mathf.Abs (y - panel.clipOffset.y) <= cullDistance;
				if (rows [i].gameObject.activeSelf != visible) {
					rows [i].gameObject.SetActive (visible);
				}
			}
		}
	}
}
