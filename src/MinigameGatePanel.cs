/*
 * Shows the entry gate for one minigame. Setup takes the label tapped in the selector, sets the
 * title and icon, sorts the game into one of four kinds, and keeps only the matching child view,
 * destroying the others. The character's own career game shows a play button when the character
 * can work, and otherwise a timer with an ad button. Other available games show the NormalGame
 * view with an ad button, whose watched video starts the game. Item games whose item is missing
 * send the player to the store. The name, kind and vehicle stay in fields, so the play, ad and
 * tracking handlers that fire later act on them, and playGame dispatches by name to the matching
 * launcher.
 */
using UnityEngine;

public class MinigameGatePanel : AFUIPanel {
	/// <summary>
	/// The kind picks the analytics event names; ITEM_LOCKED has no play or ad event.
	/// </summary>
	private enum GameTypes {
		PRIMARY_CAREER,
		CAREER,
		ITEM_LOCKED,
		ITEM,
	}
	/// <summary>
	/// The &lt;item&gt; marker is replaced by the needed object's name, e.g. "You need to own a
	/// Vehicle before you can play this game!".
	/// </summary>
	private const string NEEDS_OBJECT_TEXT = "You need to own a <item> before you can play this game!";
	private const int NUMBER_OF_AD_RETRIES = 3;
	
	[SerializeField] protected GameObject _minigameIcons;
	[SerializeField] protected SpriteText _descriptionText;
	
	private string _gameName;
	private HouseholdItemDefinition _currentVehicle;
	/// <summary>
	/// The four alternative child views; HideAllBut destroys every one except the view it keeps,
	/// rather than hiding them.
	/// </summary>
	private string[] childObjects = new string[] {"CareerLocked", "CareerAvailable", "NeedsObject", "NormalGame" };
	
	private UIButton _waitButton;
	/// <summary>
	/// Remaining rerequests after a failed video load; starting at 3, up to three more requests
	/// follow the first failure before the ad button is deactivated.
	/// </summary>
	private int _adRetriesLeft = NUMBER_OF_AD_RETRIES;
	
	private GameTypes _gameType;

    public void Setup(string gameName)
    {
        // Without a vehicle, Driving searches the equipped vehicles itself.
        Setup(gameName, null);
    }
	
	public void Setup(string gameName, HouseholdItemDefinition vehicle){
		_gameName = gameName;
		_currentVehicle = vehicle;
		
		transform.FindChild ("PopupLabel").GetComponent<SpriteText> ().Text = gameName;
		PackedSprite iconSprite = transform.FindChild ("Icon").GetComponent<PackedSprite> ();
		// The saved size is restored after Copy, so the icon keeps the gate layout's size.
		float oldH = iconSprite.height;
		float oldW = iconSprite.width;
		iconSprite.Copy(grabIconForGame());
		iconSprite.width = oldW;
		iconSprite.height = oldH;
		
		switch (gameName) {
		case "Art Puzzle": 
		case "Circuit Flow":
		case "Finance":
		case "Fashion":
		case "Jewelry":
		case "Writing":
			// A game matching the character's own career uses the career description and the work
			// path. Any other career gets its description cut just before the word Starting, with
			// a coin reward line appended.
			if(globalDataModel.CurrentCharacter.Career.minigameName == _gameName){
				_gameType = MinigameGatePanel.GameTypes.PRIMARY_CAREER;
				_descriptionText.Text = globalDataModel.CurrentCharacter.Career.description;
				SetupForCareerGame();
			}else{
				_gameType = MinigameGatePanel.GameTypes.CAREER;
				string description = (CareerManager.GetCareerByMinigameName(gameName)).description;
				description = description.Remove((CareerManager.GetCareerByMinigameName(gameName)).description.IndexOf("Starting"));
				description+="Win and earn 10 coins!";
				_descriptionText.Text = description;
				SetupForGameAvailable();
			}
			break;
		case "Shed": 
		case "Closet": 				
		case "Attic": 				
		case "Basement": 
			_descriptionText.Text = string.Empty;
			_gameType = MinigameGatePanel.GameTypes.ITEM;
			SetupForGameAvailable();
			break;
		case "Metal Detector": 
			_descriptionText.Text = string.Empty;
			if(EquipedHouseholdItemManager.instance.hasEquippedItemOfType("MetalDetector")){
				_gameType = MinigameGatePanel.GameTypes.ITEM;
				SetupForGameAvailable();
			}else{
				_gameType = MinigameGatePanel.GameTypes.ITEM_LOCKED;
				SetupForObjectNeeded("Metal Detector");
			}
			break;
		case "Driving": 
			_descriptionText.Text = string.Empty;
			string[] driableVehicles = new string[] {"Car", "Sportscar", "Motorcycle", "Ducati", "Moped"};
			// Vehicle types are tried in this order until one yields a usable vehicle, and only
			// the first equipped item of each type is checked. A vehicle passed to Setup skips the
			// search entirely.
			for(int i = 0; _currentVehicle == null && i < driableVehicles.Length; i++)
			{
				EquippedHouseholdItem equippedVehicle = EquipedHouseholdItemManager.instance.getFirstEquippedItemOfType(driableVehicles[i]);
				if(equippedVehicle != null)
				{
					bool inDisaster = false;
					bool isDriveable = false;
					
					HouseholdItemDefinition item = XMLData.houseHoldItems[equippedVehicle.gameObject.name];
					// A vehicle counts only if its click action is repair or watch_tv, the
					// household is at home, the vehicle is driveable with the driving feature on,
					// and none of its colon-separated disasters is active. Every active disaster
					// also opens its dialog.
					if(item.clickAction == "repair" || item.clickAction == "watch_tv")
					{	
						if(globalDataModel.AtHome)
						{
							string[] disasters = item.disaster.Split(':');
							foreach(string disaster in disasters)
							{
								DisasterType type = DisasterType.getTypeByName(disaster);
								if (globalDataModel.houseHold.hasDisaster(type)){
									inDisaster = true;
									globalDataModel.disasterManager.displayDisasterDialog(type);
								}
							}

							isDriveable = DrivingGameLauncher.IsDriveable(item) && Settings.DRIVING_FEATURE_ENABLED;

							if (isDriveable && !inDisaster) {
								_currentVehicle = item;
							}
						}
					}
				}
			}
			// With no usable vehicle the gate asks for one; for example, an equipped Moped with an
			// active disaster still ends here.
			if (_currentVehicle == null) {
				_gameType = MinigameGatePanel.GameTypes.ITEM_LOCKED;
				SetupForObjectNeeded ("Vehicle");
			} else {
				_gameType = MinigameGatePanel.GameTypes.ITEM;
				SetupForGameAvailable();
			}
			break;
		}
	}
	
	private PackedSprite grabIconForGame(){
		return _minigameIcons.transform.FindChild (_gameName.Replace(" ", string.Empty) + "Icon").GetComponent<PackedSprite> ();
	}
	
	/// <summary>
	/// Available games keep only the NormalGame view and prepare its ad button.
	/// </summary>
	private void SetupForGameAvailable() {
		HideAllBut ("NormalGame");
		checkForAds (transform.FindChild("NormalGame").FindChild("WatchAdButton").GetComponent<UIButton>());
	}

	private void SetupForCareerGame() {
		// canWork chooses between a play button showing the salary and a wait timer with an ad
		// button.
		if (globalDataModel.CurrentCharacter.canWork) {
			HideAllBut("CareerAvailable");
			Transform child = transform.FindChild("CareerAvailable");
			SpriteText txt = child.FindChild("money_panel").FindChild("txt_salary").GetComponent(typeof(SpriteText)) as SpriteText;
			txt.Text = globalDataModel.CurrentCharacter.Position.rate.ToString();
			UIButton btn = child.FindChild("PlayNow").GetComponent(typeof(UIButton)) as UIButton;
			btn.AddInputDelegate(onPlayBtnPressed);
		}else{
			HideAllBut("CareerLocked");
			// Unit words become colons, e.g. "1 hours 5 minutes 30 seconds" becomes "1:5:30"
			// followed by a space.
			string readableTimeLeft = globalDataModel.CurrentCharacter.waitTimeForWork.Replace(" minutes ", ":").Replace(" hours ", ":").Replace("seconds", string.Empty);			
			transform.FindChild("CareerLocked").FindChild("timer_panel").FindChild("txt_timer").GetComponent<SpriteText>().Text = readableTimeLeft;
			checkForAds(transform.FindChild("CareerLocked").FindChild("WatchAdButton").GetComponent<UIButton>());
		}
	}
	
	private void onPlayBtnPressed(ref POINTER_INFO ptr) {
		if (IsValidButtonPress(ref ptr)) {
			playGame();
		}
	}
	
	private void SetupForObjectNeeded(string objectName) {
		_descriptionText.Text = NEEDS_OBJECT_TEXT.Replace("<item>", objectName);
		HideAllBut ("NeedsObject");
		UIButton btn = transform.FindChild("NeedsObject").FindChild("OpenStoreButton").GetComponent<UIButton>();
		btn.AddInputDelegate(onStoreButtonPressed);
	}
	
	private void onStoreButtonPressed(ref POINTER_INFO ptr) {
		if (IsValidButtonPress(ref ptr)) {
			GATrackingSingleton.GenericEvent("minigame", "minigameEnterStore", _gameName);
			UIPanelManager.instance.BringIn ("StorePanel");
		}
	}
	
	/// <summary>
	/// Logs the play event for the current kind, then launches by name. Driving uses the vehicle
	/// chosen in Setup, and Metal Detector starts the hunt and then dismisses the current panel
	/// immediately. This is reached from both the play button and a watched video.
	/// </summary>
	private void playGame(){
		trackGamePlayed();
		switch (_gameName) {
		case "Art Puzzle": 
		case "Circuit Flow":
		case "Finance":
		case "Fashion":
		case "Jewelry":
		case "Writing":
			launchCareerMinigame(CareerManager.GetCareerByMinigameName(_gameName).name);
			break;
		case "Shed": 
			HiddenObjectGameLauncher.instance.enterModeFromHouse("shed");
			break;
		case "Closet": 				
			HiddenObjectGameLauncher.instance.enterModeFromHouse("closet");
			break;
		case "Attic": 				
			AtticGameLauncher.instance.enterModeFromHouse();
			break;
		case "Basement": 
			HiddenObjectGameLauncher.instance.enterModeFromHouse("cellar");
			break;
		case "Metal Detector": 
			globalDataModel.CurrentCharacter.playerControls.startTreasureHunt();
			UIPanelManager.instance.DismissImmediate();
			break;
		case "Driving": 
            DrivingGameLauncher.instance.HandleVehicleClickAction(_currentVehicle.key, _currentVehicle.uid);
			break;
		}
	}
	
	private void trackGamePlayed() {
		switch (_gameType) {
		case MinigameGatePanel.GameTypes.PRIMARY_CAREER:
			GATrackingSingleton.GenericEvent("minigame", "playCharacterCareerGame", _gameName);
			break;
		case MinigameGatePanel.GameTypes.CAREER:
			GATrackingSingleton.GenericEvent("minigame", "playCareerGame", _gameName);
			break;
		case MinigameGatePanel.GameTypes.ITEM:
			GATrackingSingleton.GenericEvent("minigame", "playItemGame", _gameName);
			break;
		}
	}
	
	public void launchCareerMinigame(string careerName) {
		
		// The panel is loaded (and named) first, so that its difficulty is set before BringIn runs its Init.
		AFUIPanelLoader.instance.LoadPanel("Minigame" + careerName).name = "Minigame" + careerName;
        // The loaded panel is found by name, then its same-named child holds the MinigamePanel;
        // both must be named Minigame plus the career name.
        var minigameGameObject = GameObject.Find("Minigame" + careerName).transform.Find("Minigame" + careerName);
        MinigamePanel mg = minigameGameObject.GetComponent<MinigamePanel>();
		mg.control = globalDataModel.CurrentCharacter.playerControls;
		mg.SetDifficulty(globalDataModel.CurrentCharacter.MinigameDifficulty);
		UIPanelManager.instance.BringIn("Minigame" + careerName);
		// Marks a minigame as running; MinigamePanel clears this flag when the player finishes
		// with done or skips.
		EZGUIController.minigameActive = true;
		
	}
	private void HideAllBut(string name) {
		
		// Unity defers Destroy to the end of the frame, so the discarded views remain findable
		// until then.
		foreach (string child in childObjects) {
			if (child != name) {
				Transform t = transform.FindChild(child);
				Destroy(t.gameObject);
			}
		}
	}
		
	private bool IsValidButtonPress(ref POINTER_INFO ptr) {
		
		// A press counts only when it is a tap on an enabled UIButton.
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) {
			return false;
		}

		UIButton btn = ptr.targetObj as UIButton;

		if (btn == null || !btn.enabled) {
			return false;
		}

		return true;	
	}
	public override void Dispose ()
	{
		// CareerAvailable survives only when it was the kept view, so the play delegate is removed
		// only in that case.
		Transform child = transform.FindChild ("CareerAvailable");
		if (child != null) {
			UIButton btn = child.FindChild ("PlayNow").GetComponent (typeof(UIButton)) as UIButton;
			btn.RemoveInputDelegate (onPlayBtnPressed);
		}
		base.Dispose ();
	}

	/// <summary>
	/// The ad button starts disabled, dimmed to half alpha and without its icon. It is enabled at
	/// once if a video is ready, and otherwise later by the availability callback.
	/// </summary>
	private void checkForAds(UIButton waitButton)
	{
		_waitButton = waitButton;
		
		waitButton.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		waitButton.spriteText.SetColor(new Color(1f,1f,1f,0.5f));
		waitButton.transform.Find("AdIcon").gameObject.SetActive(false);
		
		GameObject fyberGameObject = GameObject.Find("Fyber");
		if(!fyberGameObject.GetComponent<FyberMain>().isRequestingAd() && !fyberGameObject.GetComponent<FyberMain>().anyAdsAvailable())
		{
			fyberGameObject.GetComponent<FyberMain>().requestRewardVideo();
			Debug.Log ("Fyber @ DisasterManager - requesting a video.");
		}
		// Registered after any request, which clears FyberMain's callbacks.
		fyberGameObject.GetComponent<FyberMain>().addCallbacks(afterVideoAdAvailable, afterVideoAdFailure, afterVideoAdWatched, videoWatchFailed);
		if(fyberGameObject.GetComponent<FyberMain>().anyAdsAvailable()) {
			enableVideoAdButton ();
		}
	}
	
	private void enableVideoAdButton() {
		// Restores full alpha, hides the loading indicator, shows the ad icon and attaches the tap
		// handler.
		_waitButton.SetControlState(UIButton.CONTROL_STATE.NORMAL);
		_waitButton.spriteText.SetColor(new Color(1f,1f,1f,1f));
		_waitButton.transform.Find("LoadingIndicator").gameObject.SetActive(false);
		_waitButton.transform.Find("AdIcon").gameObject.SetActive(true);
		_waitButton.AddInputDelegate(onAdButtonPressed);
	}
	
	private void onAdButtonPressed(ref POINTER_INFO ptr) {
		if (IsValidButtonPress(ref ptr)) {
			GameObject fyberGO = GameObject.Find("Fyber");
			fyberGO.GetComponent<FyberMain>().showRewardVideo();
			trackAdPressed();
		}
	}
	
	private void trackAdPressed() {
		switch (_gameType) {
		case MinigameGatePanel.GameTypes.PRIMARY_CAREER:
			GATrackingSingleton.GenericEvent("minigame", "watchedAdForCharacterCareerGame", _gameName);
			break;
		case MinigameGatePanel.GameTypes.CAREER:
			GATrackingSingleton.GenericEvent("minigame", "watchedAdForCareerGame", _gameName);
			break;
		case MinigameGatePanel.GameTypes.ITEM:
			GATrackingSingleton.GenericEvent("minigame", "watchedAdForItemGame", _gameName);
			break;
		}
	}
	
	private void afterVideoAdAvailable()
	{
		enableVideoAdButton ();
	}
	
	private void afterVideoAdFailure()
	{
		// Each failure spends one retry to request again and re-register the callbacks; once
		// retries reach zero, the ad button is deactivated.
		if (_adRetriesLeft > 0) {
			_adRetriesLeft--;
			GameObject fyberGameObject = GameObject.Find("Fyber");
			fyberGameObject.GetComponent<FyberMain>().requestRewardVideo();
			fyberGameObject.GetComponent<FyberMain>().addCallbacks(afterVideoAdAvailable, afterVideoAdFailure, afterVideoAdWatched, videoWatchFailed);
		} else {
			_waitButton.gameObject.SetActive(false);
		}
	}
	
	private void afterVideoAdWatched()
	{
		// A fully watched video starts the same game, with the same play event, as the play
		// button.
		playGame();
	}
	
	private void videoWatchFailed()
	{
		// When playback fails, the current panel is dismissed instead of starting the game.
		UIPanelManager.instance.Dismiss();
	}
}
