/*
 * Runs one round of the hidden-object minigame, from building the scene to showing results. Awake
 * reads the scene's placement XML and clones one item per layer. Start wires the buttons, shows
 * the instructions and rescales everything to the GUI camera. After OnBeginGame picks ten items,
 * Update runs a four-second countdown and then a ninety-second bonus clock, while finger taps are
 * raycast into found items that score by speed. The static lists and score are shared by every
 * instance and by getTenThings, and each Awake rebuilds them. _paused gates all timing, so nothing
 * advances until OnBeginGame clears it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;



/*
This class handles everything in the Hidden Object Game minigame.
*/



public class HiddenObjectGameController : MonoBehaviour, IDisposable {

	
	/// <summary>
	/// Milliseconds on the bonus clock, shown by GetTimeString as 1:30; any time still left when
	/// the last item is found earns bonus points.
	/// </summary>
	private const int TIME_BONUS_LENGTH = 90000;
	private const int SPEED_BAR_WIDTH = 128;
	/// <summary>
	/// Delay in milliseconds between finding the last item and showing the success panel.
	/// </summary>
	private const int TIME_TO_WAIT_AT_END = 2100;
	private const int BONUS_COLOR = 0x33FF33;
	/// <summary>
	/// Countdown length in milliseconds; Update shows 3, 2, 1 and GO! for one second each.
	/// </summary>
	private const int COUNTDOWN_LENGTH = 4000;
	
	[SerializeField] private FloatingTextController _floatingTextRed;
	[SerializeField] private FloatingTextController _floatingTextGreen;
	
	/// <summary>
	/// _hiddenThings is indexed like _placements. _desiredThings holds the ten chosen indices, and
	/// each becomes -1 once found. _theTenThings keeps the chosen indices for getTenThings.
	/// </summary>
	private static List<HiddenThing> _hiddenThings;
	private static List<int> _desiredThings;
	private static List<int> _theTenThings;
	
	[SerializeField] private PackedSprite _gameBackground;
	[SerializeField] private PackedSprite _topBar;
	[SerializeField] private PackedSprite _lowerBar;
	
	[SerializeField] private UISlider _speedBar;
	
	[SerializeField] private UIButton _pauseButton;
	[SerializeField] private UIButton _muteOnButton;
	[SerializeField] private UIButton _muteOffButton;
	[SerializeField] private UIButton _hintButton;
	
	[SerializeField] private SpriteText _countdownText;
	[SerializeField] private SpriteText _scoreText;
	[SerializeField] private SpriteText _timeText;
	
	[SerializeField] private List<SpriteText> _names;
	
	[SerializeField] private Transform hiddenObjectParent;
	
	
	[SerializeField] private Transform topBarContents;
	
	
	/*--------------------
	---------- VARIABLES
	--------------------*/
	
	public static int _currentScore = 0;
	
	/// <summary>
	/// Value of _elapsedGameTime at the previous find; the gap from it to the next find sets that
	/// find's points.
	/// </summary>
	private int _timeOfLastFind = 0;
	
	private SoundFXManager soundManager;
	private float _musicVolumeAtLaunch;
	private float _fxVolumeAtLaunch;
	private bool _mutedSound;
	
	/// <summary>
	/// Milliseconds of unpaused play. It is reset when the countdown starts and again when play
	/// starts, so it first times the countdown and then the round.
	/// </summary>
	private int _elapsedGameTime = 0;
	/// <summary>
	/// Elapsed time at which the success panel appears; set once, when the round completes.
	/// </summary>
	private int _showSuccessPanelTime = 0;
	private int _gameTimeAtLastUpdate = 0;
	
	private bool needsLowResHacks = false;
	private Camera ezcam;
	private GameObject cam2obj;
	private Camera cam2;
	
	private float widthFactor;
	private float heightFactor;
	private float screenWidth;
	private float screenHeight;
	/// <summary>
	/// One layer from the placement XML. number holds the stack attribute, not the list index;
	/// getTenThings copies name, price and number out of it.
	/// </summary>
	public struct Item_Placement
	{
		public int x;
		public int y;
		public String name;
		public int price;
		public int layerwidth;
		public int layerheight;
		public int number;
	}
	private bool _initialized = false;
	private bool _doCountdown = false;
	private bool _paused = false;
	private bool _gameEnding = false;
	private bool _firstTime = false;
	
	
	private GlobalDataModel _globalDataModel;
	private BraveBexFacebookConnector _fbConnector;
	private static XMLNode _placementXml = null;
	private static List<Item_Placement> _placements = null;
	
	private void Awake(){
		
		if(_globalDataModel == null){
			_globalDataModel = GameObject.Find("Data Model/GlobalDataModel").GetComponent<GlobalDataModel>();
		}
		if(_globalDataModel == null){
			Debug.LogError("GlobalDataModel not set and not found.");
		}
		
		if(_fbConnector == null){
			_fbConnector = GameObject.Find("Data Model/BraveBexFacebookConnector").GetComponent<BraveBexFacebookConnector>();
		}
		if(_fbConnector == null){
			Debug.LogError("BraveBexFacebookConnector not found.");
		}
		
		GameObject go = GameObject.Find("SoundFXManager");
		if(go != null){
			soundManager = go.GetComponent<SoundFXManager>();
		}
		
		if(soundManager != null){
			_musicVolumeAtLaunch = soundManager.GetMusicVolume();
			_fxVolumeAtLaunch = soundManager.fxVolume;
		}
		else{
			Debug.Log ("Could not find soundManager for SettingsPanel.  Gui Components that use it won't work.");
		}
		
		
		// Clears the ten name slots, so the serialized list must hold at least ten SpriteText
		// entries.
		for(int i=0; i<10; i++){
			_names[i].Text = string.Empty;
		}
		
		
		print("The device resolution is: "+Screen.width+" x "+Screen.height);
		
		_initialized = false;
		_gameEnding = false;
		
		// This runs during Instantiate, so the launcher must set sceneName before it creates this
		// object. Placements must be loaded before items are built from them.
		loadPlacements("xml/minigames/"+HiddenObjectGameLauncher.instance.sceneName+"_placement");
		makeTheHiddenThings();
	}
	
	
	/// <summary>
	/// Runs as a coroutine. The game stays paused throughout, and the ResetGame call one frame in
	/// brings up the instructions panel.
	/// </summary>
	IEnumerator Start(){
		
		MuteSound(false);
		
		_pauseButton.AddInputDelegate(OnPauseButtonPressed);
		_muteOnButton.AddInputDelegate(OnMuteOnButtonPressed);
		_muteOffButton.AddInputDelegate(OnMuteOffButtonPressed);
		_hintButton.AddInputDelegate(OnHintButtonPressed);
		
		_gameEnding = false;
		_paused = true;
		_doCountdown = false;
		

		
		GameObject cam2obj = GameObject.Find("Camera2");
		if(cam2obj != null)
		{
			cam2 = cam2obj.GetComponent<Camera>();
			
		}
		
		
		// Waits one frame before resetting and another before reading the GUI camera.
		yield return 0;
		
		ResetGame();
		yield return 0;
		
		
		ezcam = GameObject.Find("House GUI/EZGui Camera").GetComponent<Camera>();
		// An orthographic camera's view height is twice its size, and its width is height times
		// aspect. Size 320 with aspect 1.5 gives 960 × 640.
		screenHeight = ezcam.orthographicSize*2;
		screenWidth = ezcam.aspect*screenHeight;
		
		print ("The orthographic camera is: "+screenWidth+" x "+screenHeight);
		
		int i;
		
		// Below 400 units of height, the name labels shrink to 75%.
		if(screenHeight < 400){
			needsLowResHacks = true;
		}
		
		if(needsLowResHacks){
			topBarContents.transform.localScale = new Vector3(1,1,1);
			
			//scale text for names of objects down also
			for(i=0; i<10; i++){
				_names[i].transform.localScale = new Vector3(0.75f, 0.75f, 1);
			}
		}
		
		// The background gets the full width and all but 80 units of the height.
		float playAreaHeight = screenHeight - 80;
		_gameBackground.SetSize(screenWidth, playAreaHeight);
		
		
		//these factors will help us scale objects. 
		widthFactor = screenWidth / 750;
		// The layout is authored for 750 × 550. At 960 × 640 the factors are 1.28 and about 1.164.
		heightFactor = screenHeight / 550;
		print ("SCALE FACTORS: "+widthFactor+", "+heightFactor+", "+_gameBackground.height);
		
		// Places ten labels in five columns and two rows within 85% of the width. The column is
		// i/2, and even i goes on the upper row. At width 960 each column is 163 units wide, so
		// i=3 sits 168 right of and 5 up from the bottom-left corner.
		float widthPerName = screenWidth * 0.85f / 5;
		for(i=0; i<10; i++){
			
			
			int sx = (i / 2) * (int)widthPerName + 5;
			int sy = ((i % 2) == 0) ? 30 : 5;
			_names[i].transform.localPosition = new Vector3(screenWidth/-2 + sx, screenHeight/-2 + sy, 0);
		}
		
		topBarContents.transform.localPosition = new Vector3(_names[0].transform.localPosition.x, 70*2, 5);
		
		
		
		
		float pauseGap = needsLowResHacks ? 28 : 40;
		
		//scale the positions and sizes of the hidden objects
		for(i=0; i<_hiddenThings.Count; i++){
			HiddenThing thing = _hiddenThings[i];
			
			// Sizes and positions get the same factors, including the extra vertical factor, so
			// each collider stays over its scaled sprite. z is 60 - i, the same depth addGraphic
			// gives the sprite.
			int newWidth = (int)(thing.myWidth * widthFactor);
			int newHeight = (int)(thing.myHeight * heightFactor * 0.8545455f);
			thing.tweakDimensions(newWidth, newHeight);
			// Stored on the item for its own point test in containsPoint.
			thing.rememberGlobalScaleFactor(widthFactor, heightFactor);
			
			float newx = thing.transform.localPosition.x * widthFactor;
			float newy = thing.transform.localPosition.y * heightFactor * 0.8545455f;
			thing.transform.localPosition = new Vector3(newx, newy, (60-i));
		}
		
	}
	
	public void Dispose(){
		_globalDataModel = null;
		_fbConnector = null;
	}
	
	/// <summary>
	/// Runs when the launcher destroys this object on return to the house. The FingerGestures event
	/// is static, so without this removal it would keep a reference to the destroyed controller.
	/// </summary>
	private void OnDestroy(){
		Dispose();
		_pauseButton.RemoveInputDelegate(OnPauseButtonPressed);
		_muteOnButton.RemoveInputDelegate(OnMuteOnButtonPressed);
		_muteOffButton.RemoveInputDelegate(OnMuteOffButtonPressed);
		_hintButton.RemoveInputDelegate(OnHintButtonPressed);
		
		removeListenersFromThings();
	}
	
	/// <summary>
	/// Loads a TextAsset from Resources (path given without extension) and turns each "layer" node
	/// into an Item_Placement. Numbers are parsed as doubles and truncated, so "12.7" becomes 12. A
	/// missing xPos or yPos stays -1, missing sizes stay 0, and unknown attributes are ignored. If
	/// loading or parsing fails, _placements is left null.
	/// </summary>
	private static void loadPlacements(string url){
		
		_placementXml = null;
		_placements = null;
		
		TextAsset pffile;
		
		pffile = Resources.Load(url, typeof(TextAsset)) as TextAsset;
		if(pffile != null){
			XMLReader reader = new XMLReader();
			_placementXml = reader.read(pffile.text);
		}
		else{
			print("Error while loading item placements from xml file: "+url);
			return; 
		}
		
		if(_placementXml == null){
			print ("Error while loading hidden object item placements.");
			return;
		}
		
		XPath xpath = new XPath();
		
		XMLNodeList layers = xpath.parse(_placementXml, "layer");
		
		int i = 0;
		
		
		_placements = new List<Item_Placement>();
		foreach(XMLNode layer in layers){
			string name = string.Empty;
			int x=-1, y=-1;
			int layerwidth=0, layerheight=0;
			
			int number = 0;
			
			foreach (KeyValuePair<string, string> attribute in layer.attributes){
				switch(attribute.Key){
				case "xPos":
					x = (int)Convert.ToDouble(attribute.Value);
					break;
				case "yPos":
					y = (int)Convert.ToDouble(attribute.Value);
					break;
				case "layerwidth":
					layerwidth = (int)Convert.ToDouble(attribute.Value);
					break;
				case "layerheight":
					layerheight = (int)Convert.ToDouble(attribute.Value);
					break;
				case "name":
					name = attribute.Value;
					break;
				case "stack":
					number = (int)Convert.ToDouble(attribute.Value);
					break;
				}
			}
			
			Item_Placement placement = new Item_Placement();
			placement.x = x;
			placement.y = y;
			placement.layerwidth = layerwidth;
			placement.layerheight = layerheight;
			placement.name = name;
			placement.number = number;
			_placements.Add(placement);
			i++;
		}
	}
	
	/// <summary>
	/// Clones the scene's item prefab once per placement, in order, so index i in _hiddenThings, in
	/// _placements and in the clone name item_i all mean the same item. HiddenThing.number is set
	/// to that index; _desiredThings stores it and the tap handler matches on it. Layers whose
	/// names contain mask_layer_ are built too but are never chosen.
	/// </summary>
	public void makeTheHiddenThings(){
		_hiddenThings = new List<HiddenThing>();
		
		string sn = HiddenObjectGameLauncher.instance.sceneName;
		GameObject tileObject = Resources.Load("HiddenObjectGame/HiddenObjectPrefab_"+sn) as GameObject;
		
		
		for(int i=0; i<_placements.Count; i++){
			GameObject goClone = Instantiate(tileObject) as GameObject;
			HiddenThing t = goClone.GetComponent<HiddenThing>();
			
			goClone.transform.localPosition =  new Vector3(_placements[i].x, _placements[i].y, 0);
			goClone.name = "item_"+i;
			goClone.transform.parent = hiddenObjectParent;
			
			t.itemname = _placements[i].name;
			t.number = i;
			t.price = _placements[i].price;
			t.addGraphic(i, _placements[i].layerwidth, _placements[i].layerheight);
			t.isMaskLayer = _placements[i].name.Contains("mask_layer_");
			_hiddenThings.Add(t);
		}
		
		//set up the background graphic
		Material bgMaterial = (Material)Resources.Load("HiddenObjectGame/"+sn+"_bg_mat");
		_gameBackground.SetMaterial(bgMaterial);
	}
	
	/// <summary>
	/// Returns name, price and stack number for the chosen placements in pick order. It reads the
	/// first ten entries of _theTenThings, so InitializeNewItems must have run first.
	/// </summary>
	static public List<Item_Placement> getTenThings(){
		List<Item_Placement> r = new List<Item_Placement>();
		
		for(int i=0; i<10; i++){
			Item_Placement ip = new Item_Placement();
			
			int id = _theTenThings[i];
			
			ip.name = _placements[id].name;
			ip.price = _placements[id].price;
			ip.number = _placements[id].number;
			
			r.Add(ip);
		}
		
		return r;
	}
	
	/// <summary>
	/// Accepts only tap events whose target is an enabled UIButton; other pointer events fall
	/// through.
	/// </summary>
	private bool IsValidButtonPress(ref POINTER_INFO ptr){
		if(ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return false;
		UIButton button = ptr.targetObj as UIButton;
		if(button == null || 
			button.enabled == false) return false;
		
		return true;
	}
	
	/// <summary>
	/// ResumeGame clears the flag. Until then Update returns early, so neither the countdown nor
	/// the bonus clock advances.
	/// </summary>
	private void OnPauseButtonPressed(ref POINTER_INFO ptr){
		print ("OnPauseButtonPressed");
		if(IsValidButtonPress(ref ptr)){
			UIPanelManager.instance.BringIn("HiddenObjectPausePanel");
			PauseGame();
		}
		
	}
	
	private void OnHintButtonPressed(ref POINTER_INFO ptr){
		if(IsValidButtonPress(ref ptr)){
			// _elapsedGameTime is 0 before the countdown starts, which keeps hints off until the
			// items have been chosen.
			if(_elapsedGameTime > 0) giveHint();
		}
	}
	
	/// <summary>
	/// When muted, only the mute-on button shows, and tapping it unmutes. When not muted, only the
	/// mute-off button shows.
	/// </summary>
	private void MuteSound(bool mute){
		_mutedSound = mute;
		
		_muteOffButton.Hide (mute);
		_muteOnButton.Hide (!mute);
	}
	
	private void OnMuteOnButtonPressed(ref POINTER_INFO ptr){
		if(IsValidButtonPress(ref ptr)){
			MuteSound(false);
		}
	}
	
	private void OnMuteOffButtonPressed(ref POINTER_INFO ptr){
		if(IsValidButtonPress(ref ptr)){
			MuteSound(true);
		}
	}
	
	private void SetPauseButtonEnabled(bool enabled){
		if(enabled){
			_pauseButton.controlIsEnabled = true;
			_pauseButton.SetState((int)UIButton.CONTROL_STATE.NORMAL);
		}
		else{
			_pauseButton.controlIsEnabled = false;
			_pauseButton.SetState((int)UIButton.CONTROL_STATE.DISABLED);
		}
	}
	
	/// <summary>
	/// Shows every item again, including those found in an earlier round. It starts the countdown
	/// with the pause button disabled, and clearing _paused here is what lets Update run.
	/// </summary>
	protected void StartCountdown(){
		
		_countdownText.Hide(false);
		_countdownText.Text = "3";
		_elapsedGameTime = 0;
		
		SetPauseButtonEnabled(false);
		
		_gameEnding = false;
		
		_doCountdown = true;
		_paused = false;
		
		for(int i=0; i<_hiddenThings.Count; i++){
			_hiddenThings[i].ShowMe();
		}
		
	}
	
	/// <summary>
	/// Entry point reached from the launcher's StartGameNow. It picks ten items and writes their
	/// names into the label slots in pick order, so slot j names _desiredThings[j]; then it starts
	/// the countdown.
	/// </summary>
	public void OnBeginGame(){
		InitializeNewItems();
		
		int i = 0;
		foreach(int j in _desiredThings){		//let's make 10 items to find
			_theTenThings.Add(j);
			_names[i].Text = _hiddenThings[j].itemname;
			i++;
		}
		
		StartCountdown();
		
	}
	
	/// <summary>
	/// Picks ten non-mask items at random. The shuffle does listCount × 7 random swaps (280 for 40
	/// candidates) and keeps the first ten. At least ten non-mask layers are needed, since
	/// RemoveRange rejects a negative count.
	/// </summary>
	protected static void InitializeNewItems(){
		
		int i = 0;
		
		_desiredThings = new List<int>();
		
		for(i=0; i<_hiddenThings.Count; i++){
			
			if(_hiddenThings[i].isMaskLayer == false){
				_desiredThings.Add(i);
			}
		}
		
		int listCount = _desiredThings.Count;
		
		for(i=0; i<(listCount*7); i++){
			
			int a = Mathf.FloorToInt(UnityEngine.Random.value * listCount);
			int b = Mathf.FloorToInt(UnityEngine.Random.value * listCount);
			int temp = _desiredThings[a];
			_desiredThings[a] = _desiredThings[b];
			_desiredThings[b] = temp;
		}
		
		_desiredThings.RemoveRange(10, listCount-10);	//get down to 10 items
		
		if(_desiredThings.Count != 10){
			print("TODO: remove this check from _desiredThings");
		}
		
		
		_theTenThings = new List<int>();
		i=0;
		foreach(int j in _desiredThings){
			_theTenThings.Add(j);
			i++;
		}

	}
	
	/// <summary>
	/// Called when the countdown ends. It resets the clock so the bonus clock starts at 1:30, and
	/// only now subscribes to taps, so nothing can be found during the countdown.
	/// </summary>
	protected void StartGame(){
		
		SetPauseButtonEnabled(true);
		
		_gameEnding = false;
		
		_paused = false;
		_doCountdown = false;
		_elapsedGameTime = 0;
		_timeOfLastFind = 0;
		
		addListenersToThings();
		
	}
	
	public void ResumeGame(){
		_paused = false;
	}
	
	protected void PauseGame(){
		_paused = true;
	}
	
	/// <summary>
	/// Reports quest action 17. Update calls this only after the end-of-round wait, and setting
	/// _paused stops further frames from reaching it.
	/// </summary>
	protected void EndGame(){
		_paused = true;
		
		_gameEnding = true;
		
		SetPauseButtonEnabled(false);
		
		QuestManager.instance.HandleQuestRelatedAction(17);
	}
	
	
	/// <summary>
	/// Returns to the instructions state with score, clock and bar cleared; the next round starts
	/// when OnBeginGame runs again.
	/// </summary>
	public void RestartGame(){
		ResetGame();
		_elapsedGameTime = 0;
		_currentScore = 0;
		// ResetGame blanks the clock text, so it is filled back in here to show 1:30.
		_timeText.Text = GetTimeString(TIME_BONUS_LENGTH);
		_scoreText.Text = "0";
		
		SetPauseButtonEnabled(false);
		_speedBar.Value = 0;
		_elapsedGameTime = 0;
		
		_gameEnding = false;
	}
	
	private void CountdownComplete(){
		_countdownText.Hide(true);
		_elapsedGameTime = 0;
		_doCountdown = false;
		StartGame();
	}
	
	
	/// <summary>
	/// Puts the UI into its pre-round state and shows the instructions panel; the game stays paused
	/// until OnBeginGame.
	/// </summary>
	protected void ResetGame(){
		
		_timeText.Text = GetTimeString(TIME_BONUS_LENGTH);
		_speedBar.Value = 0;
		SetPauseButtonEnabled(false);
		_elapsedGameTime = 0;
		_currentScore  = 0;
		// This overwrites the 1:30 set above, leaving the clock blank until the round starts.
		_timeText.Text = string.Empty;
		_scoreText.Text = string.Empty+_currentScore;
		
		
		
		_paused = true;
		_gameEnding = false;
		
		// Undoes StartGame's subscription, so a new round's countdown takes no taps.
		removeListenersFromThings();
		UIPanelManager.instance.BringIn("HiddenObjectInstructionsPanel");

		
	}
	
	
	//---------------------------------------------------------------------------------
	
	public string GetTimeString(int milliseconds){
		// Formats milliseconds as m:ss, truncating. 90000 gives 1:30 and 65900 gives 1:05; zero or
		// negative input gives 0:00.
		float time = milliseconds/1000f;
		if(time <= 0){
			return "0:00";
		}
		float tempTime = time;
		int seconds;
		int minutes = (int)(tempTime/60);
		
		tempTime -= minutes*60;
		seconds = (int)(tempTime);
		
		string timeString = string.Empty;
		timeString += minutes+":";
		if(seconds < 10){
			timeString += "0";
		}
		
		timeString += string.Empty+seconds; 
		return timeString;
	}
	
	void Update(){
		
		if(_paused){ 
			return;
		}
		
		// Adds whole milliseconds per frame and drops the fraction, so a 16.7 ms frame adds 16.
		_elapsedGameTime += Mathf.FloorToInt(Time.deltaTime * 1000);
		
		
		if(_doCountdown){
			if(_elapsedGameTime >= COUNTDOWN_LENGTH){
				CountdownComplete();
			}
			else{
				// Seconds left are floored. At 1500 ms elapsed, 2.5 s remain and 2 shows; from
				// 3001 ms, less than a second remains and GO! shows.
				int secondsLeft = Mathf.FloorToInt((COUNTDOWN_LENGTH-_elapsedGameTime)/1000f);
				if(secondsLeft == 0){
					_countdownText.Text = "GO!";
				}
				else{
					_countdownText.Text = secondsLeft+string.Empty;
				}
			}
			
			if(_elapsedGameTime != 0){
				
				// During the countdown the bar fills from 0 to 1 over the first three seconds and
				// then stays full.
				float barWidth = (_elapsedGameTime/3000.0f);
				barWidth = barWidth > 1 ? 1 : barWidth;
				
				float barWidthPixels = barWidth*SPEED_BAR_WIDTH;
				_speedBar.Value = barWidth;
			}
			return;
		}
		
		
		
		// Remaining bonus time, clamped at 0. The round does not end when it runs out; the bonus
		// just shrinks to nothing.
		int bonusTimeLeft = TIME_BONUS_LENGTH - _elapsedGameTime;
		if(bonusTimeLeft < 0){
			bonusTimeLeft = 0;
		}
		
		
		
		// Display updates stop once the round is ending, so the final clock and bar stay on
		// screen.
		if(_gameEnding == false){
			_timeText.Text = GetTimeString(bonusTimeLeft);
			
			_scoreText.Text = string.Empty+_currentScore;
			
			float barWidthTimeLeft = (bonusTimeLeft/(float)TIME_BONUS_LENGTH) * SPEED_BAR_WIDTH;
			
			_speedBar.Value = ((float)bonusTimeLeft)/TIME_BONUS_LENGTH;
		}
		
		// Entered when all ten are found, and on every later frame until the panel shows, because
		// _gameEnding then stays true.
		if(_gameEnding || isGameComplete()){
			
			// On the first frame after completion, adds the bonus once and schedules the panel
			// 2100 ms later.
			if(_gameEnding == false){
			
				if(bonusTimeLeft > 0){
					
					// The bonus counts whole seconds only: 45500 ms left scores 45 times
					// SCORE_PER_REMAINING_SECOND.
					int extraScore = HiddenObjectSuccessPanel.SCORE_PER_REMAINING_SECOND * (bonusTimeLeft/1000);
					_currentScore += extraScore;
					_scoreText.Text = string.Empty+_currentScore;
				}
				
				_gameEnding = true;
				_paused = false;
				_showSuccessPanelTime = _elapsedGameTime + TIME_TO_WAIT_AT_END;
			}
			
			if(_elapsedGameTime >= _showSuccessPanelTime){
				
				// Subtracting the wait recovers roughly the time left at completion. Finishing at
				// 30000 and reaching here at 32110 gives 59990.
				int userBonusTimeLeft = TIME_BONUS_LENGTH - (_elapsedGameTime - TIME_TO_WAIT_AT_END);
				_paused = true;
				EndGame();
				
				
				HiddenObjectSuccessPanel.SetStats(_currentScore, userBonusTimeLeft);
				UIPanelManager.instance.BringIn("HiddenObjectSuccessPanel");
			}
		}
	}
	
	protected void addListenersToThings(){
		
		print ("Adding listeners to things...");
		FingerGestures.OnFingerDown += FingerGestures_OnFingerDown;
	}
	
	protected void removeListenersFromThings(){
		print ("Removing listeners from things...");
		FingerGestures.OnFingerDown -= FingerGestures_OnFingerDown;
	}
	
	/// <summary>
	/// Raycasts against every collider in the GUI camera's culling mask; addGraphic puts items on
	/// the GUI layer. RaycastAll returns hits unordered, so a wanted item under the finger counts
	/// even if another layer covers it. Only the first wanted hit is taken. A found item no longer
	/// matches, because its slot in _desiredThings is -1.
	/// </summary>
	public void FingerGestures_OnFingerDown(int fingerIndex, Vector2 fingerPos){
		//do mouse stuff only if I touch with finger 0
		
		print ("ON FINGER DOWN");
		if(fingerIndex != 0 || _paused) return;
		
		RaycastHit[] raycastHits = Physics.RaycastAll(ezcam.ScreenPointToRay(new Vector3(fingerPos.x, fingerPos.y, 0)), Mathf.Infinity, ezcam.cullingMask);
		foreach(RaycastHit rh in raycastHits)
		{
			HiddenThing t = rh.collider.gameObject.GetComponent<HiddenThing>();
			
			if(t){
				print ("Hit on "+t.itemname);
				if(_desiredThings.Contains(t.number)){
					onFoundThing(t, t.number);
					break;
				}
			}
			else{
				print ("Hit on "+rh.collider.gameObject.name+" but it isn't a hidden object.");
			}
		}
	}
	/// <summary>
	/// Finds the item's slot among the ten, clears its label and marks the slot -1. That marker is
	/// how isGameComplete and giveHint track progress.
	/// </summary>
	protected void onFoundThing(HiddenThing t, int itemIndex){
		
		print ("You wanted this "+t.itemname+"! Good job!");
		
		int j = -1;
		for(int i=0; i<10; i++){
			if(_desiredThings[i] == t.number){
				j = i;
			}
		}
		
		if(j == -1){
			print ("This is impossible? I thought we wanted this item?");
			return;
		}

		t.HideMe();
		
		_names[j].Text = string.Empty;
		
		_desiredThings[j] = -1;
		
		// Points fall with the gap since the previous find, or since play started for the first
		// find. Under 1 s scores 1250, under 2 s 1000, under 3 s 750, and otherwise 500. A find at
		// 12400 ms after one at 10900 ms scores 1000.
		int timeSinceLastFind = _elapsedGameTime - _timeOfLastFind;
		int points = 500;
		string speedTag = "very fast";
		if(timeSinceLastFind < 1000){
			points = 1250;
			speedTag = "astounding!!";
		}
		else if(timeSinceLastFind < 2000){
			points = 1000;
			speedTag = "very fast!";
		}
		else if(timeSinceLastFind < 3000){
			points = 750;
			speedTag = "fast";
		}
		else{
			points = 500;
			speedTag = string.Empty;
		}
		
		_floatingTextGreen.transform.localPosition = new Vector3(t.transform.localPosition.x, t.transform.localPosition.y, 1);
		_floatingTextGreen.displayFloatingText(string.Empty+points+" "+speedTag);
		
		_currentScore += points;
		_timeOfLastFind = _elapsedGameTime;
		
	}
	
	
	/// <summary>
	/// Flashes the first unfound item in slot order, not a random one.
	/// </summary>
	protected void giveHint(){
		if(isGameComplete()) return;
		for(int i=0; i<10; i++){
			if(_desiredThings[i] != -1){
				_hiddenThings[_desiredThings[i]].doHintAnimation();
				break;
			}
		}
	}
	
	/// <summary>
	/// True once all ten slots hold -1.
	/// </summary>
	protected bool isGameComplete(){
		
		for(int i=0; i<10; i++){
			if(_desiredThings[i] != -1){
				return false;
			}
		}
		return true;
	}
}
