// Stand-in for the maker's web-service return records (BraveBexMobile.WebServices.ReturnObjects.Structs).
using System;
using System.Collections.Generic;

namespace BraveBexMobile.WebServices.ReturnObjects.Structs
{
	/// <summary>
	/// How often a character has worked in one career.
	/// </summary>
	public partial class CareerData
	{
		public int CareerType;
		public int NumWorked;
	}

	/// <summary>
	/// A character as the server stores it.
	/// </summary>
	public partial class CharacterData
	{
		public string Name;
		public int Gender;
		public int BodyType;
		public int HairStyle;
		public int Outfit;
		public int Accessory;
		public int CharacterType;
		public int Positives;
		public int Energy;
		public DateTime Birthday;
		public List<CareerData> Careers;
		public CareerData CurrentCareer;
	}

	/// <summary>
	/// A household as the server sends it back: its figures, the items it owns, has in use and has
	/// placed, and its characters (CharacterIds[i] is the id of Characters[i]).
	/// </summary>
	public partial class HouseholdData
	{
		public int BankBalance;
		public int HouseType;
		public int FoodSupply;
		public int PetFoodSupply;
		public int VitaminSupply;
		public int LemonSupply;
		public int Cleanliness;
		public List<long> ActiveItems;
		public List<long> OwnedItems;
		public List<PlacedItemData> PlacedItems;
		public List<GardenPlotData> GardenPlots;
		// The states of the household's items by item id (a vehicle's fuel, a garden's growth).
		public Dictionary<long, int> ItemStates;
		public List<long> CharacterIds;
		public List<CharacterData> Characters;
	}

	/// <summary>
	/// When a timed action (TimedActionType id) was last used on an object.
	/// </summary>
	public partial class TimedActionData
	{
		public int ActionType;
		public DateTime LastUsed;
		public string ObjectID;

		public TimedActionData(int actionType, DateTime lastUsed, string objectId)
		{
			ActionType = actionType;
			LastUsed = lastUsed;
			ObjectID = objectId;
		}
	}
}
