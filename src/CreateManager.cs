using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tag "CreateManager". At the start of the scene it fills its child create points with items and
/// cars, the same on every client (shared random seed, points in hierarchy order), and keeps every
/// item on the map by id.
/// </summary>
public class CreateManager : MonoBehaviour
{
	//车辆的 PhotonView ID 从这里开始依次分配（场景物体的 ID 段）
	[SerializeField]
	private int firstCarViewID = 500;

	private Dictionary<int, GameItem> gameItems = new Dictionary<int, GameItem> ();
	private GameCamera gameCamera;
	private WeaponsAndItemsDepot weaponsAndItemsDepot;
	//本客户端丢出的道具计数
	private int dropCount;

	void Start ()
	{
		gameCamera = GameObject.FindWithTag ("GameCamera").GetComponent<GameCamera> ();

		Random.InitState (GameManager.gameRandomSeed);

		RandomItemsCreatePoint[] itemsCreatePoints = GetComponentsInChildren<RandomItemsCreatePoint> ();
		for (int i = 0; i < itemsCreatePoints.Length; i++) {
			GameItem gameItem = itemsCreatePoints [i].InstantiateItem (gameCamera);
			if (gameItem != null) {
				gameItem.id = i;
				gameItems [i] = gameItem;
			}
		}

		RandomCarsCreatePoint[] carsCreatePoints = GetComponentsInChildren<RandomCarsCreatePoint> ();
		for (int i = 0; i < carsCreatePoints.Length; i++) {
			carsCreatePoints [i].InstantiateItem (firstCarViewID + i);
		}
	}

	public GameItem FindGameItem (int id)
	{
		GameItem gameItem;
		if (gameItems.TryGetValue (id, out gameItem) && gameItem != null) {
			return gameItem;
		}
		return null;
	}

	public void RemoveGameItem (int id)
	{
		gameItems.Remove (id);
	}

	/// <summary>
	/// An id no other client gives: the ids of the created items are below 100000, each player
	/// drops in its own block after that.
	/// </summary>
	public int NewDropItemID ()
	{
		return (PhotonNetwork.player.ID + 1) * 100000 + dropCount++;
	}

	/// <summary>
	/// Puts a dropped weapon or heal back on the map (every client does it with the same id).
	/// </summary>
	public void DropGameItem (int id, GameItemName gameItemName, int countOrAmmo, Vector3 position)
	{
		if (weaponsAndItemsDepot == null) {
			weaponsAndItemsDepot = GameObject.FindWithTag ("WeaponsAndItemsDepot").GetComponent<WeaponsAndItemsDepot> ();
		}
		GameObject item = weaponsAndItemsDepot.GetVirtualItems (gameItemName, position, Quaternion.identity);
		if (item == null) {
			return;
		}
		GameItem gameItem = item.GetComponent<GameItem> ();
		gameItem.gameBackpackItemInfo.itemCountOrAmmo = countOrAmmo;
		gameItem.id = id;
		gameItem.Initialized (gameCamera);
		gameItems [id] = gameItem;
	}
}
