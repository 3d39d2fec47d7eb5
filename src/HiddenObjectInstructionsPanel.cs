/*
 * The hidden-object instructions screen: the play-now button closes it and starts the game through
 * the launcher. Every other button name goes to the base panel, so play-again and quit also work
 * here.
 */
using System;
using UnityEngine;

public class HiddenObjectInstructionsPanel : HiddenObjectBasePanel
{
	#region functions

	protected override void ButtonPressed(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			UIButton btnToPress = ptr.targetObj as UIButton;
			if(btnToPress != null && btnToPress.enabled)
			{
				// Set only for names handled here; anything else is passed on to the base class's
				// quit and play-again handling.
				bool handled = false;
				string btnName = btnToPress.name.ToLower().Replace("button",string.Empty);
				switch(btnName)
				{
					case "playnow":
						OnPlayNowButton();
						handled = true;
						break;
                    default:
                        break;
				}

			    if (!handled) {
			        base.ButtonPressed(ref ptr);
			    }
			}
		}
	}
	
    private void OnPlayNowButton()
    {
        UIPanelManager.instance.Dismiss();
        HiddenObjectGameLauncher.instance.StartGameNow();
    }

	#endregion

	#region MonoBehaviour

	public override void Init()
	{
		base.Init();
	}

	public override void OnBringIn()
	{
		base.OnBringIn();
	}
	
	public override void OnDismiss()
	{
		base.OnDismiss();
	}
	

	#endregion
}
