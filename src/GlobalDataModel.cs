/*
 * The game's client-side model of the logged-in player, on "Data Model/GlobalDataModel" in the
 * Loading level and kept across loads, and the game's only door to the game server. Every server
 * answer comes back through the handler the caller passed, on a later frame.
 * A new account gets a household and a player character at once (kept here, not yet on the
 * server) so the character creator can dress the player; choosing the career then creates the
 * household and the character on the server. StartOver logs out and restarts the game from the
 * Loading level.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BraveBexMobile.WebServices;
using BraveBexMobile.WebServices.Enums;
using BraveBexMobile.WebServices.ReturnObjects.Structs;
using BraveBexMobile.WebServices.ServiceProxies;

public class GlobalDataModel : MonoBehaviour
{
	private string _session;
	private Household _yourHousehold;
	private Player _player;
	private Character _currentCharacter;
	private Dictionary<Character, long> _characterIds = new Dictionary<Character, long>();
	private List<CharacterData> _oldKids = new List<CharacterData>();

	private bool _firstLog = false;
	private bool _atHome = true;

	/// <summary>
	/// The weather where the player is, looked up when the data model wakes; the house shows it.
	/// </summary>
	public WeatherManager weatherManager;

	private void Awake()
	{
		weatherManager = new WeatherManager();
		weatherManager.init();
		// The item states (quest progress, fuel, gardens) kept so far belong to the model before
		// this one (StartOver makes a new model); the next use starts afresh with this one.
		ItemStateManager.instance.Dispose();
	}
	private bool _householdOnServer = false;
	private bool _seenNewspaperOnce = false;
	private int _currentDreamQuest = 0;
	private bool _fbConnected = false;
	private DisasterManager _disasterManager;

	#region The player and the household
	/// <summary>
	/// True for a brand-new player (the house then gets its default furniture and the tutorial).
	/// </summary>
	public bool FirstLog
	{
		get { return _firstLog; }
		set { _firstLog = value; }
	}

	/// <summary>
	/// True while the player is in the own house (not visiting a friend's).
	/// </summary>
	public bool AtHome
	{
		get { return _atHome; }
	}

	/// <summary>
	/// The player's character.
	/// </summary>
	public Player Player
	{
		get { return _player; }
	}

	/// <summary>
	/// The logged-in player's own character; the same one as Player.
	/// </summary>
	public Player You
	{
		get { return _player; }
	}

	/// <summary>
	/// The household shown in the house game; the player's own, YourHousehold.
	/// </summary>
	public Household houseHold
	{
		get { return _yourHousehold; }
	}

	/// <summary>
	/// The logged-in player's own household.
	/// </summary>
	public Household YourHousehold
	{
		get { return _yourHousehold; }
	}

	/// <summary>
	/// The character the player is controlling; the player's own at first.
	/// </summary>
	public Character CurrentCharacter
	{
		get { return _currentCharacter; }
		set { _currentCharacter = value; }
	}

	/// <summary>
	/// The player's looks, filled in by the character creator.
	/// </summary>
	public CharacterProfile PlayerCharacterProfile
	{
		get { return _player != null ? _player.Profile : null; }
	}

	/// <summary>
	/// True once the newspaper has been closed this session (the first close opens the quests).
	/// </summary>
	public bool SeenNewspaperOnce
	{
		get { return _seenNewspaperOnce; }
		set { _seenNewspaperOnce = value; }
	}

	/// <summary>
	/// The dream quest (1, 2 or 3) whose tab the quest notebook shows; 0 until the player picks one.
	/// </summary>
	public int CurrentDreamQuest
	{
		get { return _currentDreamQuest; }
		set { _currentDreamQuest = value; }
	}

	/// <summary>
	/// The disaster manager of the house, made when the own house is first built.
	/// </summary>
	public DisasterManager disasterManager
	{
		get { return _disasterManager; }
		set { _disasterManager = value; }
	}

	/// <summary>
	/// True once the server holds the household (created at the career choice, or logged in to).
	/// </summary>
	public bool HasHouseholdOnServer
	{
		get { return _householdOnServer; }
	}

	/// <summary>
	/// Kids who have left the house, as the server keeps them.
	/// </summary>
	public List<CharacterData> OldKids
	{
		get { return _oldKids; }
	}
	#endregion

	#region Server calls
	/// <summary>
	/// Asks the server whether it is up and whether this client's version is still accepted.
	/// </summary>
	public void CheckVersionStatus(BraveBexUtils.Action<bool, bool, string> handler)
	{
		GameServer.Instance.CheckVersion(BuildVersion.versionCode, delegate(bool serviceAvailable, bool updateRequired, string instructions) {
			handler(serviceAvailable, updateRequired, instructions);
		});
	}

	/// <summary>
	/// Asks again after a failed check.
	/// </summary>
	public void RetryVersionCheck(BraveBexUtils.Action<bool, bool, string> handler)
	{
		CheckVersionStatus(handler);
	}

	/// <summary>
	/// Creates the account and logs it in; on success the player gets a new household and character
	/// for the character creator.
	/// </summary>
	public void CreateUser(string userName, string password, string email, BasicDataServiceCallback handler)
	{
		GameServer.Instance.CreateUser(userName, password, email, delegate(int errorVal, string session) {
			if (errorVal == (int)eBraveBexError.NO_ERROR)
			{
				_session = session;
				NewHousehold();
			}
			Answer(handler, errorVal);
		});
	}

	/// <summary>
	/// Gives the player the career and creates the household and the player's character on the server.
	/// </summary>
	public void CreatePlayerCharacter(int careerId, BasicDataServiceCallback handler)
	{
		_player.CareerId = careerId;
		GameServer.Instance.CreateHousehold(_session, delegate(int householdError, long householdId) {
			if (householdError != (int)eBraveBexError.NO_ERROR)
			{
				Answer(handler, householdError);
				return;
			}
			_householdOnServer = true;
			_yourHousehold.PostBasicHouseholdDataOnNextTick(0);
			CharacterData data = BuildCharacterData(_player);
			GameServer.Instance.CreateCharacter(_session, data, delegate(int errorVal, long characterId) {
				if (errorVal == (int)eBraveBexError.NO_ERROR)
				{
					_characterIds[_player] = characterId;
					// From now on the player is the character the server holds, and its changes are posted.
					_player.InitFromWebServiceData(data);
					// The new household's timed actions start before the house is built.
					LoadTimedActions(handler);
					return;
				}
				Answer(handler, errorVal);
			});
		});
	}

	/// <summary>
	/// Sends a character's current data to the server.
	/// </summary>
	public void UpdateCharacter(Character character, BasicDataServiceCallback handler)
	{
		long characterId;
		_characterIds.TryGetValue(character, out characterId);
		GameServer.Instance.UpdateCharacter(_session, characterId, BuildCharacterData(character), delegate(int errorVal) {
			Answer(handler, errorVal);
		});
	}

	/// <summary>
	/// Redeems a gift code; the handler gets the error and the id of the item it gives.
	/// </summary>
	public void RedeemItemCode(string code, BraveBexUtils.Action<int, long> handler)
	{
		GameServer.Instance.RedeemItemCode(_session, code, delegate(int errorVal, long itemId) {
			handler(errorVal, itemId);
		});
	}

	/// <summary>
	/// Logs a returning player in and loads the household, its characters and items from the
	/// server; the house is then built from them (no default furniture, no tutorial).
	/// </summary>
	public void Login(string userName, string password, BasicDataServiceCallback handler)
	{
		GameServer.Instance.Login(userName, password, delegate(int errorVal, string session) {
			if (errorVal != (int)eBraveBexError.NO_ERROR)
			{
				Answer(handler, errorVal);
				return;
			}
			_session = session;
			LoadHousehold(delegate(int householdError) {
				if (householdError != (int)eBraveBexError.NO_ERROR)
				{
					Answer(handler, householdError);
					return;
				}
				LoadTimedActions(handler);
			});
		});
	}

	/// <summary>
	/// Reloads the player's own household from the server and builds the own house again (after a
	/// visit elsewhere).
	/// </summary>
	public IEnumerator prepareDataToReturnHome()
	{
		// The house is loaded in the same frame as the household, before the old scene runs again
		// with characters it has not added.
		LoadHousehold(delegate(int errorVal) {
			if (errorVal == (int)eBraveBexError.NO_ERROR)
			{
				_atHome = true;
				// The rebuilt house equips its gardens' plots afresh and starts their updates again.
				GardenPlotManager.Instance.Dispose();
				LoadManager.Instance.Load(LoadManager.LoadState.LOAD_STATE_PLAY_GAME);
			}
			else
			{
				Debug.LogError("Could not load the household: " + eBraveBexErrorLookup.eBraveBexErrorToString((eBraveBexError)errorVal));
			}
		});
		yield break;
	}

	/// <summary>
	/// Sends the household's figures (coins, house type, supplies, cleanliness) to the server.
	/// </summary>
	public void UpdateHousehold(Household household, BasicDataServiceCallback handler)
	{
		HouseholdData data = new HouseholdData();
		data.BankBalance = household.BankBalance;
		data.HouseType = household.HouseType;
		data.FoodSupply = household.FoodSupply;
		data.PetFoodSupply = household.PetFoodSupply;
		data.VitaminSupply = household.VitaminSupply;
		data.LemonSupply = household.LemonSupply;
		data.Cleanliness = household.Cleanliness;
		GameServer.Instance.UpdateHousehold(_session, data, delegate(int errorVal) {
			Answer(handler, errorVal);
		});
	}

	/// <summary>
	/// Sends the player's own household figures to the server (the debug panel's service flood).
	/// </summary>
	public void PostUserData(BasicDataServiceCallback handler)
	{
		UpdateHousehold(_yourHousehold, handler);
	}

	/// <summary>
	/// Puts the item newUid in use in place of oldUid (-1 for none) in the household's active items
	/// and on the server.
	/// </summary>
	public void UpdateActiveItems(long newUid, long oldUid)
	{
		_yourHousehold.activeItems.Remove(oldUid);
		if (newUid >= 0 && !_yourHousehold.activeItems.Contains(newUid))
		{
			_yourHousehold.activeItems.Add(newUid);
		}
		GameServer.Instance.UpdateActiveItems(_session, newUid, oldUid, delegate(int errorVal) {
			Answer(null, errorVal);
		});
	}

	/// <summary>
	/// Sends where a placed item stands; an item the server does not hold yet is stored as new and
	/// gets the server's id. Items that are not household items (null) are not saved.
	/// </summary>
	public void UpdatePlacedItem(EquippedHouseholdItem item)
	{
		if (item == null || item.placedItemData == null)
		{
			return;
		}
		PlacedItemData placed = item.placedItemData;
		if (!_yourHousehold.placedItems.Contains(placed))
		{
			_yourHousehold.placedItems.Add(placed);
		}
		GameServer.Instance.UpdatePlacedItem(_session, placed, delegate(int errorVal, long placedId) {
			if (errorVal == (int)eBraveBexError.NO_ERROR)
			{
				placed.ID = placedId;
			}
			Answer(null, errorVal);
		});
	}

	/// <summary>
	/// Takes a placed item out of the household and off the server.
	/// </summary>
	public void RemovePlacedItem(EquippedHouseholdItem item)
	{
		if (item == null || item.placedItemData == null)
		{
			return;
		}
		_yourHousehold.placedItems.Remove(item.placedItemData);
		if (item.placedItemData.ID > 0)
		{
			GameServer.Instance.RemovePlacedItem(_session, item.placedItemData.ID, delegate(int errorVal) {
				Answer(null, errorVal);
			});
		}
	}

	/// <summary>
	/// Buys the insurance policy on the server; the handler gets (error, the policy) and does the
	/// household's side (the payment, the policy, its timed payments).
	/// </summary>
	public void PurchaseInsurance(Action<int, InsuranceType> handler, InsuranceType insurance)
	{
		GameServer.Instance.PurchaseInsurance(_session, insurance.uid, insurance.payment, delegate(int errorVal) {
			handler(errorVal, insurance);
		});
	}

	/// <summary>
	/// Tells the server an owned item is sold for price (the caller takes it off the owned items).
	/// </summary>
	public void SellItem(long uid, int price)
	{
		// The family gets the price at once; the household's post takes it to the server.
		_yourHousehold.AddToBankBalance(price);
		GameServer.Instance.SellItem(_session, uid, price, delegate(int errorVal) {
			Answer(null, errorVal);
		});
	}

	/// <summary>
	/// Buys a store item (for character, if it is clothing): the server checks that the household
	/// can pay and records it. On success a grocery's units are in the household's supplies before
	/// the handler gets (0, item, character); the caller spends the money and equips the item.
	/// </summary>
	public void PurchaseItem(BraveBexUtils.Action<int, StoreItem, Character> handler, StoreItem item, Character character)
	{
		// Groceries are used up, not owned.
		bool owned = !(item is StoreGroceryItem);
		GameServer.Instance.PurchaseItem(_session, item.uid, item.price, owned, delegate(int errorVal) {
			if (errorVal == (int)eBraveBexError.NO_ERROR && item is StoreGroceryItem)
			{
				AddGroceries(item as StoreGroceryItem);
			}
			handler(errorVal, item, character);
		});
	}

	// A grocery's units go to the supply of its catagory (food, pet food, vitamins or lemons).
	private void AddGroceries(StoreGroceryItem grocery)
	{
		if (grocery.catagory == StoreGroceryItem.FOOD_CATAGORY)
		{
			_yourHousehold.AddFood(grocery.units);
		}
		else if (grocery.catagory == StoreGroceryItem.PET_FOOD_CATAGORY)
		{
			_yourHousehold.AddPetFood(grocery.units);
		}
		else if (grocery.catagory == StoreGroceryItem.VITAMIN_CATAGORY)
		{
			_yourHousehold.AddVitamins(grocery.units);
		}
		else if (grocery.catagory == StoreGroceryItem.LEMON_CATAGORY)
		{
			_yourHousehold.AddLemons(grocery.units);
		}
	}

	/// <summary>
	/// Sends the state ItemStateManager keeps for an item (a vehicle's fuel, a garden's growth).
	/// </summary>
	public void UpdateItemState(long itemId, int state)
	{
		GameServer.Instance.UpdateItemState(_session, itemId, state, delegate(int errorVal) {
			Answer(null, errorVal);
		});
	}

	/// <summary>
	/// Sends garden plots' records (the household keeps them too); a plot the server stores for the
	/// first time then takes the server's id in place of its temporary negative one.
	/// </summary>
	public void UpdateGardenPlots(GardenPlotData[] plots)
	{
		foreach (GardenPlotData plot in plots)
		{
			if (!_yourHousehold.gardenPlots.Contains(plot))
			{
				_yourHousehold.gardenPlots.Add(plot);
			}
		}
		GameServer.Instance.UpdateGardenPlots(_session, plots, delegate(int errorVal, long[] plotIds) {
			for (int i = 0; i < plotIds.Length; i++)
			{
				if (plots[i].PlotID != plotIds[i])
				{
					GardenPlot gardenPlot = GardenPlotManager.Instance.GetPlotByPlotID(plots[i].PlotID);
					if (gardenPlot == null || !GardenPlotManager.Instance.ReassignPlotID(gardenPlot, plotIds[i]))
					{
						plots[i].PlotID = plotIds[i];
					}
				}
			}
			Answer(null, errorVal);
		});
	}

	/// <summary>
	/// Takes a placed garden with all its plots out of the household and off the server (the
	/// equipped-item manager leaves a garden's placing to this).
	/// </summary>
	public void RemoveGardenPlotsByGardenID(EquippedHouseholdItem gardenItem)
	{
		long gardenId = gardenItem.dataID;
		_yourHousehold.gardenPlots.RemoveAll(delegate(GardenPlotData plot) { return plot.PlacedItemID == gardenId; });
		_yourHousehold.placedItems.Remove(gardenItem.placedItemData);
		if (gardenId > 0)
		{
			GameServer.Instance.RemoveGardenPlotsByGardenID(_session, gardenId, delegate(int errorVal) {
				Answer(null, errorVal);
			});
		}
	}

	/// <summary>
	/// True once the player has connected the game with Facebook; the friends' features need it.
	/// </summary>
	public bool FBConnected
	{
		get { return _fbConnected; }
		set { _fbConnected = value; }
	}

	/// <summary>
	/// The player's Facebook friend with that id; null when not connected or not a friend.
	/// </summary>
	public BraveBexFacebookUser GetFacebookFriendByFacebookID(long facebookId)
	{
		BraveBexFacebookConnector connector = BraveBexUtils.GetItSafely<BraveBexFacebookConnector>("Data Model/BraveBexFacebookConnector");
		return connector != null ? connector.GetFriendByFacebookID(facebookId) : null;
	}

	#region Family
	/// <summary>
	/// Creates a new member of the household (a spouse, a child) on the server; once stored, the
	/// character's changes are posted like the player's.
	/// </summary>
	public void CreateCharacter(Character character, BasicDataServiceCallback handler)
	{
		CharacterData data = BuildCharacterData(character);
		GameServer.Instance.CreateCharacter(_session, data, delegate(int errorVal, long characterId) {
			if (errorVal == (int)eBraveBexError.NO_ERROR && character != null)
			{
				_characterIds[character] = characterId;
				character.InitFromWebServiceData(data);
			}
			Answer(handler, errorVal);
		});
	}

	/// <summary>
	/// The grown child childName leaves the house for college (kept as an old kid of type 3).
	/// </summary>
	public CharacterData ChildGoesToCollege(string childName, BasicDataServiceCallback handler)
	{
		return ChildLeavesHome(childName, 3, -1, handler);
	}

	/// <summary>
	/// The grown child childName leaves the house for a job (kept as an old kid of type 4).
	/// </summary>
	public CharacterData ChildGoesToWork(string childName, BasicDataServiceCallback handler)
	{
		return ChildLeavesHome(childName, 4, -1, handler);
	}

	/// <summary>
	/// The grown child childName leaves the house to marry the child of the Facebook friend
	/// friendFacebookId (kept as an old kid of type 5).
	/// </summary>
	public CharacterData ChildGetsMarried(string childName, long friendFacebookId, BasicDataServiceCallback handler)
	{
		return ChildLeavesHome(childName, 5, friendFacebookId, handler);
	}

	// The kid becomes an old kid of the given type here and on the server (the caller takes it out
	// of the household and the scene); answers the kid's record, null when no kid has that name.
	private CharacterData ChildLeavesHome(string childName, int leavingType, long friendFacebookId, BasicDataServiceCallback handler)
	{
		Character kid = _yourHousehold.Kids.Find(delegate(Character k) { return k.Profile.Name == childName; });
		if (kid == null)
		{
			Debug.LogError("No child named " + childName + " lives in the house.");
			return null;
		}
		CharacterData data = BuildCharacterData(kid);
		data.CharacterType = leavingType;
		_oldKids.Add(data);
		long characterId;
		_characterIds.TryGetValue(kid, out characterId);
		_characterIds.Remove(kid);
		GameServer.Instance.ChildLeavesHome(_session, characterId, leavingType, friendFacebookId, delegate(int errorVal) {
			Answer(handler, errorVal);
		});
		return data;
	}
	#endregion

	/// <summary>
	/// The request that sends the catalogue's gift to the friend.
	/// </summary>
	public SendGiftInput BuildSendGiftInput(GiftItem gift, BraveBexFacebookUser friend)
	{
		SendGiftInput input = new SendGiftInput();
		input.GiftID = gift.uid;
		input.RecipientID = friend.uidStr;
		return input;
	}

	/// <summary>
	/// Sends a gift to a friend.
	/// </summary>
	public void SendGift(SendGiftInput input, BasicDataServiceCallback handler)
	{
		GameServer.Instance.SendGift(_session, input, delegate(int errorVal) {
			Answer(handler, errorVal);
		});
	}

	/// <summary>
	/// A timed action's record for the server: LastUsed is lastTimeUsed milliseconds after 1970 (UTC).
	/// </summary>
	public TimedActionData BuildTimedActionUpdateInput(int actionTypeId, double lastTimeUsed, string objectId)
	{
		DateTime lastUsed = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds(lastTimeUsed);
		return new TimedActionData(actionTypeId, lastUsed, objectId);
	}

	/// <summary>
	/// Sends when the household last used its timed actions.
	/// </summary>
	public void PostTimedActionData(TimedActionData[] actions, BasicDataServiceCallback handler)
	{
		GameServer.Instance.PostTimedActionData(_session, actions, delegate(int errorVal) {
			Answer(handler, errorVal);
		});
	}

	private GameObject _hiddenHud;

	/// <summary>
	/// Holds the house still while a minigame plays over it: its characters take no touches and its
	/// HUD is hidden.
	/// </summary>
	public void StopHouseGameForMinigame()
	{
		HouseGame houseGame = BraveBexUtils.GetItSafely<HouseGame>("HouseGame");
		if (houseGame != null)
		{
			houseGame.DisableCharacterControls();
		}
		_hiddenHud = GameObject.Find("House GUI/EZGui Camera/Screen Placement/HUD");
		if (_hiddenHud != null)
		{
			_hiddenHud.SetActive(false);
		}
	}

	/// <summary>
	/// Gives the house back its touches and its HUD after a minigame.
	/// </summary>
	public void ResumeHouseGameAfterMinigame()
	{
		HouseGame houseGame = BraveBexUtils.GetItSafely<HouseGame>("HouseGame");
		if (houseGame != null)
		{
			houseGame.EnableCharacterControls();
		}
		if (_hiddenHud != null)
		{
			_hiddenHud.SetActive(true);
			_hiddenHud = null;
		}
	}

	/// <summary>
	/// Logs out and starts the game again from the Loading level (usable as a button's input delegate).
	/// </summary>
	public void StartOver(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		StartOver();
	}

	public void StartOver()
	{
		GameServer.Instance.Logout(_session);
		_session = null;
		TimedActionManager.instance.Dispose();
		// The next player's gardens start from an empty plot registry, and a controller that credits this model.
		GardenPlotManager.Instance.Dispose();
		PlantAndHarvestController.instance.Dispose();
		// The old house's item manager holds the old grid and household; the next house makes its own.
		if (EquipedHouseholdItemManager.hasInstance())
		{
			EquipedHouseholdItemManager.instance.Dispose();
		}

		// The panel stubs of the old levels go away; LoginCreate registers its own again.
		AFUIPanelLoader.instance.Dispose();

		// Everything kept across loads (this model too) goes, so that the Loading level builds it
		// afresh and its new LoadManager takes over and loads LoginCreate. The old objects are
		// switched off at once, so that none of them hears of the new level before it is destroyed.
		LoadManager loadManager = LoadManager.Instance;
		loadManager.Dispose();
		foreach (DontDestroyOnLoad kept in FindObjectsOfType(typeof(DontDestroyOnLoad)))
		{
			kept.gameObject.SetActive(false);
			Destroy(kept.gameObject);
		}
		loadManager.Restart();
	}
	#endregion

	private void NewHousehold()
	{
		_yourHousehold = new Household(this);

		GameObject playerObject = new GameObject("PlayerCharacter");
		playerObject.transform.parent = transform;
		_player = playerObject.AddComponent<Player>();
		_player.Init(null, new CharacterProfile(), _yourHousehold);
		_player.SetDefaults();

		_yourHousehold.Player = _player;
		_currentCharacter = _player;
	}

	// Starts the timed actions from what the server holds (none for a new household: the manager
	// then makes the defaults), then answers.
	private void LoadTimedActions(BasicDataServiceCallback handler)
	{
		GameServer.Instance.GetTimedActionData(_session, delegate(int errorVal, TimedActionData[] actions) {
			if (errorVal == (int)eBraveBexError.NO_ERROR)
			{
				TimedActionManager.instance.initFromWebServiceData(actions);
			}
			Answer(handler, errorVal);
		});
	}

	// Replaces the household and its characters by what the server holds.
	private void LoadHousehold(BasicDataServiceCallback handler)
	{
		GameServer.Instance.GetHouseholdData(_session, delegate(int errorVal, HouseholdData data) {
			if (errorVal != (int)eBraveBexError.NO_ERROR)
			{
				Answer(handler, errorVal);
				return;
			}
			foreach (Character old in _characterIds.Keys)
			{
				if (old != null)
				{
					Destroy(old.gameObject);
				}
			}
			_characterIds.Clear();
			// The old house's item managers hold its scene objects; the next house makes its own.
			if (EquipedHouseholdItemManager.hasInstance())
			{
				EquipedHouseholdItemManager.instance.Dispose();
			}
			MetalDetectorManager.dispose();

			_yourHousehold = new Household(this);
			_yourHousehold.InitFromWebServiceData(data);
			foreach (KeyValuePair<long, int> itemState in data.ItemStates)
			{
				ItemStateManager.instance.SetItemAndState(itemState.Key.ToString(), itemState.Value);
			}
			_player = null;
			for (int i = 0; i < data.Characters.Count; i++)
			{
				CharacterData characterData = data.Characters[i];
				Character character;
				if (characterData.CharacterType == 1)
				{
					character = NewCharacter<SpouseCharacter>("SpouseCharacter", characterData);
					_yourHousehold.Spouse = character as SpouseCharacter;
				}
				else if (characterData.CharacterType == 2)
				{
					character = NewCharacter<ChildCharacter>("ChildCharacter", characterData);
					_yourHousehold.Kids.Add(character);
				}
				else
				{
					character = NewCharacter<Player>("PlayerCharacter", characterData);
					_player = character as Player;
					_player.OwnedItems.AddRange(data.OwnedItems);
					// As the character creator chose the agent for the player's sex.
					_player.insuranceRep = (_player.Profile.Sex == CharacterAvatarSex.Male) ? "Robert" : "Sarah";
				}
				_characterIds[character] = data.CharacterIds[i];
			}
			_yourHousehold.Player = _player;
			// The kids who left the house, as old kids here and as the household's former kids.
			_oldKids.Clear();
			for (int i = 0; i < data.OldKids.Count; i++)
			{
				_oldKids.Add(data.OldKids[i]);
				TeenProfile formerKid = new TeenProfile();
				formerKid.InitFromWebServiceData(data.OldKids[i], data.OldKidFriendIDs[i]);
				_yourHousehold.FormerKids.Add(formerKid);
			}
			_currentCharacter = _player;
			_householdOnServer = true;
			_firstLog = false;
			Answer(handler, _player != null ? errorVal : (int)eBraveBexError.NOT_FOUND);
		});
	}

	private T NewCharacter<T>(string objectName, CharacterData data) where T : Character
	{
		GameObject characterObject = new GameObject(objectName);
		characterObject.transform.parent = transform;
		T character = characterObject.AddComponent<T>();
		character.Init(null, null, _yourHousehold);
		character.InitFromWebServiceData(data);
		return character;
	}

	private CharacterData BuildCharacterData(Character character)
	{
		CharacterData data = new CharacterData();
		data.Name = character.Profile.Name;
		data.Gender = character.Profile.Sex;
		data.BodyType = character.Profile.BodyType;
		data.HairStyle = character.Profile.HairStyle;
		data.Outfit = character.Profile.Outfit;
		data.Accessory = character.Profile.Accessory;
		data.CharacterType = character.CharacterType;
		data.Positives = character.UnadjPositivesForDB;
		data.Energy = character.UnadjEnergyForDB;
		data.Birthday = (character.Birthdate == default(DateTime)) ? DateTime.Now : character.Birthdate;
		data.CurrentCareer = new CareerData();
		data.CurrentCareer.CareerType = character.CareerId;
		data.CurrentCareer.NumWorked = character.GetTotalNumWorked();
		data.Careers = new List<CareerData>();
		data.Careers.Add(data.CurrentCareer);
		return data;
	}

	private static void Answer(BasicDataServiceCallback handler, int errorVal)
	{
		if (handler != null)
		{
			handler(errorVal);
		}
		else if (errorVal != (int)eBraveBexError.NO_ERROR)
		{
			Debug.LogError("Server call failed: " + eBraveBexErrorLookup.eBraveBexErrorToString((eBraveBexError)errorVal));
		}
	}
}
