/// <summary>
/// Groups item catalog ids and item type strings into named constants, with static properties that
/// return the ids of each vehicle or furniture group as arrays.
/// </summary>
public class ItemOwnType 
{
	//Named by item catalog id, not uid
	private const long CAR_1 = 430002;
	private const long CAR_2 = 430003;
	private const long BOAT_1 = 430000;
	private const long MOTORCYLE_1 = 430001;
	private const long MOTORCYLE_2 = 430004;
	private const long MOTORCYLE_3 = 430006;
	private const long POOL_1 = 410005;
	private const long POOL_2 = 410027;
	/// <summary>
	/// Public ids can be used directly; the private ones above are reachable only through the group
	/// arrays below.
	/// </summary>
	public const long DELUXE_GRILL = 410051;
	public const long TREADMILL = 410013;
	public const long TREADMILL_2 = 410060;
	public const long FLAT_SCREEN_TV = 410026;
	public const long CANOPY_BED = 410014;
	public const long VICTORIAN_SOFA = 410021;
	public const long GARDEN_FOUR_PLOT = 410156;
	public const string DINING_SET = "DinningSet";
	public const string GRILL_TYPE = "Grill";
	public const string STOVE_TYPE = "Stove";

    public const string SINK = "sink";

    // the order in which plates should appear in the dining table
    public static string[] PLATE_ORDER = {"NE", "SW", "SE", "NW", "S2", "N2"};

	
	/// <summary>
	/// Each property builds a new array on every read, so a caller changing its copy cannot alter
	/// the group.
	/// </summary>
	public static long[] cars{
		get{return new long[]{CAR_1, CAR_2};}
	}
	
	public static long[] boats{
		get{return new long[]{BOAT_1};}
	}
	
	public static long[] motorcycles{
		get{return new long[]{MOTORCYLE_1, MOTORCYLE_2, MOTORCYLE_3};}
	}
	
	public static long[] pools{
		get{return new long[]{POOL_1, POOL_2};}
	}
	
	public static long[] grills{
		get{return new long[]{DELUXE_GRILL};}
	}
	
	public static long[] plantGardens{
		get{return new long[]{GARDEN_FOUR_PLOT};}
	}
	
}
