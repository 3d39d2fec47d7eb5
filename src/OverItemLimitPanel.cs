/*
 * Shows how many items are placed in the house against Settings.MAX_ITEM_COUNT. When the count is
 * over the limit it says how many to sell and offers a button into edit mode. Init reads the count
 * once and picks one of two texts and colours, so the panel only reflects the count at the time it
 * was opened. The edit button dismisses the panel and calls the HouseGame's EnterEdit method,
 * while the done button simply dismisses it.
 */
using System;
using UnityEngine;

public class OverItemLimitPanel : AFUIPanel
{
    [SerializeField]
    protected SpriteText _title;
    [SerializeField]
    protected SpriteText   _mainLabel;
    [SerializeField]
    protected SpriteText _itemCount;
    [SerializeField]
    protected UIButton _editButton;


    HouseGame _houseGame;
    

    public override void Init()
    {
        base.Init();

        GameObject hg = GameObject.Find("HouseGame");
        if (hg != null)
        {
            _houseGame = hg.GetComponent<HouseGame>();
        }


        int placedItemCount = EquipedHouseholdItemManager.instance.GetPlacedItemsCount();
        int maxItemCount =  Settings.MAX_ITEM_COUNT;

        _itemCount.Text = placedItemCount + "/" + maxItemCount;
        // The count must be strictly over the maximum to reach this branch. For example, with a
        // maximum of 200 and 210 placed, the label shows "210/200" and asks for 10 items to be
        // sold. At exactly 200 it takes the other branch and says 0 more can be placed.
        if (placedItemCount > maxItemCount)
        {
            _itemCount.Color = new Color(0.5f, 0, 0);
            _title.Text = "TOO MANY ITEMS";
            _mainLabel.Text = "Oh no, you have too many items in your house.\n"
                            + "\n"
                            + "\n"
                            + "\n"
                            + "\n"
                            + "\n"
                            + "You'll need to sell " +(placedItemCount-maxItemCount)+" of the items in your\n"
                            + "house before you can buy any more.\n"
                            + "\n"
                            + "To sell items open Edit Mode and\n"
                            + "select items you want to sell.";
            // Hide(false) shows the edit button only while the player is over the limit.
            _editButton.Hide(false);
        }
        else
        {
            _itemCount.Color = new Color(0, .3f, 0);
            _title.Text = "OK FOR NOW";
            _mainLabel.Text = "You are under the item limit.\n"
                            + "\n"
                            + "\n"
                            + "\n"
                            + "\n"
                            + "\n"
                            + "\n"
                            + "You'll be able to place up to "+(maxItemCount-placedItemCount)+" more items\n"
                            + "before you hit the limit.\n";
            _editButton.Hide(true);
        }
    }

    protected override void ButtonPressed(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			UIButton btnToPress = ptr.targetObj as UIButton;
			if(btnToPress != null && btnToPress.enabled)
			{
				string btnName = btnToPress.name.ToLower();
				switch(btnName)
				{
                    case "editmodebutton":
                        EnterEditMode();
                        break;
                    case "donebutton":
                        Dismiss();
                        break;
                    default:
                        break;
				}
			}
		}
	}
	

    /// <summary>
    /// The panel is dismissed before edit mode starts, so that it does not cover the house during
    /// editing.
    /// </summary>
    protected void EnterEditMode() 
    {
        UIPanelManager.instance.Dismiss();
        _houseGame.EnterEdit();
    }
}
