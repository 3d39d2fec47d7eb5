// Stand-in for the outside location-and-weather lookup service (GeoV2) and its answer; no network: it answers from a setting.

/// <summary>
/// Looks up the local weather when made. The answer comes from the settings below (weather
/// condition 1..16, temperature); with Reachable false the lookup fails and returnData stays null.
/// </summary>
public class GeoV2
{
	public static int Condition = 1;
	public static int Temperature = 70;
	public static bool Reachable = true;

	public GeoWeatherData returnData;

	public GeoV2()
	{
		if (Reachable)
		{
			returnData = new GeoWeatherData();
			returnData.condition = Condition;
			returnData.temperature = Temperature;
		}
	}
}

/// <summary>
/// The weather at the player's location: a condition code 1..16 and a temperature.
/// </summary>
public class GeoWeatherData
{
	public int condition;
	public int temperature;
}
