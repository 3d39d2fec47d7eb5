/*
 * Sends taps on this panel's buttons to PlantAndHarvestController, choosing the action from the
 * button's name. InitForType shows only the type buttons whose names contain the seed type's name.
 * Names are lowercased and stripped of "button", then matched exactly for the all-plant actions
 * and the bouquet, or else by substring for the single-plot actions.
 */
using System;
using UnityEngine;

public class PlantActionPanel : AFUIPanel
{
	[SerializeField] private UIButton[] _typeButtonsSet;

	public override void Init()
	{
		base.Init();
	}

	public void InitForType(PlantSeedType type)
	{
		foreach(UIButton button in this._typeButtonsSet)
		{
			// The match is case-sensitive, unlike the lowercased names used in ButtonPressed.
			button.renderer.enabled = button.name.Contains(type.name);
		}
	}

	public override void OnBringIn()
	{
		base.OnBringIn();
	}

	public override void OnDismiss()
	{
		base.OnDismiss();
	}

	protected override void ButtonPressed(ref POINTER_INFO ptr)
	{
		if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) 
		{
			return;
		}

		UIButton target = (ptr.targetObj as UIButton);

		if(target == null || !target.enabled)
		{
			return;
		}
		
		bool foundClickHandler = false;
		// For example, "WaterAllButton" becomes "waterall"; every "button" in the name is removed.
		string buttonName = target.name.ToLower().Replace("button", string.Empty);

		switch(buttonName)
		{
		case "waterall":
			PlantAndHarvestController.instance.HandleWaterAllFlowers();
			foundClickHandler = true;
			break;
		case "reviveall":
			PlantAndHarvestController.instance.HandleWaterAllVegetables();
			foundClickHandler = true;
			break;
		case "sendbouquet":
			this.OnSendBouquetButton();
			foundClickHandler = true;
			break;
		default:
			break;
		}

		if(!foundClickHandler)
		{
			// "waterall" and "reviveall" never reach this point because the switch handles them,
			// so only the single-plot water or revive buttons land here.
			if (buttonName.Contains("water") || buttonName.Contains("revive"))
			{
				PlantAndHarvestController.instance.HandleWaterPlantInPlot();
			}
			else if (buttonName.Contains("harvest"))
			{
				PlantAndHarvestController.instance.HandleHarvestPlantInPlot();
			}
			else if (buttonName.Contains("sell"))
			{
				PlantAndHarvestController.instance.HandleSellMaturePlant();
			}
		}
	}

	private void OnSendBouquetButton()
	{
		PlantAndHarvestController.instance.HandleSelectFriend(PlantAndHarvestController.instance.HandleBouquetSend, "Gift Bouquet", "\n\nSelect a friend to send your bouquet to\nby tapping the 'SELECT' button\nbelow the friend you want to send it to.");
	}
}
