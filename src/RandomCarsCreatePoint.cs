/*
 * Spawns a car at this point's pose with a 60 percent chance, through the CarsManager found by
 * tag. The spawned car's PhotonView gets the given view ID, which is also passed to
 * Car.Initialized. Without a designated list, the model is 2 with a 70 percent chance and 18
 * otherwise. With a list, one entry is drawn uniformly.
 */
using UnityEngine;

public class RandomCarsCreatePoint : MonoBehaviour
{
    [Tooltip("指定创建点物品")]
    [SerializeField]
    int[] designatedCars;

    public bool hasItem=false;
    float lastInstantaiteTime;
    bool wasInitialized = false;
    public void InstantiateItem(int photonViewID)
    {
        wasInitialized = true;
        int num = Random.Range(0, 100);
        // Random.Range with int arguments excludes the upper bound, so values 0 to 59 spawn a car
        // and 60 to 99 spawn nothing.
        if (num < 60)
        {
            if (designatedCars == null || designatedCars.Length == 0)
            {
                num = Random.Range(0, 100);
                if (num < 70)
                {
                    GameObject _item = GameObject.FindWithTag("CarsManager").GetComponent<CarsManager>().InstantiateCar(2, transform.position, transform.rotation);
                    _item.GetPhotonView().viewID = photonViewID;
                    _item.GetComponent<Car>().Initialized(photonViewID);
                }
                else
                {
                    GameObject _item = GameObject.FindWithTag("CarsManager").GetComponent<CarsManager>().InstantiateCar(18, transform.position, transform.rotation);
                    _item.GetPhotonView().viewID = photonViewID;
                    _item.GetComponent<Car>().Initialized(photonViewID);
                }
            }
            else
            {
                GameObject _item = GameObject.FindWithTag("CarsManager").GetComponent<CarsManager>().InstantiateCar(designatedCars[Random.Range(0, designatedCars.Length)], transform.position, transform.rotation);
                _item.GetPhotonView().viewID = photonViewID;
                _item.GetComponent<Car>().Initialized(photonViewID);
            }
        }

    }
}
