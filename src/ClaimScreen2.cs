/*
 * Confirms one insurance claim and settles it. Init must run first: it stores the disaster, works
 * out the deductible and writes the offer text. The yes button then calls MakeClaim, which refuses
 * when the bank balance is too low. Otherwise it pays the deductible, fixes the disaster, records
 * tracking events and moves on to ClaimScreen3.
 */
using System;
using UnityEngine;

public class ClaimScreen2 : AFUIPanel
{
	[SerializeField]
	private UIButton _yesButton;
	[SerializeField]
	private UIButton _noButton;
	[SerializeField]
	private SpriteText _description;

	private DisasterType _currentClaim;
	private int _currentDeductable;

	protected override void ButtonPressed (ref POINTER_INFO ptr)
	{
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.RELEASE) return;
		
		UIButton btn = ptr.targetObj as UIButton;
		if(btn == null || btn.enabled == false) return;
		
		switch(btn.name.ToLower())
		{
			case "yesbutton":
				MakeClaim();
				break;
			default:
				break;
		}
	}

	public void Init(DisasterType disasterType)
	{
		_currentClaim = disasterType;
		
		// An umbrella policy waives the deductible only for home and car insurance claims; every
		// other case falls through to the standard deductible below.
		if(globalDataModel.houseHold.hasInsuranceType(InsuranceType.UMBRELLA_POLICY))
		{
			if(_currentClaim.insuranceType == InsuranceType.HOME_INSURANCE ||
			   _currentClaim.insuranceType == InsuranceType.CAR_INSURANCE)
			{
				_description.Text = "Your Umbrella Policy means you owe no deductable, and we will cover the full costs. Without making a claim, your repairs would cost " + _currentClaim.repairCost + ". Would you like to go ahead with this claim?";
				_currentDeductable = 0;
				return;
			}
		}
		
		_description.Text = "Your deductable is " + _currentClaim.insuranceType.deductable + ", but we will cover the remaining costs. Without making a claim, your repairs would cost " + _currentClaim.repairCost + ". Would you like to go ahead with this claim?";
		_currentDeductable = _currentClaim.insuranceType.deductable;
	}
	
	private void MakeClaim()
	{
		// With a zero deductible this check fails only on a negative balance. Refusing hides both
		// buttons, leaving just the message on screen.
		if(globalDataModel.houseHold.BankBalance < _currentDeductable)
		{
			_description.Text = "Sorry, you can't afford the deductable at the moment. Come back when you are financially able to complete this transaction.";
			_noButton.Hide(true);
			_yesButton.Hide(true);
		}
		else
		{
			// Money is spent before the disaster is fixed and before the next screen is brought
			// in.
			globalDataModel.houseHold.SpendMoney(_currentDeductable);
			globalDataModel.disasterManager.fixDisaster(_currentClaim);
			GATrackingSingleton.GenericEvent("default", "insuranceClaimFiled", _currentClaim.name);
            OCTrackingSingleton.GenericEvent(new string[] { "event35", "event8" }, "iBraveBex:Claim Filed", string.Empty, ";;;;event35=", _currentDeductable);
			UIPanelManager.instance.BringIn("ClaimScreen3");
		}
	}
}
