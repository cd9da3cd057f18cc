using UnityEngine;

/// <summary>
/// The marker of the safe area's centre.
/// </summary>
public class SafePoint : MonoBehaviour
{
}
