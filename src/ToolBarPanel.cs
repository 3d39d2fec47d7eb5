/*
 * HUD toolbar panel that routes taps, by button name, to other panels through UIPanelManager. It
 * also toggles the toolbar between collapsed and expanded states. Collapsing swaps the buttons
 * only after the dismiss transition completes, while expanding swaps them immediately and then
 * brings the panel in. A separate zero-scale switch can hide the expand button regardless of that
 * state.
 */
using UnityEngine;

public class ToolBarPanel : AFUIPanel 
{
	[SerializeField]
	protected UIButton collapseHUDToolbarButton;
	[SerializeField]
	protected UIButton expandHUDToolbarButton;
	[SerializeField]
	protected PackedSprite expandHUDToolbarButtonPanel;
	[SerializeField]
	protected UIButton debugMenuButton;
	override public void Start()
	{
		base.Start();

		// The toolbar starts expanded, so the expand controls are hidden before OnBringIn runs.
		expandHUDToolbarButton.Hide(true);
		expandHUDToolbarButtonPanel.Hide(true);
		
		OnBringIn();
		
		RefreshDebugButtonVisibility();
	}
	
	public void RefreshDebugButtonVisibility()
	{
		// The debug menu button is hidden unconditionally.
		debugMenuButton.Hide(true);
	}

	protected override void ButtonPressed(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return ;
		}

		UIButton button = ptr.targetObj as UIButton;

		// kill non exist buttons
		if ((button == null) || (button.enabled == false))
		{
			return ;
		}

		// Names are lowercased, so scene object names match in any case. Unknown names are
		// ignored.
		switch (button.name.ToLower())
		{
		case "collapsebutton": 
			CollapseHudToolbar();
			break;
		case "agentbutton":
			
			// The agent button opens nothing and only sends a tracking event.
			OCTrackingSingleton.GenericEvent(new string[] { "event7" }, string.Empty, string.Empty, string.Empty, float.NaN);
			
			break ;
		case "friendsbutton":
			
			UIPanelManager.instance.BringIn("FriendsPanel");
			
			break ;
		case "menubutton":
			
			UIPanelManager.instance.BringIn("SettingsPanel");
			
			break ;
		case "statsbutton":
			
			UIPanelManager.instance.BringIn("StatsPanel");
			
			break ;
		case "storebutton":
			
			UIPanelManager.instance.BringIn("StorePanel");
			
			break ;
		default:
			break;
		}		

	}

	//Toolbar Button Pressed
	public void CollapseHudToolbar()
	{
		Debug.Log ("Collapse The Toolbar Button Pressed");
		// This delegate is called when the next transition completes and is then removed.
		// Registering it before Dismiss makes the button swap happen after the panel has left.
		AddTempTransitionDelegate(delegate(UIPanelBase panel, EZTransition transition) 
		{
			collapseHUDToolbarButton.Hide(true);
			expandHUDToolbarButton.Hide(false);
			expandHUDToolbarButtonPanel.Hide(false);
		});
		
		Dismiss();
	}
	
	public void ExpandHudToolbar()
	{
		Debug.Log ("Expand The Toolbar Button Pressed");
		expandHUDToolbarButton.Hide(true);
		expandHUDToolbarButtonPanel.Hide(true);
		collapseHUDToolbarButton.Hide(false);
		
		BringIn();
	}
	
	private bool hideExpandPanelAnyways = false;
	
	public void hideExpandButtonAnyway(bool show)
	{
		// The parameter is inverted: passing false hides the expand button.
		hideExpandPanelAnyways = !show;
		updateExpandButton();
	}
	
	protected void updateExpandButton()
	{
		if(hideExpandPanelAnyways)
		{
			// Scaling to zero hides the button without touching its Hide state, so later collapse
			// and expand calls do not undo it.
			expandHUDToolbarButton.transform.localScale = new Vector3(0.0f,0.0f,0.0f);
		}
		else
		{
			expandHUDToolbarButton.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
		}
	}
}
