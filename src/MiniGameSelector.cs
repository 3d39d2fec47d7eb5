/*
 * Builds a scrollable list of minigame buttons from a prefab loaded by resource path, then routes
 * taps to the gate panel. Init creates one list item. It fills the child named CareerGame with the
 * current character's name, pay rate and career game, and configures every other child by its
 * label text, removing lock sprites for Shed and for games whose item is equipped. Each button
 * gets the same tap handler, which brings in the panel named MiniGameGatePanel, logs an analytics
 * event and passes the tapped label to that panel's Setup. Init also stops the character's
 * movement and metal detecting, and requests a reward video when none is loading or ready.
 */
using UnityEngine;

public class MiniGameSelector : AFUIPanel{
	[SerializeField] protected GameObject _minigameIcons;
	[SerializeField] protected UIScrollList _scrollList;
	
	[SerializeField] protected string _miniGameContentPath;
	
	protected GameObject _miniGameContentPrefab;
	
	private Character character;
	
	public override void Init() {
		base.Init ();
		GATrackingSingleton.GenericEvent("minigame", "minigameHUDButtonTapped");
		// The prefab field doubles as a guard: list content is built only while the prefab is
		// unloaded, so later Inits reuse the buttons already built instead of adding them again.
		if (_miniGameContentPrefab == null) {
			_miniGameContentPrefab = Resources.Load(_miniGameContentPath) as GameObject;
			
			UIListItemContainer listItem = _scrollList.CreateItem (_miniGameContentPrefab) as UIListItemContainer;
			
			_scrollList.activateWhenAdding = false;
			_scrollList.snap = false;
			_scrollList.repositionOnEnable = false;
			// Each direct child of the created item is treated as one game entry: the one named
			// CareerGame is filled from the character's career, and the rest are matched by their
			// label text.
			foreach(Transform achild in  listItem.transform) {
				if (achild.name == "CareerGame") {
					configureCareerButton (achild);
				} else {
					configureMinigameButton (achild, listItem);
				}
			}
		}
		character = globalDataModel.CurrentCharacter;
		// Metal detecting is switched off only when the detector manager is active for this same
		// character; a detector running for another character is left alone.
		if (MetalDetectorManager.instance.metalDetectorModeOn && MetalDetectorManager.instance.currentCharacter == character) {
			MetalDetectorManager.instance.metalDetectorModeOn = false;
			MetalDetectorManager.instance.currentCharacter = null;
			character.playerControls.metalDetecting = false;
		}

		// Ends any movement and current action so the character stays idle while the selector is
		// open.
		globalDataModel.CurrentCharacter.playerControls.StopMoving ();
		globalDataModel.CurrentCharacter.playerControls.HandleActionStop ();
		
		GameObject fyberGameObject = GameObject.Find("Fyber");
		// A request is made only when none is in flight and none is ready, which avoids stacking
		// duplicate reward video requests.
		if(!fyberGameObject.GetComponent<FyberMain>().isRequestingAd() && !fyberGameObject.GetComponent<FyberMain>().anyAdsAvailable())
		{
			fyberGameObject.GetComponent<FyberMain>().requestRewardVideo();
		}
	}

	protected void configureCareerButton(Transform t) {
		string playerName = globalDataModel.CurrentCharacter.Profile.Name;
		// Builds the possessive title, e.g. Chris gives "Chris' Career Game" and Sam gives "Sam's
		// Career Game".
		if (playerName.EndsWith ("s")) {
			playerName += "'";
		} else {
			playerName += "'s";
		}
		playerName += " Career Game";
		SpriteText txtPlayerName = t.FindChild ("player_name").GetComponent (typeof(SpriteText)) as SpriteText;
		txtPlayerName.Text = playerName;
		SpriteText txtMoneyEarned = t.FindChild ("txt_amount").GetComponent (typeof(SpriteText)) as SpriteText;
		txtMoneyEarned.Text = globalDataModel.CurrentCharacter.Position.rate.ToString ();
		SpriteText txtGameName = t.FindChild ("control_text").GetComponent (typeof(SpriteText)) as SpriteText;
		txtGameName.Text = globalDataModel.CurrentCharacter.Career.minigameName;
		PackedSprite iconSprite = t.FindChild ("Icon").GetComponent (typeof(PackedSprite)) as PackedSprite;
		
		// The saved width and height are put back after Copy, so the slot keeps its own size
		// whatever the size of the source sprite.
		float oldW = iconSprite.width;
		float oldH = iconSprite.height;
		
		IUIListObject listItem = _scrollList.GetItem (0);
		iconSprite.Copy (grabIconForGame (globalDataModel.CurrentCharacter.Career.minigameName));
		
		iconSprite.width = oldW;
		iconSprite.height = oldH;
		iconSprite.UpdateCamera ();
		
		(t.GetComponent(typeof(UIButton)) as UIButton).AddInputDelegate (onMinigameButtonPressed);
	}
	
	private PackedSprite grabIconForGame(string gameName){
		// The icon child name is the game name with spaces removed plus Icon, e.g. Circuit Flow
		// looks up CircuitFlowIcon under the icon container.
		return _minigameIcons.transform.FindChild (gameName.Replace(" ", string.Empty) + "Icon").GetComponent<PackedSprite> ();
	}
	private void configureMinigameButton(Transform t, UIListItemContainer container) {
		
		UIButton btn = t.GetComponent (typeof(UIButton)) as UIButton;
		
		// Children without a UIButton get no setup and no tap handler.
		if (btn == null) {
			return;
		}
		SpriteText txt = t.FindChild ("control_text").GetComponent (typeof(SpriteText)) as SpriteText;
		string gameName = null;
		PackedSprite iconSprite = null;
		// The label text decides unlocking: Shed always loses its lock, while Metal Detector and
		// Driving lose it only with a matching equipped item. An unlocked entry has its Lock child
		// removed from the container and its renderer turned off.
		switch (txt.Text) {
		case "Art Puzzle": 
			gameName = "Art";
			break;
		case "Circuit Flow": 
			gameName = "Computing";
			break;
		case "Finance": 
			gameName = "Finance";
			break;
		case "Fashion": 
			gameName = "Fashion";			
			break;
		case "Jewelry": 
			gameName = "Jewelry";			
			break;
		case "Writing": 
			gameName = "Writing";			
			break;
		case "Shed": 
			container.RemoveChild(t.FindChild("Lock").gameObject);
			t.FindChild("Lock").renderer.enabled = false;
			break;
		case "Closet": 				
			break;
		case "Attic": 				
			break;
		case "Basement": 
			break;
		case "Metal Detector": 
			if(EquipedHouseholdItemManager.instance.hasEquippedItemOfType("MetalDetector")){
				container.RemoveChild(t.FindChild("Lock").gameObject);
				t.FindChild("Lock").renderer.enabled = false;
			}
			break;
		case "Driving": 
			// Any one of these five equipped vehicle types unlocks Driving.
			if(EquipedHouseholdItemManager.instance.hasEquippedItemOfType("Car") || EquipedHouseholdItemManager.instance.hasEquippedItemOfType("Sportscar") || EquipedHouseholdItemManager.instance.hasEquippedItemOfType("Motorcycle") || EquipedHouseholdItemManager.instance.hasEquippedItemOfType("Ducati") || EquipedHouseholdItemManager.instance.hasEquippedItemOfType("Moped")){
				container.RemoveChild(t.FindChild("Lock").gameObject);
				t.FindChild("Lock").renderer.enabled = false;
			}
			break;
		}
		btn.AddInputDelegate (onMinigameButtonPressed);
	}
	
	private void onMinigameButtonPressed(ref POINTER_INFO ptr) {
		// Only taps on an enabled UIButton open the gate; all other pointer events are ignored.
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP && ptr.targetObj is UIButton && (ptr.targetObj as UIButton).enabled) {		
			UIPanelManager.instance.BringIn ("MiniGameGatePanel");
			MinigameGatePanel gate = null;
			// After BringIn by name, the panel instance is searched case-insensitively among all
			// panels; if none matches or it is not a MinigamePanel gate, tracking and Setup are
			// skipped.
			foreach (UIPanel panel in UIPanelManager.instance.GetPanels()) {
				if (string.Equals (panel.name, "MiniGameGatePanel", System.StringComparison.CurrentCultureIgnoreCase)) {
					gate = panel as MinigameGatePanel;
					break;
				}
			}
			if (gate != null) {
				string gameName = (ptr.targetObj.transform.FindChild ("control_text").GetComponent (typeof(SpriteText)) as SpriteText).Text;
				trackGameTapped(ptr.targetObj);
				gate.Setup (gameName);
			}
		}
	}
	
	private void trackGameTapped(IUIObject tappedButton){
		string gameName = (tappedButton.transform.FindChild ("control_text").GetComponent (typeof(SpriteText)) as SpriteText).Text;
		// Career labels log whether the tapped game is the character's own career game. Metal
		// Detector and Driving are logged as locked unless their Lock sprite reports hidden.
		switch (gameName) {
		case "Art Puzzle": 
		case "Circuit Flow":
		case "Finance":
		case "Fashion":
		case "Jewelry":
		case "Writing":
			if(gameName == globalDataModel.CurrentCharacter.Career.minigameName){
				GATrackingSingleton.GenericEvent("minigame", "selectedCharacterCareerGame", gameName);
			}else{
				GATrackingSingleton.GenericEvent("minigame", "selectedCareerGame", gameName);
			}
			break;
		case "Shed": 
		case "Closet": 				
		case "Attic": 				
		case "Basement": 	
			GATrackingSingleton.GenericEvent("minigame", "selectedItemsGame", gameName);
			break;
		case "Metal Detector": 
		case "Driving": 
			if((tappedButton.transform.FindChild("Lock").GetComponent<PackedSprite>()).IsHidden()){
				GATrackingSingleton.GenericEvent("minigame", "selectedItemsGame", gameName);
			}else{
				GATrackingSingleton.GenericEvent("minigame", "selectedLockedItemGame", gameName);
			}
			break;
		}
	}
}
