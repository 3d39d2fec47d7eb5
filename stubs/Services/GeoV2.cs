// Stand-in for the outside location-and-weather lookup service (GeoV2) and its answer; no network: it answers from Services/weather.xml.
using System.IO;
using System.Xml;
using UnityEngine;

/// <summary>
/// Looks up the local weather when made. The answer comes from the data file (Services/weather.xml
/// beside the program, else stubs/Services/weather.xml in the repository): weather condition 1..16,
/// temperature; with reachable false (or no file) the lookup fails and returnData stays null.
/// </summary>
public class GeoV2
{
	public GeoWeatherData returnData;

	public GeoV2()
	{
		string path = PlayerHost.DataFile("Services", "weather.xml");
		if (!File.Exists(path))
		{
			Debug.LogWarning("GeoV2: no data file at " + path);
			return;
		}
		XmlDocument doc = new XmlDocument();
		doc.Load(path);
		XmlElement weather = doc.DocumentElement;
		if (weather.GetAttribute("reachable") == "true")
		{
			returnData = new GeoWeatherData();
			returnData.condition = int.Parse(weather.GetAttribute("condition"));
			returnData.temperature = int.Parse(weather.GetAttribute("temperature"));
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
