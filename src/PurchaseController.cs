/*
 * Carries out store and insurance purchases. It checks that the household can afford the price,
 * then asks GlobalDataModel to post the purchase with a callback. Only a zero result code leads to
 * spending the money, adding positives, reporting the quest action and tracking events, and
 * equipping the item. equipItem records ownership and dispatches by item type to clothing,
 * household placement, wallpaper, pets or real estate. A lazily created static instance holds the
 * scene lookups; it is rebuilt when either lookup turns null, and Dispose clears it.
 */
using UnityEngine;
using BraveBexMobile.WebServices.Enums;

public class PurchaseController : System.IDisposable
{
	
	public const string PURCHASE_COMPLETED = "purchaseCompleted";
  
	private static PurchaseController _instance = null;
	
	private GlobalDataModel globalDataModel;
	public SoundFXManager soundFXManager;
	
	public  PurchaseController()
	{
		globalDataModel = GameObject.Find("Data Model/GlobalDataModel").GetComponent<GlobalDataModel>();
		soundFXManager = GameObject.Find("SoundFXManager").GetComponent<SoundFXManager>();
		
	}
	
	
	
	public static PurchaseController instance  {
		get {
			// a house scene loaded since (or a new data model after a log-out) gets a new controller
			if (_instance == null || _instance.globalDataModel == null || _instance.soundFXManager == null) {
				_instance = new PurchaseController();
			}
			return _instance;
		}
	}
	
	/// <summary>
	/// Dispose only drops the static reference, so the next read of instance builds a fresh
	/// controller with new lookups.
	/// </summary>
	public void Dispose(){
		_instance = null;
	}
	
	/// <summary>
	/// Runs only from the success branch of the purchase callback. The price is deducted and the
	/// positives added before the quest action is reported.
	/// </summary>
	public void successfulPurchase(StoreItem i_item)
	{
		soundFXManager.PlaySound("bravebex_sfx_Money");
		globalDataModel.houseHold.SpendMoney(i_item.price);//actually spend the money
		globalDataModel.houseHold.AddPositives(i_item.positive);//add our positive value to the household
		QuestManager.instance.HandleQuestRelatedAction(QuestActionType.PURCHASE, i_item);
		
		string omnitureEvent = string.Empty;
		
		// Each item gets exactly one tracking label, from the first type test that matches;
		// anything unmatched is reported as an other purchase.
		if(i_item is HouseholdStoreItem)
		{
			GATrackingSingleton.GenericEvent("houseItemPurchase");
			omnitureEvent = "iBraveBex:House Item Purchase";
			// The extra gardening event is only possible for household items.
			if(GardenPlotManager.Instance.IsStoreItemAGarden(i_item))
			{
				GATrackingSingleton.GenericEvent("gardeningPurchaseGarden");
			}
		}
		else if(i_item is StoreClothingItem)
		{
			omnitureEvent = "iBraveBex:Clothing Item Purchase";
		} else if( i_item is StorePetItem)
		{
			omnitureEvent = "iBraveBex:Pet Purchase";
		} else if( i_item is StoreWallpaperItem)
		{
			omnitureEvent = "iBraveBex:Wallpaper Item Purchase";
		} else if( i_item is RealEstateStoreItem)
		{
			omnitureEvent = "iBraveBex:Real Estate Purchase";
		}
		else
		{
			omnitureEvent = "iBraveBex:Other Purchase";
		}
		// The item price is passed as the event's numeric value.
		OCTrackingSingleton.GenericEvent(new string[]{"event35", "event8"}, omnitureEvent, string.Empty, ";;;;event35=", i_item.price);
	}
   
	public void purchaseInsurance(InsuranceType i_insurance)
	{
		// Affordability is only checked here; the payment is deducted later, in the callback,
		// after the server reports success. When money is short, only a warning is logged.
		if (globalDataModel.houseHold.CanAffordToSpend(i_insurance.payment))
		{
			globalDataModel.PurchaseInsurance(purchaseInsuranceCompleteResultHandler, i_insurance);
		} else
		{
			Debug.LogWarning("Error: was able to purchase insurance without enough money to do so.  Make sure this is handled before you get here.");
		}
	}
   
	/// <summary>
	/// e is the result code: 0 means success, and any other value is converted to eBraveBexError
	/// for logging.
	/// </summary>
	private void purchaseInsuranceCompleteResultHandler(int e, InsuranceType insurance)
	{
		if (e == 0)
		{
			globalDataModel.houseHold.SpendMoney(insurance.payment);//actually spend the money
			globalDataModel.houseHold.addInsuranceType(insurance);//add the insurance to this household
			QuestManager.instance.HandleQuestRelatedAction(QuestActionType.HHINSURANCE, insurance);
			
			//add to and set a new timed action
			TimedActionType wTimedActionType = TimedActionType.PAY_INSURANCE;
			float baseWaitTime = wTimedActionType.waitTime;
			// The shared PAY_INSURANCE wait time is scaled by the payment interval while the
			// action is built and queued; for example, 60 with interval 3 gives 180. It is
			// restored at the end so the change does not outlast this call.
			wTimedActionType.waitTime = wTimedActionType.waitTime * insurance.paymentInterval;
			TimedAction wTimedAction = new TimedAction(wTimedActionType, insurance.uid.ToString());
			
		
			// lastTimeUsed is the current UTC time in milliseconds since the Unix epoch, plus half
			// a millisecond.
			wTimedAction.lastTimeUsed = (System.DateTime.Now.ToUniversalTime() - new System.DateTime(1970, 1, 1)).TotalMilliseconds + .5;
			TimedActionManager.instance.addAction(wTimedAction);
			// Queues a low-priority post carrying the action type id, the timestamp and the
			// insurance uid as the object id.
			TimedActionManager.instance.queueActionUpdateForPost(globalDataModel.BuildTimedActionUpdateInput(wTimedActionType.id, wTimedAction.lastTimeUsed, wTimedAction.objectId), (int)eTimeActionUpdatePostPriorityType.LOW);
			wTimedActionType.waitTime = baseWaitTime;
			
			OCTrackingSingleton.GenericEvent(new string[]{"event35", "event8"}, "iBraveBex:Insurance Purchase", string.Empty, ";;;;event35=", insurance.payment);
		} else
		{
			Debug.Log("Error: purchaseInsuranceCompleteResultHandler... Error was: " + eBraveBexErrorLookup.eBraveBexErrorToString((eBraveBexError)e));
		}
		
	}
	
	public void purchaseItem(StoreItem i_item)
	{
		// No character is passed, so a clothing item bought this way is recorded as owned but not
		// worn, because equipItem stops when the character is null.
		purchaseItem(i_item, null);
	}
	
	
	public void purchaseItem(StoreItem i_item, Character i_character)
	{
		// When money is short, a popup shows the price and item name and nothing is posted.
		if (globalDataModel.houseHold.CanAffordToSpend(i_item.price))
		{
			globalDataModel.PurchaseItem(purchaseItemCompleteResultHandler, i_item, i_character);
		} else
		{
			EZGUIController.AddPopup("Not Enough Money", "\n\n\nSorry, you need " + i_item.price + " coins\nto buy " + i_item.name + ".");
			Debug.LogWarning("Error: was able to purchase item without enough money to do so.  Make sure this is handled before you get here.");
		}
	}
	
	private void purchaseItemCompleteResultHandler(int e, StoreItem item, Character character)
	{
	    // successfulPurchase runs before equipItem, so money and quest progress change before the
	    // item joins OwnedItems.
	    if (e == 0)
		{
			successfulPurchase(item);
		    equipItem(item.uid, character);
		} else
		{
	        Debug.LogWarning("t#result.Erroval is: " + e);
			Debug.LogWarning("Error: purchaseItemCompleteResultHandler... Error was: " + eBraveBexErrorLookup.eBraveBexErrorToString((eBraveBexError)e));
			
		}
	
	}
	
	public void equipItem(long uid)
	{
		equipItem(uid, null);
	}
	
	/// <summary>
	/// The item is looked up again by uid in the XML provider. An unknown uid logs a warning and
	/// returns before any state changes.
	/// </summary>
	public void equipItem(long uid, Character character)
	{
	    StoreItem item = XMLStoreItemProvider.findItemByUID(uid);
	    if(item == null)
		{
	        Debug.LogWarning("ERROR: item with uid: " + uid + " not found in XML -- in PurchaseController.equipItem");
	        return;
		}
	
		//add to the player object
		if(!(item is StoreGroceryItem))// we don't keep track of grocery items owned
		{
			globalDataModel.Player.OwnedItems.Add(item.uid);
		}
		
	    //if it's clothing, we should dress that sucker
	    if(item is StoreClothingItem)
		{
	        // This return comes after ownership has already been recorded, and it skips the
	        // remaining type branches.
	        if(character == null)
			{
	            Debug.LogWarning("ERROR: character was null in PurchaseController.equipItem -- for clothing item with uid: " + uid + " -- who should wear it?");
	            return;
			}
	        equipClothing(item as StoreClothingItem, character, true);
		}
	    // The type checks are separate ifs, not else-if, so an item matching several types goes
	    // through every matching branch.
	    if(item is HouseholdStoreItem)
		{
			string hsiKey = (item as HouseholdStoreItem).householdObjectKey;
	        // hitme is only used in the debug log line.
	        HouseholdItem hitme = (hsiKey != null) ? HouseholdItemManager.getHouseholdItemByKey(hsiKey) : null;
			Debug.Log("house object key "+hsiKey+" hitme:"+hitme + " furniture:"+((hitme != null) ? hitme.furnitureItems : null));

	        equipHouseholdItem(item as HouseholdStoreItem);
			
	    }
	    if(item is StoreWallpaperItem)
		{
			StoreWallpaperItem wpItem = item as StoreWallpaperItem;
			EquipedHouseholdItemManager.instance.equipWallpaper(wpItem.uid, wpItem.wallpaperName, wpItem.wallType);
	    }
		if(item is StorePetItem)// a bought pet comes into the house at once, as HouseGame.init brings in the owned ones
		{
			// One specific uid creates a fish through PetController. For the rest, CreatePet gets
			// 1 for another specific uid and 0 for all others.
			if(item.uid == 470002L)
				PetController.instance.CreateFish();
			else
				Pet.CreatePet(globalDataModel, (item.uid == 470000L) ? 1 : 0).AddToScene();
		}
		if(item is RealEstateStoreItem)
		{
			RealEstateStoreItem repItem = item as RealEstateStoreItem;
			// equipHouse is a coroutine, so it is started on the GlobalDataModel component,
			// because this controller is not a MonoBehaviour.
			globalDataModel.StartCoroutine(EquipedHouseholdItemManager.instance.equipHouse(repItem));
		}
	}
	
	private void equipHouseholdItem(HouseholdStoreItem i_hsi)
	{
		// Items without a household key are skipped. allowPlacement sends the item to
		// HouseGame.BuyPlaceableItem; otherwise it is equipped directly with both flags set.
		if(i_hsi.householdObjectKey != null)
		{
			EquippedHouseholdItem equippedItem = EquippedHouseholdItem.CreateFromHouseholdItem(HouseholdItemManager.getHouseholdItemByKey(i_hsi.householdObjectKey));
			// an item the player places himself is put down in edit mode, as a redeemed one is
			if(i_hsi.allowPlacement)
				GameObject.Find("HouseGame").GetComponent<HouseGame>().BuyPlaceableItem(equippedItem);
			else
			EquipedHouseholdItemManager.instance.equipActiveItem(equippedItem, true, true);			
		}
	}
	
	
	private void equipClothing(StoreClothingItem i_clothingItem, Character i_character)
	{
		equipClothing(i_clothingItem, i_character, false);
	}
	
	/// <summary>
	/// Index and name go into the passed character's profile, while the visible change is made on
	/// CurrentCharacter and its store preview. Pants and Dresses change nothing here, but the
	/// character is still posted when updateDatabase is true.
	/// </summary>
	private void equipClothing(StoreClothingItem i_clothingItem, Character i_character, bool updateDatabase)
	{
	        Debug.Log("Dressing!");
	        switch (i_clothingItem.subcatagory)
	        {
	            case "Accessories":
					
	                i_character.Profile.Accessory = i_clothingItem.clothingIndex;
					i_character.Profile.AccessoryName = i_clothingItem.clothingName;
					globalDataModel.CurrentCharacter.SetAccessory(i_clothingItem.clothingName);
					globalDataModel.CurrentCharacter.storeCharacter.transform.GetComponent<StoreCharacter>().SetAccessory(i_clothingItem.clothingName);					
	                break;
	            case "Shirts":
					
	                i_character.Profile.Outfit = i_clothingItem.clothingIndex;
					i_character.Profile.OutfitName = i_clothingItem.clothingName;
					globalDataModel.CurrentCharacter.SetOutfit(i_clothingItem.clothingName);
					globalDataModel.CurrentCharacter.storeCharacter.transform.GetComponent<StoreCharacter>().SetOutfit(i_clothingItem.clothingName);
					
	                break;
	            case "Hairstyles":
					
	               	i_character.Profile.HairStyle = i_clothingItem.clothingIndex;
					i_character.Profile.HairStyleName = i_clothingItem.clothingName;
					globalDataModel.CurrentCharacter.SetHair(i_clothingItem.clothingName);
					globalDataModel.CurrentCharacter.storeCharacter.transform.GetComponent<StoreCharacter>().SetHair(i_clothingItem.clothingName);
				break;
	            case "Pants":
					break;
	            case "Dresses":
					break;
	            default:
	                break;
	        }
			
			if(updateDatabase == true)
			{
	        	globalDataModel.UpdateCharacter(i_character, PostResult);        
			}
	}
	
    /// <summary>
    /// Callback for the character update post; zero logs success, and any other code is logged as
    /// an eBraveBexError.
    /// </summary>
    private void PostResult(int errorVal)
	{
        if (errorVal==0)
		{
            Debug.Log("Post successful");
		} else 
		{           
            Debug.Log("t#result.Erroval is: "+errorVal);           
            Debug.Log("postResult Error in store... Error was: "+eBraveBexErrorLookup.eBraveBexErrorToString((eBraveBexError)errorVal));
        }
    }
  
}
