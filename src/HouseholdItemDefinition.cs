/*
 * One entry of the "Items_FirstPlayable" text asset: how a household item prefab (by its name)
 * behaves in the house. XMLData fills the fields from the objectDefinition attributes; item is the
 * latest scene instance of that prefab, set by whoever places it.
 */
using UnityEngine;

public class HouseholdItemDefinition
{
	public string name;
	public int uid;
	public string key;
	public bool moveEnabled;
	public bool clickEnabled;
	public string clickAction;
	public bool hoverEnabled;
	public int charOrientation;
	public string tooltip;
	public bool allowMultiple;
	// Names of the DisasterType entries that can strike this item, separated by ':'.
	public string disaster;
	public GameObject item;
}
