/*
 * Routes a career button's release on this menu to the CareerScreen panel, passing the button's
 * own name so that screen can pick which career to show.
 */
using System;
using UnityEngine;

public class CareerPanel : AFUIPanel
{
	protected override void ButtonPressed (ref POINTER_INFO ptr)
	{
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.RELEASE) return;
		
		UIButton btn = ptr.targetObj as UIButton;
		if(btn == null || btn.enabled == false) return;
		
		// The name is lowercased only for matching here; the unchanged name is what reaches
		// CareerScreen.Init, which compares it case-sensitively.
		switch(btn.name.ToLower())
		{
			case "art":
				OpenCareerScreen(btn.name);
				break;
			case "computing":
				OpenCareerScreen(btn.name);
				break;
			case "fashion":
				OpenCareerScreen(btn.name);
				break;
			case "finance":
				OpenCareerScreen(btn.name);
				break;
			case "jewelry":
				OpenCareerScreen(btn.name);
				break;
			case "writing":
				OpenCareerScreen(btn.name);
				break;
			default:
				break;
		}
	}

	protected void OpenCareerScreen(string careerType)
	{
		UIPanelManager.instance.BringIn("CareerScreen");
		CareerScreen careerPanel = UIPanelManager.instance.CurrentPanel as CareerScreen;

		if(careerPanel != null)
		{
			careerPanel.Init(careerType);
		}
	}
}
