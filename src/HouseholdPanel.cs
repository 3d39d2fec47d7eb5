/*
 * Handles button releases on the household menu panel. Each store category button opens the store
 * screen for that category, the edit button starts house edit mode, and the redeem button opens
 * code redemption. Awake looks up the HouseGame scene object by name when the field is unset, and
 * EnterEditMode repeats that lookup, so the reference can still be resolved later.
 */
using UnityEngine;
using System;

public class HouseholdPanel : AFUIPanel
{
	private HouseGame houseGame = null;
	
	public HouseholdPanel() :base() {
	}
	
	protected override void Awake()
	{
		base.Awake();
		
		// on android when coming back from sleep mode the house game will be null, try and find it one more time if so, after this it will  have to wait till the player presses a button
		if(houseGame == null){
			
			GameObject go = GameObject.Find("HouseGame");
			if(go != null){
				houseGame = go.GetComponent<HouseGame>();			
		}
		}
		
		if (houseGame == null)
		{
			Debug.LogWarning("HouseGame not set and not found.");
		}
	}
	
	protected override void ButtonPressed(ref POINTER_INFO ptr) {
		// Only the release event acts, so a press followed by a release triggers one action.
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.RELEASE)
			return;
		
		UIButton item = ptr.targetObj as UIButton;
		if(item == null || !item.enabled)
			return;

		// Matching lowercases the name, but OpenStoreScreen receives the name in its original case
		// as the store category.
		switch(item.name.ToLower()){
			case "electronics":
			OpenStoreScreen(item.name);						
				break;
			case "appliances":
			OpenStoreScreen(item.name);						
				break;
			case "furniture":
			OpenStoreScreen(item.name);						
				break;
			case "outdoor":
			OpenStoreScreen(item.name);						
				break;
			case "vehicles":
			OpenStoreScreen(item.name);						
				break;
			case "pets":
			OpenStoreScreen(item.name);						
				break;
			case "wallpaper":
			OpenStoreScreen(item.name);						
				break;
			case "edit":
			EnterEditMode();						
				break;
			case "redeem":
			OpenRedeemCode();
				break;
			default:
				break;
		}
	}
	
	protected void OpenStoreScreen(string screenType)
	{
		UIPanelManager.instance.BringIn("StoreScreen");
		// Init runs only if the manager's current panel after BringIn is a StoreScreen; otherwise
		// the cast gives null and the screen is left uninitialised.
		StoreScreen scr = (UIPanelManager.instance.CurrentPanel) as StoreScreen;
		if(scr != null){
			scr.Init(screenType, "HouseholdPanel");
		}
	}
	
	protected void OpenRedeemCode(){
		EZGUIController.BringInCodeRedemption("HouseholdPanel");
	}
	
	protected void EnterEditMode()
	{
		UIPanelManager.instance.Dismiss();
		if(houseGame == null)
			houseGame = GameObject.Find("HouseGame").GetComponent<HouseGame>();
		houseGame.EnterEdit();
	}

	
}
