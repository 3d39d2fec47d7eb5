/*
 * Base panel for the hidden-object mini-game screens, providing the shared handling of the
 * play-again and quit buttons. A button is matched by its lowercased name with "button" removed,
 * so "PlayAgainButton" becomes "playagain". Subclasses check their own button names first and pass
 * anything they do not handle on to this class. Quit first asks for confirmation in a popup, and
 * only the YES handler actually leaves the game. Awake finds the game controller that the
 * subclasses reach through hogGameController.
 */
using System;
using UnityEngine;

public class HiddenObjectBasePanel : AFUIPanel
{
	#region functions

	protected override void ButtonPressed(ref POINTER_INFO ptr)
	{
		// Only taps on enabled UIButtons are acted on; other pointer events and targets fall
		// through silently.
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			UIButton btn = ptr.targetObj as UIButton;
			if(btn != null && btn.enabled)
			{
				string btnName = btn.name.ToLower().Replace("button",string.Empty);
				print("HOG Base Panel is handling a button: "+btnName);
				switch(btnName)
				{
                    case "playagain":
                        OnPlayAgainButton();
                        break;
                    case "quit":
                        OnQuitButton();
                        break;
                    default:
                        break;
				}
			}
		}
	}

    /// <summary>
    /// Closes the current panel before restarting, so the restarted game is not covered by it.
    /// </summary>
    private void OnPlayAgainButton()
    {
        UIPanelManager.instance.Dismiss();
        hogGameController.RestartGame();
    }

    private void OnQuitButton()
    {
        string message = "\n\n\nAre you sure you would like to return to your home?";
        string title = "CONFIRM";
        // The three label slots pair up with the three delegate slots, so NO goes to CancelHandler
        // and YES goes to ConfirmQuitHandler. The empty middle slot has no handler.
        EZGUIController.AddPopup(title, message, new string[] { "NO", string.Empty, "YES" }, new EZInputDelegate[] { this.CancelHandler, null, this.ConfirmQuitHandler });
    }

    private void ConfirmQuitHandler(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }
        UIButton btn = (ptr.targetObj as UIButton);
        if (btn == null || !btn.enabled)
        {
            return;
        }

        // Both the current game panel and the confirmation popup are dismissed before leaving, so
        // that neither remains open over the house scene.
        UIPanelManager.instance.Dismiss();
        popupPanel.Dismiss();
        HiddenObjectGameLauncher.instance.HandleReturnToHouse();
    }

	#endregion
	
	#region properties

    protected HiddenObjectGameController hogGameController 
    { 
        get 
        { 
            return _hogController; 
        } 
    }

	#endregion
	
	#region MonoBehaviour

    protected override void Awake()
    {
        base.Awake();

        // The serialized reference is normally null because the field is private and not
        // serialized. The fallback looks up the controller on the "HiddenObjectGame" object in the
        // scene.
        if (_hogController == null)
        {
            _hogController = GameObject.Find("HiddenObjectGame").GetComponent<HiddenObjectGameController>();
        }
        if (_hogController == null)
        {
            Debug.LogError("HiddenObjectGameController not set and not found.");
        }
    }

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

    private HiddenObjectGameController _hogController;
}
