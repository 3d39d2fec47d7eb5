/*
 * Offered when the vehicle has no fuel. Buying charges the household a fixed price, sets the
 * vehicle's fuel to 5 and opens the destination chooser. If the purchase fails, an
 * insufficient-funds popup appears.
 */
using UnityEngine;

public class DrivingNeedGasPanel : DrivingBasePanel
{
	private const int COST_OF_TANK_OF_GAS = 50;
	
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
		case "buygas":
			OnBuyGasButton();
			bHandled = true;
			break;
		}
		
		if( !bHandled ) {
			base.ButtonPressed(ref ptr);
		}
	}
	
	private void OnBuyGasButton()
	{
		// SpendMoney reports success as a bool. On false, fuel is not changed and only the popup
		// is shown.
		if( globalDataModel.YourHousehold.SpendMoney( COST_OF_TANK_OF_GAS ) == true ) {
			GATrackingSingleton.GenericEvent( "drivingGameFuelPurchase" );
			
			// Sets the fuel to 5 rather than adding to it, so any leftover amount is overwritten.
			ItemStateManager.instance.SetAvailableFuelForVehicleUID( drivingGameController.VehicleUID, 5 );
			UIPanelManager.instance.BringIn("ChooseDrivingDestinationPanel");
		} else {
			EZGUIController.AddPopup("INSUFFICIENT FUNDS","You need to have "+COST_OF_TANK_OF_GAS+" coins to purchase a full tank of gas for this vehicle.");
		}
	}
}
