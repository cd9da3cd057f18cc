using UnityEngine;

/// <summary>
/// An on-screen stick: joystick_Texture1 is the base, joystick_Texture2 the knob (a child of the
/// base). The knob follows the touch in the UI camera's world space, kept within radius, and the
/// stick's offset is handed back as a ground direction (x, 0, z) of length up to 1.
/// </summary>
public class Joystick : MonoBehaviour {

	public bool isInitialized;

	public Transform joystick_Texture1;

	public Transform joystick_Texture2;

	//摇杆半径（UI 世界坐标）
	[SerializeField]
	private float radius = 0.25f;

	private Vector3 knobStartLocalPosition;

	public void Initialized () {
		knobStartLocalPosition = joystick_Texture2.localPosition;
		isInitialized = true;
	}

	public Vector3 UpdateJoystick_Moved (Vector3 worldPoint) {
		Vector3 offset = worldPoint - joystick_Texture1.position;
		offset.z = 0;
		if (offset.magnitude > radius) {
			offset = offset.normalized * radius;
		}
		joystick_Texture2.position = joystick_Texture1.position + offset;
		return new Vector3 (offset.x, 0, offset.y) / radius;
	}

	public void ResetPosition () {
		joystick_Texture2.localPosition = knobStartLocalPosition;
	}
}
