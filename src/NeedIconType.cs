/// <summary>
/// Defines the household need icons as static instances, each a name with a priority number, and
/// turns a need into a short phrase for display text.
/// </summary>
public class NeedIconType 
{
	public string name;
	public int priority;
	
	public NeedIconType(string name, int priority)
	{
		this.name = name;
		this.priority = priority;
	}
	
	/// <summary>
	/// Priorities are 1 (REPAIR, REPAIR_AUTO), 2 (WORK), 3 (CLEAN, PET_FOOD) and 4 for the rest, so
	/// several needs share a value.
	/// </summary>
	public static NeedIconType CLEAN = new NeedIconType("clean", 3);
	public static NeedIconType EAT = new NeedIconType("eat", 4);
	public static NeedIconType FITNESS = new NeedIconType("fitness", 4);
	public static NeedIconType REPAIR = new NeedIconType("repair", 1);
	public static NeedIconType INTERACTION = new NeedIconType("interaction", 4);
	public static NeedIconType RECREATION = new NeedIconType("recreation", 4);
	public static NeedIconType SHOWER = new NeedIconType("shower", 4);
	public static NeedIconType SLEEP = new NeedIconType("sleep", 4);
	public static NeedIconType SPEND_MONEY = new NeedIconType("spendMoney", 4);
	public static NeedIconType WORK = new NeedIconType("work", 2);
	public static NeedIconType REPAIR_AUTO = new NeedIconType("repairAuto", 1);
	public static NeedIconType PET_FOOD = new NeedIconType("petFood", 3);
	
	//for debugging
	public string toString()
	{
		// Plain method, not a ToString override.
		return "NeedIcon: " + name + " priority:" + priority;
	}
	
	/// <summary>
	/// Matches on the name string, so any instance with a listed name gets that phrase; an unknown
	/// name gives 'something' and a null need throws.
	/// </summary>
	public static string GetDescriptionOfNeed(NeedIconType need)
	{
		string needDescription;
		
		switch(need.name)
		{
			case "clean": needDescription = "clean up";
				break;
			case "eat": needDescription = "eat";
				break;
			case "fitness": needDescription = "exercise";
				break;	
			case "repair": needDescription = "fix the house";
				break;
			case "repairAuto": needDescription = "fix a vehicle";
				break;
			case "interaction": needDescription = "talk to family";
				break;
			case "recreation": needDescription = "relax";
				break;
			case "shower": needDescription = "shower";
				break;
			case "sleep": needDescription = "sleep";
				break;
			case "spendMoney": needDescription = "buy new things";
				break;
			case "work": needDescription = "work";
				break;
			case "petFood": needDescription = "feed the pets";
				break;
			default: needDescription = "something";
				break;
		}
		
		return needDescription;
	}
	
}
