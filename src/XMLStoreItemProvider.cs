/*
 * Builds a process-wide, static catalogue of store items and answers lookups against it. Awake
 * resets the static state and finds the "AssetLoader" object's loader. Start calls Init at once if
 * that loader is ready, or otherwise hooks Init to its Ready event. Init requests the "StoreItems"
 * text asset, and InitFromXML parses it into one object per item element, sets the ready flag and
 * fires DataReady once. Because the list is static, a second instance's Awake wipes it, and
 * OnDestroy sets it to null.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Provides the store items defined in the XML
/// </summary>
[ExecuteInEditMode]
public class XMLStoreItemProvider : MonoBehaviour
{
    // The loader object.
    protected BraveBexLoader _loader;
    
    // A list of store items provided by the xml.
    static public ArrayList storeItems = new ArrayList();

    // Store the sum total of prices if we need to compute it
    private static int _sumTotalOfPrices = 0;

    /// <summary>
    /// Becomes true only at the very end of InitFromXML. Awake and OnDestroy set it back to false.
    /// </summary>
    private static bool _dataReady = false;
    /// <summary>
    /// Listeners run once, when parsing finishes, and the event is then cleared. A handler added
    /// after that point never fires, so callers should check IsDataReady first.
    /// </summary>
    public static event BraveBexUtils.Action DataReady;

    /// <summary>
    /// Sums the prices lazily on first read, using zero to mean "not computed yet". For example,
    /// prices 10, 25 and 5 give 40, which is cached. If it is read before loading, it returns 0 and
    /// sums again on the next read. Once the total is nonzero it is kept, because Awake does not
    /// clear it.
    /// </summary>
    public static int SumTotalOfPrices {
        get {
            if (_sumTotalOfPrices == 0) {
                // Compute sum total of all the aggregate catalog prices
                foreach (StoreItem s in storeItems) {
                    _sumTotalOfPrices += s.price;
                }                
            }

            return _sumTotalOfPrices;
        }
    }

    /// <summary>
    /// Return the store item in the store with the correct UID
    /// <summary/>
    static public StoreItem findItemByUID(long uid)
    {
        // Scans the list in order and returns the first match, or null if there is none. With
        // duplicate uids in the XML, the earliest element wins. The uids are parsed as Int32, so
        // they widen to long for this comparison.
        foreach (StoreItem si in storeItems)
        {
            if (si.uid == uid)
            {
                return si;
            }
        }
        return null;
    }

    /// <summary>
    /// Uses an exact, case-sensitive string comparison. Returns the first item whose icon_name
    /// matches, or null.
    /// </summary>
    static public StoreItem findItemByIconName(string i_iconName)
    {
        foreach (StoreItem si in storeItems)
        {
            if (si.iconName == i_iconName)
            {
                return si;
            }
        }
        return null;
    }

    /// <summary>
    /// Find a clothing item by the txt name of the clothing itself.
    /// <summary/>
    static public StoreClothingItem findClothingItemByClothingName(string i_clothingName)
    {
        // Considers only StoreClothingItem entries, including subclasses. Matches on the value
        // read from the clothing_name attribute and returns the first hit, or null.
        foreach (StoreItem si in storeItems)
        {
            if (si is StoreClothingItem &&
                (((StoreClothingItem) si).clothingName == i_clothingName))
            {
                return si as StoreClothingItem;
            }
        }
        return null;
    }

    static public RealEstateStoreItem findRealEstateItemByHouseType(int id)
    {
        foreach (StoreItem si in storeItems)
        {
            // Matches on the houseType attribute, and only among RealEstateStoreItem entries.
            // Returns the first hit, or null.
            if (si is RealEstateStoreItem && 
                ((RealEstateStoreItem) si).houseType == id)
            {
                return si as RealEstateStoreItem;
            }
        }
        return null;        
    }

    public static bool IsDataReady() {
        return _dataReady;
    }

    	/// <summary>
	/// Awake 
	/// </summary>
	private void Awake()
	{
        // Clears the statics so that state from an earlier instance does not leak. Any DataReady
        // listeners attached before this Awake runs are discarded.
        _dataReady = false;
        DataReady = null;

        storeItems = new ArrayList();
        storeItems.Clear();
        
        //get the loader 
		GameObject loaderObj = GameObject.Find ("AssetLoader");
		// Looks the loader up by GameObject name. A missing object and a missing component both
		// end at the error below.
		if (loaderObj != null)
		{
			_loader = loaderObj.GetComponent<BraveBexLoader>();
		}
		if (_loader == null)
		{
			Debug.LogError("Could Not Find AssetLoader Object.  This is a big problem for loading things.");
		}
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start()
	{
		// Init can run as soon as the loader can serve requests. Otherwise it is deferred until
		// the loader raises Ready.
		if (_loader.IsReady)
		{
			Init() ;
		}
		else 
		{
			_loader.Ready += Init ;
		}
	}


    /// <summary>
    /// Once this has run, storeItems is null, so the lookups and SumTotalOfPrices throw until a new
    /// Awake recreates the list.
    /// </summary>
    private void OnDestroy() {
        if (_loader != null) {
            _loader.Ready -= Init;
        }
        _dataReady = false;
        DataReady = null;
        storeItems = null;
    }

    /// <summary>
    /// Init this instance.
    /// </summary>
    private void Init()
    {
        // load the inventory table 
        _loader.RequestTextAsset("StoreItems",InitFromXML);
    }

    /// <summary>
    /// Inits from XML.
    /// </summary>
    /// <param name="i_storeXMLText">Inventory text.</param>
    private void InitFromXML(string i_storeXMLText)
    {
        XMLReader reader = new XMLReader();
        XMLNode root = reader.read(i_storeXMLText);
        XPath xpath = new XPath();

        // Element names must match the asset exactly, including the "Catagory" and "Subcatagory"
        // spellings. The structure is Catagory, then Subcatagory, then item.
        XMLNodeList catagories = xpath.parse(root,"Catagory");
        foreach (XMLNode catagory in catagories)
        {
            // A missing name attribute gives an empty category name. The same holds for
            // subcategories below.
            string catagoryName = (catagory.attributes.ContainsKey("name")) ? catagory.attributes["name"] : string.Empty;
            XMLNodeList subcatagories = xpath.parse(catagory,"Subcatagory");
            foreach (XMLNode subcatagory in subcatagories) {
                string subcatagoryName = (subcatagory.attributes.ContainsKey("name")) ? subcatagory.attributes["name"] : string.Empty;
                XMLNodeList items = xpath.parse(subcatagory,"item");
                foreach (XMLNode item in items)
                {
                    StoreItem si;
                    // The type attribute selects the subclass to build. A missing or unknown type
                    // falls through to default, which builds a plain StoreItem.
                    string storeItemType = (item.attributes.ContainsKey("type")) ? item.attributes["type"] : string.Empty;
                    // This attribute is optional and defaults to false. Convert.ToBoolean accepts
                    // "true" or "false" in any case and throws FormatException for other text,
                    // such as "1".
                    bool unpurchasable = (item.attributes.ContainsKey("unpurchasable")) ? Convert.ToBoolean(item.attributes["unpurchasable"]) : false;
                    switch (storeItemType)
                    {
                        case "StorePetItem":
                            si = new StorePetItem(
                                catagoryName,
                                subcatagoryName,
                                Convert.ToInt32(item.attributes["uid"]),
                                item.attributes["name"],
                                Convert.ToInt32(item.attributes["price"]),
                                item.attributes["description"],
                                item.attributes["icon_name"],
                                Convert.ToInt32(item.attributes["positive"]),
                                unpurchasable,
                                item.attributes["dataName"],
                                item.attributes["petType"]);
                            break;
                        case "StoreClothingItem":
                            // This attribute is optional and defaults to false, so hair is kept
                            // unless the XML says otherwise.
                            bool remove_hair = (item.attributes.ContainsKey("remove_hair")) ? Convert.ToBoolean(item.attributes["remove_hair"]) : false;
                            si = new StoreClothingItem(
                                catagoryName,
                                subcatagoryName,
                                Convert.ToInt32(item.attributes["uid"]),
                                item.attributes["name"],
                                Convert.ToInt32(item.attributes["price"]),
                                item.attributes["description"],
                                Convert.ToInt32(item.attributes["index"]),
                                item.attributes["clothing_name"],
                                item.attributes["icon_name"],
                                Convert.ToInt32(item.attributes["positive"]),
                                unpurchasable,
                                remove_hair);
                            break;
                        // The type string "StoreHouseItem" builds a HouseholdStoreItem.
                        // allowPlacement defaults to false and maxAllowed defaults to 0 when
                        // absent.
                        case "StoreHouseItem":
                            si = new HouseholdStoreItem(
                                catagoryName,
                                subcatagoryName,
                                Convert.ToInt32(item.attributes["uid"]),
                                item.attributes["name"],
                                Convert.ToInt32(item.attributes["price"]),
                                item.attributes["description"],
                                item.attributes["icon_name"],
                                Convert.ToInt32(item.attributes["positive"]),
                                unpurchasable,
                                item.attributes["key"],
                                item.attributes.ContainsKey("allowPlacement") ? Convert.ToBoolean(item.attributes["allowPlacement"]) : false,
                                item.attributes.ContainsKey("maxAllowed") ? Convert.ToInt32(item.attributes["maxAllowed"]) : 0);
                            break;
                        case "StoreGroceryItem":
                            si = new StoreGroceryItem(
                                catagoryName,
                                subcatagoryName,
                                Convert.ToInt32(item.attributes["uid"]),
                                item.attributes["name"],
                                Convert.ToInt32(item.attributes["price"]),
                                item.attributes["description"],
                                item.attributes["icon_name"],
                                Convert.ToInt32(item.attributes["positive"]),
                                unpurchasable,
                                Convert.ToInt32(item.attributes["units"]));
                            break;
                        case "StoreWallpaperItem":
                            // No positive attribute is read for wallpaper. Its wallpaperName and
                            // wallType attributes are required, and the last argument is the
                            // literal 0.
                            si = new StoreWallpaperItem(
                                catagoryName,
                                subcatagoryName,
                                Convert.ToInt32(item.attributes["uid"]),
                                item.attributes["name"],
                                Convert.ToInt32(item.attributes["price"]),
                                item.attributes["description"],
                                item.attributes["icon_name"],
                                item.attributes["wallpaperName"],
                                item.attributes["wallType"],
                                unpurchasable,
                                0);
                            break;
                        case "RealEstateStoreItem":
                            // Passes 0 in the position where the other types pass the positive
                            // attribute. houseType is what findRealEstateItemByHouseType matches
                            // on.
                            si = new RealEstateStoreItem(
                                catagoryName,
                                subcatagoryName,
                                Convert.ToInt32(item.attributes["uid"]),
                                item.attributes["name"],
                                Convert.ToInt32(item.attributes["price"]),
                                item.attributes["description"],
                                item.attributes["icon_name"],
                                0,
                                unpurchasable,
                                Convert.ToInt32(item.attributes["houseType"]));
                            break;
                        case "HouseItemAttribute":
                            // Takes the same placement attributes as household items, with the
                            // same defaults, plus a required "attribute" value.
                            si = new HouseItemAttribute(
                                catagoryName,
                                subcatagoryName,
                                Convert.ToInt32(item.attributes["uid"]),
                                item.attributes["name"],
                                Convert.ToInt32(item.attributes["price"]),
                                item.attributes["description"],
                                item.attributes["icon_name"],
                                Convert.ToInt32(item.attributes["positive"]),
                                unpurchasable,
                                item.attributes["key"],
                                item.attributes.ContainsKey("allowPlacement") ? Convert.ToBoolean(item.attributes["allowPlacement"]) : false,
                                item.attributes.ContainsKey("maxAllowed") ? Convert.ToInt32(item.attributes["maxAllowed"]) : 0,
                                item.attributes["attribute"]);
                            break;
                        default: // The original item.
                            si = 
                            new StoreItem(
                                catagoryName,
                                subcatagoryName,
                                Convert.ToInt32(item.attributes["uid"]),
                                item.attributes["name"],
                                Convert.ToInt32(item.attributes["price"]),
                                item.attributes["description"],
                                item.attributes["icon_name"],
                                Convert.ToInt32(item.attributes["positive"]),
                                unpurchasable
                            );
                            break;
                    }
                    // Items are added in document order: category, then subcategory, then item.
                    // This order decides which duplicate the lookups return first.
                    storeItems.Add(si);
                }
            }
        }

        // This is set only after every item has been added. An exception while parsing leaves it
        // false and DataReady unfired.
        _dataReady = true;

        // Each listener runs once, and then the event is cleared.
        if (DataReady != null) {
            DataReady();
            DataReady = null;
        }
    }
}
