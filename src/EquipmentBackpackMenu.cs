using UnityEngine;

/// <summary>
/// The equipment backpack window of the item buttons; GameItemButtonCenter only keeps a reference.
/// </summary>
public class EquipmentBackpackMenu : MonoBehaviour
{
}
