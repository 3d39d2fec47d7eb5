/*
 * Tracks the household items shown in the house scene and builds their Unity objects: active
 * items, at most one per type string, kept in a dictionary, and placed items kept in a list. A
 * lazily created singleton reaches the global data model and the scene grid, and holds a list of
 * zero-cost default item IDs that grows with the house type. Records in the household data become
 * EquippedHouseholdItem objects; their prefabs are loaded from Resources, parented under the
 * shared Items transform, registered with the grid and linked into XMLData. Removal disposes items
 * and can report the change to the data model, and UpdatePlacedItemCount fires after changes to
 * the placed list.
 */
using System.Collections.Generic;
using UnityEngine;
using BraveBexMobile.WebServices.ReturnObjects.Structs;
using System.Linq;

public class EquipedHouseholdItemManager : System.IDisposable  
{
	/// <summary>
	/// Active items keyed by item type string, so equipping a second item of the same type replaces
	/// the first. removeActiveItem stores null under the key instead of deleting it, which is why
	/// readers of Values skip null entries.
	/// </summary>
	private Dictionary<string, EquippedHouseholdItem> _equippedActiveItems;
    /// <summary>
    /// Placed items in the order they were equipped; several may share a type, and
    /// getFirstEquippedItemOfType returns the earliest one.
    /// </summary>
    private List<EquippedHouseholdItem> _equippedPlacedItems;
    /// <summary>
    /// Item IDs equipped for free by setDefaultItems and marked zeroCost when loaded from saved
    /// data. They are stored as floats and cast to long before lookup; values this size fit a float
    /// exactly, so the cast gives back the same integer.
    /// </summary>
    private List<float> _defaultItemIDs = new List<float>(new float[] { 410008f /* easy chair */, 410011f /* end table */, 410049f/* desk */, 410015f /* pendulum clock */, 410019f /* globe */, 410023f /* song birds*/, 410085f /* standing lamp */, 410024f });
	
	private GlobalDataModel globalDataModel;
    /// <summary>
    /// Scene grid used to test which side of a wall is walkable floor and to register instantiated
    /// objects.
    /// </summary>
    private Grid m_grid = null;
    private Transform _parent;

    /// <summary>
    /// Reads scene objects, so it needs "House Architecture" with a Grid to exist; without it
    /// GameObject.Find returns null and GetComponent throws. The grid is looked up before the data
    /// model check, so it is set even when the model is missing.
    /// </summary>
    public EquipedHouseholdItemManager()
    {
        _equippedActiveItems = new Dictionary<string, EquippedHouseholdItem>();
        _equippedPlacedItems = new List<EquippedHouseholdItem>();

        globalDataModel = BraveBexUtils.GetItSafely<GlobalDataModel>("Data Model/GlobalDataModel");
        m_grid = GameObject.Find("House Architecture").GetComponent<Grid>();
		// Without the data model the house type is unknown, and the default list keeps only its
		// eight base entries.
		if (globalDataModel == null) return;

        // The default list grows by type. VICTORIAN adds nothing, RANCH adds the storm door and
        // chimney (ten IDs), and MODERN adds the storm door, chimney, 410088 and 410089 (twelve
        // IDs).
        int housetype = globalDataModel.houseHold.HouseType;
        if (housetype != (int)HouseType.eHouseType.VICTORIAN) 
        {
            _defaultItemIDs.Add(410086f /* storm door */);
        }
        //if bungalow, add chimney
        if (housetype == (int)HouseType.eHouseType.RANCH || housetype == (int)HouseType.eHouseType.MODERN) 
        {
            _defaultItemIDs.Add(410087f /* chimney*/);
        }

        if(housetype == (int)HouseType.eHouseType.MODERN)
        {
            _defaultItemIDs.Add(410088f /* stairs*/);
        }
        if (housetype == (int)HouseType.eHouseType.MODERN)
        {
            _defaultItemIDs.Add(410089f /* stairs*/);
        }
    }
	
	/// <summary>
	/// Raised after a placed item is added or any item is removed; listeners can read
	/// GetPlacedItemsCount.
	/// </summary>
	public event BraveBexUtils.Action UpdatePlacedItemCount;

    /// <summary>
    /// Lazily finds the Items container under the house. Clearing _parent, as reset and equipHouse
    /// do, makes the next read look it up again in the rebuilt hierarchy.
    /// </summary>
    protected Transform parent
    {        // Perform once in the lifetime of EquippedHouseholdItemManager
        get
        {
            if (_parent == null)
            {                _parent = GameObject.Find("House Architecture/Items").transform;
            }

            return _parent;
        }

    }

    private static EquipedHouseholdItemManager _instance;
    /// <summary>
    /// Lets callers check for the singleton without the side effect of creating it through
    /// instance.
    /// </summary>
    public static  bool hasInstance()
    {
        return (_instance == null)?false:true;
    }

    /// <summary>
    /// The first read builds the manager, which runs the scene lookups in the constructor; after
    /// Dispose the next read builds a fresh one.
    /// </summary>
    public static EquipedHouseholdItemManager instance
    {
        get {
            if(_instance == null)
            {                _instance = new EquipedHouseholdItemManager();
            }
            return _instance;
	    }
    }

    /// <summary>
    /// Clears the singleton slot, drops event subscribers and empties both collections. The
    /// equipped items are not disposed here, and any method that touches the collections after this
    /// call throws because they are null.
    /// </summary>
    public void Dispose () {
        _instance = null;
                
        UpdatePlacedItemCount = null;
        _parent = null;

        _equippedActiveItems.Clear();
        _equippedActiveItems = null;

        _equippedPlacedItems.Clear();
        _equippedPlacedItems = null;

        globalDataModel = null;
        m_grid = null;
    }

    /// <summary>
    /// Replaces both collections with empty ones without disposing their items or raising
    /// UpdatePlacedItemCount, and forgets the cached Items parent.
    /// </summary>
    public void reset()
    {
        _equippedActiveItems = new Dictionary<string, EquippedHouseholdItem>();
        _equippedPlacedItems = new List<EquippedHouseholdItem>();
        
        _parent = null;
    }

    /// <summary>
    /// Each default ID becomes a new zero-cost item equipped as active with a database update.
    /// equipActiveItem reports only a uid that differs from the one already held for that type, so
    /// calling this again does not send repeat updates.
    /// </summary>
    public void setDefaultItems()
    {
        // equip items that should be there by default
        foreach (float item_uid in _defaultItemIDs)
        {
            Debug.Log("I'm in setDefaultItems() " + createDefaultItem(item_uid).uid);
            equipActiveItem(createDefaultItem(item_uid), true);
        }
    }

    /// <summary>
    /// Linear scan using exact float equality; a uid matches only if it equals one of the listed
    /// IDs.
    /// </summary>
    private bool isDefaultItem(float i_uid)
    {
        foreach (float item_uid in _defaultItemIDs)
        {
            if(i_uid == item_uid)
            {                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// The definition lookup result is passed straight to CreateFromHouseholdItem, so an ID with no
    /// household item gives whatever that factory makes of a null definition.
    /// </summary>
    private EquippedHouseholdItem createDefaultItem(float uid)
    {
        EquippedHouseholdItem item = EquippedHouseholdItem.CreateFromHouseholdItem(HouseholdItemManager.getHouseholdItemByID((long)uid));
        item.zeroCost = true;
        return item;
    }

    /// <summary>
    /// Rebuilds active items from the saved uid list. IDs whose definition is missing are skipped,
    /// wallpaper IDs repaint every wall, and everything else is equipped without a database update,
    /// because the data already came from the model.
    /// </summary>
    public void equipActiveItems() 
	{
		foreach (float uid in globalDataModel.houseHold.activeItems) 
		{
            HouseholdItem item = HouseholdItemManager.getHouseholdItemByID((long)uid);

            if (item != null)
			{            // special case: apply wallpaper to entire house
				// Wallpaper IDs fill the range 500000 to 509999. They are painted onto walls and
				// never enter _equippedActiveItems.
				if (uid >= 500000 && uid < 510000)
				{
                    MeshRenderer[] renderers = GameObject.Find("House Architecture/Walls").GetComponentsInChildren<MeshRenderer>();
					
                    foreach (MeshRenderer cur_rend in renderers) 
					{
						// The material is loaded again for every wall renderer. If Materials/<key>
						// does not exist, no wall changes.
						Material prefab = Resources.Load("Materials/" + item.key, typeof (Material)) as Material;
						
						if (prefab)
						{
                        //assign texture to wall
                        Material mat = new Material(prefab);
	
                        Texture currentTexture = mat.GetTexture("_MainTex");
                        int faceToSet = -1;
                        int numFacesToSet = 0;
                        Vector3 position = cur_rend.transform.position;
                        Vector2 textureScale = mat.GetTextureScale("_MainTex");

                        // A wall longer along z has its faces toward negative and positive x, so
                        // the cells 85 units to each side are tested; otherwise the cells 85 units
                        // along z are tested. Only sides that open onto walkable floor get the
                        // wallpaper.
                        if (cur_rend.transform.localScale.z > cur_rend.transform.localScale.x)
                        {
                            if (m_grid.TranslateToCell(position.x - 85, position.z).floorType == (int)CellTypes.Walkable)
                            {                                faceToSet = 2;
                                numFacesToSet++;
                            }
                            if (m_grid.TranslateToCell(position.x + 85, position.z).floorType == (int)CellTypes.Walkable)
                            {                                faceToSet = 3;
                                numFacesToSet++;
                            }
                            // Horizontal tiling is the wall length divided by the texture width in
                            // pixels; for example a wall scaled 512 along z with a 256-pixel
                            // texture repeats it twice.
                            textureScale.x = cur_rend.transform.localScale.z / currentTexture.width;
                        }
                        else
                        {                            if (m_grid.TranslateToCell(position.x, position.z - 85).floorType == (int)CellTypes.Walkable)
                            {                                faceToSet = 0;
                                numFacesToSet++;
                            }
                            if (m_grid.TranslateToCell(position.x, position.z + 85).floorType == (int)CellTypes.Walkable)
                            {                                faceToSet = 5;
                                numFacesToSet++;
                            }
                            textureScale.x = cur_rend.transform.localScale.x / currentTexture.width;
                        }

                        mat.SetTextureScale("_MainTex", textureScale);

                        Material[] mats = cur_rend.materials;
                        // When both sides are walkable the later test wins, so faceToSet holds 3
                        // or 5, and the face from Flip is painted too. When neither side is
                        // walkable, the wall keeps its materials.
                        if(numFacesToSet > 0)
                        {
                            mats[faceToSet] = mat;
                            if(numFacesToSet > 1)
                            {                                int oppositeFaceToSet = HouseBuilder.WallCubeFaces.Flip(faceToSet);
                                mats[oppositeFaceToSet] = mat;
                            }
                        }
                            // Renderer.materials returns a copy of the array, so the edited array
                            // must be assigned back for the change to show.
                            cur_rend.materials = mats;
                        }
					}
				}
				
				// everything else is an added item 
				else 
				{
                    EquippedHouseholdItem equippedItem = EquippedHouseholdItem.CreateFromHouseholdItem(item);
                    // Saved items that match a default ID are marked zeroCost, the same as items
                    // made by createDefaultItem.
                    if(isDefaultItem(equippedItem.uid))
                    {                        equippedItem.zeroCost = true;
                    }
                    equipActiveItem(equippedItem);
				}
			}
		}
	}

    // equip all placed items.
	public void equipPlacedItems() 
	{
		// Each placed record is turned into an item and equipped. A record whose dataID matches an
		// already equipped item is rejected by equipPlacedItem.
		foreach(PlacedItemData placedItem in globalDataModel.houseHold.placedItems)
		{
            EquippedHouseholdItem equippedItem = EquippedHouseholdItem.CreateFromPlacedItemData(placedItem);
            equipPlacedItem(equippedItem);
        }

        // equipPlacedItem raises the event for every item it equips, so the extra call is needed
        // only when nothing was placed, letting listeners see a count of zero.
        if (UpdatePlacedItemCount != null && _equippedPlacedItems.Count == 0)
        {            UpdatePlacedItemCount();
        }
    }

    /// <summary>
    /// Can return null either for a type never equipped or for one cleared by removeActiveItem.
    /// </summary>
    public EquippedHouseholdItem getActiveItemCurrentlyEquippedByType(string i_type)
    {
        if (_equippedActiveItems.ContainsKey(i_type))
        {            return _equippedActiveItems[i_type];
        }

        return null;
    }

    /// <summary>
    /// The active item takes precedence; otherwise the earliest placed item of that type is
    /// returned, or null.
    /// </summary>
    public EquippedHouseholdItem getFirstEquippedItemOfType(string i_type)
    {
        EquippedHouseholdItem activeItem = getActiveItemCurrentlyEquippedByType(i_type);

        if (activeItem != null)
        {            return activeItem;
        }

        foreach (EquippedHouseholdItem item in _equippedPlacedItems)
        {
            if (item.type == i_type)
            {                return item;
            }

        }

        return null;
    }

    public bool hasEquippedItemOfType(string i_type)
    {
        return (getFirstEquippedItemOfType(i_type) == null) ? false : true;
    }

    /// <summary>
    /// Applies a wallpaper pattern to every wall with the same face selection and tiling as
    /// equipActiveItems, then swaps the stored wallpaper ID in the household's active list.
    /// </summary>
    public void equipWallpaper( long uid, string pattern, string type )
    {
        if (pattern == null || type == null)
        {
            Debug.LogWarning("ERROR: No wallpaper to equip");
            return;
        }
        
        MeshRenderer[] renderers = GameObject.Find("House Architecture/Walls").GetComponentsInChildren<MeshRenderer>();
		
        foreach (MeshRenderer cur_rend in renderers) 
		{
            // The pattern names a material under Resources/Materials; if it is missing, the walls
            // stay unchanged but the ID swap below still runs.
            Material prefab = Resources.Load("Materials/" + pattern, typeof(Material)) as Material;

            if (prefab)
            {
                //assign texture to wall
                Material mat = new Material(prefab);

                Texture currentTexture = mat.GetTexture("_MainTex");
                int faceToSet = -1;
                int numFacesToSet = 0;
                Vector3 position = cur_rend.transform.position;
                Vector2 textureScale = mat.GetTextureScale("_MainTex");

                if (cur_rend.transform.localScale.z > cur_rend.transform.localScale.x)
                {
                    if (m_grid.TranslateToCell(position.x - 85, position.z).floorType == (int)CellTypes.Walkable)
                    {
                        faceToSet = 2;
                        numFacesToSet++;
                    }
                    if (m_grid.TranslateToCell(position.x + 85, position.z).floorType == (int)CellTypes.Walkable)
                    {
                        faceToSet = 3;
                        numFacesToSet++;
                    }
                    textureScale.x = cur_rend.transform.localScale.z / currentTexture.width;
                }
                else
                {
                    if (m_grid.TranslateToCell(position.x, position.z - 85).floorType == (int)CellTypes.Walkable)
                    {
                        faceToSet = 0;
                        numFacesToSet++;
                    }
                    if (m_grid.TranslateToCell(position.x, position.z + 85).floorType == (int)CellTypes.Walkable)
                    {
                        faceToSet = 5;
                        numFacesToSet++;
                    }
                    textureScale.x = cur_rend.transform.localScale.x / currentTexture.width;
                }

                mat.SetTextureScale("_MainTex", textureScale);

                Material[] mats = cur_rend.materials;
                if(numFacesToSet > 0)
                {
                    mats[faceToSet] = mat;
                    if(numFacesToSet > 1)
                    {                        int oppositeFaceToSet = HouseBuilder.WallCubeFaces.Flip(faceToSet);
                        mats[oppositeFaceToSet] = mat;
                    }
                }

                cur_rend.materials = mats;
                
            }

        }
        // remove current wallpaper from the list, add the new one
        long currentWallpaperID = globalDataModel.houseHold.getCurrentWallpaperID();
        
        // Removing the current ID and adding the new one keeps a single wallpaper entry even when
        // the same ID is equipped again.
        globalDataModel.houseHold.activeItems.Remove(currentWallpaperID);
        globalDataModel.houseHold.activeItems.Add(uid);

        // The data model is told only about a real change; re-equipping the current wallpaper
        // leaves it alone.
        if(uid != currentWallpaperID)
        {            globalDataModel.UpdateActiveItems(uid, currentWallpaperID);
        }
	}
    
    /// <summary>
    /// Coroutine, so it must be started with StartCoroutine. It sells the other owned houses,
    /// destroys the current house geometry, waits one frame, then rebuilds the house through
    /// HouseBuilder.
    /// </summary>
    public System.Collections.IEnumerator equipHouse(RealEstateStoreItem house)
    {
        // --- Sell Old Houses ---
        int count = globalDataModel.Player.OwnedItems.Count;
        // Sold entries are removed in place, so i and count both step back to look again at the
        // element that moved into slot i. Example: owned [510001, 100, 510002] when equipping
        // 510002: slot 0 is sold and removed, i returns to 0, then 100 and 510002 are kept.
        for (int i = 0; i < count; ++i)
        {
            long itemId = globalDataModel.Player.OwnedItems[i];
            // IDs from 510000 to 519999 are houses; the house being equipped is kept.
            if (itemId >= 510000 && itemId <= 519999 && itemId != house.uid)
            {
                globalDataModel.SellItem(itemId, 20000);
                globalDataModel.Player.OwnedItems.RemoveAt(i);
                --count;
                --i;
            }
        }

        // --- Equip New House --- 
        globalDataModel.houseHold.HouseType = house.houseType;

        GameObject architecture = GameObject.Find("House Architecture");
        // Object.Destroy takes effect only at the end of the frame, so the old children still
        // exist until after the yield below.
        Object.Destroy(architecture.transform.Find("Items").gameObject);
        Object.Destroy(architecture.transform.Find("Walls").gameObject);
        Object.Destroy(architecture.transform.Find("Floors").gameObject);
        Object.Destroy(architecture.transform.Find("Decals").gameObject);
        Object.Destroy(architecture.transform.Find("Baseboard").gameObject);
        _parent = null; // getter will parent to new built HouseArchitecture on next use

        // create a new empty Item parent (can only get rid of it after end of
        // current frame due to Unity's destroy object semantics)
        GameObject itemsContainerObj = new GameObject("Items");
        // The new Items container exists immediately, so the parent getter can find an Items
        // object again after the old one is gone.
        itemsContainerObj.transform.parent = architecture.transform;

        // let current frame finish so the new empty 
        // Item parent can take effect.
        globalDataModel.StartCoroutine(BraveBexUtils.CleanUpAfterDestruction());
        // Yields one frame so the destroyed children are gone before the builder runs.
        yield return 0;

        HouseBuilder houseBuilder = architecture.GetComponent<HouseBuilder>();
        // Awake and Start are called by hand so the existing HouseBuilder component builds again
        // for the new HouseType set above.
        houseBuilder.Awake();
        houseBuilder.Start();
        
        UIPanelManager.instance.Dismiss();
    }

    /// <summary>
    /// Instantiates the prefab of each subpart of the item at its saved position, adds the item to
    /// the placed list, sets up garden plots when GardenPlotManager treats it as a garden, and
    /// raises UpdatePlacedItemCount.
    /// </summary>
    public void equipPlacedItem(EquippedHouseholdItem i_item)
    {
        // make sure item hasn't been equipped
        foreach (EquippedHouseholdItem equipped_item in _equippedPlacedItems)
        {
            // Items with no saved ID (dataID zero or less) are skipped, so unsaved items never
            // count as duplicates, not even by reference.
            if (equipped_item.dataID <= 0) continue;

            if (object.ReferenceEquals(equipped_item, i_item) || equipped_item.dataID == i_item.dataID)
            {                Debug.LogWarning("WARNING: trying to equip a duplicate item.");
                return;
            }
        }

        HouseholdItem householdItemObj = i_item.itemDefinition;
        // Load and position the placed item's subparts.
        GameObject subItemGameObj;
        PlacedItemData placedItemData = i_item.placedItemData;
        if (householdItemObj != null)
        {        
			// The count is taken once. A single-subpart item is always built, while a multi-part
			// item builds only the subparts whose linkedID is null.
			int numFurnitureItems = householdItemObj.furnitureItems.Count;
            foreach (FurnitureItem furnitureItem in householdItemObj.furnitureItems)
            {                // Truncate linked items.
                if (numFurnitureItems == 1 || furnitureItem.linkedID == null)
                {                    
					subItemGameObj = Resources.Load("GameItems/" + furnitureItem.definitionName, typeof(GameObject)) as GameObject;
                    if (subItemGameObj)
                    {                        // Set position and rotation of the prefab based on loaded
                        // template game object in the game assets.
                        Quaternion quat = subItemGameObj.transform.rotation;

                        // If the item has a database entry containing scene data,
                        // then override the angle specified in the game asset.
                        if (placedItemData != null && placedItemData.Orientation != 0)
                            quat = Quaternion.Euler(0, placedItemData.Orientation, 0);

                        // The world x comes from PosY and the world z from PosX, with y fixed at
                        // zero.
                        GameObject placedObj = Object.Instantiate(subItemGameObj,
                            new Vector3(placedItemData.PosY, 0, placedItemData.PosX),
                            quat) as GameObject;
                        placedObj.name = subItemGameObj.name;
                        // The parent getter looks up the Items container lazily, so this also
                        // works right after equipHouse has replaced it.
                        placedObj.transform.parent = parent; //transform all placed items into House Architecture/Items/
                        placedObj.AddComponent(typeof(FootprintComponent));

                        // Assign the item to a grid cell. (internal object array)
                        if (m_grid && globalDataModel.AtHome)
                        {                            m_grid.AddObject(placedObj);
                        }

                        // Indexing the dictionary throws if no definition is keyed by the prefab
                        // name. When several subparts are built, i_item.gameObject ends up holding
                        // the last one.
                        XMLData.houseHoldItems[subItemGameObj.name].item = placedObj;
                        i_item.gameObject = placedObj;
                    }
                    else
                    {                        Debug.Log("gameitem not found with defname: " + furnitureItem.definitionName);
                    }
                }
            }
        }

        // The item is listed even if no prefab loaded, so the count and the lookups include it
        // without a game object.
        _equippedPlacedItems.Add(i_item);

        if (GardenPlotManager.Instance.IsGarden(i_item))
        {            GardenPlotManager.Instance.EquipGardenPlotsForGardenItem(i_item);
        }

        if(UpdatePlacedItemCount != null)
        {            UpdatePlacedItemCount();
        }
    }

    /// <summary>
    /// Removes the item without touching the database.
    /// </summary>
    public void removeEquippedItem(EquippedHouseholdItem i_item)
    {
        removeEquippedItem(i_item, false);
    }

    /// <summary>
    /// Finds the item first among placed items and then as the active item for its type. A placed
    /// item is disposed and, when asked and not a garden, removed from the data model, while garden
    /// plots get the flag themselves.
    /// </summary>
    public void removeEquippedItem(EquippedHouseholdItem i_item, bool i_updateDatabase)
    {        if (i_item == null)
        {            Debug.LogWarning("ERROR: No item to remove");
            return;
        }

        // This check comes before any lookup, so an active item without placedItemData cannot be
        // removed through this method.
        if (i_item.placedItemData == null)
        {            Debug.LogWarning("Warning: trying to REMOVE a placed item with no placedItemData");
            return;
        }

        int index = _equippedPlacedItems.IndexOf(i_item);

        if(index >= 0)
        {            bool isGarden = GardenPlotManager.Instance.IsGarden(i_item);

            if(isGarden)
            {                GardenPlotManager.Instance.RemoveAllPlotsForGardenItem(i_item, i_updateDatabase);
            }

            // RemoveRange at the found index removes exactly the one entry IndexOf matched.
            _equippedPlacedItems.RemoveRange(index, 1);
            i_item.dispose();
            if (i_updateDatabase && !isGarden)
            {                globalDataModel.RemovePlacedItem(i_item);
            }
        }
        else if (_equippedActiveItems.ContainsKey(i_item.type) && _equippedActiveItems[i_item.type] == i_item)
        {            removeActiveItem(i_item.type, i_updateDatabase);
        }
        else
        {            Debug.LogWarning("Warning: trying to REMOVE a placed item that was not found in the equipment list");
        }

        // Raised on every path past the null checks, including when the item was not found.
        if (UpdatePlacedItemCount != null)
        {            UpdatePlacedItemCount();
        }
    }

    public void equipActiveItem(EquippedHouseholdItem i_item)
    {
        equipActiveItem(i_item, false, false);
    }

    public void equipActiveItem(EquippedHouseholdItem i_item, bool i_updateDatabase)
    {
        equipActiveItem(i_item, i_updateDatabase, false);
    }

    /// <summary>
    /// Sets i_item as the active item for its type, instantiates each subpart at its definition's
    /// position, reports the uid change when i_updateDatabase is set, and disposes the previous
    /// item of that type once the new one is in place.
    /// </summary>
    public void equipActiveItem(EquippedHouseholdItem i_item, bool i_updateDatabase, bool newItem)
    {        if (i_item == null)
        {            Debug.Log("ERROR: No item to equip");
            return;
        }

        EquippedHouseholdItem oldActiveItem = null;

        if (_equippedActiveItems.ContainsKey(i_item.type))
        {            oldActiveItem = _equippedActiveItems[i_item.type];
        }

        bool resetBurgularyDisaster = false;

        // While a burglary disaster is active, equipping a TV over an existing one ends the
        // disaster. Re-equipping the same TV uid returns at once, without building or disposing
        // anything.
        if (globalDataModel.houseHold.hasDisaster(DisasterType.BURGLURY) 
            && i_item.type == "TV" 
            && oldActiveItem != null)
        {            
			// reset the burglar alarm, since they took away their suspicion that we stole the tv...
            if (oldActiveItem.uid == i_item.uid)
            {                return;
            }

            resetBurgularyDisaster = true;
            DisasterManager.instance.fixDisaster(DisasterType.BURGLURY);
            globalDataModel.houseHold.removeDisaster(DisasterType.BURGLURY);
        }

        // Equipping the exact same object again skips instantiation and the database report.
        if (oldActiveItem != i_item) // we don't need it if it's already in the list.
        {            _equippedActiveItems[i_item.type] = i_item;

            HouseholdItem householdItemObj = i_item.itemDefinition;
            // Load and position the subparts.
            GameObject subItemGameObj;
            if (householdItemObj != null)
            {                foreach (FurnitureItem furnitureItem in householdItemObj.furnitureItems)
                {
                    subItemGameObj = Resources.Load("GameItems/" + furnitureItem.definitionName, typeof(GameObject)) as GameObject;
                    if (subItemGameObj)
                    {                        // Set position and rotation of the prefab based on loaded
                        // template game object in the game assets.
                        Quaternion quat = subItemGameObj.transform.rotation;

                        // If the item has a database entry containing scene data,
                        // then override the angle specified in the game asset.
                        if (furnitureItem != null &&
                            furnitureItem.orientation != 0)
                        {                            quat = Quaternion.Euler(0, (float)furnitureItem.orientation, 0);
                        }

                        // Unlike placed items, active items use the fixed position from the
                        // furniture definition, not saved placement data.
                        GameObject placedObj = Object.Instantiate(subItemGameObj, furnitureItem.position, quat) as GameObject;

                        placedObj.name = subItemGameObj.name;
                        placedObj.transform.parent = parent; //transform all placed items into House Architecture/Items/
                        placedObj.AddComponent(typeof(FootprintComponent));

                        // Assign the item to a grid cell. (internal object array)
                        if (m_grid && globalDataModel.AtHome)
                        {                            m_grid.AddObject(placedObj);
                        }

                        // Throws if no definition is keyed by the prefab name. The object is
                        // stored on both the item and the furniture entry, and the item's field
                        // ends up holding the last subpart.
                        XMLData.houseHoldItems[subItemGameObj.name].item = placedObj;

                        i_item.gameObject = placedObj;
                        furnitureItem.gameObject = placedObj;
                    }
                    
                }
            }

            if (i_updateDatabase)
            {                float newactiveuid = i_item.uid;
                // -1 stands for no previous item, so the first item of a type is reported as
                // replacing nothing.
                float oldactiveuid = (oldActiveItem != null) ? oldActiveItem.uid : -1;

                if (newactiveuid != oldactiveuid)
                {                    globalDataModel.UpdateActiveItems((long)newactiveuid, (long)oldactiveuid);
                }
            }
        }

        // The old item is disposed only after the replacement is built.
        if (oldActiveItem != null && oldActiveItem != i_item)
        {            oldActiveItem.dispose();
        }
    }

    public void removeActiveItem(string i_type)
    {
        removeActiveItem(i_type, false);
    }

    /// <summary>
    /// Reads the dictionary with the indexer, which throws KeyNotFoundException for a type that was
    /// never equipped. The key is then set to null, not deleted, so later lookups return null.
    /// </summary>
    public void removeActiveItem(string i_type, bool i_updateDatabase)
    {        
        EquippedHouseholdItem equippedItem = _equippedActiveItems[i_type];
        _equippedActiveItems[i_type] = null;

        if (i_updateDatabase)
        {            
            float oldActiveUid = (equippedItem != null) ? equippedItem.uid : -1;
            // -1 as the new uid reports that the type now has no active item; the old uid is -1 if
            // the slot was already empty.
            globalDataModel.UpdateActiveItems(-1L, (long)oldActiveUid);
        }

        if (equippedItem != null)
        {            equippedItem.dispose();
        }
    }

    /// <summary>
    /// Returns the game object of the first equipped item, placed items first and then active ones,
    /// that has a furniture entry whose characterID equals link. Matching items without a game
    /// object are passed over, and null is returned when nothing matches.
    /// </summary>
    public GameObject FindLinkedItem(string link)
    {
        foreach (EquippedHouseholdItem item in _equippedPlacedItems)
        {
            if (item.itemDefinition == null) continue;

            foreach (FurnitureItem furnitureItem in item.itemDefinition.furnitureItems)
            {
                if (furnitureItem.characterID == link)
                {
                    if (item.gameObject != null)
                    {                        return item.gameObject;
                    }
                }
            }
        }

        foreach (EquippedHouseholdItem item in _equippedActiveItems.Values)
        {
            if (item == null || item.itemDefinition == null) continue;

            foreach (FurnitureItem furnitureItem in item.itemDefinition.furnitureItems)
            {
                if (furnitureItem.characterID == link)
                {
                    if (item.gameObject != null)
                    {
                        return item.gameObject;
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Returns an object, not a game object: an EquippedHouseholdItem whose furniture definition
    /// lists the disaster, or else a StaticItem from XMLData. Placed items are searched first, then
    /// active items, then static items, and null is returned when none match.
    /// </summary>
    public object FindDisasterObject(string disaster)
    {
        foreach (EquippedHouseholdItem item in _equippedPlacedItems)
        {
            if (item.itemDefinition == null) continue;

            foreach (FurnitureItem furnitureItem in item.itemDefinition.furnitureItems)
            {
                if(XMLData.houseHoldItems.ContainsKey(furnitureItem.definitionName))
                {
                    HouseholdItemDefinition definition = XMLData.houseHoldItems[furnitureItem.definitionName];

                    if(definition.disaster != null)
                    {
                        // IndexOf is a substring test, so the name passed in matches any disaster
                        // string that contains it.
                        if (definition.disaster.IndexOf(disaster) > -1)
                        {
                            if (item.gameObject != null)
                            {
                                return item;
                            }
                        }
                    }
                }
            }
        }

        foreach (EquippedHouseholdItem item in _equippedActiveItems.Values)
        {
            if (item == null || item.itemDefinition == null) continue;

            foreach (FurnitureItem furnitureItem in item.itemDefinition.furnitureItems)
            {
                if (XMLData.houseHoldItems.ContainsKey(furnitureItem.definitionName))
                {
                    HouseholdItemDefinition definition = XMLData.houseHoldItems[furnitureItem.definitionName];

                    if (definition.disaster != null)
                    {
                        if (definition.disaster.IndexOf(disaster) > -1)
                        {
                            if (item.gameObject != null)
                            {
                                return item;
                            }
                        }
                    }
                }
            }
        }

        // Static items need no game object, so the first one whose definition lists the disaster
        // is returned.
        foreach (StaticItem item in XMLData.staticItems)
        {
            if (XMLData.houseHoldItems.ContainsKey(item.Definition))
            {
                var staticItem = XMLData.houseHoldItems[item.Definition];
                if(staticItem.disaster != null)
                {
                    if (staticItem.disaster.IndexOf(disaster) > -1)
                    {
                        return item;
                    }
                }
            }
        }

        return null;
    }

    public int GetPlacedItemsCount() 
    {
        return _equippedPlacedItems.Count;
    }

    /// <summary>
    /// List.Find returns null when no placed item has that dataID; items with equal IDs give the
    /// earliest.
    /// </summary>
    public EquippedHouseholdItem FindPlacedItemByDataID(long id)
    {
        return _equippedPlacedItems.Find((a) => a.dataID == id);
    }

    /// <summary>
    /// Matches a Unity instance ID against each item's stored game object only. For multi-part
    /// items that is the last subpart built, so the IDs of other subparts find nothing.
    /// </summary>
    public EquippedHouseholdItem FindItemByInstance(int id)
    {
        foreach (EquippedHouseholdItem item in _equippedPlacedItems)
        {            if (item.gameObject != null && item.gameObject.GetInstanceID() == id)
            {                return item;
            }
        }

        foreach (EquippedHouseholdItem item in _equippedActiveItems.Values)
        {            if (item != null && item.gameObject != null && item.gameObject.GetInstanceID() == id)
            {                return item;
            }
        }

        return null;
    }
}
