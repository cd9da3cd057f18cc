/*
 * Declares an empty Unity component that adds no behaviour when attached.
 */
using UnityEngine;

public class MiniMap_Sign_Player : MonoBehaviour
{
}
