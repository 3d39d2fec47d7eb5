using System.Xml.XPath;
using System.Xml.Xsl;
using UnityEngine;

/// <summary>
/// Panel shown when the fridge is opened.
/// 
/// Shows the household's supplies of food, pet food, vitamins and lemons
/// and lets the player cook the food at the stove or BBQ it at the grill
/// </summary>
public class OpenFridgePanel : AFUIPanel
{
	public SpriteText foodSprite = null;
	public SpriteText petFoodSprite = null;
	public SpriteText vitaminsSprite = null;
	public SpriteText lemonsSprite = null;

	public UIButton bbqButton = null;

	public override void Init()
	{
		base.Init();

		if (globalDataModel != null && globalDataModel.houseHold != null)
		{
			if (foodSprite != null)
			{
				foodSprite.Text = globalDataModel.houseHold.FoodSupply.ToString();
			}
			
			if (petFoodSprite != null)
			{
				petFoodSprite.Text = globalDataModel.houseHold.PetFoodSupply.ToString();
			}
			
			if (vitaminsSprite != null)
			{
				vitaminsSprite.Text = globalDataModel.houseHold.VitaminSupply.ToString();
			}
			
			if (lemonsSprite != null)
			{
				lemonsSprite.Text = globalDataModel.houseHold.LemonSupply.ToString();
			}
		}

		this.bbqButton.controlIsEnabled = EquipedHouseholdItemManager.instance.hasEquippedItemOfType("Grill");
	}
	
	public void CookFood()
	{
		UIPanelManager.instance.Dismiss();

		//check to see if there is food to cook
		if (globalDataModel.houseHold.FoodSupply <= 0)
		{
			EZGUIController.AddPopup("The Cupboard is Bare!",
                                     "Sorry, there is no food in the house. You should buy some more.");
			globalDataModel.CurrentCharacter.playerControls.takeAction(new ActionData("idle"));
			return;
		}

		if (globalDataModel != null && globalDataModel.CurrentCharacter != null)
		{
			// Find the stove...
			EquippedHouseholdItem currentStove = EquipedHouseholdItemManager.instance.getActiveItemCurrentlyEquippedByType("Stove");
			if (currentStove == null)
			{
				EZGUIController.AddPopup("Your stove is missing!",
                                         "Sorry, you have no stove to cook at.");
				globalDataModel.CurrentCharacter.playerControls.takeAction(new ActionData("idle"));
				return;
			}

			globalDataModel.CurrentCharacter.playerControls.CookOnStove(currentStove.gameObject);
		}
	}

	public void BBQFood()
	{
		UIPanelManager.instance.Dismiss();
		
		//check to see if there is food to cook
		if (globalDataModel.houseHold.FoodSupply <= 0)
		{ 
			EZGUIController.AddPopup("The Cupboard is Bare!",
                                     "Sorry, there is no food in the house. You should buy some more.");
			globalDataModel.CurrentCharacter.playerControls.takeAction(new ActionData("idle"));
			return;
		}
		
		if (globalDataModel != null && globalDataModel.CurrentCharacter != null)
		{
			// Find the grill...
			EquippedHouseholdItem currentGrill = EquipedHouseholdItemManager.instance.getFirstEquippedItemOfType("Grill");
			if (currentGrill == null)
			{
				EZGUIController.AddPopup("Your grill is missing!",
                                         "Sorry, you have no grill to BBQ at.");
				globalDataModel.CurrentCharacter.playerControls.takeAction(new ActionData("idle"));
				return;
			}
			
			globalDataModel.CurrentCharacter.playerControls.CookOnStove(currentGrill.gameObject);
		}
	}
}
