/*
 * Lets the player buy one house. A house button picks the type and its store item, then shows a
 * confirm popup. YES runs ConfirmHandler, which dismisses the popup and buys the item. After that
 * the panel's controls are disabled, so no other house can be chosen.
 */
using System;
using UnityEngine;

public class RealEstatePanel : AFUIPanel
{
	HouseType _houseType;
	RealEstateStoreItem _storeItem;
	
	protected override void ButtonPressed (ref POINTER_INFO ptr)
	{
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.RELEASE) return;
		
		UIButton btn = ptr.targetObj as UIButton;
		// Once a house is bought, controlIsEnabled is false, so every later button press is
		// ignored here.
		if(btn == null || btn.enabled == false || this.controlIsEnabled == false) return;
		
		switch(btn.name.ToLower())
		{
			case "capebutton":
				_houseType = HouseType.allTypes[0];
				break;
			case "ranchbutton":
				_houseType = HouseType.allTypes[1];
				break;
			case "modernbutton":
				_houseType = HouseType.allTypes[2];
				break;
			case "victorianbutton":
				_houseType = HouseType.allTypes[3];
				break;
			default:
				// Other buttons return before any lookup or popup.
				return;
		}
		
		_storeItem = XMLStoreItemProvider.findRealEstateItemByHouseType(_houseType.id);
		// The popup's three buttons are NO, an empty middle slot with no handler, and YES, matched
		// by position to the delegates.
		EZGUIController.AddPopup(
			"CONFIRM", 
			_houseType.name + ": \n\n" + _houseType.description + "\n\n" + _storeItem.price + " coins\n\nAre you sure you want to purchase this item?",
			new string[]{"NO", string.Empty, "YES"},
			new EZInputDelegate[]{	CancelHandler,
									null,
									ConfirmHandler});
	}
	
	protected void ConfirmHandler (ref POINTER_INFO ptr)
	{
		if(ptr.evt != POINTER_INFO.INPUT_EVENT.RELEASE)
			return;
			
		UIButton btn = ptr.targetObj as UIButton;
		if(btn == null || btn.enabled == false)
			return;
			
		popupPanel.Dismiss();
		SelectHouse(_houseType.id);
	}

	private void SelectHouse(int houseType)
	{
		PurchaseController.instance.purchaseItem(_storeItem);
		
		// Do not allow more selections once one has been made
		this.controlIsEnabled = false;
		
		// Trigger quest completion
		QuestManager.instance.HandleQuestRelatedAction((int)QuestActionCounters.REAL_ESTATE);
	}
}
