/*
 * Turns a GameItemName or a random roll into a new scene object: weapon prefabs through a fixed
 * switch, pickups by searching or indexing virtualGameItems, or network pickups through Photon.
 * The random helpers index virtualGameItems by fixed ranges, so the array needs at least 25
 * entries, and its order decides which items each helper can return.
 */
using UnityEngine;

public class WeaponsAndItemsDepot : Photon.PunBehaviour
{
    public GameObject heartItem;
    public GameObject shotgunItem;
    public GameObject machineGunItem;
    public GameObject rpgItem;
    public GameObject grenadeItem;
    public GameObject ak47Item;
    public GameObject sniperRifleItem;

    public GameItem[] virtualGameItems;
    public GameItem[] realGameItems;


    public GameObject pistolWeapon;
    public GameObject shotgunWeapon;
    public GameObject machineGunWeapon;
    public GameObject rpgWeapon;
    public GameObject grenadeWeapon;
    public GameObject ak47Weapon;
    public GameObject sniperRifleWeapon;


    /// <summary>
    /// Returns a fresh prefab copy for the seven weapon kinds and null for any other name.
    /// </summary>
    public GameObject GetWeapon(GameItemName gameBackpackItem, Vector3 position, Quaternion rotation)
    {
        switch (gameBackpackItem)
        {
            case GameItemName.Pistol:
                return Instantiate(pistolWeapon);
            case GameItemName.Shotgun:
                return Instantiate(shotgunWeapon);
            case GameItemName.GatlingGun:
                return Instantiate(machineGunWeapon);
            case GameItemName.RPG:
                return Instantiate(rpgWeapon);
            case GameItemName.Grenade:
                return Instantiate(grenadeWeapon);
            case GameItemName.AK47:
                return Instantiate(ak47Weapon);
            case GameItemName.SniperRifle:
                return Instantiate(sniperRifleWeapon);
            default:
                return null;
        }
    }

    /// <summary>
    /// Linear search; the first entry with a matching name is cloned at the given pose, or null is
    /// returned when none matches.
    /// </summary>
    public GameObject GetVirtualItems(GameItemName gameBackpackItem, Vector3 position, Quaternion rotation)
    {
        for (int i = 0; i < virtualGameItems.Length; i++)
        {
            if (virtualGameItems[i].gameItemName == gameBackpackItem)
            {
                return (Instantiate(virtualGameItems[i], position, rotation)).gameObject;
            }
        }
        return null;
    }

    /// <summary>
    /// The enum name is used as the Photon prefab name, so a prefab of exactly that name must be
    /// loadable from a Resources folder; group 0.
    /// </summary>
    public GameObject GetVirtualItems_NetworkInstantiate(GameItemName gameBackpackItem, Vector3 position, Quaternion rotation)
    {
        return PhotonNetwork.Instantiate(gameBackpackItem.ToString(), position, rotation, 0);
    }


    /// <summary>
    /// Rolls 0 to 99: below 25 picks index 0 to 2, 25 to 29 picks index 7, 30 to 49 picks index 3
    /// to 6, and 50 to 99 picks index 9 to 24, giving 25%, 5%, 20% and 50%. Index 8 is never
    /// returned here.
    /// </summary>
    public GameObject GetRandomVirtualItems(Vector3 position, Quaternion rotation)
    {
        int ran = Random.Range(0, 100);
        if (ran < 25)
        {
            return Instantiate(virtualGameItems[Random.Range(0, 3)].gameObject, position, rotation);
        }
        else if (ran < 50)
        {
            if (ran < 30)
            {
                return Instantiate(virtualGameItems[7].gameObject, position, rotation);
            }
            else
            {
                return Instantiate(virtualGameItems[Random.Range(3, 7)].gameObject, position, rotation);
            }
        }
        else if (ran < 100)
        {
            return Instantiate(virtualGameItems[Random.Range(9, 25)].gameObject, position, rotation);
        }
        return null;
    }

    public GameObject GetRandomWeaponVirtualItems(Vector3 position, Quaternion rotation)
    {
        // Integer Random.Range excludes its upper bound, so this picks index 3 to 7.
        return Instantiate(virtualGameItems[Random.Range(3, 8)].gameObject, position, rotation);
    }

    public GameObject GetRandomMedicalVirtualItems(Vector3 position, Quaternion rotation)
    {
        return Instantiate(virtualGameItems[Random.Range(0, 3)].gameObject, position, rotation);
    }

    public GameObject GetRandomEquipmentVirtualItems(Vector3 position, Quaternion rotation)
    {
        // Index 9 to 24; the air-drop variant narrows this to 15 to 24.
        return Instantiate(virtualGameItems[Random.Range(9, 25)].gameObject, position, rotation);
    }

    public GameObject GetRandomAirDropEquipmentVirtualItems(Vector3 position, Quaternion rotation)
    {
        return Instantiate(virtualGameItems[Random.Range(15, 25)].gameObject, position, rotation);
    }
}
