using UnityEngine;

/// <summary>
/// The marker of the safe area's centre; PoisonGas moves it with the gas each frame.
/// </summary>
public class SafePoint : MonoBehaviour
{
}
