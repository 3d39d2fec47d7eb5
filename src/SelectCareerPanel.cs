/*
 * The last step of character creation: one button per career of the careers data, each named after
 * its career. A tap on one has globalDataModel give the player that career and create the player's
 * character and household on the server; once the server has them the house game is loaded.
 */
using UnityEngine;
using BraveBexMobile.WebServices.Enums;

public class SelectCareerPanel : AFUIPanel
{
	// Set while the server is creating the character, so a second tap does not create another.
	private bool _creating = false;

	protected override void ButtonPressed(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		UIButton btn = ptr.targetObj as UIButton;
		if (btn == null || btn.enabled == false)
			return;

		Career career = CareerManager.GetCareerByName(btn.name);
		if (career == null || _creating)
			return;

		_creating = true;
		globalDataModel.CreatePlayerCharacter(career.id, CreationCompleteHandler);
	}

	private void CreationCompleteHandler(int errorVal)
	{
		_creating = false;
		if (errorVal == 0)
		{
			LoadManager.Instance.Load(LoadManager.LoadState.LOAD_STATE_PLAY_GAME);
		}
		else
		{
			EZGUIController.AddPopup("We're Sorry", "Your " + eBraveBexErrorLookup.eBraveBexErrorToString((eBraveBexError)errorVal) + ".  Please try again.");
		}
	}
}
