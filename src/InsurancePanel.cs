/*
 * Menu of insurance types. Opening it sends a tracking event, each type button opens
 * InsuranceScreen for the type named by that button, and the claim button opens ClaimScreen.
 */
using System;
using UnityEngine;

public class InsurancePanel : AFUIPanel
{
	public override void OnBringIn()
	{
		base.OnBringIn();
		GATrackingSingleton.GenericEvent("openInsuranceScreen");
	}
	
	protected override void ButtonPressed (ref POINTER_INFO ptr)
	{
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.RELEASE) return;
		
		UIButton btn = ptr.targetObj as UIButton;
		if(btn == null || btn.enabled == false) return;
		
		switch(btn.name.ToLower())
		{
			case "carinsurance":
				OpenInsuranceScreen(btn.name);
				break;
			case "lifeinsurance":
				OpenInsuranceScreen(btn.name);
				break;
			case "homeinsurance":
				OpenInsuranceScreen(btn.name);
				break;
			case "boatinsurance":
				OpenInsuranceScreen(btn.name);
				break;
			case "motorcycleinsurance":
				OpenInsuranceScreen(btn.name);
				break;
			case "umbrellapolicy":
				OpenInsuranceScreen(btn.name);
				break;
			case "claimbutton":
				UIPanelManager.instance.BringIn("ClaimScreen");
				break;
			default:
				break;
		}
	}

	protected void OpenInsuranceScreen(string insuranceTypeName)
	{
		UIPanelManager.instance.BringIn("InsuranceScreen");
		InsuranceScreen insuranceScreen = UIPanelManager.instance.CurrentPanel as InsuranceScreen;
		
		if(insuranceScreen != null)
		{
			// The unchanged button name is used for the lookup, so it must equal the insurance
			// type's name; Init only runs when the brought-in panel is an InsuranceScreen.
			InsuranceType insuranceType = InsuranceType.getTypeByName(insuranceTypeName);
			insuranceScreen.Init(insuranceType);
		}
	}
}
