/*
 * Plays the particle effect while a Car whose id is 0 is inside this trigger, and stops it on
 * exit.
 */
using UnityEngine;

public class QiPao : MonoBehaviour {
    
    [SerializeField]
    private ParticleSystem particleSystem;

    private void OnTriggerEnter(Collider other)
    {
        if (other.attachedRigidbody.GetComponent<Car>().id == 0)
        {
            particleSystem.Play();
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.attachedRigidbody.GetComponent<Car>().id == 0)
        {
            particleSystem.Stop();
        }
    }
}
