/*
 * An instructions screen whose play-now button leads to the destination chooser. Other buttons go
 * to the base play-again and quit handling.
 */
using UnityEngine;

public class DrivingInstructionsPanel : DrivingBasePanel
{
	public override void Init ()
	{
		base.Init ();
	}
	
	public override void OnBringIn ()
	{
		base.OnBringIn ();
	}
	
	public override void OnDismiss ()
	{
		base.OnDismiss ();
	}
	
	protected override void ButtonPressed (ref POINTER_INFO ptr)
	{
		if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;
		
		UIButton btn = ptr.targetObj as UIButton;
		if(btn == null || !btn.enabled)
			return;
		
		bool bHandled = false;
		string btnName = btn.name.ToLower().Replace("button",string.Empty);
		switch( btnName ) {
		case "playnow":
			OnPlayNowButton();
			bHandled = true;
			break;
		}
		
		if( !bHandled ) {
			base.ButtonPressed(ref ptr);
		}
	}
	
	private void OnPlayNowButton()
	{
		// Closes this panel before opening the destination chooser by its registered panel name.
		UIPanelManager.instance.Dismiss();
		UIPanelManager.instance.BringIn("ChooseDrivingDestinationPanel");
	}
}
