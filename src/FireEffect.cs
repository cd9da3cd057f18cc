using UnityEngine;

/// <summary>
/// Muzzle flash on a weapon's fire point: the renderers under this object show for a moment on
/// each shot.
/// </summary>
public class FireEffect : MonoBehaviour {

	[SerializeField]
	private float showTime = 0.05f;

	public void Play () {
		Show (true);
		CancelInvoke ("Hide");
		Invoke ("Hide", showTime);
	}

	void Hide () {
		Show (false);
	}

	void Show (bool show) {
		Renderer[] renderers = GetComponentsInChildren<Renderer> ();
		for (int i = 0; i < renderers.Length; i++) {
			renderers [i].enabled = show;
		}
	}
}
