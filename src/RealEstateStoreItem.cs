/*
 * Store item for a house. It adds a house type number to the base data, and equipItem hands the
 * item to EquipedHouseholdItemManager.equipHouse.
 */
using UnityEngine;

public class RealEstateStoreItem : StoreItem {
	
	private int _houseType;
	private bool _currentHouse;
	private int _uid;
	
	public RealEstateStoreItem(string i_catagory, string i_subcatagory, int i_uid, string i_name, int i_price, string i_description, string i_assetName, int i_positive, bool i_unpurchasable, int i_houseType): base(i_catagory, i_subcatagory, i_uid, i_name, i_price, i_description, i_assetName, i_positive, i_unpurchasable){
		_houseType = i_houseType;
		
		_uid = i_uid;
	}
	
	public int houseType{
		get{ return _houseType;}
	}

}
