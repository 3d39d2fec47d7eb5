/*
 * Instruction screen for the appraisal mini-game: a tap on its play-now button closes the panel
 * and starts the game through the launcher, while every other tap is handed to the base panel's
 * handler.
 */
using UnityEngine;

public class AppraisalInstructionsPanel : AppraisalBasePanel
{
	#region Initialization Methods
	public AppraisalInstructionsPanel() : base()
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
		
		// Lower-casing and then stripping "button" turns a control named PlayNowButton into
		// "playnow", so neither case nor the suffix matters.
		string buttonName = button.name.ToLower().Replace("button", string.Empty);
		switch(buttonName)
		{
		case "playnow":
			OnPlayNowButton();
			handled = true;
			break;
		}
		
		if(!handled)
		{
			base.ButtonPressed(ref ptr);
		}
	}
	#endregion
	
	#region Private Methods
	private void OnPlayNowButton()
	{
		UIPanelManager.instance.Dismiss();
		AppraisalGameLauncher.instance.StartGameNow();
	}
	#endregion
}
