using UnityEngine;

/// <summary>
/// Added to the local player's human by Human.Initialized; nothing reads it.
/// </summary>
public class RoofCheck : MonoBehaviour
{
}
