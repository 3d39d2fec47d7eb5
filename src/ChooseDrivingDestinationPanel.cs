/*
 * Shows the selected vehicle's fuel as a row of chit sprites each time the panel opens. It then
 * handles the four destination buttons. With fuel left, a choice is tracked and passed to the
 * driving controller. With no fuel, the panel is swapped for the need-gas panel. Any other button
 * falls through to the base play-again and quit handling.
 */
using UnityEngine;

public class ChooseDrivingDestinationPanel : DrivingBasePanel
{
	[SerializeField] private SpriteRoot[]	_gasSprites;
	
	private PackedSprite _storeSprite;
	/// <summary>
	/// Set only by SetFuelLevel, and read when a destination is chosen.
	/// </summary>
	private int _amountOfGas;
	
	public override void Init ()
	{
		base.Init ();
	}
	
	public override void OnBringIn ()
	{
		base.OnBringIn ();
		
		SetFuelLevel( ItemStateManager.instance.GetAvailableFuelForVehicleUID(drivingGameController.VehicleUID) );
	}
	
	public override void OnDismiss ()
	{
		base.OnDismiss ();
	}
	
	private void SetFuelLevel(int amount)
	{
		// Accepts 0 up to the number of chits. Out-of-range values log an error and leave both the
		// display and _amountOfGas as they were.
		if( amount < 0 || amount > _gasSprites.Length ) {
			Debug.LogError("Can't set fuel level "+amount+" because there aren't enough fuel chits, or its less than 0");
			return;
		}
		
		foreach(SpriteRoot elem in _gasSprites)
		{
			elem.Hide (true);
		}
		
		// Shows the first amount chits. For example, 3 with five chits shows chits 0 to 2 and
		// hides 3 and 4.
		for(int i=0; i<amount; i++)
		{
			_gasSprites[i].Hide ( false );
		}
		_amountOfGas = amount;
	}
	
	protected override void ButtonPressed (ref POINTER_INFO ptr)
	{
		if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;
		
		UIButton btn = ptr.targetObj as UIButton;
		if(btn == null || !btn.enabled)
			return;
		
		bool bHandled = false;
		// "SuperMarketButton" becomes "supermarket". Every occurrence of "button" is removed, not
		// just a trailing one.
		string btnName = btn.name.ToLower().Replace("button",string.Empty);
		switch( btnName ) {
		case "supermarket":
			OnChooseDestinationButton( DrivingDestinationType.SUPER_MARKET );
			bHandled = true;
			break;
		case "toystore":
			OnChooseDestinationButton( DrivingDestinationType.TOY_STORE );
			bHandled = true;
			break;
		case "hardwarestore":
			OnChooseDestinationButton( DrivingDestinationType.HARDWARE_STORE );
			bHandled = true;
			break;
		case "gym":
			OnChooseDestinationButton( DrivingDestinationType.GYM );
			bHandled = true;
			break;
		}
		
		if( !bHandled ) {
			base.ButtonPressed(ref ptr);
		}
	}
	
	private void OnChooseDestinationButton(DrivingDestinationType destinationType)
	{
		
		if( _amountOfGas > 0 ) {
			GATrackingSingleton.GenericEvent( "drivingGameDestinationChosen" );
			
			// This panel is dismissed before the controller is told to start, in both branches.
			UIPanelManager.instance.Dismiss();
			drivingGameController.OnDestinationChosen( destinationType );
		} else {
			UIPanelManager.instance.Dismiss();
			UIPanelManager.instance.BringIn("DrivingNeedGasPanel");
		}
	}
}
