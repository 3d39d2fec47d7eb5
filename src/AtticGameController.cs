/*
 * Runs one timed round of the attic hidden-object game and records the result for the appraisal
 * round that follows. Awake parses the fifty item placements and creates one HiddenAtticThing per
 * placement. Start scales them to the screen and brings in the instructions panel. OnBeginGame
 * picks ten random targets, and a countdown driven by Update leads to StartGame, which begins
 * listening for taps. Each correct tap marks its entry in _desiredThings as -1 and adds a
 * speed-based score. Once all ten are -1, Update adds a bonus for the remaining time, waits
 * briefly, then shows the success panel. The chosen indices stay in static lists so getTenThings
 * can hand the same items to the appraisal round.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every state change goes through _paused, _doCountdown and _gameEnding. Update does nothing while
/// _paused is true, so the countdown, the clock and the end-of-round check only advance between
/// StartCountdown and EndGame.
/// </summary>
public class AtticGameController : MonoBehaviour, IDisposable {
	// PROPERTIES
	
	private const int TIME_BONUS_LENGTH = 90000;
	private const int SPEED_BAR_WIDTH = 128;
	/// <summary>
	/// Delay between finding the last item and showing the success panel. This delay is subtracted
	/// back out of the recorded time remaining.
	/// </summary>
	private const int TIME_TO_WAIT_AT_END = 2100; //MS
	private const int BONUS_COLOR = 0x33FF33;
	/// <summary>
	/// Length of the countdown. Update starts the game once _elapsedGameTime reaches it, so the
	/// labels run 3, 2, 1, GO! over four seconds.
	/// </summary>
	private const int COUNTDOWN_LENGTH = 4000; //MS
	
	// The interface components that we need to directly affect.
	[SerializeField] private FloatingTextController _floatingTextRed;
	[SerializeField] private FloatingTextController _floatingTextGreen;
	
	/// <summary>
	/// One entry per placement, indexed by placement number. It is static and rebuilt in every
	/// Awake, so it always refers to the current scene's objects.
	/// </summary>
	private static List<HiddenAtticThing> _hiddenThings;
	
	/// <summary>
	/// The ten target indices for the current round. A found target is overwritten with -1 rather
	/// than removed, so the positions stay aligned with the ten _names labels.
	/// </summary>
	private static List<int> _desiredThings;
	/// <summary>
	/// The same ten indices, kept unchanged so getTenThings can still read them after
	/// _desiredThings has been filled with -1s.
	/// </summary>
	private static List<int> _theTenThings;
	
	// The graphics that we scale or position to the edges of the screen.
	[SerializeField] private PackedSprite _gameBackground;
	[SerializeField] private PackedSprite _topBar;
	[SerializeField] private PackedSprite _lowerBar;
	[SerializeField] private UISlider _speedBar;
	
	// These components we hide/show and make them press-able if need be.
	[SerializeField] private UIButton _pauseButton;
	[SerializeField] private UIButton _muteOnButton;
	[SerializeField] private UIButton _muteOffButton;
	[SerializeField] private UIButton _hintButton;
	
	// The text that we need to directly affect.
	[SerializeField] private SpriteText _countdownText;
	[SerializeField] private SpriteText _scoreText;
	[SerializeField] private SpriteText _timeText;
	[SerializeField] private List<SpriteText> _names;
	
	// A top level container for all hidden things (50).
	[SerializeField] private Transform hiddenObjectParent;
	
	// A top level container for the 10 names we're looking for.
	[SerializeField] private Transform topBarContents;
	
	/// <summary>
	/// Static so its value outlives this component. The end of Update also passes it to
	/// AtticSuccessPanel and AppraisalGameController directly.
	/// </summary>
	public static int _currentScore;
	/// <summary>
	/// Elapsed game time of the previous correct find. onFoundThing measures the gap from it to
	/// pick the score tier.
	/// </summary>
	private int _timeOfLastFind;
	
	/// <summary>
	/// One layer of the placement data. x, y, layerwidth and layerheight are in the 750x550 layout
	/// units that widthFactor and heightFactor later scale. number is the layer's stack attribute.
	/// </summary>
	public struct Item_Placement {
        public int x;
        public int y;
		
        public string name;
        public int price;
		

		public int layerwidth;
		public int layerheight;
		public int number;
    }
	
    private SoundFXManager soundManager = null;
    private float _musicVolumeAtLaunch;
    private float _fxVolumeAtLaunch;
    private bool _mutedSound;
	
	/// <summary>
	/// Milliseconds accumulated by Update while not paused. It is reset to zero at the start of
	/// both the countdown and the game, so it means countdown time in one phase and play time in
	/// the other.
	/// </summary>
	private int _elapsedGameTime;
	/// <summary>
	/// Elapsed time at which the success panel appears. It is set once when the round finishes.
	/// </summary>
	private int _showSuccessPanelTime;
	private int _gameTimeAtLastUpdate;
	
	private Camera ezcam;
	
	private GameObject cam2obj;
	private Camera cam2;
	
	// Factors to scale objects from the original PSD width and height (750x550) to the device screen.
	private float widthFactor;
	private float heightFactor;
	
	private bool _initialized;
	private bool _doCountdown;
	private bool _paused;
	private bool _gameEnding;
	private bool _firstTime;
	private GlobalDataModel _globalDataModel; // Holds miscellaneous device data including the BackTracker.
    private BraveBexFacebookConnector _fbConnector = null;

	private static XMLNode _placementXml;

	/// <summary>
	/// Parsed once per process. loadPlacements returns early when this is already filled, so later
	/// scene loads reuse it.
	/// </summary>
	private static List<Item_Placement> _placements = null;
	
	
	// For debugging without Android.
	private static string HARDCODED_ATTIC_PLACEMENT_XML = "<psd filename=\"bravebex_attic_hog_for scripting.psd\" path=\"~/Desktop/svn/bravebex/MediaOriginals/minigame_pngs/HOG_game/psd/\" width=\"750\" height=\"550\"><layer name=\"17 Compass\" stack=\"0\" xPos=\"-27\"  yPos=\"-113\"  layerwidth=\"34\" layerheight=\"32\" fileName=\"item_0.png\"/><layer name=\"35 Hockey Stick\" stack=\"1\" xPos=\"-312\"  yPos=\"-64\"  layerwidth=\"140\" layerheight=\"244\" fileName=\"item_1.png\"/><layer name=\"100 Turntable\" stack=\"2\" xPos=\"-228\"  yPos=\"-136\"  layerwidth=\"98\" layerheight=\"92\" fileName=\"item_2.png\"/><layer name=\"212 Banjo\" stack=\"3\" xPos=\"-270\"  yPos=\"-113\"  layerwidth=\"76\" layerheight=\"150\" fileName=\"item_3.png\"/><layer name=\"55 Antique Stool\" stack=\"4\" xPos=\"-57.5\"  yPos=\"-157\"  layerwidth=\"93\" layerheight=\"84\" fileName=\"item_4.png\"/><layer name=\"75 Bowling Ball\" stack=\"5\" xPos=\"16\"  yPos=\"-106.5\"  layerwidth=\"54\" layerheight=\"55\" fileName=\"item_5.png\"/><layer name=\"95 Mounted Fish\" stack=\"6\" xPos=\"-23.5\"  yPos=\"221\"  layerwidth=\"89\" layerheight=\"54\" fileName=\"item_6.png\"/><layer name=\"435 Lute\" stack=\"7\" xPos=\"-21\"  yPos=\"183\"  layerwidth=\"124\" layerheight=\"58\" fileName=\"item_7.png\"/><layer name=\"48 Copper Teapot\" stack=\"8\" xPos=\"-84\"  yPos=\"186.5\"  layerwidth=\"70\" layerheight=\"59\" fileName=\"item_8.png\"/><layer name=\"85 Deer Antlers\" stack=\"9\" xPos=\"296\"  yPos=\"122.5\"  layerwidth=\"80\" layerheight=\"93\" fileName=\"item_9.png\"/><layer name=\"60 Jewelry Box\" stack=\"10\" xPos=\"85.5\"  yPos=\"174.5\"  layerwidth=\"47\" layerheight=\"33\" fileName=\"item_10.png\"/><layer name=\"73 Antique Phone\" stack=\"11\" xPos=\"54\"  yPos=\"190.5\"  layerwidth=\"46\" layerheight=\"67\" fileName=\"item_11.png\"/><layer name=\"214 Clock\" stack=\"12\" xPos=\"-355\"  yPos=\"157\"  layerwidth=\"72\" layerheight=\"130\" fileName=\"item_12.png\"/><layer name=\"23 Boomerang\" stack=\"13\" xPos=\"126.5\"  yPos=\"221\"  layerwidth=\"77\" layerheight=\"56\" fileName=\"item_13.png\"/><layer name=\"30 Red Wine\" stack=\"14\" xPos=\"-32.5\"  yPos=\"-2\"  layerwidth=\"85\" layerheight=\"26\" fileName=\"item_14.png\"/><layer name=\"90 Walkie Talkie\" stack=\"15\" xPos=\"-31\"  yPos=\"170\"  layerwidth=\"58\" layerheight=\"26\" fileName=\"item_15.png\"/><layer name=\"2521 Pearl Necklace\" stack=\"16\" xPos=\"38\"  yPos=\"78.5\"  layerwidth=\"56\" layerheight=\"79\" fileName=\"item_16.png\"/><layer name=\"725 Laptop\" stack=\"17\" xPos=\"283.5\"  yPos=\"-72.5\"  layerwidth=\"131\" layerheight=\"99\" fileName=\"item_17.png\"/><layer name=\"15 Abacus\" stack=\"18\" xPos=\"203.5\"  yPos=\"-213.5\"  layerwidth=\"87\" layerheight=\"49\" fileName=\"item_18.png\"/><layer name=\"290 Golf Clubs\" stack=\"19\" xPos=\"309.5\"  yPos=\"25\"  layerwidth=\"127\" layerheight=\"123\" fileName=\"item_19.png\"/><layer name=\"80 Vintage TV\" stack=\"20\" xPos=\"-46.5\"  yPos=\"80\"  layerwidth=\"105\" layerheight=\"78\" fileName=\"item_20.png\"/><layer name=\"234 Food Processor\" stack=\"21\" xPos=\"-107\"  yPos=\"29\"  layerwidth=\"86\" layerheight=\"114\" fileName=\"item_21.png\"/><layer name=\"20 Ballet Slippers\" stack=\"22\" xPos=\"87.5\"  yPos=\"0\"  layerwidth=\"69\" layerheight=\"38\" fileName=\"item_22.png\"/><layer name=\"58 Candleabra\" stack=\"23\" xPos=\"-206\"  yPos=\"24\"  layerwidth=\"116\" layerheight=\"86\" fileName=\"item_23.png\"/><layer name=\"103 Antique Radio\" stack=\"24\" xPos=\"-306\"  yPos=\"74\"  layerwidth=\"84\" layerheight=\"78\" fileName=\"item_24.png\"/><layer name=\"965 Gold Watch\" stack=\"25\" xPos=\"-231.5\"  yPos=\"-10.5\"  layerwidth=\"53\" layerheight=\"25\" fileName=\"item_25.png\"/><layer name=\"50 Camera\" stack=\"26\" xPos=\"-62\"  yPos=\"-106.5\"  layerwidth=\"56\" layerheight=\"63\" fileName=\"item_26.png\"/><layer name=\"450 Skis\" stack=\"27\" xPos=\"-149\"  yPos=\"122\"  layerwidth=\"67\" layerheight=\"183\" fileName=\"item_27.png\"/><layer name=\"52 Vase\" stack=\"28\" xPos=\"-8\"  yPos=\"-47.5\"  layerwidth=\"54\" layerheight=\"57\" fileName=\"item_28.png\"/><layer name=\"10 Mirror\" stack=\"29\" xPos=\"-179\"  yPos=\"-77\"  layerwidth=\"112\" layerheight=\"46\" fileName=\"item_29.png\"/><layer name=\"65 Perfume Bottle\" stack=\"30\" xPos=\"-324\"  yPos=\"-89.5\"  layerwidth=\"46\" layerheight=\"53\" fileName=\"item_30.png\"/><layer name=\"40 Backpack\" stack=\"31\" xPos=\"-341.5\"  yPos=\"-174.5\"  layerwidth=\"89\" layerheight=\"203\" fileName=\"item_31.png\"/><layer name=\"654 Gold Necklaces\" stack=\"32\" xPos=\"-2\"  yPos=\"-192.5\"  layerwidth=\"56\" layerheight=\"41\" fileName=\"item_32.png\"/><layer name=\"230 Fountain Pen\" stack=\"33\" xPos=\"-342.5\"  yPos=\"-18\"  layerwidth=\"67\" layerheight=\"24\" fileName=\"item_33.png\"/><layer name=\"110 Horn\" stack=\"34\" xPos=\"-279\"  yPos=\"167.5\"  layerwidth=\"104\" layerheight=\"47\" fileName=\"item_34.png\"/><layer name=\"8221 Tuba\" stack=\"35\" xPos=\"199.5\"  yPos=\"-31.5\"  layerwidth=\"189\" layerheight=\"219\" fileName=\"item_35.png\"/><layer name=\"125 Snowshoe\" stack=\"36\" xPos=\"193.5\"  yPos=\"-120.5\"  layerwidth=\"67\" layerheight=\"119\" fileName=\"item_36.png\"/><layer name=\"239 Smart Phone\" stack=\"37\" xPos=\"-22.5\"  yPos=\"-217\"  layerwidth=\"57\" layerheight=\"36\" fileName=\"item_37.png\"/><layer name=\"365 Statue\" stack=\"38\" xPos=\"91\"  yPos=\"91.5\"  layerwidth=\"64\" layerheight=\"107\" fileName=\"item_38.png\"/><layer name=\"200 Binoculars\" stack=\"39\" xPos=\"281.5\"  yPos=\"-116\"  layerwidth=\"85\" layerheight=\"54\" fileName=\"item_39.png\"/><layer name=\"70 Rocking Horse\" stack=\"40\" xPos=\"-142\"  yPos=\"-172.5\"  layerwidth=\"168\" layerheight=\"217\" fileName=\"item_40.png\"/><layer name=\"78 Hockey Helmet\" stack=\"41\" xPos=\"-67\"  yPos=\"-210\"  layerwidth=\"80\" layerheight=\"96\" fileName=\"item_41.png\"/><layer name=\"120 Violin\" stack=\"42\" xPos=\"103\"  yPos=\"-241.5\"  layerwidth=\"158\" layerheight=\"101\" fileName=\"item_42.png\"/><layer name=\"52 Boombox\" stack=\"43\" xPos=\"66\"  yPos=\"-52\"  layerwidth=\"104\" layerheight=\"56\" fileName=\"item_43.png\"/><layer name=\"220 Guitar\" stack=\"44\" xPos=\"58.5\"  yPos=\"-108\"  layerwidth=\"140\" layerheight=\"209\" fileName=\"item_44.png\"/><layer name=\"215 Camcorder\" stack=\"45\" xPos=\"-44\"  yPos=\"-61\"  layerwidth=\"66\" layerheight=\"38\" fileName=\"item_45.png\"/><layer name=\"210 Bike\" stack=\"46\" xPos=\"-233\"  yPos=\"175.5\"  layerwidth=\"150\" layerheight=\"179\" fileName=\"item_46.png\"/><layer name=\"150 Snowboard\" stack=\"47\" xPos=\"344\"  yPos=\"-166.5\"  layerwidth=\"76\" layerheight=\"257\" fileName=\"item_47.png\"/><layer name=\"264 Ski Goggles\" stack=\"48\" xPos=\"17\"  yPos=\"2\"  layerwidth=\"56\" layerheight=\"36\" fileName=\"item_48.png\"/><layer name=\"190 RC Airplane\" stack=\"49\" xPos=\"254\"  yPos=\"175.5\"  layerwidth=\"235\" layerheight=\"133\" fileName=\"item_49.png\"/></psd>";
	
	
	
	
	/// <summary>
	/// Looks up the shared data objects and the sound manager by scene path, blanks the ten name
	/// labels and creates the fifty items. The items are created at unscaled layout positions here;
	/// Start rescales them later. _names must hold at least ten labels.
	/// </summary>
	private void Awake()
	{
		
		if (_globalDataModel == null) {
			_globalDataModel = GameObject.Find("Data Model/GlobalDataModel").GetComponent<GlobalDataModel>();
		}
		if (_globalDataModel == null) {
			Debug.LogError("GlobalDataModel not set and not found.");
		}
		if (_fbConnector == null) {
			_fbConnector = GameObject.Find("Data Model/BraveBexFacebookConnector").GetComponent<BraveBexFacebookConnector>();
		}
		if (_fbConnector == null) {
			Debug.LogError("BraveBexFacebookConnector not found.");
		}
		GameObject soundFXobj = GameObject.Find("SoundFXManager");
        if (soundFXobj != null)
        {
           soundManager = soundFXobj.GetComponent<SoundFXManager>();
        }

       if (soundManager != null)
        {
            _musicVolumeAtLaunch = soundManager.GetMusicVolume();
            _fxVolumeAtLaunch = soundManager.fxVolume;
        }
        else
        {
           Debug.Log("Could not find soundManager for SettingsPanel.  Gui Components that use it won't work.");
        }
		
		// The labels stay empty until OnBeginGame writes the chosen item names into them.
		for (int i = 0; i < 10; i++) {
			_names[i].Text = string.Empty;
		}
		
		print("The device resolution is: " + Screen.width + " x " + Screen.height);
		_initialized = false;
		_gameEnding = false;
	
		// Must run before makeTheFiftyThings, which reads _placements[0] to _placements[49].
		loadPlacements("xml/minigames/attic_placement");
		makeTheFiftyThings();
	}
	
    /// <summary>
    /// Runs as a coroutine so the reset and the layout happen on later frames, after Awake has
    /// created the items. The game stays paused until OnBeginGame starts the countdown.
    /// </summary>
    private IEnumerator Start()
    {
		
		MuteSound(false);
		_pauseButton.AddInputDelegate(OnPauseButtonPressed);
		_muteOnButton.AddInputDelegate(OnMuteOnButtonPressed);
		_muteOffButton.AddInputDelegate(OnMuteOffButtonPressed);
		_hintButton.AddInputDelegate(OnHintButtonPressed);
		
		_gameEnding = false;
		_paused = true;
		_doCountdown = false;
		
		
		GameObject cam2obj = GameObject.Find("Camera2");
		if (cam2obj!=null){
			cam2 = cam2obj.GetComponent<Camera>();
		}
		
		// Each yield of 0 waits one frame before the next step.
		yield return 0;
		
		ResetGame();
		
		yield return 0;
		// Find the EZ GUI Camera.  Then using its orthographic screen size as an approximation,
		// scale the game background down to fit the screen.
		ezcam = GameObject.Find("House GUI/EZGui Camera").GetComponent<Camera>();
		
		// Play area size in world units taken from the orthographic camera. For example,
		// orthographicSize 300 with aspect 1.5 gives 600 high by 900 wide. The background keeps 80
		// units of that height for the bars.
		float screenHeight = ezcam.orthographicSize * 2;
		float screenWidth = ezcam.aspect * screenHeight;
		print("The orthographic camera is: " + screenWidth + " x " + screenHeight);
		float playAreaHeight = screenHeight - 80;
		
		_gameBackground.SetSize(screenWidth, playAreaHeight);
		
		// Ratios from the 750x550 layout to the screen. With the 900x600 example these are 1.2 and
		// about 1.09.
		widthFactor = screenWidth / 750;
		heightFactor = screenHeight / 550;
		
		print("SCALE FACTORS: " + widthFactor + ", " + heightFactor + ", " + _gameBackground.height);
		
		
		// Scale the top/bottom bars properly
		float widthPerName = (screenWidth * 0.85f / 5);
		for (int i = 0; i < 10; i++) {
			// Lays the ten names out in five columns of two rows. With screenWidth 1000,
			// widthPerName is 170. Label 3 then lands in column 1 (sx 175) on the lower row (sy
			// 5), measured from the bottom-left corner.
			int sx = (i/2)*(int)widthPerName + 5;
			int sy = (i%2==0) ? 30 : 5;
			_names[i].transform.localPosition = new Vector3(screenWidth/-2 + sx, screenHeight/-2 + sy, 0);
		}
		
		topBarContents.transform.localPosition = new Vector3(_names[0].transform.localPosition.x, 140.0f, 5.0f);
		
		for(int i=0; i<50; i++){

			// Scale and position the 50 things.	
			HiddenAtticThing thing = _hiddenThings[i];
			// Sizes and positions are multiplied by the same factors. The vertical axis also gets
			// the extra 0.8545455 factor in both places, so each item keeps its place relative to
			// the background.
			int newWidth = (int)(thing.myWidth*widthFactor);
			int newHeight = (int)(thing.myHeight*heightFactor*0.8545455f);
			thing.tweakDimensions(newWidth, newHeight);
			
			thing.rememberGlobalScaleFactor(widthFactor, heightFactor);
			float newx = thing.transform.localPosition.x * widthFactor;
			float newy = thing.transform.localPosition.y * heightFactor * 0.8545455f;
			// Gives each item a distinct depth that decreases with its index.
			thing.transform.localPosition = new Vector3(newx, newy, 60-i);
		}
	}
	
	public void Dispose()
    {
        _globalDataModel = null;
        _fbConnector = null;
    }
    
    /// <summary>
    /// Unhooks the button delegates and the FingerGestures handler. The handler is a static event,
    /// so it would otherwise keep calling this component after the scene unloads.
    /// </summary>
    private void OnDestroy()
    {
        Dispose();
		_pauseButton.RemoveInputDelegate(OnPauseButtonPressed);
		_muteOnButton.RemoveInputDelegate(OnMuteOnButtonPressed);
		_muteOffButton.RemoveInputDelegate(OnMuteOffButtonPressed);
		_hintButton.RemoveInputDelegate(OnHintButtonPressed);
		
		removeListenersFromThings();
    }
	
	
	
	
	
	/// <summary>
	/// Parses the embedded placement XML into _placements, one entry per layer element, in document
	/// order. The url argument is only used in the error message.
	/// </summary>
	private static void loadPlacements(string url)
	{
		_placementXml = null;
		
		// Placements are parsed only once. Repeat calls from Awake or getTenThings return here.
		if(_placements != null) return;
		
		string data = HARDCODED_ATTIC_PLACEMENT_XML;
		
		if (data != null) {
			XMLReader reader = new XMLReader();
			_placementXml = reader.read(data);
		} else {
			print("Error while loading item placements from xml file: " + url);
			return;
		}
		
		if (_placementXml == null) {
			print("Error while loading hidden object item placements.");
			return;
		}
		
		XPath path = new XPath();
		// Selects every layer node. Missing attributes fall back to -1 for the position and 0 for
		// the size and stack.
		XMLNodeList points = path.parse(_placementXml, "layer");
		int index = 0;
		
		_placements = new List<Item_Placement>();
		
		foreach (XMLNode pointNode in points) {
			string name = string.Empty;
			int x = -1;
			int y = -1;
			
			int width = 0;
			int height = 0;
			int number = 0;
			
			foreach(KeyValuePair<string,string> attr in pointNode.attributes) {
				switch (attr.Key) {
				case "xPos":
					// Values are parsed as doubles and truncated toward zero, so an xPos of -57.5
					// becomes -57.
					x = (int)Convert.ToDouble(attr.Value);
					break;
				case "yPos":
					y = (int)Convert.ToDouble(attr.Value);
					break;
					
				case "layerwidth":
					width = (int)Convert.ToDouble(attr.Value);
					break;
				case "layerheight":
					height = (int)Convert.ToDouble(attr.Value);
					break;
				case "name":
					name = attr.Value;
					break;
				case "stack":
					number = (int)Convert.ToDouble(attr.Value);
					break;
				}
			}
			
			Item_Placement p = new Item_Placement();
			p.x = x;
			p.y = y;
			p.layerwidth = width;
			p.layerheight = height;
			// The layer name starts with the price, followed by a space. For example, "250 Lamp"
			// gives price 250 and name "Lamp". A name with no space or a non-numeric prefix makes
			// these conversions throw.
			p.price = Convert.ToInt32(name.Substring(0, name.IndexOf(" ")));
			p.name = name.Substring(name.IndexOf(" ") + 1);
			p.number = number;
			_placements.Add(p);
			index++;
		}
	}
	
	
	/// <summary>
	/// Creates one prefab instance per placement. Each instance gets the placement's name, price
	/// and size, and its index as number, which matches the indices used in _desiredThings.
	/// </summary>
	public void makeTheFiftyThings() {
		_hiddenThings = new List<HiddenAtticThing>();
		GameObject baseThing = Resources.Load("HiddenObjectPrefab") as GameObject;
		for(int i=0; i<50; i++){
			GameObject newThing = Instantiate(baseThing) as GameObject;
			HiddenAtticThing newScript = newThing.GetComponent<HiddenAtticThing>();
			// The position is set before parenting, so the layout coordinates become local to
			// hiddenObjectParent once it is attached.
			newThing.transform.localPosition = new Vector3(_placements[i].x, _placements[i].y, 0);
			newThing.name = "item_" + i;
			newThing.transform.parent = hiddenObjectParent;
			
			print("TEMP: " + i + " = " + _placements[i].name);
			
			newScript.itemname = _placements[i].name;
			newScript.number = i;
			newScript.price = _placements[i].price;

			newScript.addGraphic(i, _placements[i].layerwidth, _placements[i].layerheight);
			
			_hiddenThings.Add(newScript);
		}
	}
	
	// Normally this only happens the first time, but for debugging on computer you can choose it by going to AppraisalGameController
	// since there won't be any Mentor or Facebook data to CHALLENGE.
	public static List<Item_Placement> getTenThings() {
		
		// Returns name, price and number for the ten chosen items. The x, y and size fields are
		// left at their defaults.
		List<Item_Placement> rets = new List<Item_Placement>();
		
		if(_placements == null) {
			loadPlacements("xml/minigames/attic_placement");
		}
		
		// If no round has chosen items yet, ten are picked here so the appraisal round always gets
		// ten entries.
		if(_theTenThings == null || _theTenThings.Count < 10) {
			print("Debugging the Appraisal Mode without any pre-chosen items! Making some on the spot.");
			InitializeNewItems();
		}
		
		for(int i=0; i<10; i++) {
			Item_Placement ret = new Item_Placement();
			
			// Reads the entries at positions 0 to 9 of _theTenThings.
			int index = _theTenThings[i];
			ret.name = _placements[index].name;
			ret.price = _placements[index].price;
			ret.number = _placements[index].number;
			
			rets.Add(ret);
		}
		return rets;
	}
	
	
	
	/// <summary>
	/// Accepts only the release part of a press, and only on an enabled UIButton. The handlers
	/// therefore act once per tap.
	/// </summary>
	private bool IsValidButtonPress(ref POINTER_INFO ptr)
    {
        // Grab the target UIButton.
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.RELEASE)
        {
            return false;
        }
        UIButton button = ptr.targetObj as UIButton;
        if (button == null || !button.enabled)
        {
            return false;
        }
        return true;
     }
     
     private void OnPauseButtonPressed(ref POINTER_INFO ptr)
    {
        if (IsValidButtonPress(ref ptr))
        {
			// The panel is brought in and Update stops. Play continues only when ResumeGame is
			// called.
			UIPanelManager.instance.BringIn("PauseAtticPanel");
			
			PauseGame();
        }
    }
     
	private void OnHintButtonPressed(ref POINTER_INFO ptr) {
		// _elapsedGameTime is zero right after reset, so hints are ignored until the clock has
		// advanced.
		if (IsValidButtonPress(ref ptr) && _elapsedGameTime > 0) {
			giveHint();
		}
	}
     
    /// <summary>
    /// Records the flag and shows exactly one of the two mute buttons. The mute-off button is
    /// visible while sound is on.
    /// </summary>
    private void MuteSound(bool mute) {
		_mutedSound = mute;
			
		_muteOffButton.Hide(mute);
		_muteOnButton.Hide(!mute);
	}
	     
    private void OnMuteOnButtonPressed(ref POINTER_INFO ptr)
    {
        if (IsValidButtonPress(ref ptr))
        {
			MuteSound(false);
        }
    }
    
    private void OnMuteOffButtonPressed(ref POINTER_INFO ptr)
    {
        if (IsValidButtonPress(ref ptr))
        {
			MuteSound(true);
        }
    }
     
	
	
    /// <summary>
    /// Sets both the input flag and the visual state, so the button looks inactive whenever it
    /// ignores presses.
    /// </summary>
    private void SetPauseButtonEnabled(bool enabled)
    {
        if (enabled)
        {
            _pauseButton.controlIsEnabled = true;
            _pauseButton.SetState((int)ICON_STATUS.NORMAL);
        }
        else
        {
            _pauseButton.controlIsEnabled = false;
            _pauseButton.SetState((int)ICON_STATUS.INACTIVE);
        }
    }
	
	
	
	/// <summary>
	/// Starts the countdown phase. Time resets to zero and Update counts down because _doCountdown
	/// is true. The pause button stays off until StartGame.
	/// </summary>
	protected void StartCountdown() {
		_countdownText.Hide(false);
		_countdownText.Text = "3";
		_elapsedGameTime = 0;
		
		SetPauseButtonEnabled(false);
		
		_gameEnding = false;
		
		_doCountdown = true;
		_paused = false;
		
		// Shows all fifty items, including any hidden by finds in an earlier round.
		for(int i=0; i<50; i++){
			_hiddenThings[i].ShowMe();
		}
	}
	
	/// <summary>
	/// Begins a round once the instructions are dismissed. It picks new targets, shows their names
	/// in the same order as _desiredThings, then starts the countdown.
	/// </summary>
	public void OnBeginGame() {
		InitializeNewItems();
		
		int i = 0;
		foreach(int index in _desiredThings) {
			_theTenThings.Add(index);
			_names[i].Text = _hiddenThings[index].itemname;
			i++;
		}
		
		StartCountdown();
	}
	
	/// <summary>
	/// Picks ten distinct indices out of 0 to 49 and stores them in both _desiredThings and
	/// _theTenThings.
	/// </summary>
	protected static void InitializeNewItems() {
		int i = 0;
		
		_desiredThings = new List<int>();
		// Fills the list with every index, so any shuffle result is still a permutation of 0 to
		// 49.
		for (i = 0; i < 50; i++) {
			_desiredThings.Add(i);
		}
		
		// Shuffle
		for (i = 0; i < 350; i++) {
			// Makes 350 random pairwise swaps. A swap where both positions match changes nothing.
			// Afterwards only the first ten positions are kept, and they are distinct because the
			// list held each index once.
			int n0 = Mathf.FloorToInt(UnityEngine.Random.value * 50);
			int n1 = Mathf.FloorToInt(UnityEngine.Random.value * 50);
			
			int temp = _desiredThings[n0];
			_desiredThings[n0] = _desiredThings[n1];
			_desiredThings[n1] = temp;
		}
		
		
		// Now that we've shuffled, cut off the last 40.
		_desiredThings.RemoveRange(10, 40);
		
		
		// Steal these 10 for the AppraisalMode!
		_theTenThings = new List<int>();
		
		i = 0;
		foreach(int index in _desiredThings) {
			_theTenThings.Add(index);
			i++;
		}
	}

	// Begin the game for real
	protected void StartGame() {
		// Reached only from CountdownComplete. Taps are accepted only from here on, because this
		// is where the FingerGestures handler is attached.
		SetPauseButtonEnabled(true);
		
		_gameEnding = false;
		_paused = false;
		_doCountdown = false;
		_elapsedGameTime = 0;
		_timeOfLastFind = 0;
		
		// Each call adds the handler once more, so each call needs its own removal.
		addListenersToThings();
	}
	
	//Continue after being paused
	public void ResumeGame() {
		// Update resumes from the saved _elapsedGameTime, so time spent paused does not count
		// against the bonus.
		_paused = false;
	}
    //pause the game
    protected void PauseGame() {
		_paused = true;
	}
	
	// Game finished.
	protected void EndGame() {
		// Stops Update and keeps the pause button off while the success panel is up.
		_paused = true;
		_gameEnding = true;
		
		SetPauseButtonEnabled(false);
		QuestManager.instance.HandleQuestRelatedAction(17);
	}
	
	// Reset to 0, 0:00, stop the game, get ready for countdown.
	public void RestartGame() {
		// Returns to the pre-countdown state, with the instructions panel shown again by
		// ResetGame. It then fills the time label with the full bonus length, for example 90000 ms
		// shown as "1:30".
		ResetGame();
		
		_elapsedGameTime = 0;
		_currentScore = 0;
		
		_timeText.Text = GetTimeString(TIME_BONUS_LENGTH);
		_scoreText.Text =  "0";
		_speedBar.Value = 0;
		
		// Only the flag and the look, as in ResetGame, so StartGame can turn the button back on.
		SetPauseButtonEnabled(false);
		
		_elapsedGameTime = 0;
		
		_gameEnding = false;
	}
	
	/// <summary>
	/// Switches from the countdown to play. Zeroing the time here makes the bonus clock start at
	/// its full length.
	/// </summary>
	private void CountdownComplete() {
		_countdownText.Hide(true);
		
		_elapsedGameTime = 0;
		_doCountdown = false;
		
		StartGame();
	}


	/// <summary>
	/// Clears score and time, pauses, and brings in the instructions panel. From there OnBeginGame
	/// starts the next round.
	/// </summary>
	protected void ResetGame() {
		_timeText.Text = GetTimeString(TIME_BONUS_LENGTH);
		_speedBar.Value = 0;
		
		SetPauseButtonEnabled(false);
		
		_elapsedGameTime = 0;
		_currentScore = 0;
		_timeText.Text = string.Empty;
		_scoreText.Text = string.Empty + _currentScore;
		_paused = true;
		_gameEnding = false;
		
		// Undoes StartGame's subscription, so a new round's countdown takes no taps.
		removeListenersFromThings();
		
		
		// While this panel is showing, the game stays paused.
		UIPanelManager.instance.BringIn("AtticInstructionsPanel");
	}
	
	/// <summary>
	/// Formats milliseconds as minutes and zero-padded seconds, rounding down. For example, 65432
	/// gives 65.432 seconds, so 1 minute and 5 seconds, shown as "1:05". Zero or less gives "0:00".
	/// </summary>
	public string GetTimeString (int milliseconds) {
		float seconds = milliseconds / 1000.0f;
		if (seconds <= 0) {
			return "0:00";
		}
		
		float seconds2 = seconds;
		int minutes = Mathf.FloorToInt(seconds2 / 60);
		seconds2 -= minutes * 60;
		int remainingSeconds = Mathf.FloorToInt(seconds2);
		
		string retString = string.Empty;
		retString += minutes + ":";
		if (remainingSeconds < 10) {
			retString += "0";
		}
		retString += string.Empty + remainingSeconds;
		
		return retString;
	}

	// Update is called once per frame
	private void Update () {
		// Pausing freezes every phase, because time accumulates only below this check.
		if(_paused) return;
		
		// Each frame adds its duration in whole milliseconds. A 16.7 ms frame adds 16.
		_elapsedGameTime += Mathf.FloorToInt(Time.deltaTime*1000);
		
		float ratio = 0;
		
		
		// During the countdown, a label shows the whole seconds left and the speed bar fills over
		// the first three seconds.
		if(_doCountdown) {
			if (_elapsedGameTime >= COUNTDOWN_LENGTH) {
				CountdownComplete();
			} else {
				// For example, at elapsed 500 the label shows 3.5 rounded down to 3. At elapsed
				// 3200 it shows 0.8 rounded down to 0, which displays "GO!".
				int countdown = Mathf.FloorToInt((COUNTDOWN_LENGTH - _elapsedGameTime) / 1000.0f);
				if (countdown == 0) {
					_countdownText.Text = "GO!";
				} else {
					_countdownText.Text = countdown + string.Empty;
				}
			}
			
			if (_elapsedGameTime > 0) {
				// At elapsed 1500 the bar is at 0.5. From 3000 on it stays full until the game
				// starts.
				ratio = _elapsedGameTime / (3000.0f);
				ratio = (ratio > 1.0f) ? 1.0f : ratio;
				
				float curWidth = ratio * SPEED_BAR_WIDTH;
				_speedBar.Value = ratio;
			}
			
			
		} else {
			// Anyway, in only this version is an ending time, thus a beginning time.
			int bonusTimeRemaining = TIME_BONUS_LENGTH - _elapsedGameTime;
			
			// The clock stops at zero, but the round goes on until every target is found. Only the
			// bonus is lost.
			if (bonusTimeRemaining < 0) bonusTimeRemaining = 0;
			
			if(!_gameEnding) {
				// Shows the remaining bonus time and the score. The bar drains from 1 to 0 over
				// TIME_BONUS_LENGTH.
				_timeText.Text = GetTimeString(bonusTimeRemaining);
				_scoreText.Text = string.Empty + _currentScore;

				float curWidth = ((float)bonusTimeRemaining / (float)TIME_BONUS_LENGTH) * SPEED_BAR_WIDTH;
				_speedBar.Value = (float)bonusTimeRemaining / (float)TIME_BONUS_LENGTH;
			}
			
			
			// Check: Ending the game once again.
			if(_gameEnding || isGameComplete()) {
				// Runs once, on the first frame all targets are found. Setting _gameEnding makes
				// later frames skip straight to the delay check.
				if(!_gameEnding) {
					// Only add the remaining time if the game was completed within the time limit.
					if(bonusTimeRemaining > 0) {
						// Only whole seconds count. 42700 ms left gives 42 times
						// SCORE_PER_REMAINING_SECOND.
						int extraScore = AtticSuccessPanel.SCORE_PER_REMAINING_SECOND * (bonusTimeRemaining / 1000);
						_currentScore += extraScore;
						_scoreText.Text = string.Empty + _currentScore;
					}
					
					_gameEnding = true;
					_paused = false;
					// Schedules the success panel. For example, a finish at 30000 ms shows it once
					// elapsed reaches 32100.
					_showSuccessPanelTime = _elapsedGameTime + TIME_TO_WAIT_AT_END; // Give the player a bit to admire their work.
				}
				
				if(_elapsedGameTime >= _showSuccessPanelTime) {
					// Removes the end delay so the recorded time reflects the moment of the last
					// find. If that frame's elapsed is 32116, the recorded value is 90000 - (32116
					// - 2100) = 59984.
					int recordedTimeRemaining = TIME_BONUS_LENGTH - (_elapsedGameTime - TIME_TO_WAIT_AT_END);
					
					_paused = true;
				
					EndGame();

					// Passes the final score to both the results panel and the appraisal round.
					AtticSuccessPanel.SetStats(_currentScore, recordedTimeRemaining);
					AppraisalGameController.SetRoundOneScore(_currentScore);
					UIPanelManager.instance.BringIn("AtticSuccessPanel");
				}
			}
		}
	}
	
	
	
	
	/// <summary>
	/// Subscribes to the static FingerGestures event. removeListenersFromThings undoes it.
	/// </summary>
	protected void addListenersToThings() {
		print("Adding listeners to things...");
		FingerGestures.OnFingerDown += FingerGestures_OnFingerDown;
	}
	protected void removeListenersFromThings() {
		print("Removing listeners from things...");
		FingerGestures.OnFingerDown -= FingerGestures_OnFingerDown;
		
	}
	
	// Here we are using non-humanoid touch and layer masks to determine which thing you tapped on.
	public void FingerGestures_OnFingerDown(int fingerIndex, Vector2 fingerPos)
    {
		print("ON FINGER DOWN");
        // Only the first finger counts, so a multi-touch tap cannot score several items at once,
        // and nothing is found while the game is paused.
        if (fingerIndex != 0 || _paused) {
			return;
		}
		
		// Casts through every collider on the GUI camera's culling layers. Overlapping items can
		// all be hit, so the loop decides which one counts.
		RaycastHit[] hits = Physics.RaycastAll(ezcam.ScreenPointToRay(new Vector3(fingerPos.x, fingerPos.y, 0)), Mathf.Infinity, ezcam.cullingMask);
		foreach(RaycastHit h in hits) {
			HiddenAtticThing t = h.collider.gameObject.GetComponent<HiddenAtticThing>();
			if(t){
				print("Hit on " + t.itemname);
				// Found items have been replaced by -1 and no longer match. A second tap on the
				// same item therefore scores nothing.
				if(_desiredThings.Contains(t.number)) {
					onFoundThing(t, t.number);
					break;
				}
			} else {
				print("Hit on " + h.collider.gameObject.name + " but it isn't a hidden object.");
			}
		}
	}
	
	
	
	/// <summary>
	/// Scores one correct find. It hides the item, blanks its label, marks its slot with -1, and
	/// awards points based on the time since the previous find.
	/// </summary>
	protected void onFoundThing(HiddenAtticThing t, int itemIndex) {
		print("You wanted this " + t.itemname + "! Good job!");
		
		int desiredThings_index = -1;
		// Searches the ten slots for the item. The index found also selects the name label,
		// because labels and slots share positions.
		for(int i=0; i<10; i++) {
			if(_desiredThings[i] == t.number) {
				desiredThings_index = i;
			}
		}
		
		if(desiredThings_index == -1) {
			print("This is impossible? I thought we wanted this item?");
			return;
		}
		
		t.HideMe();
		_names[desiredThings_index].Text = string.Empty;
		// The -1 marks this slot as found for isGameComplete, giveHint and the tap check.
		_desiredThings[desiredThings_index] = -1; // We found it.
		
		// For example, a find 1500 ms after the previous one falls in the second tier and scores
		// 1000 with "very fast!". Gaps of 3000 ms or more score 500 with no label.
		int timeSinceLastFind = _elapsedGameTime - _timeOfLastFind;
		int points = 500;
		string speedTag = "very fast";
		if(timeSinceLastFind<1000) { points = 1250; speedTag = "astounding!!"; }
		else if(timeSinceLastFind<2000) { points = 1000; speedTag = "very fast!"; }
		else if(timeSinceLastFind<3000) { points = 750; speedTag = "fast"; }
		else { points = 500; speedTag = string.Empty; }
		
		
		// Places the floating score text at the found item's position.
		_floatingTextGreen.transform.localPosition = new Vector3(t.transform.localPosition.x, t.transform.localPosition.y, 1);
		
		_floatingTextGreen.displayFloatingText("" + points + " " + speedTag);
		_currentScore += points;
		
		_timeOfLastFind = _elapsedGameTime;
	}
	
	/// <summary>
	/// Animates the first target still unfound, in the order the names are listed. Repeated hints
	/// therefore point at the same item until it is found.
	/// </summary>
	protected void giveHint() {
		if(isGameComplete()) return;
		
		for(int i=0; i<10; i++) {
			if(_desiredThings[i] != -1) {
				_hiddenThings[_desiredThings[i]].doHintAnimation();
				break;
			}
		}
	}
	
	/// <summary>
	/// True only when all ten slots hold -1. Update calls this every frame during play to detect
	/// the end of the round.
	/// </summary>
	protected bool isGameComplete() {
		for(int i=0; i<10; i++) {
			if(_desiredThings[i] != -1) {
				return false;
			}
		}
		return true;
	}
}
