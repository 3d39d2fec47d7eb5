/*
 * One model of a household item (a household item can be several models, e.g. a table and its
 * chairs): the GameItems prefab and Items_FirstPlayable name it is made from, where an active item
 * puts it (Unity world position) and its turn about the vertical axis in degrees (0 keeps the
 * prefab's own rotation). linkedID is null for the item's main model and names the model it belongs
 * to otherwise; characterID is the name other code finds the model by (FindLinkedItem). gameObject
 * is the model's latest scene object.
 */
using UnityEngine;

public class FurnitureItem
{
	public string definitionName;
	public Vector3 position;
	public int orientation;
	public string linkedID;
	public string characterID;
	public GameObject gameObject;
}
