using UnityEngine;

/// <summary>
/// Tag "CarsManager". Holds the car prefabs by car number (2 and 18 are the default cars of the
/// create points) and makes them.
/// </summary>
public class CarsManager : MonoBehaviour
{
	[SerializeField]
	private GameObject[] cars;

	/// <summary>
	/// A plain (not network) instance: the create point gives it the view id every client agrees on.
	/// </summary>
	public GameObject InstantiateCar (int index, Vector3 position, Quaternion rotation)
	{
		return Instantiate (cars [index], position, rotation);
	}
}
