/*
 * A household item the family has in the house: the item (its HouseholdItem) and, for where it
 * stands, its PlacedItemData as the server keeps it (PosX is the Unity z, PosY the Unity x,
 * Orientation the turn about the vertical axis in degrees; the same mapping the equipped-item
 * manager uses to put a placed item into the scene). gameObject is the item's scene object (the
 * last of its models); dispose takes every model it was given off the grid and out of the scene.
 */
using System.Collections.Generic;
using UnityEngine;
using BraveBexMobile.WebServices.ReturnObjects.Structs;

public class EquippedHouseholdItem
{
	public HouseholdItem itemDefinition;
	public PlacedItemData placedItemData;
	/// <summary>
	/// Set for default and redeemed items: the family got them for nothing.
	/// </summary>
	public bool zeroCost;

	private long _uid;
	private string _type;
	private bool _allowPlacement;
	private GameObject _gameObject;
	private List<GameObject> _gameObjects = new List<GameObject>();

	public long uid
	{
		get { return _uid; }
	}

	/// <summary>
	/// The active slot the item fills (one active item per type).
	/// </summary>
	public string type
	{
		get { return _type; }
	}

	/// <summary>
	/// True for an item the player places where he likes.
	/// </summary>
	public bool allowPlacement
	{
		get { return _allowPlacement; }
	}

	/// <summary>
	/// The server's id of the placed item; 0 until the server has stored it.
	/// </summary>
	public long dataID
	{
		get { return (placedItemData != null) ? placedItemData.ID : 0; }
	}

	public GameObject gameObject
	{
		get { return _gameObject; }
		set
		{
			_gameObject = value;
			if (value != null && !_gameObjects.Contains(value))
			{
				_gameObjects.Add(value);
			}
		}
	}

	/// <summary>
	/// A new equipped item of the household item, with placement data not yet on the server at
	/// the spot of its main model; null for no item.
	/// </summary>
	public static EquippedHouseholdItem CreateFromHouseholdItem(HouseholdItem item)
	{
		if (item == null)
		{
			return null;
		}

		EquippedHouseholdItem equipped = new EquippedHouseholdItem();
		equipped.itemDefinition = item;
		equipped._uid = item.uid;
		equipped._type = item.type;
		equipped._allowPlacement = item.allowPlacement;
		equipped.placedItemData = new PlacedItemData();
		equipped.placedItemData.ItemID = item.uid;
		if (item.furnitureItems.Count > 0)
		{
			FurnitureItem main = item.furnitureItems[0];
			equipped.placedItemData.PosX = (int)main.position.z;
			equipped.placedItemData.PosY = (int)main.position.x;
			equipped.placedItemData.Orientation = main.orientation;
		}
		return equipped;
	}

	/// <summary>
	/// The equipped item for a placed item the server keeps; its household item is looked up by
	/// the item id.
	/// </summary>
	public static EquippedHouseholdItem CreateFromPlacedItemData(PlacedItemData data)
	{
		EquippedHouseholdItem equipped = new EquippedHouseholdItem();
		equipped.placedItemData = data;
		equipped._uid = data.ItemID;
		equipped.itemDefinition = HouseholdItemManager.getHouseholdItemByID(data.ItemID);
		if (equipped.itemDefinition != null)
		{
			equipped._type = equipped.itemDefinition.type;
			equipped._allowPlacement = equipped.itemDefinition.allowPlacement;
		}
		return equipped;
	}

	/// <summary>
	/// Copies where the scene object stands and how it is turned into placedItemData.
	/// </summary>
	public void UpdatePlacedItem()
	{
		if (_gameObject == null || placedItemData == null)
		{
			return;
		}
		Vector3 position = _gameObject.transform.position;
		placedItemData.PosX = (int)position.z;
		placedItemData.PosY = (int)position.x;
		placedItemData.Orientation = ((int)Mathf.Round(_gameObject.transform.eulerAngles.y) % 360 + 360) % 360;
	}

	/// <summary>
	/// Takes the item's models off the house grid and destroys them.
	/// </summary>
	public void dispose()
	{
		GameObject architecture = GameObject.Find("House Architecture");
		Grid grid = (architecture != null) ? architecture.GetComponent<Grid>() : null;
		foreach (GameObject go in _gameObjects)
		{
			if (grid != null)
			{
				grid.RemoveItemFromGrid(go);
			}
			if (go != null)
			{
				Object.Destroy(go);
			}
		}
		_gameObjects.Clear();
		_gameObject = null;
	}
}
