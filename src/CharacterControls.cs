/*
 * What a family member does in the house, on the "Player" object of the character's "HouseControls"
 * rig (next to its AFCharacter). A tap sent to MoveTo walks the character over the grid to the tapped
 * cell, or to the item tapped, which it then uses by the item's clickAction (XMLData's items text).
 * An item struck by a disaster brings up the disaster's repair dialog instead; a vehicle is driven
 * (repair), a garden plot tended (plantHarvest), the attic entered (enterAttic), the fridge opened
 * (openFridge), the metal detector taken up (startTreasureHunt). Any other action plays the model's
 * clip of that name for its time and then takes effect: the ActionBonusType of the action goes to
 * the character (positives, energy) or to the household (cleanliness); sweeping and raking clear the
 * dirt pile (CleanUpDirtPile); cooking uses one food; a child at the lemonade stand runs it and sells
 * to each customer; the pet bowl is filled from the pet food; the buried treasure of the
 * metal-detector hunt is dug up for its reward. Tapping another family member talks to it, tapping a
 * pet plays with it. A family member the player is not controlling cleans up by itself after
 * standing idle a while (a child sweeps, the spouse rakes). The rig's camera (CameraPivot, cam,
 * zoomCamera) follows the character.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterControls : CameraControl
{
	// Seconds an action lasts when its ActionData gives no time.
	private const float ACTION_TIME = 3f;
	// Seconds a family member the player is not controlling stands idle before cleaning up.
	private const float IDLE_CLEAN_DELAY = 10f;
	// Coins for winning another career's mini-game ("Win and earn 10 coins!"), and the bonus for
	// winning the character's own career game on top of the position's rate.
	public const int OTHER_CAREER_WIN_REWARD = 10;
	// Coins in the buried treasure.
	public const int TREASURE_REWARD = 50;

	public Camera cam;
	public ZoomCamera zoomCamera;
	public Animation thisAnimation;
	public Character character;
	public bool isActive;
	public CharacterPath path;
	public EZGUIController ezguiController;
	public bool metalDetecting;

	public event BraveBexUtils.Action<Vector3> PlaceMarker;
	public event BraveBexUtils.Action RemoveMarker;
	public event BraveBexUtils.Action<GameObject> CleanUpDirtPile;

	private AFCharacter _charSource;
	private GlobalDataModel _globalDataModel;
	private HouseGame _houseGame;

	private bool _walking;
	private ActionData _currentAction;
	private float _actionTimeLeft;
	private float _idleTime;

	// Piles family members are on the way to clean by themselves, and this one's.
	private static List<GameObject> _claimedPiles = new List<GameObject>();
	private GameObject _myPile;

	#region setup
	private void Awake()
	{
		if (path == null)
		{
			path = new CharacterPath();
		}
		Transform rig = transform.parent;
		if (CameraPivot == null && rig != null)
		{
			CameraPivot = rig.Find("CameraPivot");
		}
		if (cam == null && rig != null)
		{
			Transform camXform = rig.Find("CameraPivot/CameraOffset/Main Camera");
			if (camXform != null)
			{
				cam = camXform.GetComponent<Camera>();
			}
		}
		if (zoomCamera == null && cam != null)
		{
			zoomCamera = cam.GetComponent<ZoomCamera>();
		}
	}

	/// <summary>
	/// Takes the character model's animation and stands idle.
	/// </summary>
	public void init(Animation anim)
	{
		thisAnimation = anim;
		idle();
	}

	/// <summary>
	/// The character's body (on this object).
	/// </summary>
	public AFCharacter charSource
	{
		get
		{
			if (_charSource == null)
			{
				_charSource = GetComponent<AFCharacter>();
			}
			return _charSource;
		}
	}

	private GlobalDataModel globalDataModel
	{
		get
		{
			if (_globalDataModel == null)
			{
				GameObject go = GameObject.Find("Data Model/GlobalDataModel");
				if (go != null)
				{
					_globalDataModel = go.GetComponent<GlobalDataModel>();
				}
			}
			return _globalDataModel;
		}
	}

	private Household houseHold
	{
		get { return globalDataModel != null ? globalDataModel.houseHold : null; }
	}

	private HouseGame houseGame
	{
		get
		{
			if (_houseGame == null)
			{
				GameObject go = GameObject.Find("HouseGame");
				if (go != null)
				{
					_houseGame = go.GetComponent<HouseGame>();
				}
			}
			return _houseGame;
		}
	}
	#endregion

	#region frames
	private void Update()
	{
		if (metalDetecting && _walking)
		{
			MetalDetectorManager.instance.checkTreasureDistance();
		}

		if (_currentAction != null && !_walking)
		{
			_actionTimeLeft -= Time.deltaTime;
			if (_actionTimeLeft <= 0f)
			{
				CompleteAction();
			}
		}

		CleanUpWhenIdle();
	}

	// A family member the player is not controlling cleans up by itself once it has stood idle for
	// a while: a child sweeps a dirt pile, the spouse rakes a leaf pile (HouseGame.HasDirtPiles /
	// HasLeafPiles tell whether there is one).
	private void CleanUpWhenIdle()
	{
		bool idleHere = !isActive && !_walking && _currentAction == null && !metalDetecting && character != null
			&& houseGame != null && houseGame.lemonadeChild != character;
		if (!idleHere)
		{
			_idleTime = 0f;
			return;
		}
		_idleTime += Time.deltaTime;
		if (_idleTime < IDLE_CLEAN_DELAY)
		{
			return;
		}
		_idleTime = 0f;

		string clean = null;
		if (character is ChildCharacter && houseGame.HasDirtPiles())
		{
			clean = "sweep";
		}
		else if (character is SpouseCharacter && houseGame.HasLeafPiles())
		{
			clean = "rake";
		}
		GameObject pile = (clean != null) ? NearestPile(clean) : null;
		if (pile != null)
		{
			actionItemClickHandler(new ActionData(clean, pile, -1));
			_myPile = pile;
			_claimedPiles.Add(pile);
		}
	}

	private void ReleasePile()
	{
		if ((object)_myPile != null)
		{
			_claimedPiles.Remove(_myPile);
			_myPile = null;
		}
	}

	// The nearest pile cleaned by that action that no one else is on the way to.
	private GameObject NearestPile(string clean)
	{
		_claimedPiles.RemoveAll(delegate(GameObject claimed) { return claimed == null; });
		GameObject nearest = null;
		float nearestDistance = float.MaxValue;
		foreach (Transform item in GameObject.Find("House Architecture/Items").transform)
		{
			HouseholdItemDefinition definition = Definition(item.name);
			if (definition == null || definition.clickAction != clean || _claimedPiles.Contains(item.gameObject))
			{
				continue;
			}
			float dx = item.position.x - transform.position.x;
			float dz = item.position.z - transform.position.z;
			if (dx * dx + dz * dz < nearestDistance)
			{
				nearest = item.gameObject;
				nearestDistance = dx * dx + dz * dz;
			}
		}
		return nearest;
	}

	protected override void LateUpdate()
	{
		// the camera rig follows the character
		if (CameraPivot != null)
		{
			CameraPivot.position = transform.position;
		}
		base.LateUpdate();
	}
	#endregion

	#region walking
	/// <summary>
	/// A tap in the house: uses the nearest thing along the ray that can be used (walls and other
	/// objects in front do not hide it), else walks to the ground point under the ray.
	/// </summary>
	public void MoveTo(Ray ray)
	{
		RaycastHit[] hits = Physics.RaycastAll(ray, Mathf.Infinity, ~(1 << 2));
		System.Array.Sort(hits, delegate(RaycastHit a, RaycastHit b) { return a.distance.CompareTo(b.distance); });
		foreach (RaycastHit hit in hits)
		{
			ActionData use = TapAction(hit.transform);
			if (use != null)
			{
				actionItemClickHandler(use);
				return;
			}
		}

		float distance;
		Plane ground = new Plane(new Vector3(0f, 1f, 0f), Vector3.zero);
		if (!ground.Raycast(ray, out distance))
		{
			return;
		}

		LeaveLemonadeStand();
		stopAction(true, true);
		WalkTo(ray.GetPoint(distance), null);
		if (!_walking)
		{
			idle();
		}
	}

	/// <summary>
	/// Stops walking where the character stands.
	/// </summary>
	public void StopMoving()
	{
		bool wasWalking = _walking;
		Halt();
		if (wasWalking)
		{
			idle();
		}
	}

	/// <summary>
	/// Stands the character at the point at once (dropped there, or a hop), stepping off onto a free
	/// cell when the point is not one.
	/// </summary>
	public void MakeJump(Vector3 target)
	{
		LeaveLemonadeStand();
		stopAction(true, true);
		charSource.JumpTo(target);
		if (!path.IsOpen(path.CellAt(transform.position)))
		{
			charSource.MoveToClosestOpenCell();
		}
		idle();
		if (metalDetecting)
		{
			MetalDetectorManager.instance.checkTreasureDistance();
		}
	}

	// Walks over the grid toward the point; then starts the action, if any. Starts the action at once
	// when the character already stands as near as it can get.
	private void WalkTo(Vector3 point, ActionData then)
	{
		List<Vector3> way = path.FindPath(transform.position, point);
		if (way != null && then != null && (then.action == "talk" || then.action == "interactPet"))
		{
			// stop beside the family member or pet, not on its cell
			way.RemoveAt(way.Count - 1);
			if (way.Count == 0)
			{
				way = null;
			}
		}
		if (way == null)
		{
			if (then != null)
			{
				BeginAction(then);
			}
			return;
		}

		_walking = true;
		PlayLoop("walk");
		if (PlaceMarker != null)
		{
			PlaceMarker(way[way.Count - 1]);
		}
		charSource.WalkAlong(way, delegate() { Arrived(then); });
	}

	private void Arrived(ActionData then)
	{
		_walking = false;
		RaiseRemoveMarker();
		if (metalDetecting)
		{
			MetalDetectorManager.instance.checkTreasureDistance();
		}
		if (then != null)
		{
			BeginAction(then);
		}
		else
		{
			idle();
		}
	}

	// Stops the walk (and the action waiting for its end).
	private void Halt()
	{
		charSource.Stop();
		if (_walking)
		{
			_walking = false;
			RaiseRemoveMarker();
		}
	}

	private void RaiseRemoveMarker()
	{
		if (RemoveMarker != null)
		{
			RemoveMarker();
		}
	}
	#endregion

	#region actions
	/// <summary>
	/// Uses an item: walks next to it, then does the action.
	/// </summary>
	public void actionItemClickHandler(ActionData data)
	{
		if (data == null)
		{
			return;
		}
		if (data.action != "sellLemonade")
		{
			LeaveLemonadeStand();
		}
		stopAction(true, true);
		data.character = character;

		GameObject item = data.item as GameObject;
		if (item == null)
		{
			takeAction(data);
			return;
		}
		WalkTo(item.transform.position, data);
	}

	/// <summary>
	/// Does the action where the character stands.
	/// </summary>
	public void takeAction(ActionData data)
	{
		stopAction(true, true);
		if (data != null)
		{
			data.character = character;
			BeginAction(data);
		}
	}

	/// <summary>
	/// Walks to the stove or grill and cooks a meal there.
	/// </summary>
	public void CookOnStove(GameObject stove)
	{
		if (stove == null)
		{
			return;
		}
		int orientation = -1;
		HouseholdItemDefinition definition = Definition(stove.name);
		if (definition != null)
		{
			orientation = definition.charOrientation;
		}
		actionItemClickHandler(new ActionData("cook", stove, orientation));
	}

	/// <summary>
	/// Stops what the character does: the walk (stopWalking) and the action under way (dropAction).
	/// </summary>
	public void stopAction(bool stopWalking, bool dropAction)
	{
		if (stopWalking)
		{
			Halt();
		}
		if (dropAction)
		{
			_currentAction = null;
			ReleasePile();
		}
	}

	/// <summary>
	/// Stops everything for another screen (the mini-game list).
	/// </summary>
	public void HandleActionStop()
	{
		stopAction(true, true);
		idle();
	}

	/// <summary>
	/// Stands idle (holding the metal detector while hunting).
	/// </summary>
	public void idle()
	{
		PlayLoop(metalDetecting ? "detectidle" : "idle");
	}

	private void BeginAction(ActionData data)
	{
		GameObject item = data.item as GameObject;
		if (item != null)
		{
			if (data.charOrientation >= 0)
			{
				charSource.FaceHeading(item.transform.eulerAngles.y + data.charOrientation);
			}
			else
			{
				charSource.Face(item.transform.position);
			}
			if (ShowDisaster(item))
			{
				idle();
				return;
			}
		}
		if (data.action == "cook" && !HasFood())
		{
			return;
		}

		switch (data.action)
		{
			case "idle":
				idle();
				return;
			case "repair":
				// a vehicle without a disaster to repair is driven
				HouseholdItemDefinition vehicle = Definition(item != null ? item.name : null);
				if (vehicle != null && DrivingGameLauncher.IsDriveable(vehicle) && Settings.DRIVING_FEATURE_ENABLED)
				{
					DrivingGameLauncher.instance.HandleVehicleClickAction(vehicle.key, vehicle.uid);
				}
				idle();
				return;
			case "plantHarvest":
				idle();
				PlantAndHarvestController.instance.HandleGardenPlotAction(item);
				return;
			case "enterAttic":
				idle();
				AtticGameLauncher.instance.enterModeFromHouse();
				return;
			case "startTreasureHunt":
				startTreasureHunt();
				return;
			case "openFridge":
				idle();
				UIPanelManager.instance.BringIn("OpenFridgePanel");
				return;
			case "sellLemonade":
				if (houseGame == null || houseGame.lemonadeChild != character)
				{
					StartLemonadeStand();
					return;
				}
				if (GameObject.Find("Customer") == null)
				{
					// the stand is open, but no one is there to buy
					idle();
					return;
				}
				break;
			case "feedPet":
				if (houseHold.PetFoodSupply <= 0)
				{
					EZGUIController.AddPopup("Out of Pet Food!", "Sorry, there is no pet food in the house. You should buy some more.");
					idle();
					return;
				}
				break;
			case "digForTreasure":
				if (!metalDetecting)
				{
					idle();
					return;
				}
				break;
		}

		_currentAction = data;
		_actionTimeLeft = (data.time > 0) ? data.time / 1000f : ACTION_TIME;
		PlayLoop(data.action);
	}

	private void CompleteAction()
	{
		ActionData data = _currentAction;
		_currentAction = null;
		ReleasePile();
		GameObject item = data.item as GameObject;

		switch (data.action)
		{
			case "sweep":
			case "rake":
				if (item != null)
				{
					AddBonus(Bonus(data.action));
					if (CleanUpDirtPile != null)
					{
						CleanUpDirtPile(item);
					}
				}
				break;
			case "cook":
				if (houseHold.FoodSupply > 0)
				{
					houseHold.AddFood(-1);
					AddBonus(Bonus("eat"));
				}
				break;
			case "sellLemonade":
				if (houseGame != null && houseGame.lemonadeChild == character)
				{
					ActionBonusType sale = Bonus("sellLemonade");
					houseGame.sellLemonade(sale != null ? sale.value : 0);
				}
				break;
			case "feedPet":
				if (houseHold.PetFoodSupply > 0)
				{
					houseHold.AddPetFood(-1);
					PetController.instance.FeedPets();
					AddBonus(ActionBonusType.INTERACT_WITH_PET);
				}
				break;
			case "talk":
				AddBonus(Bonus("talk"));
				CharacterControls other = (item != null) ? item.GetComponent<CharacterControls>() : null;
				if (other != null && other.character != null)
				{
					other.AddBonus(Bonus("talk"));
				}
				break;
			case "digForTreasure":
				houseHold.AddToBankBalance(TREASURE_REWARD);
				AddBonus(Bonus("coin"));
				EndTreasureHunt(true);
				break;
			default:
				AddBonus(Bonus(data.action));
				break;
		}

		if (data.callBack != null)
		{
			data.callBack(data);
		}
		if (_currentAction == null && !_walking)
		{
			idle();
		}
	}

	// An item struck by a disaster (its definition lists the disasters that can strike it) is
	// repaired, not used: the disaster's dialog comes up instead. True when it did.
	private bool ShowDisaster(GameObject item)
	{
		HouseholdItemDefinition definition = Definition(item.name);
		if (definition == null || string.IsNullOrEmpty(definition.disaster) || globalDataModel.disasterManager == null)
		{
			return false;
		}
		foreach (string name in definition.disaster.Split(':'))
		{
			DisasterType type = DisasterType.getTypeByName(name);
			if (type != null && houseHold.hasDisaster(type))
			{
				globalDataModel.disasterManager.displayDisasterDialog(type);
				return true;
			}
		}
		return false;
	}

	// Adds the bonus to what its statistic names: the character's positives or energy, or the
	// household's cleanliness.
	private void AddBonus(ActionBonusType bonus)
	{
		if (bonus == null || bonus.value == 0)
		{
			return;
		}
		switch (bonus.statistic)
		{
			case "positives":
				character.AddPositives(bonus.value);
				break;
			case "energy":
				character.AddEnergy(bonus.value);
				break;
			case "cleanliness":
				houseHold.AddCleanliness(bonus.value);
				break;
		}
	}

	// The bonus for an action key; none before the settings are loaded.
	private static ActionBonusType Bonus(string action)
	{
		if (ActionBonusType.SWEEP.allTypes == null)
		{
			return null;
		}
		return ActionBonusType.getBonusByType(action);
	}

	private bool HasFood()
	{
		if (houseHold.FoodSupply > 0)
		{
			return true;
		}
		EZGUIController.AddPopup("The Cupboard is Bare!",
		                         "Sorry, there is no food in the house. You should buy some more.");
		takeAction(new ActionData("idle"));
		return false;
	}

	// What a tap on this object does: talking to another family member, playing with a pet, or the
	// clickAction of the household item it belongs to, when it can be clicked; null otherwise.
	private ActionData TapAction(Transform hit)
	{
		CharacterControls other = hit.GetComponent<CharacterControls>();
		if (other != null)
		{
			return (other != this) ? new ActionData("talk", other.gameObject) : null;
		}
		for (Transform t = hit; t != null; t = t.parent)
		{
			if (t.GetComponent<Pet>() != null)
			{
				return new ActionData("interactPet", t.gameObject);
			}
			if (t.GetComponent<GardenPlot>() != null)
			{
				return new ActionData("plantHarvest", t.gameObject);
			}
		}

		string itemName = BraveBexUtils.GetHitItemsName(hit);
		HouseholdItemDefinition definition = Definition(itemName);
		if (definition == null || !definition.clickEnabled || string.IsNullOrEmpty(definition.clickAction))
		{
			return null;
		}
		GameObject item = BraveBexUtils.GetItemsBaseGameObject(hit);
		return new ActionData(definition.clickAction, item, definition.charOrientation);
	}

	private static HouseholdItemDefinition Definition(string itemName)
	{
		HouseholdItemDefinition definition;
		if (itemName != null && XMLData.houseHoldItems.TryGetValue(itemName, out definition))
		{
			return definition;
		}
		return null;
	}

	// Plays the model's clip of that name over and over; with no such clip the model stops (so it
	// is not seen standing idle).
	private void PlayLoop(string clip)
	{
		if (thisAnimation == null)
		{
			return;
		}
		AnimationState state = thisAnimation[clip];
		if (state == null)
		{
			thisAnimation.Stop();
			return;
		}
		state.wrapMode = WrapMode.Loop;
		if (!thisAnimation.IsPlaying(clip))
		{
			thisAnimation.Play(clip);
		}
	}
	#endregion

	#region lemonade stand
	// A child at the lemonade stand opens it (customers come while there are lemons).
	private void StartLemonadeStand()
	{
		ChildCharacter child = character as ChildCharacter;
		if (child == null || houseGame == null)
		{
			Debug.Log("Only a child can run the lemonade stand.");
			idle();
			return;
		}
		if (houseHold.LemonSupply <= 0)
		{
			EZGUIController.AddPopup("Out of Lemons!", "Sorry, there are no lemons in the house. You should buy some more.");
			idle();
			return;
		}
		houseGame.startLemonadeStand(child);
		idle();
	}

	// The child walks off: the stand closes.
	private void LeaveLemonadeStand()
	{
		if (houseGame != null && houseGame.lemonadeChild != null && houseGame.lemonadeChild == character)
		{
			houseGame.stopLemonadeStand();
		}
	}
	#endregion

	#region treasure hunt
	/// <summary>
	/// Starts the metal-detector hunt for the buried treasure (once a day): the detector's meter
	/// rises as the character walks nearer; close enough, the treasure shows and can be dug up.
	/// </summary>
	public void startTreasureHunt()
	{
		TimedAction wait = TimedActionManager.instance.getAction(TimedActionType.ACTIVATE_TREASURE);
		if (wait != null && wait.usesSinceLastUpdate <= 0)
		{
			EZGUIController.AddPopup("No Treasure Yet!", "You already found today's treasure. Try again in " + wait.timeStringBeforeNextUse.Trim() + ".");
			return;
		}

		LeaveLemonadeStand();
		stopAction(true, true);

		MetalDetectorManager detector = MetalDetectorManager.instance;
		if (detector.metalDetectorModeOn && detector.currentCharacter != null && detector.currentCharacter != character)
		{
			if (detector.currentCharacter.playerControls != null)
			{
				detector.currentCharacter.playerControls.metalDetecting = false;
				detector.currentCharacter.playerControls.idle();
			}
			detector.metalDetectorModeOn = false;
		}
		// a new detector finds the grid and sounds of the house now loaded
		MetalDetectorManager.dispose();
		detector = MetalDetectorManager.instance;
		detector.currentCharacter = character;
		metalDetecting = true;
		detector.metalDetectorModeOn = true;
		idle();
		detector.checkTreasureDistance();
	}

	private void EndTreasureHunt(bool found)
	{
		MetalDetectorManager detector = MetalDetectorManager.instance;
		if (found)
		{
			detector.removeTreasure();
		}
		detector.metalDetectorModeOn = false;
		detector.currentCharacter = null;
		metalDetecting = false;
	}
	#endregion

	#region work
	/// <summary>
	/// A mini-game is over: for the character's own career the shift is worked (the position's rate,
	/// with the win bonus on top; promotion when due); another career's game pays its fixed reward
	/// when won.
	/// </summary>
	public void doneWorking(object target, bool won, bool isCharacterCareer)
	{
		EZGUIController.minigameActive = false;
		if (isCharacterCareer)
		{
			int earnings = (character.Position != null) ? character.Position.rate : 0;
			if (won)
			{
				earnings += OTHER_CAREER_WIN_REWARD;
			}
			character.completeWork(earnings);
		}
		else if (won)
		{
			houseHold.AddToBankBalance(OTHER_CAREER_WIN_REWARD);
		}
		idle();
	}
	#endregion
}
