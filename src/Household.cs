/*
 * The player's household: the player, a spouse (null while single) and the kids, the coins in the
 * bank and the disasters that hit the house. GlobalDataModel makes it for a new account and fills it;
 * a character that changes asks it to post the change, which goes to the server through
 * GlobalDataModel.UpdateCharacter.
 */
using System.Collections.Generic;

public class Household
{
	private GlobalDataModel _globalDataModel;

	private Player _player;
	private SpouseCharacter _spouse;
	private List<Character> _kids = new List<Character>();

	private int _bankBalance;
	private int _cleanliness;
	private int _vitaminPoints;
	private List<DisasterType> _disasters = new List<DisasterType>();

	public Household(GlobalDataModel globalDataModel)
	{
		_globalDataModel = globalDataModel;
		_cleanliness = MAX_CLEANLINESS;
	}

	public Player Player
	{
		get { return _player; }
		set { _player = value; }
	}

	public SpouseCharacter Spouse
	{
		get { return _spouse; }
		set { _spouse = value; }
	}

	/// <summary>
	/// The kids living in the house; each is a ChildCharacter.
	/// </summary>
	public List<Character> Kids
	{
		get { return _kids; }
	}

	public int NumKids
	{
		get { return _kids.Count; }
	}

	private List<TeenProfile> _formerKids = new List<TeenProfile>();

	/// <summary>
	/// The kids who have left the house (characterType 3 college, 4 work, 5 married), as their cards show them.
	/// </summary>
	public List<TeenProfile> FormerKids
	{
		get { return _formerKids; }
	}

	/// <summary>
	/// A new child (from the stork service) joins the kids.
	/// </summary>
	public void AddChild(ChildCharacter child)
	{
		_kids.Add(child);
	}

	/// <summary>
	/// The child no longer lives in the house.
	/// </summary>
	public void RemoveChildFromHousehold(ChildCharacter child)
	{
		_kids.Remove(child);
	}

	/// <summary>
	/// Everyone living in the house: the player, the spouse if any, and the kids.
	/// </summary>
	public int NumFamilyMemebers
	{
		get { return 1 + (_spouse != null ? 1 : 0) + _kids.Count; }
	}

	public int BankBalance
	{
		get { return _bankBalance; }
	}

	/// <summary>
	/// Adds coins; a negative amount takes them away.
	/// </summary>
	public void AddToBankBalance(int amount)
	{
		_bankBalance += amount;
		PostBasicHouseholdDataOnNextTick(1);
	}

	/// <summary>
	/// How clean the house is; added to every member's positives.
	/// </summary>
	public int Cleanliness
	{
		get { return _cleanliness; }
	}

	/// <summary>
	/// Energy that today's vitamins add to every member.
	/// </summary>
	public int VitaminPoints
	{
		get { return _vitaminPoints; }
	}

	public List<DisasterType> getDisasters()
	{
		return _disasters;
	}

	public bool hasDisaster(DisasterType disaster)
	{
		return _disasters.Contains(disaster);
	}

	public void addDisaster(DisasterType disaster)
	{
		if (!_disasters.Contains(disaster))
		{
			_disasters.Add(disaster);
		}
	}

	public void removeDisaster(DisasterType disaster)
	{
		_disasters.Remove(disaster);
	}

	/// <summary>
	/// The good-news events that come now and then; made when the own house is first built.
	/// </summary>
	public PositiveEventManager positiveEventManager { get; set; }

	/// <summary>
	/// The other chance events of the house; made when the own house is first built.
	/// </summary>
	public RandomEventManager randomEventManager { get; set; }

	/// <summary>
	/// Gives every member of the house the positives (a negative amount takes them away).
	/// </summary>
	public void AddPositives(int amount)
	{
		foreach (Character member in Members())
		{
			member.AddPositives(amount);
		}
	}

	// Everyone living in the house: the player, the spouse if any, and the kids.
	private List<Character> Members()
	{
		List<Character> members = new List<Character>();
		if (_player != null)
		{
			members.Add(_player);
		}
		if (_spouse != null)
		{
			members.Add(_spouse);
		}
		members.AddRange(_kids);
		return members;
	}

	/// <summary>
	/// Sends the character's changed data to the server (the answer is only logged on failure).
	/// </summary>
	public void QueueCharacterForPost(Character character, int priority)
	{
		_globalDataModel.UpdateCharacter(character, null);
	}

	private int _houseType;
	private List<long> _activeItems = new List<long>();
	private List<BraveBexMobile.WebServices.ReturnObjects.Structs.PlacedItemData> _placedItems = new List<BraveBexMobile.WebServices.ReturnObjects.Structs.PlacedItemData>();

	/// <summary>
	/// The house the household lives in, a HouseType.eHouseType number (0 cape, 1 ranch, 2 modern,
	/// 3 victorian); it picks the layout the house is built from.
	/// </summary>
	public int HouseType
	{
		get { return _houseType; }
		set { _houseType = value; }
	}

	/// <summary>
	/// The uids of the household items in use, one per item type; a wallpaper (uids 500000 to
	/// 509999) is one of them.
	/// </summary>
	public List<long> activeItems
	{
		get { return _activeItems; }
	}

	/// <summary>
	/// The items the player has placed in the house himself, where they stand.
	/// </summary>
	public List<BraveBexMobile.WebServices.ReturnObjects.Structs.PlacedItemData> placedItems
	{
		get { return _placedItems; }
	}

	/// <summary>
	/// The uid of the wallpaper in use, or -1 when the house has none.
	/// </summary>
	public long getCurrentWallpaperID()
	{
		foreach (long uid in _activeItems)
		{
			if (uid >= 500000 && uid < 510000)
			{
				return uid;
			}
		}
		return -1;
	}

	#region Money, supplies and cleanliness
	// A member's positives may exceed his own by the house's cleanliness, up to Character's
	// MAX_POSITIVES (35) over its VARIABLE_POSITIVE_POINTS (30): so a clean house counts 5.
	public const int MAX_CLEANLINESS = 5;

	private int _foodSupply;
	private int _petFoodSupply;
	private int _vitaminSupply;
	private int _lemonSupply;
	private bool _postPending;

	/// <summary>
	/// Raised once for each dirt pile the house gets as it grows dirtier.
	/// </summary>
	public event BraveBexUtils.Action MakeHouseDirty;

	public bool CanAffordToSpend(int amount)
	{
		return _bankBalance >= amount;
	}

	/// <summary>
	/// Takes the coins if the household has them; false (and nothing taken) if not.
	/// </summary>
	public bool SpendMoney(int amount)
	{
		if (!CanAffordToSpend(amount))
		{
			return false;
		}
		AddToBankBalance(-amount);
		return true;
	}

	public int FoodSupply
	{
		get { return _foodSupply; }
	}

	public int PetFoodSupply
	{
		get { return _petFoodSupply; }
	}

	public int VitaminSupply
	{
		get { return _vitaminSupply; }
	}

	public int LemonSupply
	{
		get { return _lemonSupply; }
	}

	// Supplies never drop below none.
	public void AddFood(int amount)
	{
		_foodSupply = System.Math.Max(_foodSupply + amount, 0);
		PostBasicHouseholdDataOnNextTick(1);
	}

	public void AddPetFood(int amount)
	{
		_petFoodSupply = System.Math.Max(_petFoodSupply + amount, 0);
		PostBasicHouseholdDataOnNextTick(1);
	}

	public void AddVitamins(int amount)
	{
		_vitaminSupply = System.Math.Max(_vitaminSupply + amount, 0);
		PostBasicHouseholdDataOnNextTick(1);
	}

	public void AddLemons(int amount)
	{
		_lemonSupply = System.Math.Max(_lemonSupply + amount, 0);
		PostBasicHouseholdDataOnNextTick(1);
	}

	/// <summary>
	/// Changes the cleanliness within 0..MAX_CLEANLINESS; each dirt pile the dirtier house now
	/// calls for is announced through MakeHouseDirty.
	/// </summary>
	public void AddCleanliness(int amount)
	{
		int oldDirtiness = GetDirtiness();
		_cleanliness = System.Math.Min(System.Math.Max(_cleanliness + amount, 0), MAX_CLEANLINESS);
		PostBasicHouseholdDataOnNextTick(1);
		for (int i = oldDirtiness; i < GetDirtiness(); i++)
		{
			if (MakeHouseDirty != null)
			{
				MakeHouseDirty();
			}
		}
	}

	/// <summary>
	/// How many dirt piles the house holds: every pile costs the cleanliness the "dirtPile" action
	/// bonus takes (2), so a house short of full cleanliness has that shortfall over it, rounded up.
	/// </summary>
	public int GetDirtiness()
	{
		int perPile = System.Math.Abs(ActionBonusType.DIRT_PILE.value);
		if (perPile == 0)
		{
			perPile = 1;
		}
		return (MAX_CLEANLINESS - _cleanliness + perPile - 1) / perPile;
	}

	public bool activeItemsContains(long uid)
	{
		return _activeItems.Contains(uid);
	}
	#endregion

	#region Gardens
	private List<BraveBexMobile.WebServices.ReturnObjects.Structs.GardenPlotData> _gardenPlots = new List<BraveBexMobile.WebServices.ReturnObjects.Structs.GardenPlotData>();

	/// <summary>
	/// The records of every garden plot the household has planted or tended, as the server keeps them.
	/// </summary>
	public List<BraveBexMobile.WebServices.ReturnObjects.Structs.GardenPlotData> gardenPlots
	{
		get { return _gardenPlots; }
	}

	/// <summary>
	/// The plot records of one placed garden (its dataID); empty for a garden with none.
	/// </summary>
	public List<BraveBexMobile.WebServices.ReturnObjects.Structs.GardenPlotData> GetGardenPlots(long gardenId)
	{
		return _gardenPlots.FindAll(delegate(BraveBexMobile.WebServices.ReturnObjects.Structs.GardenPlotData plot) { return plot.PlacedItemID == gardenId; });
	}
	#endregion

	#region Insurance and flowers
	private int _flowersGathered;

	/// <summary>
	/// Whether the household holds the policy (false for none): a policy is an owned item, its uid.
	/// </summary>
	public bool hasInsuranceType(InsuranceType insurance)
	{
		return insurance != null && _player != null && _player.OwnedItems.Contains(insurance.uid);
	}

	public void addInsuranceType(InsuranceType insurance)
	{
		if (!hasInsuranceType(insurance))
		{
			_player.OwnedItems.Add(insurance.uid);
		}
	}

	/// <summary>
	/// True while the house has damage this kind of policy would cover: a policy bought after the
	/// fact may not pay for it.
	/// </summary>
	public bool isInsuranceNeeded(InsuranceType insurance)
	{
		foreach (DisasterType disaster in _disasters)
		{
			if (disaster.insuranceType == insurance)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Flowers picked since they last grew back (5, all of them, while the wait for flowers runs).
	/// </summary>
	public int FlowersGathered
	{
		get { return _flowersGathered; }
		set { _flowersGathered = value; }
	}
	#endregion

	#region The server
	/// <summary>
	/// Sends the household's figures (coins, house type, supplies, cleanliness) to the server on
	/// the next frame; changes made meanwhile go with the same post.
	/// </summary>
	public void PostBasicHouseholdDataOnNextTick(int priority)
	{
		if (_postPending || _globalDataModel == null || !_globalDataModel.HasHouseholdOnServer)
		{
			return;
		}
		_postPending = true;
		_globalDataModel.StartCoroutine(PostOnNextTick());
	}

	private System.Collections.IEnumerator PostOnNextTick()
	{
		yield return null;
		_postPending = false;
		_globalDataModel.UpdateHousehold(this, null);
	}

	/// <summary>
	/// Takes the figures and items the server sends for the household (the characters are the
	/// data model's to make).
	/// </summary>
	public void InitFromWebServiceData(BraveBexMobile.WebServices.ReturnObjects.Structs.HouseholdData data)
	{
		_bankBalance = data.BankBalance;
		_houseType = data.HouseType;
		_foodSupply = data.FoodSupply;
		_petFoodSupply = data.PetFoodSupply;
		_vitaminSupply = data.VitaminSupply;
		_lemonSupply = data.LemonSupply;
		_cleanliness = data.Cleanliness;
		_activeItems.Clear();
		_activeItems.AddRange(data.ActiveItems);
		// A disaster not yet repaired stays among the active items under its uid.
		_disasters.Clear();
		foreach (long uid in _activeItems)
		{
			DisasterType disaster = DisasterType.getTypeByID((int)uid);
			if (disaster != null)
			{
				_disasters.Add(disaster);
			}
		}
		_placedItems.Clear();
		_placedItems.AddRange(data.PlacedItems);
		_gardenPlots.Clear();
		_gardenPlots.AddRange(data.GardenPlots);
	}
	#endregion
}
