/*
 * Runs one airstrike. BombingZone precomputes random drop points above a center and a rising list
 * of drop times. Bombing takes a zone and a PoisonGas, posts a warning message, then a coroutine
 * polls PoisonGas.totalPassTime and releases each point once its time has passed. Each released
 * point is raycast down to the ground, where Explosion shows a marker and, 1.5 seconds later,
 * spawns particles, area damage and sound.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// One airstrike's data: bombTime[i] is the game-clock time at which bombingPoints[i] drops, and
/// both arrays have the same length.
/// </summary>
[System.Serializable]
public struct BombingZone
{
    public float startTime;
    public Vector3[] bombingPoints;
    public float[] bombTime;
    public Vector3 startPosition;
    public float range;

    public BombingZone(float _startTime, Vector3 _centerPosition, int _range, int _bombingCount)
    {
        startTime = _startTime;
        startPosition = _centerPosition;
        bombingPoints = new Vector3[_bombingCount];
        bombTime = new float[_bombingCount];
        range = _range;

        for (int i = 0; i < _bombingCount; i++)
        {
            Vector3 randomPoint = MyRandom.BetweenTwoSpheresRandomPoint2D(0f, _range * 0.5f);

            bombingPoints[i].x = randomPoint.x + _centerPosition.x;
            // Each point starts at height 100, so Bomb's 200-unit downward raycast covers from y =
            // 100 to y = -100.
            bombingPoints[i].y = 100f;
            bombingPoints[i].z = randomPoint.z + _centerPosition.z;

            // The first bomb falls 10 seconds after the start and later ones 0.1 to 0.5 seconds
            // apart, so the times only rise; with a start of 90 and 300 bombs, the first falls at
            // 100 and the last between 129.9 and 249.5.
            if (i == 0)
            {
                bombTime[i] = _startTime + 10f;
            }
            else
            {
                bombTime[i] = bombTime[i - 1] + Random.Range(0.1f, 0.5f);
            }
        }
    }
}

public class Bombing : MonoBehaviour
{
    public BombingZone bombingZone;

    [SerializeField]
    private GameObject areaDamage_Prefab;

    [SerializeField]
    private GameObject bombExplosionArea_Prefab;

    [SerializeField]
    private AudioClip explisionSound;

    private PoisonGas poisonGas;
    private BroadcastSystem broadcastSystem;

    private RaycastHit rayHit;

    public void Initialized(BombingZone _bombingZone, PoisonGas _poisonGas)
    {
        broadcastSystem = GameObject.FindWithTag("BroadcastSystem").GetComponent<BroadcastSystem>();

        if (broadcastSystem)
        {
            if (Localization.language == "English")
            {
                broadcastSystem.AddNewBroadcastMessage("[FF0000FF]The red area is being bombed, watch the minimap and keep out of it");
            }
            else
            {
                broadcastSystem.AddNewBroadcastMessage("[FF0000FF]红色区域正遭到轰炸，请留意小地图避开该区域");
            }
        }

        bombingZone = _bombingZone;
        poisonGas = _poisonGas;
        // Points lie within range/2 of the center, so this uniform scale equals the zone's
        // diameter.
        this.transform.localScale = Vector3.one * _bombingZone.range;
        StartCoroutine(Bomb());
    }

    IEnumerator Bomb()
    {
        // startIndex is the first point not yet released; because bombTime rises, the points that
        // are due always form a run starting there.
        int startIndex = 0;
        bool finished = false;

        while (!finished)
        {
            for (int i = startIndex; i < bombingZone.bombingPoints.Length; i++)
            {
                if (poisonGas.totalPassTime >= bombingZone.bombTime[i])
                {   

                    // Layer mask 1 limits hits to the Default layer; on a miss only the sound
                    // plays, at y = 0 below the point.
                    if (Physics.Raycast(bombingZone.bombingPoints[i], Vector3.down, out rayHit, 200f, 1))
                    {   
                        StartCoroutine(Explosion(rayHit.point));                 
                    }
                    else
                    {
                        AudioManager.PlayAudioClip_OneShot(explisionSound, bombingZone.bombingPoints[i] + Vector3.down * 100f, 2f, 500, 1, 1);
                    }

                    startIndex = i + 1;
                }
            }

            if (startIndex >= bombingZone.bombingPoints.Length)
            {
                finished = true;
                // The two-second delay outlasts the 1.5-second Explosion coroutines, which run on
                // this object and stop when it is destroyed.
                GameObject.Destroy(this.gameObject, 2f);
            }
            else
            {
                yield return new WaitForSeconds(0.05f);
            }
        }
    }    

    IEnumerator Explosion(Vector3 explosionPoint)
    {
        GameObject.Destroy(GameObject.Instantiate(bombExplosionArea_Prefab, explosionPoint + Vector3.up * 0.3f, Quaternion.identity) as GameObject, 1.5f);
        yield return new WaitForSeconds(1.5f);

        GamePool.bombingPool.Spawn(explosionPoint, Quaternion.identity).GetComponent<ParticleControl>().Active();

        GameObject _areaDamage = GameObject.Instantiate(areaDamage_Prefab, explosionPoint, Quaternion.identity) as GameObject;
        // Uses the argument layout of Bullet.Active (ID, team, car ID, cause, damage, crit, crit
        // damage, poison, slow-down), with -1 IDs, an empty team, 70 damage and zero for the rest.
        _areaDamage.GetComponent<AreaDamage>().Active("-1", string.Empty, -1, DeathCauses.Bombing, 70, 0, 0, 0, 0);

        AudioManager.PlayAudioClip_OneShot(explisionSound, explosionPoint, 2f, 500, 1, 1);
    }    
}
