using UnityEngine;

/// <summary>
/// A pet sold in the store.
/// </summary>
public class StorePetItem : StoreItem
{
	private string _dataName;
	private string _petType;

	public StorePetItem(string i_catagory, string i_subcatagory, int i_uid, string i_name, int i_price, string i_description, string i_assetName, int i_positive, bool i_unpurchasable, string i_dataName, string i_petType): base(i_catagory, i_subcatagory, i_uid, i_name, i_price, i_description, i_assetName, i_positive, i_unpurchasable){
		_dataName = i_dataName;
		_petType = i_petType;
	}

	/// <summary>
	/// True once the family has bought the pet (its uid is among the player's owned items).
	/// </summary>
	public override bool owned
	{
		get { return GameObject.Find("Data Model/GlobalDataModel").GetComponent<GlobalDataModel>().Player.OwnedItems.Contains(uid); }
	}
}
