/*
 * Pause screen for the attic mini-game: resume closes the panel and resumes the controller found
 * by AtticBasePanel, and quit records a tracking event before AtticBasePanel shows its
 * confirmation popup.
 */
using UnityEngine;



public class AtticPausePanel : AtticBasePanel
{
	#region Initialization Methods
	public AtticPausePanel() : base()
	{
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
		
		bool handled = false;
		
		string buttonName = button.name.ToLower().Replace("button", string.Empty);
		switch(buttonName)
		{
		case "resume":
			OnResumeButton();
			handled = true;
			break;
        // No flag is set here, so after the event the tap reaches the base handler, which opens
        // the quit confirmation.
        case "quit":
            GATrackingSingleton.GenericEvent("atticGameQuitMidLevel");
            break;
		}
		
		if(!handled)
		{
			base.ButtonPressed(ref ptr);
		}
	}
	#endregion
	
	#region Private Methods
	private void OnResumeButton()
	{
		UIPanelManager.instance.Dismiss();
		atticGameController.ResumeGame();
	}
	#endregion
}
