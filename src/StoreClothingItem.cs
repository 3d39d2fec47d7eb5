/*
 * Store item for clothing. It holds the clothing index and name that equipClothing copies into a
 * character profile and applies to the models, plus whether the piece hides the hair. Ownership is
 * read live from the player's owned-item list rather than stored on the item.
 */
using UnityEngine;

public class StoreClothingItem : StoreItem
{
	/// <summary>
	/// Category names for the four clothing groups, split by adult or child and male or female.
	/// </summary>
	public static string ADULT_MALE = "MaleClothing";
	public static string ADULT_FEMALE = "FemaleClothing";
	public static string CHILD_MALE = "BoyClothing";
	public static string CHILD_FEMALE = "GirlClothing";
	
	private int _clothingIndex;
	private string _clothingName;
	private bool _maleClothing;
	private bool _femaleClothing;
	private int _uid;
	private bool _removeHair;
	GlobalDataModel globalDataModel;
	
	public StoreClothingItem(string i_catagory, string i_subcatagory, int i_uid, string i_name, int i_price, string i_description, int i_idx, string i_clothingName,  string i_assetName, int i_positive, bool i_unpurchasable, bool i_removeHair): base(i_catagory, i_subcatagory, i_uid, i_name, i_price, i_description, i_assetName, i_positive, i_unpurchasable){
		_clothingIndex = i_idx;
		_clothingName = i_clothingName;
		_removeHair = i_removeHair; // when applied, hair will be replaced with a hat
		_uid = i_uid;
		GameObject go = GameObject.Find("Data Model/GlobalDataModel");
		if(go != null)
		{
			globalDataModel = go.GetComponent<GlobalDataModel>();
		}
    }
	
	public int clothingIndex{
		get { return _clothingIndex; }
	}
	
	public string clothingName{
		get { return _clothingName; }
	}
	
	public bool removeHair{
		get{ return _removeHair;}
	}
	
	public override bool owned{
		get{ 
			// Returns false, instead of dereferencing null, when the GlobalDataModel object was
			// not found at construction.
			return globalDataModel != null && globalDataModel.Player.OwnedItems.Contains(_uid); 
		}
	}
}
