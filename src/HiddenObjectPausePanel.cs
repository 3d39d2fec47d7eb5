/*
 * The hidden-object pause screen: resume closes it and continues the game. A quit tap records an
 * analytics event with the scene name, then still reaches the base panel's quit confirmation
 * because it is not marked as handled.
 */
using System;
using UnityEngine;

public class HiddenObjectPausePanel : HiddenObjectBasePanel
{
	#region functions

	protected override void ButtonPressed(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			UIButton btnToPress = ptr.targetObj as UIButton;
			if(btnToPress != null && btnToPress.enabled)
			{
				bool handled = false;
				string btnName = btnToPress.name.ToLower().Replace("button",string.Empty);
				switch(btnName)
				{
					case "resume":
						OnResumeButton();
						handled = true;
						break;
                    case "quit":
                        // The handled flag stays false here on purpose, so that after the event is
                        // logged the base class still shows the quit confirmation.
                        GATrackingSingleton.GenericEvent("hogGameQuitMidLevel",HiddenObjectGameLauncher.instance.sceneName);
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
	
    /// <summary>
    /// Dismisses the pause panel first, then tells the controller to resume.
    /// </summary>
    private void OnResumeButton()
    {
        UIPanelManager.instance.Dismiss();
        hogGameController.ResumeGame();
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
