/*
 * Lets a message label destroy its own GameObject.
 */
using UnityEngine;

public class BroadcastMessage : MonoBehaviour
{
    public void DestroyMessage()
    {
        GameObject.Destroy(this.gameObject);
    }
}
