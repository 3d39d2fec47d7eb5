/*
 * Pause screen for the appraisal mini-game: resume closes the panel and resumes the shared game
 * controller, and quit records a tracking event and then falls through to the base panel's
 * handler.
 */
using UnityEngine;



public class AppraisalPausePanel : AppraisalBasePanel
{
	#region Initialization Methods
	public AppraisalPausePanel() : base()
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
		
		// Set only when this class fully handled the tap. Resume sets it, but quit leaves it
		// false, so the base handler still runs after the event is recorded.
		bool handled = false;
		
		string buttonName = button.name.ToLower().Replace("button", string.Empty);
		switch(buttonName)
		{
		case "resume":
			OnResumeButton();
			handled = true;
			break;
        case "quit":
            GATrackingSingleton.GenericEvent("appraisalGameQuitMidLevel");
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
		appraisalGameController.ResumeGame();
	}
	#endregion
}
