using System.Globalization;
using UnityEngine;

/// <summary>
/// Small helpers used across the game.
/// </summary>
public static class GameCommonlyMethod
{
	private static Camera gameCamera;

	/// <summary>
	/// True when the point lies inside the view of the camera tagged GameCamera.
	/// </summary>
	public static bool CheckVisible(Transform target)
	{
		if (gameCamera == null)
		{
			GameObject cameraObject = GameObject.FindWithTag("GameCamera");
			if (cameraObject == null)
			{
				return false;
			}
			gameCamera = cameraObject.GetComponent<Camera>();
		}
		Vector3 viewportPoint = gameCamera.WorldToViewportPoint(target.position);
		return viewportPoint.z > 0 && viewportPoint.x >= 0 && viewportPoint.x <= 1 && viewportPoint.y >= 0 && viewportPoint.y <= 1;
	}

	/// <summary>
	/// Seconds and hundredths, e.g. 9.5 gives "09.50".
	/// </summary>
	public static string Format_Time_ss_ms(float time)
	{
		return time.ToString("00.00", CultureInfo.InvariantCulture);
	}
}
