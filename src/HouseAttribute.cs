/*
 * The attribute an attribute item carries (the store's HouseItemAttribute items): on the item's model,
 * named by the store's "attribute" value. In edit mode the house game drops it onto the item under it
 * that will accept it (an IAFAttributable), and the attribute item is used up.
 */
using UnityEngine;
using BraveBexMobile.Game.AFAttributes;

public class HouseAttribute : MonoBehaviour, IAFAttribute
{
	public string attribute = string.Empty;
}
