/*
 * Popup panel that reacts only to taps. A tap on the element named "rightbutton" (in any case)
 * sends a player whose global data model still has FirstLog set into "TutorialPanel-1". Taps on
 * other elements have no effect.
 */
using UnityEngine;

public class ThanksBraveBexPanel : AFUIPanel 
{

	protected override void Awake() 
	{
		base.Awake() ;
	}

	protected override void ButtonPressed(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return ;
		}

		print("BBB " + ptr.targetObj.name);
		UIButton button = ptr.targetObj as UIButton;
		
		if (ptr.targetObj.name.ToLower() == "rightbutton")
		{
			print("Closing thanks popup.");
			if((globalDataModel != null) && (globalDataModel.FirstLog))
			{
				print("This player still needs the tutorial.");
				
				UIPanelManager.instance.BringIn("TutorialPanel-1");
			}
		}
		
		// kill non exist buttons
		if ((button == null) || (button.enabled == false))
		{
			return ;
		}
	}
}
