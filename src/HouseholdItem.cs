/*
 * One household item of a house's item list ("<house>holdItems" text asset): its key (the store's
 * key for it), its uid and its type (the active slot it fills, e.g. "TV", "Stove").
 * initFromXML reads them from the attributes of a <household_item> element, with allowPlacement
 * ("true" for an item the player places himself) and one <furniture> child per model: definition
 * (the GameItems prefab), x, y, z in layout coordinates as the house layout writes them (x becomes
 * Unity z, y Unity x, z the height), and optional orientation, linkedID and characterID.
 */
using System;

public class HouseholdItem
{
	public string key;
	public long uid;
	public string type;

	public void initFromXML(XMLNode node)
	{
		key = node.attributes["key"];
		uid = Convert.ToInt64(node.attributes["uid"]);
		type = node.attributes["type"];
		allowPlacement = node.attributes.ContainsKey("allowPlacement") && Convert.ToBoolean(node.attributes["allowPlacement"]);
		furnitureItems = ReadFurnitureItems(node);
	}

	public bool allowPlacement;
	public System.Collections.Generic.List<FurnitureItem> furnitureItems = new System.Collections.Generic.List<FurnitureItem>();

	private static System.Collections.Generic.List<FurnitureItem> ReadFurnitureItems(XMLNode node)
	{
		System.Collections.Generic.List<FurnitureItem> items = new System.Collections.Generic.List<FurnitureItem>();
		foreach (XMLNode child in node.children)
		{
			if (child.tagName != "furniture")
			{
				continue;
			}
			FurnitureItem item = new FurnitureItem();
			item.definitionName = child.attributes["definition"];
			item.position = new UnityEngine.Vector3(Convert.ToInt32(child.attributes["y"]), Convert.ToInt32(child.attributes["z"]), Convert.ToInt32(child.attributes["x"]));
			if (child.attributes.ContainsKey("orientation"))
			{
				item.orientation = Convert.ToInt32(child.attributes["orientation"]);
			}
			if (child.attributes.ContainsKey("linkedID"))
			{
				item.linkedID = child.attributes["linkedID"];
			}
			if (child.attributes.ContainsKey("characterID"))
			{
				item.characterID = child.attributes["characterID"];
			}
			items.Add(item);
		}
		return items;
	}
}
