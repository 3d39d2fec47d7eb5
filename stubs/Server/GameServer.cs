// Stand-in for the game's web server and its client proxy (no network here): accounts, characters, households and codes kept in memory for the run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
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
			get
			{
				string beside = Path.Combine(PlayerHost.DataRoot, "Server", "server.xml");
				if (File.Exists(beside))
				{
					return beside;
				}
				return Path.Combine(PlayerHost.DataRoot, "stubs", "Server", "server.xml");
			}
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
			data.CharacterIds = new List<long>(household.CharacterIds);
			data.Characters = new List<CharacterData>();
			foreach (long characterId in household.CharacterIds)
			{
				data.Characters.Add(Copy(GetCharacter(characterId).Data));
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

		/// <summary>Sells an owned item back: it leaves the owned and in-use lists; answers the error.</summary>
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

		public ServerHousehold(long id, string userName)
		{
			Id = id;
			UserName = userName;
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
