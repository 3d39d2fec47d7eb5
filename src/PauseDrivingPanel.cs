/*
 * A pause panel. Resume closes the panel and resumes the game through the controller. Quit records
 * a tracking event and then falls through to the base quit confirmation.
 */
using UnityEngine;

public class PauseDrivingPanel : DrivingBasePanel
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
		case "resume":
			OnResumeButton();
			bHandled = true;
			break;
		case "quit":
			// bHandled stays false so that the base class still shows the confirmation. The event
			// is recorded on every quit tap, even if the player then answers NO.
			GATrackingSingleton.GenericEvent( "drivingGameQuitMidLevel" );
			break;
		}
		if( !bHandled ) {
			base.ButtonPressed(ref ptr);
		}
	}
	
	private void OnResumeButton()
	{
		// Closes the pause panel before the controller resumes play.
		UIPanelManager.instance.Dismiss();
		drivingGameController.ResumeGame();
	}
}
