/*
 * Shared base for the attic mini-game panels: it finds the attic game controller when the object
 * wakes and handles the play-again and quit buttons that subclasses forward to it. Quit asks for
 * confirmation in a popup before returning home.
 */
using UnityEngine;

public class AtticBasePanel : AFUIPanel
{
	private AtticGameController _atticGameController;
	
	protected AtticGameController atticGameController
	{
		get { return _atticGameController; }
	}
	
	protected override void Awake()
	{
		base.Awake();
		
		// Looks up a scene object named AtticGame that carries the controller.
		if(_atticGameController == null)
		{
			_atticGameController = GameObject.Find("AtticGame").GetComponent<AtticGameController>();
		}
		if(_atticGameController == null)
		{
			Debug.LogError("AtticGameController not set and not found.");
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
		
		string buttonName = button.name.ToLower().Replace("button", string.Empty);
		switch(buttonName)
		{
		case "playagain":
			OnPlayAgainButton();
			break;
		case "quit":
			OnQuitButton();
			break;
		}
	}
	#endregion
	
	#region Private Methods
	private void OnPlayAgainButton()
	{
		UIPanelManager.instance.Dismiss();
		AtticGameLauncher.instance.transitionToVault();
	}
	
	private void OnQuitButton()
	{
		string title = "CONFIRM";
		string message = "\n\n\nAre you sure you would like to return to your home?";
		// Three popup buttons: NO runs CancelHandler, the blank middle slot has no handler, and
		// YES runs ConfirmQuitHandler.
		EZGUIController.AddPopup(title, message, 
			new string[] {"NO","","YES"},
			new EZInputDelegate[] {CancelHandler,null,ConfirmQuitHandler} );
	}

	private void ConfirmQuitHandler(ref POINTER_INFO ptr) {
		
		if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		
		UIButton button = ptr.targetObj as UIButton;
		
		if(button == null || !button.enabled)
		{
			return;
		}
		// Both the panel and the confirmation popup are dismissed before the launcher returns to
		// the house.
		UIPanelManager.instance.Dismiss();
		popupPanel.Dismiss();		
        AtticGameLauncher.instance.HandleReturnToHouse();
	}

	#endregion
}
