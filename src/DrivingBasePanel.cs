/*
 * Base for the driving-minigame panels. At Awake it finds the DrivingGameController on the object
 * named "DrivingGame" and exposes it to subclasses. It handles the play-again and quit buttons
 * that subclasses pass on when they do not handle a press themselves. Quit first asks for
 * confirmation in a popup, and only the YES button returns the player to the house.
 */
using UnityEngine;

public class DrivingBasePanel : AFUIPanel
{
	private DrivingGameController _drivingGameController;
	protected DrivingGameController drivingGameController
	{
		get {
			return _drivingGameController;
		}
	}
	
	protected override void Awake ()
	{
		base.Awake ();
		if(_drivingGameController == null)
		{
			// Looked up once per panel, by object name and by component type name.
			_drivingGameController = GameObject.Find ("DrivingGame").GetComponent("DrivingGameController") as DrivingGameController;
		}
		
		if( _drivingGameController == null ) {
			Debug.LogError("DrivingGameController not set and not found.");
		}
	}
	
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
		
		// Names are lowercased and stripped of "button", so "PlayAgainButton" matches "playagain".
		string btnName = btn.name.ToLower().Replace("button",string.Empty);
		switch( btnName ) {
		case "playagain":
			OnPlayAgainButton();
			break;
		case "quit":
			OnQuitButton();
			break;
		}
	}
	
	private void OnPlayAgainButton()
	{
		// The panel closes before the controller restarts the game.
		UIPanelManager.instance.Dismiss();
		drivingGameController.RestartGame();
	}
	
	private void OnQuitButton()
	{
		string popupName 		= "CONFIRM";
		string displayText 		= "\n\n\nAre you sure you would like to return to your home?";	
		// The popup has three slots in left, middle and right order. The middle slot gets blank
		// text and a null handler, so only NO and YES act.
		string[] buttonTextAry = new string[3];
		buttonTextAry[0] = "NO";
		buttonTextAry[1] = "";
		buttonTextAry[2] = "YES";
		EZInputDelegate[] functDel = new EZInputDelegate[3];
		functDel[0] = new EZInputDelegate(CancelHandler);             //left	 
		functDel[1] = null;										      //middle
		functDel[2] = new EZInputDelegate(ConfirmQuitHandler);  //right
	
		EZGUIController.AddPopup( popupName, displayText, buttonTextAry, functDel );
	}
	
	private void ConfirmQuitHandler( ref POINTER_INFO ptr )
	{
		// Runs for every pointer event on the YES button, so the same tap and enabled-button
		// filter as ButtonPressed is repeated here.
		if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;
		
		UIButton btn = ptr.targetObj as UIButton;
		if(btn == null || !btn.enabled)
			return;
		
		// The driving panel is dismissed first, then the popup, and only then does control return
		// to the house.
		UIPanelManager.instance.Dismiss();
		
		popupPanel.Dismiss();
		DrivingGameLauncher.instance.HandleReturnToHouse();
	}
}
