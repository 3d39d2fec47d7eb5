/*
 * Loads the clothing XML once from Resources and answers lookups of an item's node by its id
 * attribute. loadClothing must run before getClothingData.
 */
using UnityEngine;

public class ClothingManager
{
	private XMLNode _clothingXml;

	public ClothingManager ()
	{
	}
	
	public void loadClothing (string url)
	{
		TextAsset textAsset = Resources.Load (url, typeof(TextAsset)) as TextAsset;
		// If the resource is missing, the previously loaded XML is left as it was.
		if (textAsset) {
			XMLReader xmlReader = new XMLReader ();
			_clothingXml = xmlReader.read (textAsset.text);
		}
	}
	
	public XMLNode getClothingData (string id)
	{
		XMLNode node = null;
		
		XPath xpath = new XPath ();
		// Scans the Item nodes linearly and keeps the first one whose id matches. When none
		// matches, it logs an error and returns null.
		XMLNodeList nodes = xpath.parse (_clothingXml, "Item");
		foreach (XMLNode n in nodes) {
			if (n.attributes ["id"] == id) {
				node = n;
				break;
			}
		}
		if (node == null) {
			Debug.LogError ("[ClothingManager : Error] Item not found: " + id);
		}
		
		return node;
	}
	
	// ======================================================================================
	// DISPOSE
	
	public void dispose ()
	{
		_clothingXml = null;
	}

}
