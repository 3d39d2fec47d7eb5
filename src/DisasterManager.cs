/*
 * Picks household disasters on a random timer and applies them by swapping a house item's scene
 * object for a damaged prefab. It then shows a popup where the player can claim insurance, pay to
 * repair, or watch a reward video to repair. The constructor looks up scene components and sets
 * the static instance. init must run next: it creates the timers, replays disasters already stored
 * on the household without a popup, and starts the first countdown. Each check rolls one disaster
 * from the "Windy" weather type's effects. The damaged objects spawned are kept by disaster name
 * so fixDisaster can later restore or remove them.
 */
using UnityEngine;
using System.Collections.Generic;

public class DisasterManager : System.IDisposable {

	// singleton instance
	public static DisasterManager instance;

	private Household _houseHold;
	private HouseGame _houseGame;
	/// <summary>
	/// disasterCheckTimer and adTimer are components on the one GameObject built in init, so
	/// destroying that object in Dispose removes both.
	/// </summary>
	private Timer disasterCheckTimer;
	private Timer adTimer;
	/// <summary>
	/// Set once a non-initial disaster is applied and never cleared here; causeDisaster checks it
	/// first, so each manager applies at most one new disaster.
	/// </summary>
	private bool _disasterHasHappened;
	
	
	/***** disaster constructs ****/
	private Dictionary<string, GameObject> _disasterObjects = new Dictionary<string, GameObject>();
	
	/*****************************/
	
	
	EZGUIController ezguiController;
	/// <summary>
	/// The disaster the popup is showing; the Repair and Claim branches of handleButtonClick act on
	/// it.
	/// </summary>
	public DisasterType currentDisaster;
	/// <summary>
	/// Copied when the ad button is clicked, so a later popup overwriting currentDisaster does not
	/// change what a finished video repairs.
	/// </summary>
	public DisasterType currentDisasterForAd;	//
	public bool tryingToLoadAd;					// Difference between these is a bit odd, but needed to prevent bugs.
	GlobalDataModel globalDataModel;
	
	// short term fix for caching - load up a SoundFXManager and use it directly
	public SoundFXManager soundFXManager;
	
	
	/// <summary>
	/// Objects spawned with a BoxCollider are added to this grid, and FALLEN_TREE and ROOF_LEAK
	/// objects are taken off it when fixed.
	/// </summary>
	private Grid m_grid;
	
	
	/// <summary>
	/// Each GameObject.Find path must exist when this runs, or the chained GetComponent call throws
	/// a NullReferenceException.
	/// </summary>
	public DisasterManager(Household houseHold)
	{
		globalDataModel = GameObject.Find("Data Model/GlobalDataModel").GetComponent< GlobalDataModel >();
		soundFXManager = GameObject.Find("SoundFXManager").GetComponent< SoundFXManager >();
		m_grid = GameObject.Find("House Architecture").GetComponent<Grid>();
		
		_houseHold = houseHold;
		
		_houseGame = GameObject.Find("HouseGame").GetComponent<HouseGame>();
		
		instance = this;
	}
	
	Transform _parent;
	/// <summary>
	/// Found on first use and cached; Unity's null check also treats a destroyed transform as null,
	/// so it is looked up again.
	/// </summary>
	protected Transform parent {
		get {
			if (_parent == null) {
				_parent = GameObject.Find("House Architecture/Items").transform;
			}
			return _parent;
		}
	}
	
	/// <summary>
	/// Only disasterCheckTimer is tested because adTimer lives on the same GameObject.
	/// </summary>
	public void Dispose()
    {
		if (disasterCheckTimer != null) {
			Object.Destroy(disasterCheckTimer.gameObject);
		}
		instance = null;
	}
	
	
	/// <summary>
	/// Must be called after the constructor; pauseTimers and resumeTimers do nothing until it has
	/// created the timers.
	/// </summary>
	public void init()
	{
		ezguiController = GameObject.Find("EZGUIController").GetComponent<EZGUIController>();
		
		GameObject g = new GameObject("DisasterCheckTimer");
		
		disasterCheckTimer = (Timer) g.AddComponent( typeof(Timer) );
		disasterCheckTimer.call = new BraveBexUtils.Action< Timer >( disasterCheckHandler );
		
		
		adTimer = (Timer) g.AddComponent( typeof(Timer) );
		adTimer.call = new BraveBexUtils.Action< Timer >( adCheckHandler );
		
		g.transform.parent = globalDataModel.transform;
		
		// Replayed with initialDisaster true, which rebuilds the damaged scene objects but skips
		// the active-items update, the popup and the one-disaster flag.
		List< DisasterType > houseDisasters = _houseHold.getDisasters();
		int l = houseDisasters.Count;
		for (int i=0; i < l; i++) {
			causeDisaster( houseDisasters[i], true );
		}
		
		startTimer();
	}
	
	/// <summary>
	/// Only forgets the tracked objects; it neither destroys them nor touches the timers, so
	/// fixDisaster afterwards updates data but leaves the scene alone.
	/// </summary>
	public void reset()
	{
		_disasterObjects.Clear();
	}
	
	private void enableDisasterClicks() 
	{
	}
	
	private void disableDisasterClicks() 
	{
	}
	
	private void adCheckHandler(Timer Timer)
	{

	}
	
	/// <summary>
	/// Collects the weather's effects whose disaster the household does not already have. It
	/// shuffles them, rolls rand = Ceil(Random.value*100), which ranges over 0..100, and applies
	/// the first effect whose inclusive min..max range holds rand. With ranges 0–20 and 30–50, a
	/// roll of 37 picks the second, and a roll of 25 picks none.
	/// </summary>
	private void disasterCheckHandler( Timer timer )
	{
		
		WeatherType weather = WeatherType.getTypeByName("Windy");
		List< DisasterEffect > effects = new List< DisasterEffect >();
		
		// Returning here skips startTimer, so no new delay is set for another check.
		if ( weather == null ) {
			return;
		}
		
		int disasterLen = weather.disasterEffects.Count;
		for (int j=0; j < disasterLen; j++) {
			DisasterEffect effect = weather.disasterEffects[j];
			if ( !_houseHold.hasDisaster( effect.disasterType ) ) {
				effects.Add( effect );
			}
		}
		
		// When ranges overlap, the shuffle decides which matching effect comes first and wins.
		BraveBexUtils.ShuffleList<DisasterEffect>( effects );
		float rand = Mathf.Ceil( Random.value*100 );
		disasterLen = effects.Count;
		for (int k=0; k < disasterLen; k++) {
			DisasterEffect effect = effects[k];
			if (rand >= effect.percentChanceMin && rand <= effect.percentChanceMax) {
				// we should go for it
				
				causeDisaster( effect.disasterType );
				break;
				
			}
		}
		
		// Every completed check reschedules itself with a fresh random delay.
		startTimer();
	}
	
	
	private void causeDisaster( DisasterType disaster ) {
		causeDisaster( disaster, false );
	}
	
	public void DebugCauseDisaster( DisasterType disaster ) {
		causeDisaster( disaster );
	}
	
	// This is a dirty, dirty hack :/
	// This method should not know about these items
	// Should instead check to see if you have the item for a given disaster
	// This can be done by looking at the itemDefintion.furnitureItems.FindAll(all for this disaster) and checking to see if any of the returned items are owned
	// Replacing this function will do the above and require much knowledge of the item system
	// 
	// The method above will also be computational expensive for the extent of this game's purposes
	private bool hasItem( long[] ownedObjects ) {
		bool found = false;
		int len = ownedObjects.Length;
		for (int i=0; i < len; i++) {
			if ( _houseHold.Player.OwnedItems.Contains( ownedObjects[i] ) ) {
				found = true;
				break;
			}
		}
		return found;
	}
	
	/// <summary>
	/// The guards run in order and any failure leaves nothing changed. These guards include the
	/// one-disaster flag, an active minigame, an already active disaster (bypassed when replaying
	/// stored ones), and Fire and Burst Pipe excluding each other. Vehicle accidents also need an
	/// owned vehicle of that kind.
	/// </summary>
	private void causeDisaster( DisasterType disaster, bool initialDisaster ) {
		if (_disasterHasHappened) {
			return;
		}
		
		if (EZGUIController.minigameActive) {
			return;
		}
		
		if ( _houseHold.activeItemsContains( disaster.uid ) && !initialDisaster ) {
			return;
		}
		
		if ( disaster == DisasterType.BURST_PIPE && _houseHold.activeItemsContains( DisasterType.FIRE.uid ) ) {
			// Fire and Burst Pipe cant happen at the same time
			return;
		}
		
		if ( disaster == DisasterType.FIRE && _houseHold.activeItemsContains( DisasterType.BURST_PIPE.uid ) ) {
			// Fire and Burst Pipe cant happen at the same time
			return;
		}
		
		if ( disaster == DisasterType.CAR_ACCIDENT && !hasItem( ItemOwnType.cars ) ) {
			return;
		}
		
		if ( disaster == DisasterType.MOTORCYCLE_ACCIDENT && !hasItem( ItemOwnType.motorcycles ) ) {
			return;
		}
		
		if ( disaster == DisasterType.BOAT_ACCIDENT && !hasItem( ItemOwnType.boats ) ) {
			return;
		}
		
		// The lookup yields either a StaticItem or an EquippedHouseholdItem, and the two are
		// handled in separate branches below.
		object disasterObject = EquipedHouseholdItemManager.instance.FindDisasterObject( disaster.name );
		
		if (disasterObject == null) {
			return;
		}
		
		if (disasterObject is StaticItem) {
			StaticItem staticItem = ((StaticItem)disasterObject);
			
			// The item has no scene object yet, so its base prefab is spawned at the stored
			// coordinates; a BoxCollider gets a FootprintComponent and a place on the grid.
			if (staticItem.gameObject == null) {
				
				GameObject go = (GameObject) Resources.Load( ("GameItems/" + staticItem.Definition), typeof( GameObject ) );
				if (go)
				{
					GameObject new_object = (GameObject)Object.Instantiate(go, staticItem.Coordinates, go.transform.rotation);
					new_object.name = go.name;
					new_object.transform.parent = parent;
					_disasterObjects.Add( disaster.name, new_object );
					
					if (new_object.transform.GetComponent<BoxCollider>() != null)
					{
						new_object.AddComponent(typeof(FootprintComponent));
						if (m_grid)
						{
							m_grid.AddObject(new_object);
						}
					}
				}
				else
				{
					return;
				}
				
			} else {
				// The existing object is replaced by "GameItems/<Definition>_Disaster_<name>". For
				// definition Sofa and disaster Fire, that loads GameItems/Sofa_Disaster_Fire.
				GameObject disaster_resource = (GameObject) Resources.Load( ("GameItems/" + staticItem.Definition + "_Disaster_" + disaster.name), typeof( GameObject ) );
				if (disaster_resource)
				{
				
				Object.Destroy(staticItem.gameObject);

				
				GameObject new_object = (GameObject)Object.Instantiate(disaster_resource, staticItem.Coordinates, disaster_resource.transform.rotation);
				// Naming it after the Definition lets fixDisaster load "GameItems/" plus this name
				// to get the undamaged prefab back.
				new_object.name = staticItem.Definition; 
				new_object.transform.parent = parent;
				_disasterObjects.Add( disaster.name, new_object );
				} else {
					return;
				}
			}
			
		} else {
			// Uses the first furniture item's definitionName plus "_Disaster"; the equipped
			// object's name is copied so fixDisaster can reload it.
			EquippedHouseholdItem equipped = disasterObject as EquippedHouseholdItem;
			
			GameObject furniture_resource = (GameObject) Resources.Load( ("GameItems/" 
					+ equipped.itemDefinition.furnitureItems[0].definitionName + "_Disaster"), typeof( GameObject ) );
            if (furniture_resource)
			{
				GameObject new_object = (GameObject)Object.Instantiate(furniture_resource, 
					equipped.gameObject.transform.position, equipped.gameObject.transform.rotation);
				new_object.name = equipped.gameObject.name;
				new_object.transform.parent = parent;
				_disasterObjects.Add( disaster.name, new_object );
				// Destroyed only after its position and rotation have been read for the new
				// object.
				Object.Destroy( equipped.gameObject );
            }
			else
			{
				return;
			}
		}
		
		// Reached only when a damaged object was created; a missing prefab returns earlier with no
		// popup or flag.
		if (!initialDisaster)
		{
			// fixDisaster makes the mirrored call UpdateActiveItems(-1, uid).
			globalDataModel.UpdateActiveItems(disaster.uid, -1);
			addDisasterResultHandler(disaster);
			_disasterHasHappened = true;
		}
	}
	
	
	private void addDisasterResultHandler( DisasterType disaster )
	{
		displayDisasterDialog(disaster);
		soundFXManager.PlaySound("bravebex_sfx_Disaster");
		_houseHold.addDisaster( disaster );
	}
	
	/// <summary>
	/// Both timers are stopped and reset before new delays are set. For example, with MIN 60000 and
	/// MAX 120000 the interval is 60000, and Random.value 0.5 gives (30000+60000)/1000 = 90 as the
	/// check delay.
	/// </summary>
	private void startTimer()
	{
		disasterCheckTimer.stop();
		disasterCheckTimer.reset();
		
		adTimer.stop();
		adTimer.reset();
		
		int timeInterval = Settings.MAX_DISASTER_INTERVAL - Settings.MIN_DISASTER_INTERVAL;
		
		disasterCheckTimer.delay = ( (Random.value*timeInterval + Settings.MIN_DISASTER_INTERVAL)/1000 );
		adTimer.delay = 1000f;
		
		disasterCheckTimer.start();
		adTimer.start();
	}
	
	/// <summary>
	/// The null test covers calls made before init has built the timers.
	/// </summary>
	public void pauseTimers()
	{
		if (disasterCheckTimer == null) {
			return;
		}
		disasterCheckTimer.stop();
		adTimer.stop();
	}
	
	public void resumeTimers()
	{
		if (disasterCheckTimer == null) {
			return;
		}
		disasterCheckTimer.start();
		adTimer.start();
	}
	
	
	
	/// <summary>
	/// Sets the button label to Replace for burglary and to Repair otherwise, wires all four
	/// buttons to handleButtonClick, and shows the panel. The ad button starts disabled, with
	/// half-alpha text and its icon hidden; afterAdLoaded enables it and afterAdFailed hides it.
	/// </summary>
	public void displayDisasterDialog(DisasterType type) {
		currentDisaster = type;
		
		string title = type.title;
		string description = type.description;
		
		if (type == DisasterType.BURGLURY) {
			ezguiController.disasterPopupPanel.transform.Find("RepairButton").GetComponent<UIButton>().Text = "Replace";
		} else {
			ezguiController.disasterPopupPanel.transform.Find("RepairButton").GetComponent<UIButton>().Text = "Repair";
		}
		
		
		ezguiController.disasterPopupPanel.transform.Find("PopupLabel").GetComponent<SpriteText>().Text = title;
		ezguiController.disasterPopupPanel.transform.Find("PopupText").GetComponent<SpriteText>().Text = "\n" + description;
		
		ezguiController.disasterPopupPanel.transform.Find("RepairButton").GetComponent<UIButton>().SetValueChangedDelegate( handleButtonClick );
		ezguiController.disasterPopupPanel.transform.Find("ClaimButton").GetComponent<UIButton>().SetValueChangedDelegate( handleButtonClick );
		ezguiController.disasterPopupPanel.transform.Find("IgnoreButton").GetComponent<UIButton>().SetValueChangedDelegate( handleButtonClick );
		ezguiController.disasterPopupPanel.transform.Find("MediabrixButton").GetComponent<UIButton>().SetValueChangedDelegate( handleButtonClick );
		
		
		ezguiController.disasterPopupPanel.BringIn();
		
		ezguiController.disasterPopupPanel.transform.Find("MediabrixButton").GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
		SpriteText ad_text = ezguiController.disasterPopupPanel.transform.Find("MediabrixButton").Find("control_text").GetComponent<SpriteText>();
		ad_text.SetColor(new Color(1f,1f,1f,0.5f));
		
		ezguiController.disasterPopupPanel.transform.Find("MediabrixButton").Find("AdIcon").gameObject.SetActive(false);
		
		GameObject fyberManager = GameObject.Find("Fyber");
		
		// A reward video is requested only when none is already pending, so repeated popups do not
		// stack requests.
		if(!fyberManager.GetComponent<FyberMain>().isRequestingAd())
		{
			fyberManager.GetComponent<FyberMain>().requestRewardVideo();
			Debug.Log("Fyber @ DisasterManager - requesting a video.");
			tryingToLoadAd = true;
		}
		else
		{
			Debug.Log("Fyber @ DisasterManager - *already* requesting a video.");
		}
		
		if(fyberManager.GetComponent<FyberMain>().anyAdsAvailable()==true)
		{
			ezguiController.disasterPopupPanel.transform.Find("MediabrixButton").gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Dismisses the popup for any button; IgnoreButton matches no branch, so dismissing is all it
	/// does.
	/// </summary>
	void handleButtonClick( IUIObject obj )
	{
		ezguiController.disasterPopupPanel.Dismiss();
		
		string popupTitle = null;
		string popupMessage = null;
		if (obj.name == "ClaimButton") {
				
				
			// With the right insurance this only opens ClaimScreen; the disaster is not fixed
			// here.
			if ( _houseHold.hasInsuranceType( currentDisaster.insuranceType ) ) {
				UIPanelManager.instance.BringIn("ClaimScreen");
			} else {
				popupTitle = "No Insurance!";
				popupMessage = "We're sorry, but you do not have the required insurance coverage to repair "+
								"this item.  You can visit the insurance center to save money on "+
								"these types of problems down the road.";
			}
		} else if (obj.name == "RepairButton") {
			bool paid = _houseHold.SpendMoney( currentDisaster.repairCost );
			string buttonText = (obj as UIButton).Text;
			if (paid == true)
			{
				
				popupTitle = "Item Repaired!";
				// Builds the past tense from the button label, so "Replace" becomes "Replaced" and
				// "Repair" becomes "Repaired".
				popupMessage = "This item was succesfully " + buttonText + (buttonText.EndsWith("e") ? "d" : "ed") + " for " + currentDisaster.repairCost + " coins.";
				fixCurrentDisaster();
			}
			else
			{
				popupTitle = "We're Sorry";
				popupMessage = "You do not have enough coins to " + buttonText + " this item. You need " + 
					currentDisaster.repairCost + " coins.";
			}
		} 
		else if (obj.name == "MediabrixButton") 
		{
			// The repair happens later in afterAdWatched, through the disaster copied into
			// currentDisasterForAd.
			GameObject fyberManager = GameObject.Find("Fyber");
			
			fyberManager.GetComponent<FyberMain>().showRewardVideo();
			currentDisasterForAd = currentDisaster;
			Debug.Log("SHOWING AN AD!");
		}
		
		// Only the uninsured claim and the two repair outcomes set both strings, so only those
		// show a follow-up popup.
		if (popupMessage != null && popupTitle != null) {
			EZGUIController.AddPopup(popupTitle, popupMessage);
		}
	}
	
	/// <summary>
	/// Undoes the greyed state set in displayDisasterDialog: normal control state, full alpha,
	/// loading indicator off and ad icon on.
	/// </summary>
	public void afterAdLoaded()
	{
		tryingToLoadAd = false;
		
		Debug.Log("Fyber Ad Loaded! Click the button!");
		ezguiController.disasterPopupPanel.transform.Find("MediabrixButton").GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.NORMAL);
		SpriteText ad_text = ezguiController.disasterPopupPanel.transform.Find("MediabrixButton").Find("control_text").GetComponent<SpriteText>();
		ad_text.SetColor(new Color(1f,1f,1f,1f));
		
		ezguiController.disasterPopupPanel.transform.Find("MediabrixButton").Find("LoadingIndicator").gameObject.SetActive(false);
		ezguiController.disasterPopupPanel.transform.Find("MediabrixButton").Find("AdIcon").gameObject.SetActive(true);
	}
	
	public void afterAdFailed()
	{
		tryingToLoadAd = false;
		
		Debug.Log("Fyber @ DisasterManager - No ads are available to help you right now.");
		ezguiController.disasterPopupPanel.transform.Find("MediabrixButton").gameObject.SetActive(false);
	}
	
	
	//These steps will let us call fixDisaster from outside of this class:
	//DisasterManager.instance.fixDisaster( DisasterType.BROKEN_WINDOW );
	
	public void fixDisaster(DisasterType disaster)
	{
		// Updates the data first, then the scene. Disasters other than FALLEN_TREE and ROOF_LEAK
		// are replaced by reloading "GameItems/<name>" of the damaged object; those two are only
		// taken off the grid. If no object is tracked for the name, only the data changes.
		globalDataModel.UpdateActiveItems(-1, disaster.uid);
		_houseHold.removeDisaster(disaster);

		if (_disasterObjects.ContainsKey(disaster.name))
		{
			GameObject g = _disasterObjects[disaster.name];
			
			if ((disaster != DisasterType.FALLEN_TREE) && (disaster != DisasterType.ROOF_LEAK))
			{
				GameObject repaired_item = (GameObject)Resources.Load("GameItems/" + g.name, typeof(GameObject));
				if (repaired_item)
				{
					GameObject new_object = (GameObject)Object.Instantiate(repaired_item, g.transform.position, g.transform.rotation);
					new_object.name = g.name; 
					new_object.transform.parent = parent;
				}
				else
				{
					Debug.LogWarning("couldn't find object " + g.name);
				}
			}
			else
			{
				m_grid.RemoveItemFromGrid(g);
			}
			
			Object.Destroy(g);
			_disasterObjects.Remove(disaster.name);
		}
		
		// Runs for every fix, whether or not a scene object was found.
		_houseGame.UpdateAllCharacterNeeds();
	}
	
	
	/* ==== ad functions ==== */
	
	public void afterAdWatched() {
		Debug.Log("DisasterManager.cs - afterAdWatched.");

		fixAdDisaster();
	}
	
	/// <summary>
	/// Clearing after the fix means a second call does nothing until another ad click sets the
	/// field again.
	/// </summary>
	public void fixAdDisaster() {
		if (currentDisasterForAd != null) {
			fixDisaster( currentDisasterForAd );
			currentDisasterForAd = null;
		}
	}
	
	private void fixCurrentDisaster() {
		fixDisaster( currentDisaster );
	}
	
}
