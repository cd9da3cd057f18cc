using UnityEngine;

/// <summary>
/// One seat of a car, on a child of the car: seat 0 is the driver's. The human sits at seat and
/// shoots from turret; getOffPoint is where it is put when it gets off.
/// </summary>
public class CarSeatAndTurret : MonoBehaviour
{
	public int index;
	public Transform seat;
	public Transform turret;
	public Transform getOffPoint;
}
