using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The clouds the plane flies through at the start of the match, tinted by the ambient preset.
/// </summary>
public class CloudSystem : MonoBehaviour
{
	[SerializeField]
	private SpriteRenderer cloud_Prefab;
	[SerializeField]
	private int cloudCount = 12;
	[SerializeField]
	private float cloudRange = 600f;
	[SerializeField]
	private float cloudHeight = 150f;

	private Color color = Color.white;
	private List<SpriteRenderer> clouds = new List<SpriteRenderer>();

	public Color cloudColor
	{
		get { return color; }
		set
		{
			color = value;
			for (int i = 0; i < clouds.Count; i++)
			{
				if (clouds[i] != null)
				{
					clouds[i].color = value;
				}
			}
		}
	}

	/// <summary>
	/// Places the clouds around the plane's start point; called right after the shared seed, so
	/// every client gets the same clouds.
	/// </summary>
	public void PersetInstantiateCloud(Vector3 startPosition)
	{
		for (int i = 0; i < cloudCount; i++)
		{
			Vector3 position = startPosition + MyRandom.BetweenTwoSpheresRandomPoint2D(0f, cloudRange);
			position.y = cloudHeight;
			SpriteRenderer cloud = (SpriteRenderer)Instantiate(cloud_Prefab, position, Quaternion.Euler(90f, 0f, 0f));
			cloud.color = color;
			clouds.Add(cloud);
		}
	}
}
