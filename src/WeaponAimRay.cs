/*
 * Switches the aim ray's material between red and orange, remembering the current color so
 * repeated calls leave the material untouched.
 */
using UnityEngine;

public class WeaponAimRay : MonoBehaviour
{
    public Material _material;

    private bool isRed;
    private bool isOrange;

    public void SetColor_Red()
    {
        if (!isRed)
        {
            isRed = true;
            isOrange = false;
            _material.color = new Color(1f, 0, 0);
        }
    }

    public void SetColor_Orange()
    {
        if (!isOrange)
        {
            isOrange = true;
            isRed = false;
            _material.color = new Color(1f, 0.298f, 0);
        }
    }
}
