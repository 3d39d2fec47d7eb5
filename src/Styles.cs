/// <summary>
/// Names the outfit styles; ALL is the pool a round's target style is drawn from.
/// </summary>
public class Styles
{
	public const string CASUAL = "casual";
	public const string EVENING = "evening";
	public const string MODEST = "modest";
	public const string PUNK = "punk";
	public const string SUMMER = "summer";

	public static string[] ALL = new []{ CASUAL, EVENING, MODEST, PUNK, SUMMER };
}
