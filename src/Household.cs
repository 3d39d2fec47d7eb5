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
}
