/*
 * Data for one purchasable store entry. The shorter constructors chain down to the full one,
 * defaulting positive to 0 and unpurchasable to false.
 */
using UnityEngine;

/// <summary>
/// This is an actual object that is purchasable in the store.
/// </summary>
public class StoreItem : IStoreItem
{
   
    private int _uid;
    private int _price;
    private string _itemName;
    private string _itemDescription;
    private string _catagory;
    private string _subcatagory;
	private int _positive;
	private bool _unpurchasable;
	private string _iconName; // = same as the asset name, but still need for generic store screen access
	
    public static string STORE_ASSET_KEY = "storeAssets";

    public UIListItemContainer listItem;
	
	
	public StoreItem(string i_catagory, string i_subcatagory, int i_uid, string i_name, int i_price, string i_description, string i_assetName): this(i_catagory, i_subcatagory, i_uid, i_name, i_price, i_description, i_assetName, 0){
		
	}
	
	public StoreItem(string i_catagory, string i_subcatagory, int i_uid, string i_name, int i_price, string i_description, string i_assetName, int i_positive): this (i_catagory, i_subcatagory, i_uid, i_name, i_price, i_description, i_assetName, i_positive, false){
		
	}
	
	
	public StoreItem(string i_catagory, string i_subcatagory, int i_uid, string i_name, int i_price, string i_description, string i_assetName, int i_positive, bool i_unpurchasable)
    {
        _uid = i_uid;
        _price = i_price;
        _itemDescription = i_description;
        _itemName = i_name;
        _catagory = i_catagory;
        _subcatagory = i_subcatagory;
		_positive = i_positive;
		_unpurchasable = i_unpurchasable;
		_iconName = i_assetName;
    }
	 /// <summary>
	 /// Stored as int but exposed as long, matching the long uid that equipItem looks items up by.
	 /// </summary>
	 public long uid
    {
       get { return _uid; }
    }
    public int price
    {
      get { return _price; }
    }
    public string name
    {
      get { return _itemName; }
    }
	
	public string description{
		get { return _itemDescription; }
	}
	
    /// <summary>
    /// Always false in the base class; subclasses override this to check the player's OwnedItems.
    /// </summary>
    public virtual bool owned
    {
        get { 
			return false;
		}
    }
	
    /// <summary>
    /// Always false; no subclass shown overrides it, since it is not virtual.
    /// </summary>
    public bool inUse
    {
		get { 
			return false;
		}
	}
	
	/// <summary>
	/// Derived from owned, so it is only ever 0 or 1; for example, an owned clothing item reports
	/// 1.
	/// </summary>
	public int quantity {
		get { 
			if(owned){
				return 1;
			}
			return 0;
		}
	}
	
	public bool unpurchasable{
		get{ return _unpurchasable;}
	}
	
	public string catagory {
		get{ return _catagory;}
	}
	
	public string subcatagory{
		get{ return _subcatagory;}
	}
	
	public int positive{
		get{ return _positive;}
	}
	
	public string iconName{
		get{ return _iconName;}
	}
}
