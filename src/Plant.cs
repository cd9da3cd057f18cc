/*
 * Destructible scenery. A trigger from a car body, bullet or area damage hides the model, disables
 * its colliders, shows a particle effect and plays a crash sound, then restores everything after
 * 30 s.
 */
using UnityEngine;

public class Plant : MonoBehaviour
{
    [SerializeField] GameObject model;
    [SerializeField] BoxCollider boxCollider;
    [SerializeField] BoxCollider boxCollider2;
    bool beDestroy = false;
    [SerializeField] AudioClip crashSound;
    [SerializeField] GameObject particle;
    [SerializeField] bool isPlant = true;

    void Start()
    {
        beDestroy = false;
    }

    private void OnTriggerEnter(Collider collider)
    {
        // beDestroy blocks repeat hits while the object is down.
        if (!beDestroy)
        {
            if (collider.CompareTag("CarBody"))
            {
                DestroyTree();
            }
            else if (collider.CompareTag("Bullet"))
            {
                DestroyTree();
            }
            else if (collider.CompareTag("AreaDamage"))
            {
                DestroyTree();
            }
        }
    }

    void DestroyTree()
    {
        beDestroy = true;

        model.SetActive(false);
        boxCollider.enabled = false;
        // boxCollider2 is optional and is skipped when unset.
        if (boxCollider2)
        {
            boxCollider2.enabled = false;
        }

        if (isPlant)
        {
            // Spawns the pooled tree effect 1 unit up, rotated -90 on X; Active() schedules its
            // return to the pool.
            GamePool.treeParticlePool.Spawn(transform.position + Vector3.up, new Vector3(-90, 0, 0)).GetComponent<ParticleControl>().Active();
        }
        else
        {
            // Objects that are not plants spawn their own effect with the prefab's rotation and
            // destroy it after 2 s.
            GameObject p = Instantiate(particle, transform.position, Quaternion.Euler(particle.transform.eulerAngles)) as GameObject;
            Destroy(p, 2);
        }

        AudioManager.PlayAudioClip_OneShotAsChild(crashSound, transform, 1, 100, 0.75f, 1f);

        // Revives after 30 s, which clears beDestroy so the object can be hit again.
        Invoke("ReviveTree", 30);
    }

    void ReviveTree()
    {
        beDestroy = false;

        model.SetActive(true);
        boxCollider.enabled = true;
        if (boxCollider2)
        {
            boxCollider2.enabled = true;
        }
    }
}
