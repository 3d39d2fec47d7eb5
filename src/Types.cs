/// <summary>
/// Groups plain string and int constant sets used as enumerations for actions, sex, pet, item
/// rarity, minigame difficulty, career, Facebook permission, plant stage and quest action. Some
/// sets add name conversion helpers. eItemRarity maps rarity names to ints both ways. ePlantStage
/// builds and parses asset keys of the form "garden:...". eFacebookPermission turns a status string
/// into -1, 0 or 1.
/// </summary>
public class eActionType
{
	public const string WORK = "work";
	public const string SIT = "sit";
	public const string RAKE = "rake";
	public const string SWEEP = "sweep";
	public const string GARDENING = "gardening";
	public const string ZEN_RAKE = "zenRake";
	public const string WATCH_TV = "watch_tv";
	public const string IDLE = "idle";
	public const string PLAY = "play";
	public const string EAT = "eat";
	public const string COOK = "cook";
	public const string EXERCISE = "exercise";
	public const string REPAIR = "repair";
	public const string DANCE = "dance";
	public const string TALK = "talk";
	public const string SLEEP = "sleep";
	public const string STOP = "stop";
	public const string SWIM = "swim";
	public const string SHOWER = "shower";
	public const string OPEN_PAPER = "openPaper";
	public const string OPEN_INBOX = "openInbox";
	public const string INTERACT_WITH_PET = "interactPet";
	public const string FEED_PET = "feedPet";
	public const string TAKE_VITAMIN = "takeVitamin";
	public const string PICKUP_COIN = "coin";
	public const string ICE_CREAM = "iceCream";
	public const string PICK_FLOWER = "pickFlower";
	public const string FILL_VASE = "fillVase";
	public const string PLAY_IN_SAND = "playSand";
	public const string PLAY_TRAMPOLINE = "playTrampoline";
	public const string ANIMATE_OBJECT = "animate";
	public const string SIT_IN_STAND = "sitInStand";
	public const string SELL_LEMONADE = "sellLemonade";
	public const string PICKUP_LEMON = "lemon";
	public const string OPEN_FRIDGE = "openFridge";
	public const string WASH_DISHES = "washDishes";
	public const string DIG_FOR_TREASURE = "digForTreasure";
	public const string START_TREASURE_HUNT = "startTreasureHunt";
	public const string SAUNA_SIT = "saunaSit";
	public const string HAPPY_ICON = "happyIcon";
	public const string PLANT_HARVEST = "plantHarvest";
	public const string ENTER_ATTIC = "enterAttic";
	public const string ENTER_APPRAISAL = "enterAppraisal";
	public const string ENTER_HOG = "enterHOG";
}

public class eSexType
{
	public const int male = 0;
	public const int female = 1;
}

public class ePetType
{
	public const int dog = 0;
	public const int cat = 1;
}


/// <summary>
/// The rarity constants are ints stored in data, and the helpers below convert them to and from
/// names.
/// </summary>
public class eItemRarity : UnityEngine.MonoBehaviour
{
	public const int never = 0;
	public const int always = 1;
	public const int common = 2;
	public const int uncommon = 3;
	public const int rare = 4;

	/// <summary>
	/// Values outside 0 to 4 return an empty string.
	/// </summary>
	public static string GetNameByType(int type)
	{
		string result = string.Empty;

		switch (type)
		{
			case never:
				result = "Never";
				break;
			case always:
				result = "Always";
				break;
			case common:
				result = "Common";
				break;
			case uncommon:
				result = "Uncommon";
				break;
			case rare:
				result = "Rare";
				break;
		}

		return result;
	}

	/// <summary>
	/// Matches case-insensitively and returns -1 for an unknown name. A null name throws at
	/// ToLower.
	/// </summary>
	public static int GetTypeByName(string type)
	{
        string cmpName = type.ToLower();
        if (cmpName == "never")
        {
            return never;
        }
        else if (cmpName == "always")
        {
            return always;
        }
        else if (cmpName == "common")
        {
            return common;
        }
        else if (cmpName == "uncommon")
        {
            return uncommon;
        }
        else if (cmpName == "rare")
        {
            return rare;
        }

		return -1;
	}
}

public class eMinigameDifficulty
{
	public const int EASY = 1;
	public const int MEDIUM = 2;
	public const int HARD = 3;
}

public class eCareerType
{
	public const int computing = 0;
	public const int finance = 1;
	public const int jewelry = 2;
	public const int writing = 3;
	public const int fashion = 4;
	public const int art = 5;
}

public class eFacebookPermission 
{
    public const int declined = -1;
    public const int unknown = 0;
    public const int granted = 1;
   
    /// <summary>
    /// Matches case-sensitively. Any other string, including null or "Granted", yields unknown (0).
    /// </summary>
    public static int GetStatus(string status)
    {
        if (status == "granted")
        {
            return granted;
        }
        else if (status == "declined")
        {
            return declined;
        }

        return unknown;
    }
}

public class ePlantStage
{
    /// <summary>
    /// Returned by getTypeByName for a key it does not recognise.
    /// </summary>
    public const int invalid = -1;
    public const int emptyPlot = 0; 
    public const int sprout = 1;        
    public const int growing = 2;    
    public const int full = 3;  
    public const int witheredStart = 4;
    public const int witheredComplete = 5;
    /// <summary>
    /// Has no case in getNameByType, so it produces an empty key there.
    /// </summary>
    public const int undetermined = 6;

    //stage names are used as keys to look up assets
    public static string getNameByType(int type, string plant = "")
    {
        // The stage decides the suffix. For example, growing with plant "Rose" gives
        // "garden:growingRose". invalid, undetermined and any other value hit the default and give
        // an empty string.
        string key = "garden:"; //common beginning for all keys

        switch (type)
        {
            case emptyPlot:
                key += "garden";
                break;
            case sprout:
                key += "sprout";
                break;
            case growing:
                key += "growing";
                if (plant != string.Empty) key += plant; //growing specific to a plant
                break;
            case full:
                // For full, the seed found by getPlantByName(plant) is checked. If its category
                // equals PlantSeedType.CATEGORY_FLOWER, a plant such as "Rose" yields
                // "garden:rose". Otherwise the plant name keeps its case.
                if (PlantSeedType.getPlantByName(plant).category == PlantSeedType.CATEGORY_FLOWER)
                {
                    plant = plant.ToLower();
                }
                key += plant; //plant specific
                break;
            case witheredStart:
                key += "withered1";
                break;
            case witheredComplete:
                key += "withered2";
                break;
            default:
                key = string.Empty;
                break;
        }

        return key;
    }

    /// <summary>
    /// The input is lowercased, so parsing ignores case. The order of checks matters:
    /// "garden:garden" is tested exactly before the generic "garden:" prefix, which would otherwise
    /// read it as full. The sprout, growing and withered substrings are tested first too, so
    /// "garden:growingrose" gives growing while "garden:rose" falls through to full.
    /// </summary>
    public static int getTypeByName(string type)
    {
        string cmpName = type.ToLower();
        if (cmpName == "garden:garden")
        {
            return emptyPlot;
        }
        else if (cmpName.Contains("sprout"))
        {
            return sprout;
        }
        else if (cmpName.Contains("growing"))
        {
            return growing;
        }
        else if (cmpName.Contains("withered1"))
        {
            return witheredStart;
        }
        else if (cmpName.Contains("withered2"))
        {
            return witheredComplete;
        }
        else if (cmpName.Contains("garden:"))
        {
            return full;
        }

        return invalid;
    }
}

public class eQuestActionType
{
    /// <summary>
    /// Plain ints from 0 to 17, so quest data can store and compare them directly as numbers.
    /// </summary>
    public const int promotion = 0;
    public const int purchaseItem = 1;
    public const int purchaseInsurance = 2;
    public const int clean = 3;
    public const int marriage = 4;
    public const int child = 5;
    public const int marryChild = 6;
    public const int happiness = 7;
    public const int inviteFriend = 8;
    public const int visitFriend = 9;
    public const int sendGift = 10;
    public const int exercise = 11;
    public const int sendBouquet = 12;
    public const int childToCollege = 13;
    public const int childToJob = 14;
    public const int purchaseNewHouse = 15;
    public const int eatMeal = 16;
    public const int playMinigame = 17;
}
