using UnityEngine;

/// <summary>
/// An item lying on the map (a virtual item of WeaponsAndItemsDepot), on an object tagged "Item"
/// with a trigger collider and an ItemDescription. A weapon or heal gives gameBackpackItemInfo; an
/// equipment item carries its Equipment instead.
/// </summary>
public class GameItem : MonoBehaviour
{
	[HideInInspector]
	public int id;
	public GameItemName gameItemName;
	public GameBackpackItemInfo gameBackpackItemInfo;
	public Equipment equipment;
	//已被拾取（等待主客户端确认之后不能再被拾取）
	[HideInInspector]
	public bool bePick;

	public void Initialized (GameCamera gameCamera)
	{
		bePick = false;
		ItemDescription itemDescription = GetComponent<ItemDescription> ();
		itemDescription.faceCamera = gameCamera.transform;
		itemDescription.UpdatePosition ();
		itemDescription.Hide ();
	}

	/// <summary>
	/// A weapon or heal went into a backpack: the item is gone for good.
	/// </summary>
	public void BePick ()
	{
		CloseGameObject ();
		Destroy (gameObject);
	}

	/// <summary>
	/// Equipment went into a backpack: the object is only hidden, because the backpack keeps its
	/// Equipment and puts the object back on the map when it is dropped.
	/// </summary>
	public void CloseGameObject ()
	{
		GetComponent<ItemDescription> ().Hide ();
		gameObject.SetActive (false);
	}
}
