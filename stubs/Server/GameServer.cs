// Stand-in for the game's web server and its client proxy (no network here): accounts, characters, households and codes kept in memory for the run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using BraveBexMobile.WebServices.Enums;
using BraveBexMobile.WebServices.ReturnObjects.Structs;

namespace BraveBexMobile.WebServices.ServiceProxies
{
	/// <summary>
	/// The game server. GlobalDataModel is its only caller. Every request is checked and stored at once, and its
	/// answer reaches the callback on the next frame, never inside the call. Start-up values come from
	/// Server/server.xml beside the program.
	/// </summary>
	public class GameServer
	{
		private static GameServer _instance;

		/// <summary>The server of this run, made from the data file on first use.</summary>
		public static GameServer Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new GameServer(DataPath);
				}
				return _instance;
			}
		}

		/// <summary>Forgets everything; the next use starts again from the data file.</summary>
		public static void Reset()
		{
			_instance = null;
		}

		/// <summary>Server/server.xml in the host's data folder (next to the program), else stubs/Server/server.xml there (the repository).</summary>
		public static string DataPath
		{
			get { return PlayerHost.DataFile("Server", "server.xml"); }
		}

		/// <summary>Lowest client version (BuildVersion.versionCode, compared as a number) the server accepts.</summary>
		public string AcceptedClientVersion = "0";
		/// <summary>False while the login service is down.</summary>
		public bool ServiceAvailable = true;
		/// <summary>Text sent with an "update required" answer.</summary>
		public string UpdateInstructions = string.Empty;

		private readonly Dictionary<string, long> _codes = new Dictionary<string, long>();
		private readonly Dictionary<string, ServerAccount> _accounts = new Dictionary<string, ServerAccount>(StringComparer.OrdinalIgnoreCase);
		private readonly Dictionary<string, ServerAccount> _sessions = new Dictionary<string, ServerAccount>();
		private readonly Dictionary<long, ServerHousehold> _households = new Dictionary<long, ServerHousehold>();
		private readonly Dictionary<long, ServerCharacter> _characters = new Dictionary<long, ServerCharacter>();
		private long _nextId = 1;

		public GameServer(string dataPath)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(dataPath);
			XmlElement version = (XmlElement)doc.SelectSingleNode("/Server/Version");
			AcceptedClientVersion = version.GetAttribute("acceptedClientVersion");
			ServiceAvailable = version.GetAttribute("serviceAvailable") != "false";
			UpdateInstructions = version.GetAttribute("updateInstructions");
			foreach (XmlElement code in doc.SelectNodes("/Server/Codes/Code"))
			{
				_codes[code.GetAttribute("code").ToUpperInvariant()] = long.Parse(code.GetAttribute("itemId"));
			}
		}

		#region What tests and the console may read
		public ServerAccount GetAccount(string userName)
		{
			ServerAccount account;
			_accounts.TryGetValue(userName, out account);
			return account;
		}

		public ServerHousehold GetHousehold(long householdId)
		{
			ServerHousehold household;
			_households.TryGetValue(householdId, out household);
			return household;
		}

		public ServerCharacter GetCharacter(long characterId)
		{
			ServerCharacter character;
			_characters.TryGetValue(characterId, out character);
			return character;
		}

		public bool IsLoggedIn(string session)
		{
			return session != null && _sessions.ContainsKey(session);
		}
		#endregion

		#region Requests
		/// <summary>Answers (serviceAvailable, updateRequired, instructions) for the client's version.</summary>
		public void CheckVersion(string clientVersion, Action<bool, bool, string> callback)
		{
			bool available = ServiceAvailable;
			bool updateRequired = available && VersionNumber(clientVersion) < VersionNumber(AcceptedClientVersion);
			string instructions = updateRequired ? UpdateInstructions : string.Empty;
			Answer(delegate { callback(available, updateRequired, instructions); });
		}

		/// <summary>Makes an account and logs it in; answers (error, session).</summary>
		public void CreateUser(string userName, string password, string email, Action<int, string> callback)
		{
			if (string.IsNullOrEmpty(userName) || _accounts.ContainsKey(userName))
			{
				Answer(delegate { callback((int)eBraveBexError.USER_NAME_TAKEN, null); });
				return;
			}
			ServerAccount account = new ServerAccount(userName, password, email);
			_accounts[userName] = account;
			string session = NewSession(account);
			Answer(delegate { callback((int)eBraveBexError.NO_ERROR, session); });
		}

		/// <summary>Ends a session at once; nothing is answered.</summary>
		public void Logout(string session)
		{
			if (session != null)
			{
				_sessions.Remove(session);
			}
		}

		/// <summary>Makes the account's household (one per account); answers (error, householdId).</summary>
		public void CreateHousehold(string session, Action<int, long> callback)
		{
			ServerAccount account;
			if (!_sessions.TryGetValue(session ?? string.Empty, out account))
			{
				Answer(delegate { callback((int)eBraveBexError.SESSION_EXPIRED, 0); });
				return;
			}
			if (account.HouseholdId == 0)
			{
				ServerHousehold household = new ServerHousehold(_nextId++, account.UserName);
				_households[household.Id] = household;
				account.HouseholdId = household.Id;
			}
			long householdId = account.HouseholdId;
			Answer(delegate { callback((int)eBraveBexError.NO_ERROR, householdId); });
		}

		/// <summary>Stores a new character of the session's household; answers (error, characterId).</summary>
		public void CreateCharacter(string session, CharacterData data, Action<int, long> callback)
		{
			ServerAccount account;
			if (!_sessions.TryGetValue(session ?? string.Empty, out account))
			{
				Answer(delegate { callback((int)eBraveBexError.SESSION_EXPIRED, 0); });
				return;
			}
			ServerHousehold household = GetHousehold(account.HouseholdId);
			if (household == null || data == null)
			{
				Answer(delegate { callback((int)eBraveBexError.NOT_FOUND, 0); });
				return;
			}
			ServerCharacter character = new ServerCharacter(_nextId++, household.Id, Copy(data));
			_characters[character.Id] = character;
			household.CharacterIds.Add(character.Id);
			long characterId = character.Id;
			Answer(delegate { callback((int)eBraveBexError.NO_ERROR, characterId); });
		}

		/// <summary>Replaces a stored character of the session's household; answers the error.</summary>
		public void UpdateCharacter(string session, long characterId, CharacterData data, Action<int> callback)
		{
			ServerAccount account;
			if (!_sessions.TryGetValue(session ?? string.Empty, out account))
			{
				Answer(delegate { callback((int)eBraveBexError.SESSION_EXPIRED); });
				return;
			}
			ServerCharacter character = GetCharacter(characterId);
			if (character == null || character.HouseholdId != account.HouseholdId || data == null)
			{
				Answer(delegate { callback((int)eBraveBexError.NOT_FOUND); });
				return;
			}
			character.Data = Copy(data);
			Answer(delegate { callback((int)eBraveBexError.NO_ERROR); });
		}

		/// <summary>Gives the session's household the item a code stands for; answers (error, itemId).</summary>
		public void RedeemItemCode(string session, string code, Action<int, long> callback)
		{
			ServerAccount account;
			if (!_sessions.TryGetValue(session ?? string.Empty, out account))
			{
				Answer(delegate { callback((int)eBraveBexError.SESSION_EXPIRED, 0); });
				return;
			}
			long itemId;
			code = (code ?? string.Empty).Trim().ToUpperInvariant();
			if (!_codes.TryGetValue(code, out itemId))
			{
				Answer(delegate { callback((int)eBraveBexError.ITEM_CODE_NOT_FOUND, 0); });
				return;
			}
			ServerHousehold household = GetHousehold(account.HouseholdId);
			if (household == null)
			{
				Answer(delegate { callback((int)eBraveBexError.NOT_FOUND, 0); });
				return;
			}
			if (account.RedeemedCodes.Contains(code) || household.OwnedItems.Contains(itemId))
			{
				Answer(delegate { callback((int)eBraveBexError.ITEM_CODE_ITEM_OWNED, 0); });
				return;
			}
			account.RedeemedCodes.Add(code);
			household.OwnedItems.Add(itemId);
			Answer(delegate { callback((int)eBraveBexError.NO_ERROR, itemId); });
		}

		/// <summary>Logs an account in; answers (error, session).</summary>
		public void Login(string userName, string password, Action<int, string> callback)
		{
			ServerAccount account = GetAccount(userName ?? string.Empty);
			if (account == null || account.Password != password)
			{
				Answer(delegate { callback((int)eBraveBexError.LOGIN_FAILED, null); });
				return;
			}
			string session = NewSession(account);
			Answer(delegate { callback((int)eBraveBexError.NO_ERROR, session); });
		}

		/// <summary>Answers (error, a copy of everything the session's household holds: figures, items, characters).</summary>
		public void GetHouseholdData(string session, Action<int, HouseholdData> callback)
		{
			ServerHousehold household;
			int error = FindHousehold(session, out household);
			if (error != (int)eBraveBexError.NO_ERROR)
			{
				Answer(delegate { callback(error, null); });
				return;
			}
			HouseholdData data = new HouseholdData();
			data.BankBalance = household.BankBalance;
			data.HouseType = household.HouseType;
			data.FoodSupply = household.FoodSupply;
			data.PetFoodSupply = household.PetFoodSupply;
			data.VitaminSupply = household.VitaminSupply;
			data.LemonSupply = household.LemonSupply;
			data.Cleanliness = household.Cleanliness;
			data.ActiveItems = new List<long>(household.ActiveItems);
			data.OwnedItems = new List<long>(household.OwnedItems);
			data.PlacedItems = new List<PlacedItemData>();
			foreach (PlacedItemData placed in household.PlacedItems)
			{
				data.PlacedItems.Add(Copy(placed));
			}
			data.GardenPlots = household.GardenPlots.ConvertAll<GardenPlotData>(Copy);
			data.ItemStates = new Dictionary<long, int>(household.ItemStates);
			data.CharacterIds = new List<long>(household.CharacterIds);
			data.Characters = new List<CharacterData>();
			foreach (long characterId in household.CharacterIds)
			{
				data.Characters.Add(Copy(GetCharacter(characterId).Data));
			}
			foreach (long oldKidId in household.OldKidIds)
			{
				data.OldKids.Add(Copy(GetCharacter(oldKidId).Data));
				data.OldKidFriendIDs.Add(household.OldKidFriendIds[oldKidId]);
			}
			Answer(delegate { callback((int)eBraveBexError.NO_ERROR, data); });
		}

		/// <summary>Stores the household's figures (coins, house type, supplies, cleanliness); answers the error.</summary>
		public void UpdateHousehold(string session, HouseholdData data, Action<int> callback)
		{
			ServerHousehold household;
			int error = FindHousehold(session, out household);
			if (error == (int)eBraveBexError.NO_ERROR && data != null)
			{
				household.BankBalance = data.BankBalance;
				household.HouseType = data.HouseType;
				household.FoodSupply = data.FoodSupply;
				household.PetFoodSupply = data.PetFoodSupply;
				household.VitaminSupply = data.VitaminSupply;
				household.LemonSupply = data.LemonSupply;
				household.Cleanliness = data.Cleanliness;
			}
			Answer(delegate { callback(error); });
		}

		/// <summary>Puts an item in use in place of another (-1 for none on either side); answers the error.</summary>
		public void UpdateActiveItems(string session, long newItemId, long oldItemId, Action<int> callback)
		{
			ServerHousehold household;
			int error = FindHousehold(session, out household);
			if (error == (int)eBraveBexError.NO_ERROR)
			{
				household.ActiveItems.Remove(oldItemId);
				if (newItemId >= 0 && !household.ActiveItems.Contains(newItemId))
				{
					household.ActiveItems.Add(newItemId);
				}
			}
			Answer(delegate { callback(error); });
		}

		/// <summary>Stores where a placed item stands, as a new placing when its ID is 0 or less; answers (error, the placing's ID).</summary>
		public void UpdatePlacedItem(string session, PlacedItemData item, Action<int, long> callback)
		{
			ServerHousehold household;
			int error = FindHousehold(session, out household);
			if (error != (int)eBraveBexError.NO_ERROR || item == null)
			{
				int failure = error != (int)eBraveBexError.NO_ERROR ? error : (int)eBraveBexError.NOT_FOUND;
				Answer(delegate { callback(failure, 0); });
				return;
			}
			PlacedItemData stored = household.PlacedItems.Find(delegate(PlacedItemData p) { return item.ID > 0 && p.ID == item.ID; });
			if (stored == null)
			{
				if (item.ID > 0)
				{
					Answer(delegate { callback((int)eBraveBexError.NOT_FOUND, 0); });
					return;
				}
				stored = new PlacedItemData();
				stored.ID = _nextId++;
				household.PlacedItems.Add(stored);
			}
			stored.ItemID = item.ItemID;
			stored.PosX = item.PosX;
			stored.PosY = item.PosY;
			stored.Orientation = item.Orientation;
			long placedId = stored.ID;
			Answer(delegate { callback((int)eBraveBexError.NO_ERROR, placedId); });
		}

		/// <summary>Takes a placed item out of the house; answers the error.</summary>
		public void RemovePlacedItem(string session, long placedItemId, Action<int> callback)
		{
			ServerHousehold household;
			int error = FindHousehold(session, out household);
			if (error == (int)eBraveBexError.NO_ERROR
				&& household.PlacedItems.RemoveAll(delegate(PlacedItemData p) { return p.ID == placedItemId; }) == 0)
			{
				error = (int)eBraveBexError.NOT_FOUND;
			}
			Answer(delegate { callback(error); });
		}

		/// <summary>Buys an insurance policy: its first payment is taken from the bank and the policy (its uid) joins the owned
		/// items; answers the error (NOT_ENOUGH_MONEY when the bank cannot pay it).</summary>
		public void PurchaseInsurance(string session, long insuranceUid, int payment, Action<int> callback)
		{
			ServerHousehold household;
			int error = FindHousehold(session, out household);
			if (error == (int)eBraveBexError.NO_ERROR && household.BankBalance < payment)
			{
				error = (int)eBraveBexError.NOT_ENOUGH_MONEY;
			}
			if (error == (int)eBraveBexError.NO_ERROR)
			{
				household.BankBalance -= payment;
				if (!household.OwnedItems.Contains(insuranceUid))
				{
					household.OwnedItems.Add(insuranceUid);
				}
			}
			Answer(delegate { callback(error); });
		}

		/// <summary>Sells an owned item back for price: it leaves the owned and in-use lists, the price goes to the bank balance and
		/// the sale is recorded; answers the error (NOT_FOUND for an item the household does not own).</summary>
		public void SellItem(string session, long itemId, int price, Action<int> callback)
		{
			ServerHousehold household;
			int error = FindHousehold(session, out household);
			if (error == (int)eBraveBexError.NO_ERROR && !household.OwnedItems.Remove(itemId))
			{
				error = (int)eBraveBexError.NOT_FOUND;
			}
			if (error == (int)eBraveBexError.NO_ERROR)
			{
				household.ActiveItems.Remove(itemId);
				household.BankBalance += price;
				household.Sales.Add(new ServerTrade(itemId, price));
			}
			Answer(delegate { callback(error); });
		}

		/// <summary>Buys an item for price: refused with NOT_ENOUGH_MONEY when the household's bank balance is lower; else the price
		/// leaves the balance, the purchase is recorded and (owned) the item joins the owned items; answers the error.</summary>
		public void PurchaseItem(string session, long itemId, int price, bool owned, Action<int> callback)
		{
			ServerHousehold household;
			int error = FindHousehold(session, out household);
			if (error == (int)eBraveBexError.NO_ERROR && household.BankBalance < price)
			{
				error = (int)eBraveBexError.NOT_ENOUGH_MONEY;
			}
			if (error == (int)eBraveBexError.NO_ERROR)
			{
				household.BankBalance -= price;
				household.Purchases.Add(new ServerTrade(itemId, price));
				if (owned)
				{
					household.OwnedItems.Add(itemId);
				}
			}
			Answer(delegate { callback(error); });
		}

		/// <summary>Stores when the session's household last used each timed action: one record per (ActionType, ObjectID), a
		/// posted record replacing the stored one's LastUsed; answers the error.</summary>
		public void PostTimedActionData(string session, TimedActionData[] actions, Action<int> callback)
		{
			ServerHousehold household;
			int error = FindHousehold(session, out household);
			if (error == (int)eBraveBexError.NO_ERROR && actions != null)
			{
				foreach (TimedActionData action in actions)
				{
					TimedActionData stored = household.TimedActions.Find(delegate(TimedActionData t) { return t.ActionType == action.ActionType && t.ObjectID == action.ObjectID; });
					if (stored == null)
					{
						household.TimedActions.Add(new TimedActionData(action.ActionType, action.LastUsed, action.ObjectID));
					}
					else
					{
						stored.LastUsed = action.LastUsed;
					}
				}
			}
			Answer(delegate { callback(error); });
		}

		/// <summary>Answers (error, copies of the session's household's timed-action records).</summary>
		public void GetTimedActionData(string session, Action<int, TimedActionData[]> callback)
		{
			ServerHousehold household;
			int error = FindHousehold(session, out household);
			TimedActionData[] actions = new TimedActionData[0];
			if (error == (int)eBraveBexError.NO_ERROR)
			{
				actions = household.TimedActions.ConvertAll(delegate(TimedActionData t) { return new TimedActionData(t.ActionType, t.LastUsed, t.ObjectID); }).ToArray();
			}
			Answer(delegate { callback(error, actions); });
		}

		/// <summary>Stores garden plots of the household's placed gardens: a plot with an ID above 0 replaces the stored one, any other is
		/// the garden's plot at its position (stored as new, with an ID of its own, if there is none yet); answers (error, each plot's
		/// ID in the order sent). A plot of a garden the household has not placed fails the whole request.</summary>
		public void UpdateGardenPlots(string session, GardenPlotData[] plots, Action<int, long[]> callback)
		{
			ServerHousehold household;
			int error = FindHousehold(session, out household);
			if (error == (int)eBraveBexError.NO_ERROR && plots != null)
			{
				foreach (GardenPlotData plot in plots)
				{
					bool placed = household.PlacedItems.Exists(delegate(PlacedItemData p) { return p.ID == plot.PlacedItemID; });
					bool known = plot.PlotID <= 0 || household.GardenPlots.Exists(delegate(GardenPlotData g) { return g.PlotID == plot.PlotID; });
					if (!placed || !known)
					{
						error = (int)eBraveBexError.NOT_FOUND;
					}
				}
			}
			if (error != (int)eBraveBexError.NO_ERROR || plots == null)
			{
				int failure = error;
				Answer(delegate { callback(failure, new long[0]); });
				return;
			}
			long[] ids = new long[plots.Length];
			for (int i = 0; i < plots.Length; i++)
			{
				GardenPlotData plot = plots[i];
				GardenPlotData stored = household.GardenPlots.Find(delegate(GardenPlotData g) {
					return (plot.PlotID > 0) ? g.PlotID == plot.PlotID : (g.PlacedItemID == plot.PlacedItemID && g.Position == plot.Position);
				});
				if (stored == null)
				{
					stored = new GardenPlotData();
					stored.PlotID = _nextId++;
					household.GardenPlots.Add(stored);
				}
				stored.PlacedItemID = plot.PlacedItemID;
				stored.Position = plot.Position;
				stored.PlotType = plot.PlotType;
				stored.PlantedTime = plot.PlantedTime;
				stored.WateredTime = plot.WateredTime;
				ids[i] = stored.PlotID;
			}
			Answer(delegate { callback((int)eBraveBexError.NO_ERROR, ids); });
		}

		/// <summary>Takes a placed garden out of the house together with all its plots; answers the error.</summary>
		public void RemoveGardenPlotsByGardenID(string session, long placedItemId, Action<int> callback)
		{
			ServerHousehold household;
			int error = FindHousehold(session, out household);
			if (error == (int)eBraveBexError.NO_ERROR)
			{
				household.GardenPlots.RemoveAll(delegate(GardenPlotData g) { return g.PlacedItemID == placedItemId; });
				if (household.PlacedItems.RemoveAll(delegate(PlacedItemData p) { return p.ID == placedItemId; }) == 0)
				{
					error = (int)eBraveBexError.NOT_FOUND;
				}
			}
			Answer(delegate { callback(error); });
		}

		/// <summary>Sends a gift from the session's household to a friend (kept in the household's sent gifts); answers the error,
		/// NOT_FOUND for a gift with no recipient.</summary>
		public void SendGift(string session, SendGiftInput gift, Action<int> callback)
		{
			ServerHousehold household;
			int error = FindHousehold(session, out household);
			if (error == (int)eBraveBexError.NO_ERROR && (gift == null || string.IsNullOrEmpty(gift.RecipientID)))
			{
				error = (int)eBraveBexError.NOT_FOUND;
			}
			if (error == (int)eBraveBexError.NO_ERROR)
			{
				SendGiftInput sent = new SendGiftInput();
				sent.GiftID = gift.GiftID;
				sent.RecipientID = gift.RecipientID;
				household.SentGifts.Add(sent);
			}
			Answer(delegate { callback(error); });
		}

		/// <summary>A child of the session's household leaves the house for good (leavingType 3 college, 4 work, 5 married to the child
		/// of the Facebook friend friendId): it becomes an old kid of that type; answers the error, NOT_FOUND for no such child.</summary>
		public void ChildLeavesHome(string session, long characterId, int leavingType, long friendId, Action<int> callback)
		{
			ServerHousehold household;
			int error = FindHousehold(session, out household);
			ServerCharacter child = GetCharacter(characterId);
			if (error == (int)eBraveBexError.NO_ERROR && (child == null || !household.CharacterIds.Contains(characterId) || child.Data.CharacterType != 2))
			{
				error = (int)eBraveBexError.NOT_FOUND;
			}
			if (error == (int)eBraveBexError.NO_ERROR)
			{
				child.Data.CharacterType = leavingType;
				household.CharacterIds.Remove(characterId);
				household.OldKidIds.Add(characterId);
				household.OldKidFriendIds[characterId] = friendId;
			}
			Answer(delegate { callback(error); });
		}

		/// <summary>Stores the state of one of the session's household's items (a vehicle's fuel, a garden's growth), replacing the
		/// stored one; answers the error.</summary>
		public void UpdateItemState(string session, long itemId, int state, Action<int> callback)
		{
			ServerHousehold household;
			int error = FindHousehold(session, out household);
			if (error == (int)eBraveBexError.NO_ERROR)
			{
				household.ItemStates[itemId] = state;
			}
			Answer(delegate { callback(error); });
		}
		#endregion

		private string NewSession(ServerAccount account)
		{
			string session = Guid.NewGuid().ToString("N");
			_sessions[session] = account;
			return session;
		}

		private int FindHousehold(string session, out ServerHousehold household)
		{
			household = null;
			ServerAccount account;
			if (!_sessions.TryGetValue(session ?? string.Empty, out account))
			{
				return (int)eBraveBexError.SESSION_EXPIRED;
			}
			household = GetHousehold(account.HouseholdId);
			return household == null ? (int)eBraveBexError.NOT_FOUND : (int)eBraveBexError.NO_ERROR;
		}

		private static PlacedItemData Copy(PlacedItemData item)
		{
			PlacedItemData copy = new PlacedItemData();
			copy.ID = item.ID;
			copy.ItemID = item.ItemID;
			copy.PosX = item.PosX;
			copy.PosY = item.PosY;
			copy.Orientation = item.Orientation;
			return copy;
		}

		private static GardenPlotData Copy(GardenPlotData plot)
		{
			GardenPlotData copy = new GardenPlotData();
			copy.PlotID = plot.PlotID;
			copy.PlacedItemID = plot.PlacedItemID;
			copy.Position = plot.Position;
			copy.PlotType = plot.PlotType;
			copy.PlantedTime = plot.PlantedTime;
			copy.WateredTime = plot.WateredTime;
			return copy;
		}

		private static long VersionNumber(string version)
		{
			long number;
			return long.TryParse(version, out number) ? number : 0;
		}

		private static CharacterData Copy(CharacterData data)
		{
			CharacterData copy = new CharacterData();
			copy.Name = data.Name;
			copy.Gender = data.Gender;
			copy.BodyType = data.BodyType;
			copy.HairStyle = data.HairStyle;
			copy.Outfit = data.Outfit;
			copy.Accessory = data.Accessory;
			copy.CharacterType = data.CharacterType;
			copy.Positives = data.Positives;
			copy.Energy = data.Energy;
			copy.Birthday = data.Birthday;
			if (data.Careers != null)
			{
				copy.Careers = new List<CareerData>();
				foreach (CareerData career in data.Careers)
				{
					copy.Careers.Add(Copy(career));
				}
			}
			copy.CurrentCareer = data.CurrentCareer == null ? null : Copy(data.CurrentCareer);
			return copy;
		}

		private static CareerData Copy(CareerData career)
		{
			CareerData copy = new CareerData();
			copy.CareerType = career.CareerType;
			copy.NumWorked = career.NumWorked;
			return copy;
		}

		/// <summary>Runs an answer on the next frame.</summary>
		private static void Answer(Action answer)
		{
			GameServerPump.Later(answer);
		}
	}

	/// <summary>An account as the server keeps it.</summary>
	public class ServerAccount
	{
		public readonly string UserName;
		public readonly string Password;
		public readonly string Email;
		public long HouseholdId;
		public readonly List<string> RedeemedCodes = new List<string>();

		public ServerAccount(string userName, string password, string email)
		{
			UserName = userName;
			Password = password;
			Email = email;
		}
	}

	/// <summary>A household as the server keeps it.</summary>
	public class ServerHousehold
	{
		public readonly long Id;
		public readonly string UserName;
		public int BankBalance;
		public int HouseType;
		public readonly List<long> CharacterIds = new List<long>();
		// Kids who left the house: their character ids and, by id, the Facebook id of the friend whose child each married (-1 for none).
		public readonly List<long> OldKidIds = new List<long>();
		public readonly Dictionary<long, long> OldKidFriendIds = new Dictionary<long, long>();
		public readonly List<long> OwnedItems = new List<long>();
		public int FoodSupply;
		public int PetFoodSupply;
		public int VitaminSupply;
		public int LemonSupply;
		public int Cleanliness;
		public readonly List<long> ActiveItems = new List<long>();
		public readonly List<PlacedItemData> PlacedItems = new List<PlacedItemData>();
		// When each timed action (TimedActionType id, object) was last used.
		public readonly List<TimedActionData> TimedActions = new List<TimedActionData>();
		// The plots of the placed gardens, and the gifts sent to friends.
		public readonly List<GardenPlotData> GardenPlots = new List<GardenPlotData>();
		public readonly List<SendGiftInput> SentGifts = new List<SendGiftInput>();
		// The state of each item by item id (a vehicle's fuel, a garden's growth, a quest value).
		public readonly Dictionary<long, int> ItemStates = new Dictionary<long, int>();
		// Every purchase and sale, in order.
		public readonly List<ServerTrade> Purchases = new List<ServerTrade>();
		public readonly List<ServerTrade> Sales = new List<ServerTrade>();

		public ServerHousehold(long id, string userName)
		{
			Id = id;
			UserName = userName;
		}
	}

	/// <summary>A purchase or a sale: the item and its price.</summary>
	public class ServerTrade
	{
		public readonly long ItemId;
		public readonly int Price;

		public ServerTrade(long itemId, int price)
		{
			ItemId = itemId;
			Price = price;
		}
	}

	/// <summary>A character as the server keeps it (a copy of what the client sent).</summary>
	public class ServerCharacter
	{
		public readonly long Id;
		public readonly long HouseholdId;
		public CharacterData Data;

		public ServerCharacter(long id, long householdId, CharacterData data)
		{
			Id = id;
			HouseholdId = householdId;
			Data = data;
		}
	}

	/// <summary>
	/// Hidden, kept across loads: runs each server answer on the frame after the request.
	/// </summary>
	public class GameServerPump : MonoBehaviour
	{
		private static GameServerPump _pump;

		public static void Later(Action answer)
		{
			if (_pump == null)
			{
				GameObject go = new GameObject("GameServer");
				DontDestroyOnLoad(go);
				_pump = go.AddComponent<GameServerPump>();
			}
			_pump.StartCoroutine(NextFrame(answer));
		}

		private static IEnumerator NextFrame(Action answer)
		{
			yield return null;
			answer();
		}
	}
}
