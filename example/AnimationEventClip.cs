using UnityEngine;

/// <summary>
/// Host side: stands in for an animation clip whose only event calls method on the object's scripts
/// time seconds after the clip starts playing (on Start).
/// </summary>
public class AnimationEventClip : MonoBehaviour
{
	public string method;
	public float time;

	void Start ()
	{
		Invoke ("Fire", time);
	}

	void Fire ()
	{
		SendMessage (method);
	}
}
