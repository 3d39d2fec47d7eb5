/*
 * Screen for redeeming a gift code. The text field starts with placeholder text saved in Init.
 * Focus clears it; each edit enables the redeem button only for text that is non-empty and not the
 * placeholder, and caps it at 30 characters; leaving the field empty restores it. Redeem sends the
 * code to the global data model, whose callback either places or equips the granted item for free
 * and closes the screen, or shows a popup for the error code.
 */
using UnityEngine;
using System;
using BraveBexMobile.WebServices.Enums;

public class CodeRedemptionPanel : AFUIPanel
{
	[SerializeField] protected UITextField codeEntryTextField;
	[SerializeField] protected UIButton redeemButton;
	
	private string _pendingRequestItemName;
	
	private HouseGame houseGame;
	protected string _originalCodeEntryText;
	
	protected override void Awake()
	{
		base.Awake();
		
		// Search for house game
		if(houseGame == null)
		{
			GameObject house = GameObject.Find("HouseGame");
			if(house != null)
			{
				houseGame = house.GetComponent<HouseGame>();
			}
		}
		
		// Warn if no house game found
		if(houseGame == null)
		{
			Debug.LogWarning("HouseGame not set and not found.");
		}
	}
	
	public override void Init()
	{
		base.Init();
		
		// Must be captured before any delegate runs, since focus, change and commit all compare
		// against this placeholder.
		_originalCodeEntryText = codeEntryTextField.Text;
		
		codeEntryTextField.AddValueChangedDelegate(OnCodeValueChange);
		codeEntryTextField.AddInputDelegate(OnCodeEntryChange);
		codeEntryTextField.AddFocusDelegate(OnCodeEntryFocus);
		
		// Commit when leaving the input
		codeEntryTextField.commitOnLostFocus=true;
		codeEntryTextField.AddCommitDelegate(OnCodeEntryCommit);
		
		SetRedeemButtonEnabled(false);
	}
	
	#region UI Delegates
	protected override void ButtonPressed( ref POINTER_INFO ptr )
	{
		if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		
		UIButton button = ptr.targetObj as UIButton;

		if(button == null || !button.enabled)
		{
			return;
		}
		
		// Unlike the game panels, the full lower-cased name is matched, so the controls must be
		// named DoneButton and RedeemButton, in any case.
		string buttonName = button.name.ToLower();
		switch(buttonName)
		{
		case "donebutton":
			Done();
			break;
		case "redeembutton":
			RedeemCode();
			break;
		}
	}
	#endregion
	
	#region Private Methods
	protected void Done()
	{
		EZGUIController.DismissCodeRedemption();
	}
	
	protected void RedeemCode()
	{
		// Application specific invalid tests go in this conditional
		
		string code = codeEntryTextField.Text;
		bool willRedeem = false;
		
		if(!willRedeem)
		{
			Debug.Log("Redeem Code: " + code);
			// The result arrives later in ItemRedeemedHandler, with an error value and the granted
			// item's ID.
			globalDataModel.RedeemItemCode(code, ItemRedeemedHandler);
		}
	}
	
	// Response handlers
	private void ItemRemovedHandler(int errorVal)
	{
		// Reports the outcome of a removal using the name held in _pendingRequestItemName; any
		// non-zero value is shown as a code and logged with its error name.
		string title = string.Empty;
		string message = string.Empty;
		if(errorVal == 0)
		{
			title = "Removed";
			message = "\n\nYou successfully removed " + _pendingRequestItemName + ".";
			EZGUIController.AddPopup(title, message);
		}
		else
		{
			title = "Oops";
			message = "\n\nThat didn't work out.\n(Code: "+ errorVal +")";
			EZGUIController.AddPopup(title, message);
			Debug.Log("Error: itemRemovedHandler... Error was: " 
					+ eBraveBexErrorLookup.eBraveBexErrorToString((eBraveBexError)errorVal)
					+ "  Code: " + errorVal);
		}
	}
	
	private void ItemRedeemedHandler(int errorVal, long Id)
	{
		string title = string.Empty;
		string message = string.Empty;
		
		if(errorVal == 0)
		{
			// On success the item record is wrapped with zeroCost set. Placeable items go to the
			// house game to be placed, and anything else, including a null wrapper, is equipped by
			// ID.
			long redeemedItemID = Id;
			
			EquippedHouseholdItem equippedItem = EquippedHouseholdItem.CreateFromHouseholdItem(HouseholdItemManager.getHouseholdItemByID(redeemedItemID));
            if(equippedItem != null)
            {
                equippedItem.zeroCost = true;
            }
			
			if(equippedItem != null && equippedItem.allowPlacement)
			{
				houseGame.BuyPlaceableItem(equippedItem);
			}
			else
			{
				PurchaseController.instance.equipItem(redeemedItemID);
			}
			
			ShowRedeemPopup(redeemedItemID);
			EZGUIController.DismissCodeRedemption(false);
		}
		else if(errorVal == (int)eBraveBexError.ITEM_CODE_NOT_FOUND)
		{
			title = "Oops";
			message = "\n\nYou have entered an invalid redemption code.";
			EZGUIController.AddPopup(title, message);
			return;
		}
		else if(errorVal == (int)eBraveBexError.ITEM_CODE_ITEM_OWNED)
		{
			title = "Sorry";
			message = "\n\nYou have already used this code, or already have the item.";
			EZGUIController.AddPopup(title, message);
			return;
		}
		else if(errorVal == 15 || errorVal == 16)
		{
			//Updating UI for an error where you're no longer logged in.
			EZGUIController.AddPopup("Session Expired", 
				"You either timed out\nor you logged in somewhere else.\n\nYou may only run one instance\nof iBraveBex at a time across all platforms.\n\nPlease log in again.",
				new string [] {"Log In"},
				new EZInputDelegate[] { globalDataModel.StartOver });
		}
		else
		{
			title = "Oops";
			message = "\n\nThat didn't work out.\n(Code: "+ errorVal +")";
			EZGUIController.AddPopup(title, message);
			Debug.Log("Error: itemRedeemedHandler... Error was: " 
					+ eBraveBexErrorLookup.eBraveBexErrorToString((eBraveBexError)errorVal)
					+ "  Code: " + errorVal);
		}
		
	}
	
	private void ShowRedeemPopup(long redeemedItemID)
	{
		string title = "Congratulations!";
		string message = "\n\nYour code has been redeemed for your gift.";
		EZGUIController.AddPopup(title, message);
	}
	
	private void HandleItemEquipped()
	{
		// not used
	}
	#endregion
	
	private void SetRedeemButtonEnabled(bool enabled)
	{
		if(enabled)
		{
			redeemButton.controlIsEnabled = true;
			redeemButton.SetState(0);
		}
		else
		{
			redeemButton.controlIsEnabled = false;
			redeemButton.SetState(3);
		}
	}
	
	private void OnCodeEntryFocus(UITextField field) {
		if(codeEntryTextField.Text == _originalCodeEntryText) {
			codeEntryTextField.Text = string.Empty;
		}
	}
	
	private void OnCodeValueChange(IUIObject obj) {
		CodeChanged();
	}
	
	private void OnCodeEntryChange(ref POINTER_INFO ptr) {
		CodeChanged();
	}
	
	private void CodeChanged() {
		// Both the value-changed and the input delegates land here. Example: a pasted 35-character
		// code enables the button and is then cut to its first 30 characters.
		if(codeEntryTextField.Text == string.Empty || codeEntryTextField.Text == _originalCodeEntryText) {
			SetRedeemButtonEnabled(false);
		} else {
			SetRedeemButtonEnabled(true);
		}
		
		if(codeEntryTextField.Text.Length > 30) {
			codeEntryTextField.Text = codeEntryTextField.Text.Substring(0, 30);
		}
	}
	
	private void OnCodeEntryCommit(IKeyFocusable control) {
		if(codeEntryTextField.Text == string.Empty) {
			// A copy of the placeholder is restored, so an empty field again shows it and matches
			// it in later comparisons.
			codeEntryTextField.Text = new string(_originalCodeEntryText.ToCharArray());
		}
	}
}
