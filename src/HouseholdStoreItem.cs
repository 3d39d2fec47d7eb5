using UnityEngine;

public class HouseholdStoreItem : StoreItem {
	
	private string _hiKey;
	private int _hiUID;
	private int _hiPrice;
	private bool _allowPlacement;
	private int _maxAllowed;
	private GlobalDataModel globalDataModel;
	
	/// <summary>
	/// Creates a store item for household furnishings.
	/// </summary>
	/// <param name="i_catagory">Store catagory for this item.</param>
	/// <param name="i_subcatagory">Store subcatagory for this item.</param>
	/// <param name="i_uid">User id number for this item... a unique identifier</param>
	/// <param name="i_name">The human readable name for this item.</param>
	/// <param name="i_price">The price of this item in the bravebex universe.</param>
	/// <param name="i_description">The description of this item.</param>
	/// <param name="i_assetName">The base name of the item's asset.</param>
	/// <param name="i_positive">The positive value for this item when it is owned.</param>
	/// <param name="i_unpurchasable">Whether or not this item can be purchased in the store.</param>
	/// <param name="i_key">The house item manager's unique identifier for this household item.</param>
	public HouseholdStoreItem(string i_catagory, string i_subcatagory, int i_uid, string i_name, int i_price, string i_description, string i_assetName, int i_positive, bool i_unpurchasable, string i_key): 
		this(i_catagory, i_subcatagory, i_uid, i_name, i_price, i_description, i_assetName, i_positive, i_unpurchasable, i_key, false){

	}
	
	/// <summary>
	/// Creates a store item for household furnishings.
	/// </summary>
	/// <param name="i_catagory">Store catagory for this item.</param>
	/// <param name="i_subcatagory">Store subcatagory for this item.</param>
	/// <param name="i_uid">User id number for this item... a unique identifier</param>
	/// <param name="i_name">The human readable name for this item.</param>
	/// <param name="i_price">The price of this item in the bravebex universe.</param>
	/// <param name="i_description">The description of this item.</param>
	/// <param name="i_assetName">The base name of the item's asset.</param>
	/// <param name="i_positive">The positive value for this item when it is owned.</param>
	/// <param name="i_unpurchasable">Whether or not this item can be purchased in the store.</param>
	/// <param name="i_key">The house item manager's unique identifier for this household item.</param>
	/// <param name="i_allowPlacement">Whether or not to allow multiple copies of the item to be placed simultaneously.</param>
	public HouseholdStoreItem(string i_catagory, string i_subcatagory, int i_uid, string i_name, int i_price, string i_description, string i_assetName, int i_positive, bool i_unpurchasable, string i_key, bool i_allowPlacement): 
		this(i_catagory, i_subcatagory, i_uid, i_name, i_price, i_description, i_assetName, i_positive, i_unpurchasable, i_key, i_allowPlacement, 0){
		
	}
	
	public HouseholdStoreItem(string i_catagory, string i_subcatagory, int i_uid, string i_name, int i_price, string i_description, string i_assetName, int i_positive, bool i_unpurchasable, string i_key, bool i_allowPlacement, int i_maxAllowed): 
		base(i_catagory, i_subcatagory, i_uid, i_name, i_price, i_description, i_assetName, i_positive, i_unpurchasable){
		_hiKey = i_key;
		_hiUID = i_uid;
		_hiPrice = i_price;
		_allowPlacement = i_allowPlacement;
		_maxAllowed = i_maxAllowed;
		globalDataModel = GameObject.Find("GlobalDataModel").GetComponent<GlobalDataModel>();	
	}
	
	public string householdObjectKey {
		get { return _hiKey;}
	}
	
	public override bool owned {
		get { 
			return globalDataModel.Player.OwnedItems.Contains(_hiUID);
		}
	}
	
	public bool allowPlacement{
		get{
			return _allowPlacement;
		}
	}
	
	public int maxAllowed{
		get{
			return _maxAllowed;
		}
	}
	
	
	
}
