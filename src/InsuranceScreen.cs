/*
 * Shows one insurance type and sells it. Init stores the type, sets the description and decides
 * the buy button's state. Pressing buy runs BuyInsurance, which checks funds first, then any open
 * claim of that type. Only after both checks pass does it purchase the insurance and hide the
 * button, and it reports each outcome in a popup.
 */
using System;
using UnityEngine;

public class InsuranceScreen : AFUIPanel
{
		[SerializeField]
		private UIButton _buyButton;
		[SerializeField]
		private SpriteText _description;

		private InsuranceType _displayedInsurance;
	
		
		protected override void ButtonPressed (ref POINTER_INFO ptr)
		{
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.RELEASE) return;
		
		UIButton btn = ptr.targetObj as UIButton;
		if(btn == null || btn.enabled == false) return;
		
		switch(btn.name.ToLower())
		{
			case "buybutton":
				BuyInsurance();
				break;
			default:
				break;
		}
	}
	
	public void Init(InsuranceType insuranceType)
	{
		_displayedInsurance = insuranceType;
		_description.Text = _displayedInsurance.description;
		// The button is reset to shown and enabled on every Init, since an earlier type may have
		// hidden or disabled it.
		_buyButton.Hide(false);
		_buyButton.controlIsEnabled = true;
		
		if(globalDataModel.houseHold.hasInsuranceType(_displayedInsurance))
		{
			_buyButton.Hide(true);
		}
		else if(_displayedInsurance == InsuranceType.CAR_INSURANCE)
		{
            _buyButton.controlIsEnabled = OwnsRelatedItem(ItemOwnType.cars);
		}
		else if(_displayedInsurance == InsuranceType.MOTORCYCLE_INSURANCE)
		{
			_buyButton.controlIsEnabled = OwnsRelatedItem(ItemOwnType.motorcycles);
		}
		else if(_displayedInsurance == InsuranceType.BOAT_INSURANCE)
		{
			_buyButton.controlIsEnabled = OwnsRelatedItem(ItemOwnType.boats);
		}
	}
	
	private bool OwnsRelatedItem(long[] ownedObjects)
	{
		bool ownsit = false;
		
		// Stops at the first owned match; an empty array returns false.
		for(int i = 0, iLen = ownedObjects.Length; i < iLen; ++i)
		{
			if(globalDataModel.Player.OwnedItems.Contains(ownedObjects[i]))
			{
				ownsit = true;
				break;
			}
		}
		
		return ownsit;
	}

	private void BuyInsurance()
	{
		string title = string.Empty;
		string message = string.Empty;
		
		if(globalDataModel.houseHold.BankBalance < _displayedInsurance.payment)
		{
			title = "Insufficient Funds";
			message = "You do not have enough money to purchase this plan right now.";
		}
		else if(globalDataModel.houseHold.isInsuranceNeeded(_displayedInsurance))
		{
			title = "Existing Claim";
			message = "You cannot purchase insurance of that type since you currently have an existing claim. Click on the damage in your house again when you have money to pay for the repairs.";
		}
		else
		{
			title = _displayedInsurance.displayName.ToUpper();
			message = "You have purchased a new ";
			
			// A car policy, for example, gives "You have purchased a new policy for " plus its
			// display name, while the umbrella policy leaves out "policy for ".
			if(_displayedInsurance != InsuranceType.UMBRELLA_POLICY)
				message += "policy for ";
			
			message += _displayedInsurance.displayName;
			
			PurchaseController.instance.purchaseInsurance(_displayedInsurance);
			_buyButton.Hide(true);
		}
		
		EZGUIController.AddPopup(title, message);
	}
}
