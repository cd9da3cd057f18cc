/*
 * Places a random item from the WeaponsAndItemsDepot found by tag at this point's pose. It
 * initializes the item with the given camera, marks the point as occupied and returns the item.
 */
using UnityEngine;

public class RandomItemsCreatePoint : MonoBehaviour
{
    public bool hasItem=false;
    bool wasInitialized = false;
    public GameItem InstantiateItem(int photonViewID, GameCamera gameCamera)
    {
        wasInitialized = true;
        int num = Random.Range(0, 100);
        if (num < 100)
        {
            // Needs a WeaponsAndItemsDepot-tagged object, and the returned object must carry a
            // GameItem component.
            GameItem gameItem = GameObject.FindWithTag("WeaponsAndItemsDepot").GetComponent<WeaponsAndItemsDepot>().GetRandomVirtualItems(transform.position, transform.rotation).GetComponent<GameItem>();
            gameItem.Initialized(gameCamera);
            hasItem = true;
            return gameItem;
        }
        hasItem = false;
        return null;
    }
    public GameItem InstantiateItem(GameCamera gameCamera)
    {
        wasInitialized = true;
        int num = Random.Range(0, 100);
        if (num < 100)
        {
            GameItem gameItem = GameObject.FindWithTag("WeaponsAndItemsDepot").GetComponent<WeaponsAndItemsDepot>().GetRandomVirtualItems(transform.position, transform.rotation).GetComponent<GameItem>();
            gameItem.Initialized(gameCamera);
            hasItem = true;
            return gameItem;
        }
        hasItem = false;
        return null;
    }
}
