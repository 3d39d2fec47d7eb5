/*
 * Shows a page of fourteen shortcut buttons and sends every tap to the debug panel controller,
 * which holds the actual actions and labels. Init caches that controller and writes the build
 * version as dotted digit pairs. A tap on "op-a" through "op-n" runs index 0 through 13 of the
 * controller's current page. The page buttons move the controller to another page and then relabel
 * every child button, and each button is also labelled as the base class connects it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DebugPanel : AFUIPanel
{
	public const int NUMBER_OF_BUTTONS = 14;
	
	[SerializeField] protected SpriteText _version;
	
	private DebugPanelController _controller;
	public override void Init ()
	{
		// Must be set before anything calls RefreshButtonText or ButtonPressed, because both
		// dereference it without a null check.
		_controller = EZGUIController.debugPanelController;
		base.Init ();
		if(_version != null)
		{
			string versionCode = BuildVersion.versionCode;
			if(versionCode.Length == 8)
			{
				// Inserting from the rightmost position first keeps the earlier indices 4 and 2
				// pointing at the original digits.
				versionCode = versionCode.Insert(6 , ".");
				versionCode = versionCode.Insert(4 , ".");
				versionCode = versionCode.Insert(2 , ".");
				_version.Text = "v" + versionCode;
			}
			else
			{
				Debug.Log("Version Number Invalid, should have 8 digits");
			}
		}
	}
	
	protected override void ButtonPressed (ref POINTER_INFO ptr)
	{
		// Only taps count. Presses on targets that are not buttons, or on disabled buttons, are
		// ignored.
		if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;
		
		UIButton btn = ptr.targetObj as UIButton;
		if(btn == null || !btn.enabled)
			return;
		
		// Names are matched in lower case, so the capitalisation used in the scene does not
		// matter. Unmatched names do nothing.
		switch(btn.name.ToLower())
		{
		case "op-a":
			_controller.PressButton ( 0 );
			break;
		case "op-b":
			_controller.PressButton ( 1 );
			break;
		case "op-c":
			_controller.PressButton ( 2 );
			break;
		case "op-d":
			_controller.PressButton ( 3 );
			break;
		case "op-e":
			_controller.PressButton ( 4 );
			break;
		case "op-f":
			_controller.PressButton ( 5 );
			break;
		case "op-g":
			_controller.PressButton ( 6 );
			break;
		case "op-h":
			_controller.PressButton ( 7 );
			break;
		case "op-i":
			_controller.PressButton ( 8 );
			break;
		case "op-j":
			_controller.PressButton ( 9 );
			break;
		case "op-k":
			_controller.PressButton ( 10 );
			break;
		case "op-l":
			_controller.PressButton ( 11 );
			break;
		case "op-m":
			_controller.PressButton ( 12 );
			break;
		case "op-n":
			_controller.PressButton ( 13 );
			break;
		case "nextpagebutton" :
			ChangePage ( 1 );
			break;
		case "previouspagebutton":
			ChangePage ( -1 );
			break;
		}
	}
	
	protected override IEnumerator HandleConnectButton(UIButton btn)
	{
		// Labels the button from the controller's current page before the base class finishes
		// connecting it.
		RefreshButtonText( btn );
		return base.HandleConnectButton ( btn );
	}
	
	protected void RefreshButtonText(UIButton btn)
	{
		switch(btn.name.ToLower())
		{
		case "op-a":
			btn.Text = _controller.ButtonText( 0 );
			break;
		case "op-b":
			btn.Text = _controller.ButtonText( 1 );
			break;
		case "op-c":
			btn.Text = _controller.ButtonText( 2 );
			break;
		case "op-d":
			btn.Text = _controller.ButtonText( 3 );
			break;
		case "op-e":
			btn.Text = _controller.ButtonText( 4 );
			break;
		case "op-f":
			btn.Text = _controller.ButtonText( 5 );
			break;
		case "op-g":
			btn.Text = _controller.ButtonText( 6 );
			break;
		case "op-h":
			btn.Text = _controller.ButtonText( 7 );
			break;
		case "op-i":
			btn.Text = _controller.ButtonText( 8 );
			break;
		case "op-j":
			btn.Text = _controller.ButtonText( 9 );
			break;
		case "op-k":
			btn.Text = _controller.ButtonText( 10 );
			break;
		case "op-l":
			btn.Text = _controller.ButtonText( 11 );
			break;
		case "op-m":
			btn.Text = _controller.ButtonText( 12 );
			break;
		case "op-n":
			btn.Text = _controller.ButtonText( 13 );
			break;
		}
	}
	
	public void ChangePage(int direction)
	{
		_controller.ChangePage ( direction );
		// GetComponentsInChildren also returns this object's own transform, and it finds buttons
		// anywhere below it. Non-slot buttons such as the page buttons pass through
		// RefreshButtonText unchanged.
		Transform[] elems = thisGameObject.GetComponentsInChildren<Transform>();
		foreach(Transform elem in elems)
		{
			UIButton btn = elem.GetComponent<UIButton>();
			if(btn != null)
			{
				RefreshButtonText (btn);
			}
		}
	}
}
