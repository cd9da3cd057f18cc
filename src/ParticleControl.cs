/*
 * Returns a pooled particle effect to the pool that matches its ParticleType, either after a delay
 * or on a direct call.
 */
using UnityEngine;

public class ParticleControl : MonoBehaviour
{
    [SerializeField] ParticleType particleType;
    [SerializeField] int duration = 2;

    public void Active()
    {
        DelayRecycle();
    }

    /// <summary>
    /// Attaches the effect at the parent's origin and schedules no recycle, so Recycle has to be
    /// called separately.
    /// </summary>
    public void Active(Transform parent)
    {
        transform.parent = parent;
        transform.localPosition = Vector3.zero;
    }

    public void DelayRecycle()
    {
        // duration is a whole number of seconds.
        Invoke("Recycle", duration);
    }

    public void Recycle()
    {
        // Each type maps to its own GamePool pool. ItemBeHitParticle is destroyed instead of
        // pooled, and a type not listed here is left as it is.
        switch (particleType)
        {
            case ParticleType.Tree:
                GamePool.treeParticlePool.Recycle(gameObject); break;
            case ParticleType.BulletSmoke:
                GamePool.bulletSmokePool.Recycle(gameObject); break;
            case ParticleType.Spark:
                GamePool.sparkParticlePool.Recycle(gameObject); break;
            case ParticleType.Explosion:
                GamePool.explosionPool.Recycle(gameObject); break;
            case ParticleType.RocketSmoke:
                GamePool.rocketSmokePool.Recycle(gameObject); break;
            case ParticleType.SprayOfWater:
                GamePool.sprayOfWaterPool.Recycle(gameObject); break;
            case ParticleType.ItemBeHitParticle:
                Destroy(gameObject); break;
            case ParticleType.BombingParticle:
                GamePool.bombingPool.Recycle(gameObject); break;
        }
    }
}
