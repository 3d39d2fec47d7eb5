/*
 * Lists the insurance claims the household can file and hands a chosen one to ClaimScreen2. Each
 * time the screen is brought in, every claim button is shown first. A button is then hidden when
 * its disaster is absent or the matching insurance isn't held, with buttons matched to disasters
 * by exact name. Pressing a remaining button opens ClaimScreen2 with the disaster looked up by
 * that name.
 */
using UnityEngine;

public class ClaimScreen : AFUIPanel
{
	[SerializeField]
	private UIButton[] _claimButtons;

	public override void OnBringIn()
	{
		base.OnBringIn();
		
		// brought in again, the screen shows the claims that came up since
		foreach(UIButton button in _claimButtons)
		{
			button.Hide(false);
		}
		
		foreach(DisasterType disaster in DisasterType.allTypes.Values)
		{
			// A claim needs both the disaster to be present and the insurance type tied to that
			// disaster.
			if(!globalDataModel.houseHold.hasDisaster(disaster) || 
			   !globalDataModel.houseHold.hasInsuranceType(disaster.insuranceType))
			{
				foreach(UIButton button in _claimButtons)
				{
					if(button.name == disaster.name)
					{
						button.Hide(true);
						break;
					}
				}
			}
		}
	}
	
	protected override void ButtonPressed (ref POINTER_INFO ptr)
	{
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.RELEASE) return;
		
		UIButton btn = ptr.targetObj as UIButton;
		if(btn == null || btn.enabled == false) return;
		
		switch(btn.name.ToLower())
		{
			case "burglary":
				OpenClaimScreen2(btn.name);
				break;
			case "roofleak":
				OpenClaimScreen2(btn.name);
				break;
			case "fallentree":
				OpenClaimScreen2(btn.name);
				break;
			case "fire":
				OpenClaimScreen2(btn.name);
				break;
			case "caraccident":
				OpenClaimScreen2(btn.name);
				break;
			case "boataccident":
				OpenClaimScreen2(btn.name);
				break;
			case "motorcycleaccident":
				OpenClaimScreen2(btn.name);
				break;
			case "brokenwindow":
				OpenClaimScreen2(btn.name);
				break;
			case "burstpipe":
				OpenClaimScreen2(btn.name);
				break;
			default:
				break;
		}
	}

	protected void OpenClaimScreen2(string disasterTypeName)
	{
		UIPanelManager.instance.BringIn("ClaimScreen2");
		ClaimScreen2 claimScreen2 = UIPanelManager.instance.CurrentPanel as ClaimScreen2;
		
		if(claimScreen2 != null)
		{
			// The button's unchanged name is used for the lookup, so button names must equal the
			// disaster type names.
			DisasterType disaster = DisasterType.getTypeByName(disasterTypeName);
			claimScreen2.Init(disaster);
		}
	}
}
