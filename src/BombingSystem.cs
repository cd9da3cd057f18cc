/*
 * Builds a seed-driven list of airstrikes at startup and, as PoisonGas.totalPassTime reaches each
 * start time, spawns a Bombing object to run it.
 */
using UnityEngine;
using System.Collections.Generic;

public class BombingSystem : MonoBehaviour
{
    [SerializeField]
    private PoisonGas poisonGas;

    [SerializeField]
    private Bombing bombing_Prefab;

    private List<BombingZone> bombingZoneList = new List<BombingZone>();
    
    private int nowIndex;

    void Awake()
    {
        Initialized();
    }

    void Initialized()
    {
        // The seed fixes every zone's time, center, size and drop points for a given
        // GameManager.gameRandomSeed.
        Random.InitState(GameManager.gameRandomSeed);

        float startTime = 90;

        Vector3 startPosition = new Vector3(2000f, 0f, 2000f);

        for (int i = 0; i < 10; i++)
        {
            // Integer Range excludes its max, so centers are offset -1500..1499 from (2000, 0,
            // 2000), ranges run 600..799, and each next start is 90..119 seconds later.
            AddBombingZone(startTime, startPosition + new Vector3(Random.Range(-1500, 1500), 0, Random.Range(-1500, 1500)), Random.Range(600, 800), 300);

            startTime += Random.Range(90, 120);
        }
    }

    public void AddBombingZone(float startTime, Vector3 centerPosition, int range, int bombingCount)
    {
        bombingZoneList.Add(new BombingZone(startTime, centerPosition, range, bombingCount));
    }

    void Update()
    {
        // Only the next entry is checked, so zones must be added in start-time order; disabling
        // after the last one keeps nowIndex inside the list.
        if(poisonGas.totalPassTime >= bombingZoneList[nowIndex].startTime)
        {
            GameObject _bomb = Instantiate(bombing_Prefab.gameObject, bombingZoneList[nowIndex].startPosition, Quaternion.identity) as GameObject;

            _bomb.GetComponent<Bombing>().Initialized(bombingZoneList[nowIndex], poisonGas);

            nowIndex++;

            if (nowIndex >= bombingZoneList.Count)
            {
                this.enabled = false;
            }
        }
    }   
}
