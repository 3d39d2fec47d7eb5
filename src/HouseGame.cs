using System;
using System.Collections;
using System.Collections.Generic;
using BraveBexMobile.Game.AFAttributes;
using UnityEngine;

public class HouseGame : MonoBehaviour
{
    private const string WAITING = "waiting";				// scene is normal; nothing is selected
    private const string SELECTED = "selected";				// item or player is selected but not being moved
    private const string MOVING = "moving";					// item or player is being moved
	private const string UNPLACEABLE = "unplaceable";		// item is selected but unplaceable in the scene
	
	private GlobalDataModel globalDataModel = null;
    private Grid m_grid;
	
	private Player _player;
	private SpouseCharacter _spouse;
	private int _numChildren;
	
	private bool loadPlayerAtStart = true;
	private bool loadSpouseAtStart = true;
	private bool loadChildrenAtStart = true;

	private static bool _firstLoad = true;
	
	private bool characterControlsActive = true;
	
	// user-setable parameters
    [SerializeField] private float selectHeight = 15;		// vertical height of selected object above default height
	
	[SerializeField] private float xEdgeMin = 0.2f;
	[SerializeField] private float xEdgeMax = 0.8f;
	[SerializeField] private float yEdgeMin = 0.2f;
	[SerializeField] private float yEdgeMax = 0.8f;
	[SerializeField] private float scrollSpeed = 400f;
	
	public float maxTimeDownForTap = 0.75f;
	
	// other members
    private Plane xzPlane = new Plane(new Vector3(0,1,0), new Vector3(0,0,0));
    private bool dragBegun;
    private GameObject selectedPlayer;
    private GameObject selectedItem;
	private Plane attachPlane;
	private Vector2 lastScreenPos;
	private bool scrolling;
	private Vector3 dragPoint;
	private bool dragPointSet;
	
	private SimpleSprite _markerSprite;
	private SelectionRingsSprite _selectionSprite;
	
	private IAFAttributable _hoveredAttributable;
	private IAFAttribute _heldAttribute;
	
	private bool editMode;
	private bool placeable = false;
	private bool attributeAcceptable = false;
	
	private string editState;
	
	[SerializeField]
	public Camera cam2;
	
	private EditModeController _editGui;
	private HUDController hud;
	
	private Queue<Shader> originalShaders = new Queue<Shader>();
	private Queue<Texture> originalDetailTextures = new Queue<Texture>();
	private Shader glow;
	private Shader twoFacedGlow;
	private Shader glowTransparentTwoFaced;
	private Shader noGlowDefault;
	private Texture red;
	private Texture blue;
	private Texture green;
	
	[SerializeField]
	public Transform cam2RootXform;	// Position of cam2's root xform (does not move during rotation)
	[SerializeField]
	public Transform cam2FocusXform;	// Position of cam2's focus (during both pan and rotate)
	[SerializeField]
	public Transform cam2PivotXform;	// Position of whatever cam2 is looking at (e.g. CharacterControls object)
	
	private Vector3 _flyCameraGoal = Vector3.zero; // in-world coordinates
	private bool _bFlyCameraTwo = false;
	[SerializeField]
	public ZoomCamera cam2Zoom;
	
	public event BraveBexUtils.Action flyCameraArrivedAtGoal;
	
	private ChildCharacter[] _children = new ChildCharacter[4];
	
    private Transform screenPlacement;
	
	private List<GameObject> _dirtObjects = new List<GameObject>();
	private GameObject _dirtObjectsParent;
	private string[] _dirtObjectResourceNames;

	private ChildCharacter _lemonadeChild;
	private Timer _customerTimer;
	private CharacterProfile _currentCustomerProfile;
	private GameObject _currentCustomer;

    private HouseBuilder _houseBuilder;
    #region start functions
    void Start()
    {
        globalDataModel = GameObject.Find("Data Model/GlobalDataModel").GetComponent<GlobalDataModel>();
        if(globalDataModel == null) 
            Debug.LogError("GlobalDataModel not found.");
        
        m_grid = GameObject.Find("House Architecture").GetComponent<Grid>();
		
		hud = GameObject.Find("House GUI/EZGui Camera/Screen Placement/HUD").GetComponent<HUDController>();
		
        screenPlacement = GameObject.Find("House GUI/EZGui Camera/Screen Placement").transform;
        
		glow = Shader.Find("Mobile/Diffuse Detail");
		twoFacedGlow = Shader.Find("Mobile/Diffuse Detail - TwoFaced");
		glowTransparentTwoFaced = Shader.Find("Mobile/Transparent/FlatDetail-TwoFace");
		
        noGlowDefault = Shader.Find("Diffuse");
        
        red = Resources.Load("Textures/Red", typeof(Texture)) as Texture;
        green = Resources.Load("Textures/Green", typeof(Texture)) as Texture;
        blue = Resources.Load("Textures/Blue", typeof(Texture)) as Texture;

        loadPlayerAtStart = loadSpouseAtStart = loadChildrenAtStart = true;
		
		init();

        // start the first view of panels for the game
        if (globalDataModel != null && globalDataModel.FirstLog)
            UIPanelManager.instance.BringIn("TutorialPanel-1");
        else
            UIPanelManager.instance.BringIn("NewspaperPanel");
		
		// add sprites
		_markerSprite = GameObject.Find("DestinationMarker").GetComponent<SimpleSprite>();
		_selectionSprite = FindObjectOfType(typeof(SelectionRingsSprite)) as SelectionRingsSprite;

		QuestManager.instance.SetHouseGame(this);
    }
	#endregion
	#region update functions
	private void Update()
	{
		if(scrolling)
			ScrollScreen(lastScreenPos);
	}
	#endregion
	#region late update functions
	private void LateUpdate()
	{
		if(_bFlyCameraTwo && cam2.enabled)
		{
			cam2FocusXform.position = _flyCameraGoal;
			_bFlyCameraTwo = false;
			if(flyCameraArrivedAtGoal != null)
				flyCameraArrivedAtGoal();
		}
	}
	#endregion
	#region preformance checker
	private IEnumerator PerformanceOutput()
	{
		while(Application.isPlaying){
			string output = string.Empty; // reset string for next loop
			long currTotalAllocation = System.GC.GetTotalMemory(false);
			float inMbytes = currTotalAllocation / (1048576.0f); // bytes to mbytes 
			output += "Total Known Allocation = " + inMbytes + "MB" + "    B: " + SystemInfo.graphicsMemorySize + "    A: " + SystemInfo.systemMemorySize;
			Debug.Log(output);
      yield return new WaitForSeconds(3f);
		}
	}
	#endregion
	#region finger gesture event handling
	private void OnEnable()
	{
		FingerGestures.OnFingerLongPress += FingerGestures_OnFingerLongPress;
		FingerGestures.OnFingerUp += FingerGestures_OnFingerUp;
		FingerGestures.OnFingerDown += FingerGestures_OnFingerDown;
		FingerGestures.OnDragBegin += FingerGestures_OnDragBegin;
		FingerGestures.OnDragMove += FingerGestures_OnDragMove;
		FingerGestures.OnDragEnd += FingerGestures_OnDragEnd;
		FingerGestures.OnPinchBegin += FingerGestures_OnPinchBegin;
		FingerGestures.OnPinchMove += FingerGestures_OnPinchMove;
		FingerGestures.OnPinchEnd += FingerGestures_OnPinchEnd;
	}
	
	private void OnDisable()
	{
		FingerGestures.OnFingerLongPress -= FingerGestures_OnFingerLongPress;
		FingerGestures.OnFingerUp -= FingerGestures_OnFingerUp;
		FingerGestures.OnFingerDown -= FingerGestures_OnFingerDown;
		FingerGestures.OnDragBegin -= FingerGestures_OnDragBegin;
		FingerGestures.OnDragMove -= FingerGestures_OnDragMove;
		FingerGestures.OnDragEnd -= FingerGestures_OnDragEnd;
		FingerGestures.OnPinchBegin -= FingerGestures_OnPinchBegin;
		FingerGestures.OnPinchMove -= FingerGestures_OnPinchMove;
		FingerGestures.OnPinchEnd -= FingerGestures_OnPinchEnd;
	}
	#endregion
	#region init functions
    public void init()
    {
		// don't do anything if we don't have enough of a loaded scene to handle it
		if(globalDataModel == null)
			return;

		if(cam2 == null)
		{	
			GameObject go = GameObject.Find("Camera2");
			
			if(go != null)
			{
				cam2 = go.GetComponent<Camera>();
				cam2Zoom = go.GetComponent(typeof(ZoomCamera)) as ZoomCamera;
			}
		}
		
		if(cam2 != null)
			cam2.enabled = false;
		else
			Debug.LogError("Camera2 Not Found");
		
		if(loadPlayerAtStart)
		{
			globalDataModel.Player.AddToScene();
			globalDataModel.Player.playerControls.CleanUpDirtPile += RemoveDirtPile;
		}
		
		if(globalDataModel.houseHold.Spouse != null && loadSpouseAtStart)
		{
			globalDataModel.houseHold.Spouse.AddToScene();
			globalDataModel.houseHold.Spouse.playerControls.CleanUpDirtPile += RemoveDirtPile;
		}
		
		if(loadChildrenAtStart)
		{
			for(int i = 0; i < globalDataModel.houseHold.NumKids; i++)
			{
				ChildCharacter child = globalDataModel.houseHold.Kids[i] as ChildCharacter;
				child.AddToScene();
                child.ChildLeaving += HandleRemoveChild;
				child.playerControls.CleanUpDirtPile += RemoveDirtPile;
			}
		}

        if(globalDataModel.houseHold.Player.OwnedItems.Contains(470000L))
        {
            var pet = Pet.CreatePet(globalDataModel, 1);
            pet.AddToScene();
        }

        if(globalDataModel.houseHold.Player.OwnedItems.Contains(470001L))
        {
            var pet = Pet.CreatePet(globalDataModel, 0);
            pet.AddToScene();
        }

        if (globalDataModel.houseHold.Player.OwnedItems.Contains(470002L))
        {
            PetController.instance.CreateFish();
        }

        // Find a list of householditemdefinitions that can be in a pile
		HouseholdItemDefinition houseHoldItemDefinition = null;
		List<string> dirtyHouseItems = new List<string>();
		foreach(KeyValuePair<string, HouseholdItemDefinition> kvp in XMLData.houseHoldItems)
		{
			houseHoldItemDefinition = kvp.Value;
			if(houseHoldItemDefinition == null)
			{
				Debug.Log("Problem getting the HouseholdItemDefinition from XMLData.householdItems values");
				continue;
			}
			if(houseHoldItemDefinition.clickAction == "rake" || houseHoldItemDefinition.clickAction == "sweep")
			{
				// found a house hold item definition that may be dirty (brush/rake)
				if(!dirtyHouseItems.Contains(houseHoldItemDefinition.name))
				{
					dirtyHouseItems.Add(houseHoldItemDefinition.name);
				}
			}
		}
		// set the Dirt Object resource names array to be our list instead.
		_dirtObjectResourceNames = dirtyHouseItems.ToArray();
		
		// Reset the list of dirt objects to empty since we might have one from the last scene change.
		_dirtObjects = new List<GameObject>();
		
		// Wait one frame to handle the dirt piles.
		StartCoroutine(InitDirtPiles());
		
		LoadManager.Instance.ShowLoadingScreen(false);
		
        #if UNITY_WEBPLAYER
        #elif UNITY_WEBPLAYER_64
        #else
		OCTrackingSingleton.PageView("MS:iBraveBex:Game");
		#endif

        _houseBuilder = null;
		
		if (!globalDataModel.AtHome)
		{
			QuestManager.instance.HandleQuestRelatedAction(Quest.ActionType.EnterStore);
		}
    }
	
	// handles creating the 'dirt' piles (or leaf piles).  They can appear on regular flooring (not floor or
	// stone tile, but grass/concrete ect) on any of the cells that don't have walls.
	private IEnumerator InitDirtPiles()
	{
		// wait one frame (let init finish up)
		yield return 0;
		int dirtiness = globalDataModel.houseHold.GetDirtiness();
		for(int i = 0; i < dirtiness; i++)
		{
            AddDirtPile();
        }
		
		// subscribe to the household's dirtiness event
		globalDataModel.YourHousehold.MakeHouseDirty += AddDirtPile;
	}
	#endregion
	#region dirtpile init and remove
	/// <summary>
	/// Tests if there are any (sweeping) dirt piles on the map.
	/// Used so the characters don't get discracted by the chance to rake or sweep if they shouldn't be.
	/// </summary>
	/// <returns>true if there are piles of dirt that the character (child) can clean (kids use sweep, not rake)
	/// false if there are no sweepable dirt piles on the house grid.</returns>
	public bool HasDirtPiles()
	{
		// foreach pile on the grid
		foreach(GameObject go in _dirtObjects)
		{
			// check the click action, if its sweep, return true
			HouseholdItemDefinition hid = null;
			if(XMLData.houseHoldItems.ContainsKey(go.name))
			{
				hid = XMLData.houseHoldItems[go.name];
				if(hid.clickAction == "sweep")
				{
					return true;
				}
			}
		}
		// return false if we didn't return true in the loop above.
		return false;
	}
	
	/// <summary>
	/// Tests if there are any (raking) leaf piles on the map.
	/// Used so the characters don't get discracted by the chance to rake or sweep if they shouldn't be.
	/// </summary>
	/// <returns>true if there are piles of leaves that the character (spouse) can rake.
	/// false if there are no raking leaf piles on the house grid.</returns>
	public bool HasLeafPiles()
	{
		// foreach pile on the grid
		foreach(GameObject go in _dirtObjects)
		{
			// check the click action, if its rake, return true
			HouseholdItemDefinition hid = null;
			if(XMLData.houseHoldItems.ContainsKey(go.name))
			{
				hid = XMLData.houseHoldItems[go.name];
				if(hid.clickAction == "rake")
				{
					return true;
				}
			}
		}
		// return false if we didn't return true in the loop above.
		return false;
	}

    #endregion
	/// <summary>
    /// Adds a dirt pile to empty valid dirt/grass cell on the house grid.  handles finding the model (random) and 
    /// finding that cell.  Uses the built in XMLData.householdItems lists for a list of articles that are model names
    /// that could appear in the app.
    /// </summary>
    public void AddDirtPile()
    {
        AddDirtPile(false);
    }

    public void AddDirtPile(bool forceDirt)
    {
        if (_dirtObjectResourceNames == null || _dirtObjectResourceNames.Length == 0)
        {
            Debug.Log("Trying to add a dirt pile without any dirt resources available.  Not adding the dirt pile.");
            return;
        }
        if(m_grid == null)
		{
			Debug.Log("Trying to add a dirt pile with an available grid reference.  Not adding the dirt pile.");
			return;
		}
        if (_dirtObjectsParent == null)
        {
            _dirtObjectsParent = GameObject.Find("House Architecture/Items");
        }

		// find the resource file name of the dirt object to use.
		int indexToPick = UnityEngine.Random.Range(0, _dirtObjectResourceNames.Length);
		string resourceFileName = _dirtObjectResourceNames[indexToPick];
		
		// load the resource file for the dirt object
		GameObject ResourceFileObject = Resources.Load("GameItems/" + resourceFileName, typeof(GameObject)) as GameObject;
        if(ResourceFileObject == null)
		{
			Debug.Log("Could not find GameItems/" + resourceFileName);
			return;
		}
		
		// Find the correct flooring or dirt/grass type of the object so we know where to place it.
		if(!XMLData.floorAndDirtTypes.ContainsKey(resourceFileName))
		{
			Debug.Log("XMLData floor/dirt types don't contain " + resourceFileName);
			return;
		}
		int floorType = XMLData.floorAndDirtTypes[resourceFileName];
		
		// Find an empty cell on the grid with that flooring type
		// that is in the central area of the map
        Cell[] possibleCells = m_grid.GetCells(
			delegate (Cell c) 
			{ 
				return 
				(
					// The cell must be the same type of flooring/dirt type of the resource file we loaded.
					c.floorType == floorType &&
					
					// The cell must NOT have any walls around it.
					!c.walls.HasAny() &&
                
					// The cell must be empty and not hold an item (other dirt pile, or player controled object)
                    c.empty &&
                    // The cell must be in our valid central 'safe-zone' to place.
					c.i > 8 && c.i < 67 &&
					c.j > 8 && c.j < 67
                    ); 
            }
        );

		if(possibleCells.Length == 0)
		{
			Debug.Log("Could not find a valid cell to place a dirt pile.  Not adding one.");
			return;
		}
		
		// pick a random cell based off of the ones we found.
		Cell cellToUse = possibleCells[UnityEngine.Random.Range(0, possibleCells.Length)];
		
		Vector3 worldPosition = new Vector3(cellToUse.x, 0f, cellToUse.y);
		
		// perform the actual instantiation of the model model, but at the 0,0,0 position so the collider can reorient the object correctly
        GameObject dirtPile = Instantiate(ResourceFileObject, Vector3.zero, ResourceFileObject.transform.rotation) as GameObject;
        dirtPile.name = ResourceFileObject.name;
		
		// if we had a parent passed in (should just be an empty gameobject named Items), we want to become a child of it in the hierarchy.
		if(_dirtObjectsParent != null)
		{
			dirtPile.transform.parent = _dirtObjectsParent.transform;
		}
		
		// move the object to the correct position.
		dirtPile.transform.position = worldPosition;

		// have the grid take ownership of the posistion that we are going to take
		m_grid.AddObject(dirtPile);

		_dirtObjects.Add(dirtPile);
    }
	
	public void RemoveDirtPile(GameObject pileToRemove)
	{
		if(!_dirtObjects.Remove(pileToRemove))
		{
			Debug.Log("Tried to remove a dirt pile that wasn't on the list.  This isn't dire, so its still going to get removed.");
		}
		
		// Have the grid object surrender the cell that we had
		if(m_grid != null)
		{
			m_grid.RemoveItemFromGrid(pileToRemove);
		}
		
		Destroy(pileToRemove);

        // clean up once the object has been destroyed
        StartCoroutine(BraveBexUtils.CleanUpAfterDestruction());
    }
	
	private EditModeController editGui
	{
		get
		{
			if(_editGui == null) //lazy instantiation
			{	
				GameObject go = Resources.Load("Gui/EditMode", typeof(GameObject)) as GameObject;
				go = Instantiate(go) as GameObject;
				go.transform.parent = screenPlacement;
				go.transform.localPosition = new Vector3(0, 0, 5);
				
				_editGui = go.GetComponent<EditModeController>();
			}
			
			return _editGui;
		}
	}
	#region new character support
	protected void OnLevelWasLoaded()
	{
		if(_firstLoad)
			GATrackingSingleton.GenericEvent("default", "gameLoaded");
		
		_firstLoad = false;
	}
	
	public void CreateSpouse(bool duringSceneStartup)
	{
		if(duringSceneStartup)
			FinishCreateSpouse();
	}
	
	protected void FinishCreateSpouse()
	{
	}
	
	public void CreateChild(bool duringSceneStartup)
	{
		if(duringSceneStartup)
			FinishCreateChild();
	}
	
	protected void FinishCreateChild()
	{
    }
	#endregion
	#region remove child
    public void HandleRemoveChild(ChildCharacter childToRemove)
    {
		childToRemove.ChildLeaving -= HandleRemoveChild;
        if (childToRemove == globalDataModel.CurrentCharacter)
        {
            switchCharacterLeft();
    		EZGUIController.PointCameraAtHead(globalDataModel.CurrentCharacter);
        }
        childToRemove.RemoveFromScene();
    }
	#endregion
	#region lemonade stand
	public void startLemonadeStand(ChildCharacter childAtStand)
	{
		if(_lemonadeChild != null)
			stopLemonadeStand();
		
		_lemonadeChild = childAtStand;
		GameObject go = new GameObject("CustomerTimer");
		_customerTimer = go.AddComponent(typeof(Timer)) as Timer;
		_customerTimer.call = showLemonadeCustomer;
		go.transform.parent = globalDataModel.transform;
		
		startCustomerTimer();
	}
	
	public void startCustomerTimer()
	{
		_customerTimer.reset();
		int delta = Settings.MAX_CUSTOMER_INTERVAL - Settings.MIN_CUSTOMER_INTERVAL;
        _customerTimer.delay = ((UnityEngine.Random.value * delta) + Settings.MIN_CUSTOMER_INTERVAL) / 1000f;
		_customerTimer.start();
	}
	
	public void stopLemonadeStand()
	{
		_lemonadeChild = null;
		if(_customerTimer != null)
		{
			_customerTimer.stop();
			_customerTimer.reset();
			GameObject.Destroy(_customerTimer.gameObject);
		}
		if(_currentCustomer != null)
			GameObject.Destroy(_currentCustomer);
	}
	
	private void showLemonadeCustomer(Timer timer)
	{
        int gender = (int)Mathf.Floor(UnityEngine.Random.value * 2f);
        _currentCustomerProfile = ProfileUtil.getRandomAdultProfile(gender);
		createCustomer();
	}
	
	private void createCustomer()
	{
        GameObject g = Resources.Load("CharacterModel" + _currentCustomerProfile.Sex, typeof(GameObject)) as GameObject;
        GameObject lemonStand = GameObject.Find("AFItem_Outdoor_Lemonade_Stand");
        _currentCustomer = Instantiate(g, new Vector3(lemonStand.transform.position.x + 30f, lemonStand.transform.position.y, lemonStand.transform.position.z - 85f), Quaternion.identity) as GameObject;
        _currentCustomer.name = "Customer";
		StoreCharacter adult = _currentCustomer.AddComponent(typeof(StoreCharacter)) as StoreCharacter;
		adult.init(null);
		ChangeBody(_currentCustomer, SkinColors.Colors[_currentCustomerProfile.BodyType-1]);
		adult.SetOutfit(_currentCustomerProfile.OutfitName);
		adult.SetAccessory(_currentCustomerProfile.AccessoryName);
		adult.SetHair(_currentCustomerProfile.HairStyleName);
		_customerTimer.stop();
        _lemonadeChild.playerControls.actionItemClickHandler(new ActionData("sellLemonade", lemonStand, 180));
	}
	
	public void ChangeBody(GameObject character, Color color)
	{
		SkinnedMeshRenderer[] components = character.GetComponentsInChildren<SkinnedMeshRenderer>();
		foreach(SkinnedMeshRenderer child in components)
		{
			foreach(Material material in child.materials)
			{
				if(material.name.IndexOf("skin") > -1 || material.name.IndexOf("blinn2") > -1)
				{
					material.color = color;
				}
			}
		}
	}
	
	public void sellLemonade(int positiveValue) {
		globalDataModel.houseHold.AddLemons(-1);
		globalDataModel.houseHold.AddToBankBalance(10);

#if !UNITY_WEBPLAYER
        #if !UNITY_WEBPLAYER_64
        #if UNITY_EDITOR
        #else
        OCTrackingSingleton.GenericEvent(new string[] { "event52" }, string.Empty, string.Empty,
            ";;;;event52=", 10f);
        #endif
        #endif
#endif
        _lemonadeChild.AddPositives(positiveValue);
		removeCustomer();
	}
	
	private void removeCustomer()
	{
		Destroy(_currentCustomer);
		if(globalDataModel.houseHold.LemonSupply <= 0)
		{
			_lemonadeChild.playerControls.stopAction(true, true);
			_lemonadeChild.playerControls.idle();
			_lemonadeChild.playerControls.charSource.MoveToClosestOpenCell();
			
			stopLemonadeStand();
		}
		else
			startCustomerTimer();
	}
	
	public ChildCharacter lemonadeChild
	{
		get
		{
			return _lemonadeChild;
		}
	}
	#endregion
	#region switch character
	public void switchCharacterLeft()
	{
		List<Character> characters = getAllCharacters();
		int ind = characters.IndexOf(globalDataModel.CurrentCharacter) - 1;
		if(ind < 0)
			ind = characters.Count - 1;
		
		Character newCharacter = characters[ind];

        newCharacter.playerControls.zoomCamera.SetZoomForMainCamera(globalDataModel.CurrentCharacter.playerControls.zoomCamera.zoom + 310f);

        newCharacter.playerControls.SetYawRotationImediate(globalDataModel.CurrentCharacter.playerControls.yawRotationTarget);
		switchCharacter(newCharacter);
	}
	
	public void switchCharacterRight()
	{
		List<Character> characters = getAllCharacters();
		int ind = characters.IndexOf(globalDataModel.CurrentCharacter) + 1;
		if(ind == characters.Count)
			ind = 0;
		
		Character newCharacter = characters[ind];

        newCharacter.playerControls.zoomCamera.SetZoomForMainCamera(globalDataModel.CurrentCharacter.playerControls.zoomCamera.zoom + 310f);

        newCharacter.playerControls.SetYawRotationImediate(globalDataModel.CurrentCharacter.playerControls.yawRotationTarget);
		switchCharacter(newCharacter);
	}
	
	public List<Character> getAllCharacters()
	{
		List<Character> characters = new List<Character>();
		characters.Add(globalDataModel.Player);
		if(globalDataModel.houseHold.Spouse != null)
			characters.Add(globalDataModel.houseHold.Spouse);
		
		int size = globalDataModel.houseHold.Kids.Count;
		for(int i = 0; i < size; i++)
		{
			characters.Add(globalDataModel.houseHold.Kids[i]);
		}
		
		return characters;
	}
	
	public void UpdateAllCharacterNeeds()
    {
		List<Character> characters = getAllCharacters ();
		
		foreach(Character character in characters)
		{
			character.UpdateNeedIcon ();
		}
		
		return;
	}
	
	private void switchCharacter(Character newCharacter)
	{
		Character oldCharacter = globalDataModel.CurrentCharacter;
		
		if(oldCharacter == newCharacter)
			return;
		
		if(oldCharacter != null
				&& oldCharacter.playerCamera != null
				&& oldCharacter.playerControls != null)
		{
			oldCharacter.playerControls.StopMoving();
			oldCharacter.playerCamera.SetActive(false);
			oldCharacter.playerControls.isActive = false;
			
			// remove the metal detector if they were using it
			if(oldCharacter.playerControls.metalDetecting)
			{
				MetalDetectorManager.instance.metalDetectorModeOn = false;
                MetalDetectorManager.instance.currentCharacter = null;
                oldCharacter.playerControls.metalDetecting = false;
			}
		}
		else
		    Debug.LogError("Problem switching characters.  Current/Old Character or its camera or controls was null.");
		
		if(newCharacter)
		{
			globalDataModel.CurrentCharacter = newCharacter;
			
			newCharacter.playerCamera.SetActive(true);
			newCharacter.playerControls.isActive = true;
			
			if(_selectionSprite != null)
			{
				_selectionSprite.transform.position = new Vector3(newCharacter.playerControls.transform.position.x, 3, 
					newCharacter.playerControls.transform.position.z);
				_selectionSprite.Hide(false);
				_selectionSprite.PulseRings();
			}
		}

		AdjustWalls();
	}
	#endregion
    #region character controls
    public void DisableCharacterControls()
    {
        dragBegun = false;
        DeselectPlayer();
        characterControlsActive = false;
    }

    public void EnableCharacterControls()
    {
        characterControlsActive = true;
    }
	#endregion
	#region selection
	private void SelectPlayer(GameObject player)
	{
		selectedPlayer = player;
		
		player.transform.Translate(0, selectHeight, 0);
	}
	
	private void SelectItem(GameObject item)
	{
		if(editMode)
		{
			editState = MOVING;
            selectedItem = item;
			
			item.transform.Translate(0, selectHeight, 0);
			
			m_grid.RemoveItemFromGrid(item);
			
			placeable = m_grid.IsPlaceable(item);
			
			editGui.ShowExit(false);
			
			AddGlow();
			ChangeColor();
		}
	}
	
	private void AddGlow()
	{
		if(selectedItem != null && originalShaders.Count == 0)
		{
			MeshRenderer[] childRenderers = selectedItem.GetComponentsInChildren<MeshRenderer>();
			bool twoFaced;
            bool transparent;
			
            foreach (MeshRenderer child in childRenderers)
            {
                foreach (Material material in child.materials)
                {
					originalShaders.Enqueue(Shader.Find(material.shader.name));
					twoFaced = transparent = false;
                    
					if(material.shader.name.ToLower().Contains("twoface"))
						twoFaced = true;
					if(material.shader.name.ToLower().Contains("transparent"))
						transparent = true;
					
                    if (transparent)
                    {
						material.shader = glowTransparentTwoFaced;
                    }
					else if(twoFaced)
                    {
                        material.shader = twoFacedGlow;
                    }
                    else
                    {
                        material.shader = glow;
                    }
                }
            }
		}
	}
	
	private void RemoveGlow()
	{
		if(selectedItem != null)
		{
			MeshRenderer[] childRenderers = selectedItem.GetComponentsInChildren<MeshRenderer>();
			foreach (MeshRenderer child in childRenderers)
			{
				foreach (Material material in child.materials)
				{
					if(originalDetailTextures.Count > 0)
					{
						material.SetTexture("_Detail", originalDetailTextures.Dequeue());
					}
					if(originalShaders.Count > 0)
					{
						Shader oldShader = originalShaders.Dequeue();
						if(oldShader != null)
							material.shader = oldShader;
						else
							material.shader = noGlowDefault;
                    }
				}
			}
		
			originalDetailTextures.Clear();
			originalShaders.Clear();
		}
	}
	
	private void ChangeColor()
	{
		if(selectedItem != null)
		{
			MeshRenderer[] childRenderers = selectedItem.GetComponentsInChildren<MeshRenderer>();
			foreach (MeshRenderer child in childRenderers)
            {
            	foreach (Material material in child.materials)
                {
					if(material.HasProperty("_Detail"))
                    {
						originalDetailTextures.Enqueue(material.GetTexture("_Detail"));
                    }
                    else
                    {
                        originalDetailTextures.Enqueue(null);
                    }
                    if (attributeAcceptable)
                        material.SetTexture("_Detail", blue);
                    else if (placeable)
                        material.SetTexture("_Detail", green);
                    else
                        material.SetTexture("_Detail", red);
                }
            }
        }
    }
	
	private void DeselectPlayer()
	{
        if (selectedPlayer != null)
        {
			selectedPlayer.transform.Translate(new Vector3(0, -selectHeight, 0));
			
			if(selectedPlayer.GetComponent(typeof(CharacterControls)))
			{
				CharacterControls ctrl = selectedPlayer.GetComponent(typeof(CharacterControls)) as CharacterControls;
				ctrl.MakeJump(selectedPlayer.transform.position);
				
				//  make the active character this one and properly focus the camera on it
				if(globalDataModel.CurrentCharacter != ctrl.character)
				{
					GameObject oldGo = globalDataModel.CurrentCharacter.storeCharacter;
					oldGo.SetActive(false);
					// switch the character from the currently selected to the new selection
					switchCharacter(ctrl.character);
					EZGUIController.PointCameraAtHead(globalDataModel.CurrentCharacter);
					GameObject newGo = globalDataModel.CurrentCharacter.storeCharacter;
					newGo.SetActive(true);
					newGo.GetComponent<StoreCharacter>().Dress();
				}
			}
			
			selectedPlayer = null;
        }
	}
	
	private void PlaceItem(Vector2 v)
	{
		if (editMode && (selectedItem != null))
        {
			bool accepting = false;
			if (attributeAcceptable)
			{	
                if(_hoveredAttributable == null || _heldAttribute == null)
                {
                    Debug.LogError("critical logic failure in placing attribute");
                }
                else
                {
                    accepting = true;

					_hoveredAttributable.OnAttributeApplication += OnAttributeApplied;
					_hoveredAttributable.AcceptAttribute(_heldAttribute);
					
					editState = UNPLACEABLE; // don't edit this item until done applying attribute
				}
			}		
			else if (placeable)
			{
				editState = SELECTED; // done moving; keep it selected
				
				m_grid.AddObject(selectedItem);
				
				EquippedHouseholdItem anItem = EquipedHouseholdItemManager.instance.FindItemByInstance(selectedItem.GetInstanceID());
				if(anItem != null)
					anItem.UpdatePlacedItem();
				else 
                    Debug.LogWarning("item instance not found in manager");

                RemoveGlow();
				
				editGui.ShowExit(true);
			}
			else
			{
				editState = UNPLACEABLE; // UNPLACEABLE item to keep moving
			}

			editGui.MovePlacment(v.x, v.y);
			
			if (!accepting)
			    editGui.ShowPlacment(true);
			
			selectedItem.transform.Translate(new Vector3(0, -selectHeight, 0));
        }
	}
	
    private void OnAttributeApplied(IAFAttributeEventSender sender, bool i_applied, IAFAttribute i_attribute,
        IAFAttributable i_attributable)
    {
		sender.OnAttributeApplication -= OnAttributeApplied;

        if (i_applied)
        {
			editState = SELECTED;

			SellItem();
			
            editGui.ShowExit(true);
        }
        else
        {
			SelectItem(selectedItem);
			
            editGui.ShowPlacment(true);
            editState = UNPLACEABLE;
        }
		
		attributeAcceptable = false;
		_heldAttribute = null;
		_hoveredAttributable = null;
    }

	public void BuyPlaceableItem(EquippedHouseholdItem item)
	{
        EnterEdit();
		editState = UNPLACEABLE;		
		editGui.ShowExit(false);
		
		item.placedItemData.Orientation = 0;
		
		Ray pickRay = (cam2.enabled) ? cam2.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2)) :
			globalDataModel.CurrentCharacter.playerControls.cam.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2));
		RaycastHit hit;
		if (Physics.Raycast(pickRay, out hit))
		{
			item.placedItemData.PosX = (int)(hit.point.z);
			item.placedItemData.PosY = (int)(hit.point.x);
		}
		
		EquipedHouseholdItemManager.instance.equipPlacedItem(item);
        m_grid.RemoveItemFromGrid(item.gameObject);
		
		selectedItem = item.gameObject;
		
		placeable = m_grid.IsPlaceable(selectedItem);
		
		AddGlow();
		ChangeColor();
		
		// update the database
		globalDataModel.UpdatePlacedItem(item);
	}

	private void DeselectItem()
	{
		if(editMode)
		{
			RemoveGlow();
			selectedItem = null;
			editState = WAITING;
			editGui.ShowPlacment(false);
		}
	}
	
	public void EnterEdit()
	{
		if(!editMode)
		{
			editMode = true;
			hud.ShowHud(false);
			hud.ShowRotateBar(true);
			
			editGui.ShowExit(true);
			editGui.ShowPlacment(false);
			
			editState = WAITING;
		}
	}
	
	public void ExitEdit()
	{
		if(editMode)
		{
			editMode = false;
			hud.ShowHud(true);
			
			editGui.ShowExit(false);
			editGui.ShowPlacment(false);
			
            // tell the data model to update the household on the next tick
			globalDataModel.houseHold.PostBasicHouseholdDataOnNextTick(0);
				
			// player may have selected an item and then exited edit mode
			if(selectedItem != null)
			{
				// this is in case the item wasn't placeable at the end of the move and we need to update it where it was before it was picked up
				EquippedHouseholdItem anItem = EquipedHouseholdItemManager.instance.FindItemByInstance(selectedItem.GetInstanceID());
				globalDataModel.UpdatePlacedItem(anItem);
				
				RemoveGlow();
				selectedItem = null;
			}
		}
	}
	
	public void RotateItem()
	{
		if(editMode)
		{
            if (selectedItem != null)
            {
                if (editState == SELECTED || editState == UNPLACEABLE)
                {
                    // remove the item from the grid so it doesn't cache its current place while editing
                    m_grid.RemoveItemFromGrid(selectedItem);

                    selectedItem.transform.Rotate(new Vector3(0, 90, 0));

                    // check to see if the item still fits with the rotation so it cangive the green-light (or red if not)
                    placeable = m_grid.IsPlaceable(selectedItem);
					if (!placeable)
					{
						editState = UNPLACEABLE;

						editGui.ShowExit(false);
						AddGlow();
					}
					else
					{
						editState = SELECTED;
						editGui.ShowExit(true);
						// set the new item datamodel ItemDefinition.Orientation so it will display in the right place when adding back to the scene
						EquippedHouseholdItem anItem = EquipedHouseholdItemManager.instance.FindItemByInstance(selectedItem.GetInstanceID());
						if(anItem != null)
						{
							anItem.UpdatePlacedItem();
						}
						// add it back to the grid
	                    m_grid.AddObject(selectedItem);
					}

                    ChangeColor();
                }
            }
		}
	}
	
    public void SellItem()
    {
        if (editMode && editState == SELECTED && selectedItem != null)
        {
            EquippedHouseholdItem soldItem = EquipedHouseholdItemManager.instance.FindItemByInstance(selectedItem.GetInstanceID());
            EquipedHouseholdItemManager.instance.removeEquippedItem(EquipedHouseholdItemManager.instance.FindItemByInstance(
                selectedItem.GetInstanceID()), true);
            // a bought item sells for its price (one the family got for nothing is not owned); an applied attribute is used up
            if (soldItem != null && !soldItem.zeroCost && globalDataModel.Player.OwnedItems.Remove(soldItem.uid) && !attributeAcceptable)
                globalDataModel.SellItem(soldItem.uid, XMLStoreItemProvider.findItemByUID(soldItem.uid).price);
            selectedItem = null;
            editState = WAITING;
            editGui.ShowPlacment(false);
        }
    }
	#endregion
  #region finger gesture event handling
  private void FingerGestures_OnFingerLongPress(int fingerIndex, Vector2 fingerPos)
	{
		if(characterControlsActive && fingerIndex == 0 && !dragBegun && !UIManager.instance.DidAnyPointerHitUI() && !editMode && globalDataModel.AtHome)
		{
			Camera activeCamera = (cam2.enabled) ? cam2 : globalDataModel.CurrentCharacter.playerControls.cam;
			Ray pickRay = activeCamera.ScreenPointToRay(new Vector3(fingerPos.x, fingerPos.y));
			RaycastHit hit;
			if(Physics.Raycast(pickRay, out hit))
			{
				// if you have clicked on an item get the name of the base item (number removed from name)
				string hitItemsName = BraveBexUtils.GetHitItemsName(hit.transform);
				// if you touch a player, it gets selected, otherwise we're in edit mode.
				if(hit.transform.gameObject.name == "Player")
				{
					// if we dragged him too far it will only register the longpress not mouse down
					CharacterControls cc = (CharacterControls)hit.transform.gameObject.GetComponent("CharacterControls");
					if(cc != null)
					{
                        if (cc.thisAnimation.IsPlaying("idle") || cc.thisAnimation.IsPlaying("detectidle"))
                        {
                            if (selectedPlayer != null)
                                DeselectPlayer();
                            
                            SelectPlayer(hit.transform.gameObject);
  					        attachPlane = new Plane(new Vector3(0,1,0), hit.point);
                        }
					}
				}
				else if(XMLData.houseHoldItems.ContainsKey(hitItemsName) && (XMLData.houseHoldItems[hitItemsName].moveEnabled))
				{
					EnterEdit();

					// we need to get the base gameobject of an item
                    GameObject itemBaseGameObject = BraveBexUtils.GetItemsBaseGameObject(hit.transform);
					
					SelectItem(itemBaseGameObject);
					
                    attachPlane = new Plane(new Vector3(0,1,0), hit.point);
				}
			}
		}
	}

    private void FingerGestures_OnFingerUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown)
	{
		if(fingerIndex == 0)
		{
			bool wasDragging = dragBegun;
			dragBegun = false;
			scrolling = false;
			if(selectedPlayer != null)
			{
				DeselectPlayer();
			}
			else if(editMode && editState == MOVING)
			{
				PlaceItem(fingerPos);
			}
			else if(!wasDragging && timeHeldDown <= maxTimeDownForTap)
			{
				FingerGestures_OnTap(fingerPos, 1);
			}
		}
	}
	
	private void FingerGestures_OnFingerDown(int fingerIndex, Vector2 fingerPos)
	{
		if(editMode && fingerIndex == 0 && !UIManager.instance.DidAnyPointerHitUI()) //only use the first finger
		{
			Camera activeCamera = (cam2.enabled) ? cam2 : globalDataModel.CurrentCharacter.playerControls.cam;
			Ray pickRay = activeCamera.ScreenPointToRay(new Vector3(fingerPos.x, fingerPos.y));
			RaycastHit hit;
			if(Physics.Raycast(pickRay, out hit))
			{
				GameObject last = selectedItem;
				GameObject curr = null;
				// if you have clicked on an item get the name of the base item (number removed from name)
				string hitItemsName = BraveBexUtils.GetHitItemsName(hit.transform);
				
				if(editState == SELECTED)
				{
					DeselectItem();
					if(XMLData.houseHoldItems.ContainsKey(hitItemsName) && (XMLData.houseHoldItems[hitItemsName].moveEnabled))
					{
                        // we need to get the base gameobject of an item
                        curr = BraveBexUtils.GetItemsBaseGameObject(hit.transform);
					}
				}
				else if(editState == WAITING)
				{
					if(XMLData.houseHoldItems.ContainsKey(hitItemsName) && (XMLData.houseHoldItems[hitItemsName].moveEnabled))
					{
                        // we need to get the base gameobject of an item
                        curr = BraveBexUtils.GetItemsBaseGameObject(hit.transform);
						
						attachPlane = new Plane(new Vector3(0,1,0), hit.point);
					}
				}
				else if(editState == UNPLACEABLE)
				{
					selectedItem.transform.position = new Vector3(hit.point.x, 0, hit.point.z);
					curr = selectedItem;
					attachPlane = new Plane(new Vector3(0,1,0), hit.point);
					DeselectItem();
				}
				
				if(last != null && last != curr)
				{
					EquippedHouseholdItem anItem = EquipedHouseholdItemManager.instance.FindItemByInstance(last.GetInstanceID());
					globalDataModel.UpdatePlacedItem(anItem);
				}
				
				if(curr != null)
				{
					SelectItem(curr);
				}
			}
		}
	}

	private void FingerGestures_OnFingerTap(int fingerIndex, Vector2 fingerPos, int tapCount)
	{
		if(fingerIndex == 0)
		{
			FingerGestures_OnTap(fingerPos, tapCount);
		}
	}	

	private void FingerGestures_OnFingerDragBegin(int fingerIndex, Vector2 fingerPos, Vector2 startPos)
	{
		if(fingerIndex == 0)
		{
			FingerGestures_OnDragBegin(fingerPos, startPos);
		}
	}

	private void FingerGestures_OnFingerDragMove(int fingerIndex, Vector2 fingerPos, Vector2 delta)
	{
		if(fingerIndex == 0)
		{
			FingerGestures_OnDragMove(fingerPos, delta);
		}
	}

	private void FingerGestures_OnFingerDragEnd(int fingerIndex, Vector2 fingerPos)
	{
		if(fingerIndex == 0)
		{
			FingerGestures_OnDragEnd(fingerPos);
		}
	}
	
    private void FingerGestures_OnTap(Vector2 fingerPos, int tapCount)
	{
		if(characterControlsActive && !UIManager.instance.DidAnyPointerHitUI() && !editMode)
		{
            CharacterControls cc = globalDataModel.CurrentCharacter.playerControls;
			Camera activeCamera = (cam2.enabled) ? cam2 : cc.cam;

            Ray ray = activeCamera.ScreenPointToRay(new Vector3(fingerPos.x, fingerPos.y));

			// make them walk if one finger if they didn't double tap
			if (tapCount < 2)
            {
				cc.PlaceMarker += PlaceDestinationMarker;

				cc.MoveTo(ray);
            }
			// make them hop if it was a double tap
			else
			{
            	RaycastHit hit;
            	if(Physics.Raycast(ray, out hit) && !UIManager.instance.DidAnyPointerHitUI())
					cc.MakeJump(hit.point);
			}
		}
	}
	
	private void FingerGestures_OnDragBegin(Vector2 fingerPos, Vector2 startPos)
	{
		if(characterControlsActive && !UIManager.instance.DidAnyPointerHitUI())
		{
			dragBegun = true;
			if(!cam2.enabled)
				SwitchToCam2();
			
			
			if(selectedPlayer == null && editState != MOVING)
			{
				// starting dragging to pan around so get drag start point
				Ray xzRay = cam2.ScreenPointToRay(new Vector3(startPos.x, startPos.y));
				float distance = 0f;
				xzPlane.Raycast(xzRay, out distance);
				dragPoint = xzRay.GetPoint(distance);
				dragPointSet = true;
				
				DragScene(fingerPos);
			}
			else
			{
				if(!editMode && selectedPlayer != null)
				{
					DragObject(fingerPos);
				}
				if(editMode && editState == MOVING && selectedItem != null)
				{
					DragItem(fingerPos);
				}
			}
		}
	}
	
	public void SwitchToCam2()
	{
		StartCoroutine(_SwitchToCam2());
	}
	
	private IEnumerator _SwitchToCam2()
	{
		// defines the world position of our Camera2 so it is in the right spot.
		Transform characterRootXform = globalDataModel.CurrentCharacter.playerControls.cam.transform;
		
		// find the root of the character controls script that you pass into this.
		while(characterRootXform.parent != null)
			characterRootXform = characterRootXform.parent;
		
        cam2RootXform.position = characterRootXform.position;
        Transform t = cam2PivotXform;
        Vector3 p = globalDataModel.CurrentCharacter.playerControls.transform.position;
        cam2FocusXform.position = p;
        t.position = p;
		
		yield return 0;
		cam2.fieldOfView = globalDataModel.CurrentCharacter.playerControls.cam.fieldOfView;
		cam2Zoom.SetZoomFromPosition();
		CameraControl ccscript = cam2.GetComponent<CameraControl>();
		ccscript.CameraPivot.rotation = globalDataModel.CurrentCharacter.playerControls.CameraPivot.rotation;
		ccscript.yawRotationTarget = globalDataModel.CurrentCharacter.playerControls.yawRotationTarget;
		yield return 0;
		if(globalDataModel.CurrentCharacter != null && globalDataModel.CurrentCharacter.playerCamera != null)
			globalDataModel.CurrentCharacter.playerCamera.SetActive(false);
		cam2.enabled = true;
	}

	public void FlyCameraTo(Vector3 position)
	{
		if(!cam2.enabled)
			SwitchToCam2();
        _flyCameraGoal = position;
		_bFlyCameraTwo = true;
	}

	private void FingerGestures_OnDragMove(Vector2 fingerPos, Vector2 delta)
	{
		if(characterControlsActive && dragBegun)
		{
			if(selectedPlayer == null && editState != MOVING)
			{
				DragScene(fingerPos);
			}
			else
			{
				if(!editMode && selectedPlayer != null)
				{
					DragObject(fingerPos);
				}
				if(editMode && editState == MOVING && selectedItem != null)
				{
					DragItem(fingerPos);
				}
			}

			AdjustWalls();
		}
	}

    private void FingerGestures_OnDragEnd(Vector2 fingerPos)
	{
		if(characterControlsActive && dragBegun)
		{
			if(selectedPlayer == null  && editState != MOVING)
			{
				DragScene(fingerPos);
			}
			else
			{
				if(!editMode && selectedPlayer != null)
				{
					DragObject(fingerPos);
					DeselectPlayer();
				}
				if(editMode && editState == MOVING && selectedItem != null)
				{
					DragItem(fingerPos);
				}
			}
			dragBegun = false;
			scrolling = false;
			dragPointSet = false;
		}
	}

	private void FingerGestures_OnPinchBegin(Vector2 fingerPos1, Vector2 fingerPos2)
	{
	}

	private void FingerGestures_OnPinchMove(Vector2 fingerPos1, Vector2 fingerPos2, float delta)
	{
		if(cam2.enabled)
			cam2Zoom.zoom -= delta * cam2Zoom.zoomRate * Time.deltaTime;
		else
			globalDataModel.CurrentCharacter.playerControls.zoomCamera.zoom -= delta * globalDataModel.CurrentCharacter.playerControls.zoomCamera.zoomRate * Time.deltaTime;

		AdjustWalls();
	}

    private void FingerGestures_OnPinchEnd(Vector2 fingerPos1, Vector2 fingerPos2)
	{
	}
    
	private void PlaceDestinationMarker(Vector3 i_position)
	{
		CharacterControls cc = globalDataModel.CurrentCharacter.playerControls;
		cc.PlaceMarker -= PlaceDestinationMarker;
		cc.RemoveMarker += RemoveDestinationMarker;

		_markerSprite = GameObject.Find("DestinationMarker").GetComponent<SimpleSprite>();

        _markerSprite.Hide(false);
		
		GameObject.Find("DestinationMarker").GetComponent<Animation>().Play("DestinationMarker_Show");
		_markerSprite.transform.position = i_position;
	}
	
	private void RemoveDestinationMarker()
	{
		CharacterControls cc = globalDataModel.CurrentCharacter.playerControls;
		cc.RemoveMarker -= RemoveDestinationMarker;
		
		GameObject.Find("DestinationMarker").GetComponent<Animation>().Play("DestinationMarker_Hide");
	}
	#endregion
	#region adjustwall
    public void AdjustWalls()
    {
        if(_houseBuilder == null)
        {
            _houseBuilder = GameObject.Find("House Architecture").GetComponent<HouseBuilder>();
        }

        if (_houseBuilder == null)
        {
            Debug.Log("Couldn't get housebuilder from AdjustWalls.  Not adjusting walls.");
            return;
        }
		
        Camera mainCamera = Camera.main;
        if (!mainCamera.enabled || !mainCamera.gameObject.activeInHierarchy) {
            mainCamera = globalDataModel.CurrentCharacter.playerCamera.camera;
		}
		
		ZoomCamera zoomMainCamera = mainCamera.gameObject.GetComponent<ZoomCamera>();
		bool zoomIn = false;
		if(zoomMainCamera != null)
		{
			if( ( mainCamera == globalDataModel.CurrentCharacter.playerCamera.camera && zoomMainCamera.zoom < 110f ) ||
				( mainCamera != globalDataModel.CurrentCharacter.playerCamera.camera && zoomMainCamera.zoom < 580f ) )
				zoomIn = true;
		}

        Vector3 _crossPosition, wallPosition;
        Transform crossingTrans = null;
        float defaultYOffset = 0f;
        float hiddenYOffset = -0.665f;
        float hiddenYPosition = -32f;
        float defaultYPosition = 96f;

        foreach (GameObject go in _houseBuilder.walls)
        {
            if (go.name.Contains("Window"))
                continue;

            crossingTrans = go.transform;
            wallPosition = crossingTrans.position;

            _crossPosition = mainCamera.WorldToScreenPoint(wallPosition);

            if (zoomIn || _crossPosition.y <= mainCamera.pixelHeight * 0.6f)
            {
                wallPosition.y = hiddenYPosition;
                adjustWallTextureOffset(go, hiddenYOffset);
            }
            else
            {
                wallPosition.y = defaultYPosition;
                adjustWallTextureOffset(go, defaultYOffset);
            }

            crossingTrans.position = wallPosition;
        }
    }

    private void adjustWallTextureOffset(GameObject wall, float yOffset)
    {
        MeshRenderer mr = wall.renderer as MeshRenderer;

        Material[] mats = mr.materials;
        if (mats.Length == 6)
        {
            for (int i = 0; i < 6; i++)
            {
                Vector2 v = new Vector2(0, yOffset);
                mats[i].mainTextureOffset = v;
            }
        }
        mr.materials = mats;
    }
	#endregion
	#region scroll
	private void DragScene(Vector2 fingerPos)
	{
		Vector3 v = new Vector3(fingerPos.x, fingerPos.y);
		
		scrolling = false;
		
		Ray ray = cam2.ScreenPointToRay(v);
        float rayDistance = 0f;

		// if we don't have a drag point, set it and return (no need to keep updating it).
		if(!dragPointSet)
		{
			if(xzPlane.Raycast(ray, out rayDistance))
			{
				dragPoint = ray.GetPoint(rayDistance);
				dragPointSet = true;
			}
			return;
		}
		// otherwise, we are going to update the drag point and adjust the cam2FocusXform/cam2 (they are the same pivot)
		
		
		// figure out the center (2.5D player) view point so we can base our clipping off of it.
		Ray centerRay = cam2.ViewportPointToRay(new Vector3(0.5f, 0.5f));
		float rd = 0f;
		xzPlane.Raycast(centerRay, out rd);
		Vector3 firstCenterPoint = centerRay.GetPoint(rd);
		
		// update our drag point for the next position.
		if(xzPlane.Raycast(ray, out rayDistance))
		{
			Vector3 dragCenterDifference = dragPoint - ray.GetPoint(rayDistance);
			
			// we have the 2.5D player position, the new dragCenterDifference, find the new clipped position.
			Vector3 clippedFinalCamPosition = firstCenterPoint + dragCenterDifference;
			clippedFinalCamPosition = ClipCameraPosition(clippedFinalCamPosition);
			
			// performed the final calc to adjust the cam2FocusXform (ultimately the camera)
			// but based off the center point of the camera (offset)
			cam2FocusXform.Translate(clippedFinalCamPosition - firstCenterPoint, Space.World);
		}
	}
	
	private Vector3 ClipCameraPosition(Vector3 i_pos)
	{
		Vector3 newPosition = new Vector3(i_pos.x, i_pos.y, i_pos.z);
		
		float shortBounds = 100;
		float longBounds = 600;
		
		// figure out which direction the camera is facing to apply the clip.
		Vector3 cam2Forward = cam2.transform.forward;
		if(cam2Forward.x > 0) {
			if(i_pos.x < longBounds) {
				newPosition.x = longBounds;
			}
			if(i_pos.x >= 4800 - shortBounds) {
				newPosition.x = 4800 - shortBounds;
			}
		} else {
			if(i_pos.x < shortBounds) {
				newPosition.x = shortBounds;
			}
			if(i_pos.x >= 4800 - longBounds) {
				newPosition.x = 4800 - longBounds;
			}
		}
		
		if(cam2Forward.z > 0) {
			if(i_pos.z < longBounds) {
				newPosition.z = longBounds;
			}
			if(i_pos.z >= 4800 - shortBounds) {
				newPosition.z = 4800 - shortBounds;
			}
		} else {
			if(i_pos.z < shortBounds) {
				newPosition.z = shortBounds;
			}
			if(i_pos.z >= 4800 - longBounds) {
				newPosition.z = 4800 - longBounds;
			}
		}
		
		return newPosition;
	}
	
	private Vector3 ClipPosition(Vector3 i_pos, float bounds)
	{
		Vector3 newPosition = new Vector3(i_pos.x, i_pos.y, i_pos.z);
		
		if(i_pos.x < bounds)
		{
			newPosition.x = bounds;
		}
		
		if(i_pos.z < bounds)
		{
			newPosition.z = bounds;
		}
		
		if(i_pos.x >= 4800 - bounds)
		{
			newPosition.x = 4800 - bounds;
		}
		
		if(i_pos.z >= 4800 - bounds)
		{
			newPosition.z = 4800 - bounds;
		}
		
		return newPosition;
	}

	private void DragObject(Vector2 fingerPos)
	{
		Vector3 v = new Vector3(fingerPos.x, fingerPos.y);
		
		Vector3 relPos = cam2.ScreenToViewportPoint(v);
		if(relPos.x < xEdgeMin || relPos.x > xEdgeMax || relPos.y < yEdgeMin || relPos.y > yEdgeMax)
		{
			lastScreenPos = fingerPos;
			scrolling = true;
			dragPointSet = false;
			return;
		}
		
		scrolling = false;
		
        Ray ray = cam2.ScreenPointToRay(v);
        float distance = 0f;

        Vector3 newPosition;

        if (attachPlane.Raycast(ray, out distance))
        {
			newPosition = ray.GetPoint(distance);
			newPosition = ClipPosition(newPosition, 200f);
			Vector3 rv = newPosition - selectedPlayer.transform.position;
			rv.y = 0;
			selectedPlayer.transform.Translate(rv, Space.World);
        }
	}

    private void DragItem(Vector2 fingerPos)
    {
        Vector3 v = new Vector3(fingerPos.x, fingerPos.y);

        Vector3 relPos = cam2.ScreenToViewportPoint(v);
        if(relPos.x < xEdgeMin || relPos.x > xEdgeMax || relPos.y < yEdgeMin || relPos.y > yEdgeMax)
        {
            lastScreenPos = fingerPos;
            scrolling = true;
            dragPointSet = false;
            return;
        }

        scrolling = false;

		bool olddropable = attributeAcceptable;
        bool oldplaceable = placeable;
		_hoveredAttributable = null;
        attributeAcceptable = false;
        placeable = false;

        Ray ray = cam2.ScreenPointToRay(v);
        float distance = 0f;

        if (attachPlane.Raycast(ray, out distance))
        {
            Vector3 newPosition = ray.GetPoint(distance);

            newPosition = ClipPosition(newPosition, 200f);
            Vector3 rv = newPosition - selectedItem.transform.position;
            rv.y = 0;
            selectedItem.transform.Translate(rv, Space.World);

            _heldAttribute = BraveBexUtils.GetFirstComponentOfType<IAFAttribute>(selectedItem); 

            // test all items below this one, and see if any will accept it
            Ray r = new Ray(selectedItem.transform.position, new Vector3(0, -1, 0));
            RaycastHit rh;
            if (Physics.Raycast(r, out rh))
            {
				_hoveredAttributable = BraveBexUtils.GetFirstComponentOfType<IAFAttributable>(rh.transform.gameObject);

                if (_heldAttribute != null && _hoveredAttributable != null)
                {
					attributeAcceptable = _hoveredAttributable.WillAcceptAttribute(_heldAttribute);
                }
            }

            placeable = m_grid.IsPlaceable(selectedItem);
			if(olddropable != attributeAcceptable || oldplaceable != placeable)
			{
				ChangeColor();
			}
        }
    }

	private void ScrollScreen(Vector2 direction)
	{
		Vector3 v = new Vector3(direction.x, direction.y);
		
		Ray ray = cam2.ScreenPointToRay(v);
		float rayDistance = 0f;
		
		RaycastHit hit;
		if(Physics.Raycast(ray, out hit) &&
			xzPlane.Raycast(ray, out rayDistance))
		{
			Vector3 p = ray.GetPoint(rayDistance);

			ray = cam2.ViewportPointToRay(new Vector3(0.5f, 0.5f));
			if(xzPlane.Raycast(ray, out rayDistance))
			{
				Vector3 modelCOM = ray.GetPoint(rayDistance);
				Vector3 dp = p - modelCOM;
				dp.Normalize();
				dp = dp * scrollSpeed * Time.smoothDeltaTime;
				
				if(selectedPlayer == null && editState != MOVING)
				{
					Vector3 pointCheck = modelCOM - dp;
					if(pointCheck.x < 0)
					{
						dp.x += pointCheck.x;
					}
					if(pointCheck.z < 0)
					{
						dp.z += pointCheck.z;
					}
					if(pointCheck.x >= 4800)
					{
						dp.x += (pointCheck.x - 4800) + 1;
					}
					if(pointCheck.z >= 4800)
					{
						dp.z += (pointCheck.z - 4800) + 1;
					}
					
					cam2FocusXform.Translate(-dp, Space.World);
				}
				else
				{
					// fix for drag item, scroll after dragging item causes player to jump
					Vector3 pointCheck = modelCOM + dp;
					if(pointCheck.x < 0)
					{
						dp.x -= pointCheck.x;
					}
					if(pointCheck.z < 0)
					{
						dp.z -= pointCheck.z;
					}
					if(pointCheck.x >= 4800)
					{
						dp.x -= (pointCheck.x - 4800) + 1;
					}
					if(pointCheck.z >= 4800)
					{
						dp.z -= (pointCheck.z - 4800) + 1;
					}
					cam2FocusXform.Translate(dp, Space.World);

					// reset the ray so the item fix isn't too crazy
					ray = cam2.ScreenPointToRay(v);
					if(attachPlane.Raycast(ray, out rayDistance))
					{
						Vector3 position = ray.GetPoint(rayDistance);
						position = ClipPosition(position, 200f);
						
						if(selectedPlayer != null)
						{
							Vector3 rv = position - selectedPlayer.transform.position;
							rv.y = 0;
							selectedPlayer.transform.Translate(rv, Space.World);
						}
						else
						{
							Vector3 rv = position - selectedItem.transform.position;
							rv.y = 0;
							selectedItem.transform.Translate(rv, Space.World);
							
							if(placeable)
							{
								placeable = m_grid.IsPlaceable(selectedItem);
								if(!placeable)
								{
                                    ChangeColor();
								}
							}
							else
							{
								placeable = m_grid.IsPlaceable(selectedItem);
								if(placeable)
								{
                                    ChangeColor();
								}
							}
						}
					}
				}
			}
		}
	}
	#endregion
}
