/*
 * Instruction screen for the attic mini-game: play-now closes the panel and starts the game
 * through the launcher, and any other tap goes to AtticBasePanel, which handles play-again and
 * quit.
 */
using UnityEngine;

public class AtticInstructionsPanel : AtticBasePanel
{
	#region Initialization Methods
	public AtticInstructionsPanel() : base()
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
		
		// True only when this class handled the tap, which keeps the base handler from acting on
		// it too.
		bool handled = false;
		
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
		AtticGameLauncher.instance.StartGameNow();
	}
	#endregion
}
