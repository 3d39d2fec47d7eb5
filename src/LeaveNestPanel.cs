/*
 * Lets the player choose what a grown child does when leaving home. Init(ChildCharacter) must be
 * called first to set the child and its name. Sending the child to college, which costs 2000
 * coins, or to work records a TeenProfile of the child in FormerKids and removes the child from
 * the household and the scene. Marriage passes the child's name to FriendsPanel when FBConnected
 * is true.
 */
using System;
using UnityEngine;

public class LeaveNestPanel : AFUIPanel
{
    [SerializeField]
    protected SpriteText _mainLabel;

    private ChildCharacter _child;

    private string _childName = string.Empty;
	
	/// <summary>
	/// If the child is null, the method returns early and leaves _child unset. A later college or
	/// work choice then only logs an error instead of removing anyone. When _mainLabel is missing,
	/// the name used in the popups becomes "Your Child".
	/// </summary>
	public void Init(ChildCharacter i_child)
	{
		if(i_child == null)
		{
			Debug.LogError("LeaveNestPanel Initialized with a null ChildCharacter.  Stopping Init.");
			// If you try to remove this guard you will probably get a black screen when you try to open it.
			return;
		}
		_child = i_child;
        
        _childName = _child.Profile.Name;

        if (_mainLabel == null)
        {
            Debug.Log("_mainLabel reference set to null");
            _childName = "Your Child";
        }
        else
        _mainLabel.Text = _childName 
            + " is ready to move on and leave the nest.  " 
            + "What would you like " + _childName + " to do?";
	}

    private void ReturnToStatsPanel()
    {
        UIPanelManager.instance.BringIn("StatsPanel");
    }

    protected override void ButtonPressed(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
            UIButton btnToPress = ptr.targetObj as UIButton;
            if (btnToPress != null && btnToPress.enabled)
            {
                string btnName = btnToPress.name.ToLower();
                
                // characterType records the outcome in FormerKids (3 for college, 4 for work), and
                // handled marks the case where another panel has taken over.
                bool removeChild = false;
                int characterType = 0;
                bool handled = false;
                switch (btnName)
                {
                    // Cancel dismisses this panel, and because neither flag is set, it also falls
                    // through to ReturnToStatsPanel below.
                    case "cancel":
                        UIPanelManager.instance.Dismiss();
                        break;
                    case "collegebutton":
                        // With exactly 2000 coins the check passes and the balance drops to 0.
                        // With less, the method returns at once, leaving the popup callback to go
                        // back to the stats panel.
                        if (globalDataModel.YourHousehold.BankBalance >= 2000)
                        {
                            globalDataModel.ChildGoesToCollege(_childName, null);
                            EZGUIController.AddPopup("Off to College!", "\n\n\nYou have spent 2000 coins to send\n" + _childName + " to college.", ReturnToStatsPanel);
                            globalDataModel.YourHousehold.AddToBankBalance(-2000);
                            OCTrackingSingleton.GenericEvent(new string[] { "event35" }, string.Empty, string.Empty, ";;;;event35=", (float)2000);

                            IncreaseHappiness(5);
                            removeChild = true;
                            characterType = 3;
                            QuestManager.instance.HandleQuestRelatedAction(eQuestActionType.childToCollege);

                        }
                        else
                        {
                            EZGUIController.AddPopup("Not Enough Money", "\n\n\nSorry, you need at least 2000 coins to send " + _childName + " to college.", ReturnToStatsPanel);
                            return;
                        }
                        break;
                    case "workbutton":
                        globalDataModel.ChildGoesToWork(_childName, null);
                        EZGUIController.AddPopup("Off to Work They Go!", "\n\n\n" + _childName + " has gotten a job\nand moved out of the house.", ReturnToStatsPanel);
                        removeChild = true;
                        characterType = 4;
                        QuestManager.instance.HandleQuestRelatedAction(eQuestActionType.childToJob);
                        break;
                    case "marriagebutton":
                        // After the FriendsPanel is brought in it becomes CurrentPanel, so the
                        // marriage setup coroutine runs on that panel. The child is not removed
                        // here. Without FBConnected the method shows a popup and falls through to
                        // ReturnToStatsPanel.
                        if (globalDataModel.FBConnected) {
                            UIPanelManager.instance.BringIn("FriendsPanel");
                            FriendsPanel friendsPanel = UIPanelManager.instance.CurrentPanel as FriendsPanel;
                            if (friendsPanel != null)
                            {
                                friendsPanel.StartCoroutine(friendsPanel.SetupForMarriage(_childName));
                            }
                            handled = true;
                            IncreaseHappiness(5);
                        } else {
                            EZGUIController.AddPopup("Oops", "\n\n\nPlease first connect with facebook\nto marry off your children\nto your friends children.",ReturnToStatsPanel);
                        }
                        break;
                    default:
                        break;
                }

                if (removeChild)
                {
                    if (_child != null)
                    {
                        if (characterType > 0)
                        {

                            // The leaving child is copied into a new TeenProfile with its name,
                            // sex, body type and hair, a fixed outfit of 1 and the outcome type,
                            // before the live character is destroyed.
                            CharacterProfile profile = _child.Profile;
                            TeenProfile formerKid = new TeenProfile();

                            formerKid.Name = profile.Name;
                            formerKid.Sex = profile.Sex;
                            formerKid.BodyType = profile.BodyType;
                            formerKid.HairStyle = profile.HairStyle;
                            formerKid.Outfit = 1;

                            formerKid.characterType = characterType;

                            globalDataModel.houseHold.FormerKids.Add(formerKid);

                        }
                        RemoveChildFromHousehold();
                    }
                    else
                    {
                        Debug.LogError("Child was null in LeaveNestPanel when trying to remove it.  Make sure you initialize this panel with a ChildCharacter.");
                    }
                }
                // Removal paths rely on their popup's callback to return to the stats screen, and
                // the marriage path has moved to FriendsPanel. Every other path goes back to the
                // stats screen right away.
                if (!handled && !removeChild)
                {
                    ReturnToStatsPanel();
                }
            }
		}
	}
	
    /// <summary>
    /// The child is taken out of the household list before its own cleanup runs, and _child is
    /// cleared afterwards so a second removal only hits the null branch.
    /// </summary>
    private void RemoveChildFromHousehold()
    {
        globalDataModel.YourHousehold.RemoveChildFromHousehold(_child);
        _child.RemoveChildCharacter();
        // manually destroy the go so it won't remain visible until the next frame
        Destroy(_child.gameObject);
        _child = null;
    }

	/// <summary>
	/// Despite its name, this adds to positives, not happiness. The amount goes to the player and
	/// also to the spouse when one exists.
	/// </summary>
	private void IncreaseHappiness(int amount)
	{
		globalDataModel.Player.AddPositives(amount);
		SpouseCharacter spouse = globalDataModel.YourHousehold.Spouse;
		if(spouse != null)
		{
			spouse.AddPositives(amount);
		}
	}
}
