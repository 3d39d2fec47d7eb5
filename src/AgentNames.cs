/// <summary>
/// Fixed first names for one male and one female agent.
/// </summary>
public class AgentNames {
	public const string MALE_1 = "Robert";
	public const string FEMALE_1 = "Sarah";
}
