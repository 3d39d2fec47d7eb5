/*
 * Defines twelve named weather singletons and loads each one's temperature range and disaster
 * likelihoods from XML. The static initFromXML builds a name-keyed dictionary and hands each
 * matching node to the instance initFromXML. That method parses minTemp, maxTemp and the child
 * disaster entries. getTypeByName reads the dictionary, so the static load must come first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WeatherType
{
	public static WeatherType WINDY = new WeatherType("Windy");
	public static WeatherType SNOWY_SUNNY_CLOUDY = new WeatherType("SnowySunnyCloudy");
	public static WeatherType SUNNY_WINTRY_MIX = new WeatherType("SunnyWintryMix");
	public static WeatherType SNOW_GREY_CLOUDS = new WeatherType("SnowGreyClouds");
	public static WeatherType LIGHTNING = new WeatherType("Lightning");
	public static WeatherType TORNADO = new WeatherType("Tornado");
	public static WeatherType SNOW_WINDY = new WeatherType("SnowWindy");
	public static WeatherType SUNNY = new WeatherType("Sunny");
	public static WeatherType CLOUDY = new WeatherType("Cloudy");
	public static WeatherType SUNNY_CLOUDY = new WeatherType("SunnyCloudy");
	public static WeatherType RAIN = new WeatherType("Rain");
	public static WeatherType SUNNY_GREY_CLOUDS = new WeatherType("SunnyGreyClouds");

	private static Dictionary<string, WeatherType> _allTypes;

	public string name;
	public int minTemp;
	public int maxTemp;
	public List<DisasterEffect> disasterEffects = new List<DisasterEffect>();

	public static Dictionary<string, WeatherType> allTypes
	{
		get
		{
			return _allTypes;
		}
	}

	public WeatherType(string name)
	{
		this.name = name;
	}

	/// <summary>
	/// Recreates the dictionary on each call. Dictionary.Add throws if two static types share a
	/// name.
	/// </summary>
	public static void initFromXML(XMLNodeList xml)
	{
		// map the known types by name
		_allTypes = new Dictionary<string, WeatherType>();
		_allTypes.Add(WINDY.name, WINDY);
		_allTypes.Add(SNOWY_SUNNY_CLOUDY.name, SNOWY_SUNNY_CLOUDY);
		_allTypes.Add(SUNNY_WINTRY_MIX.name, SUNNY_WINTRY_MIX);
		_allTypes.Add(SNOW_GREY_CLOUDS.name, SNOW_GREY_CLOUDS);
		_allTypes.Add(LIGHTNING.name, LIGHTNING);
		_allTypes.Add(TORNADO.name, TORNADO);
		_allTypes.Add(SNOW_WINDY.name, SNOW_WINDY);
		_allTypes.Add(SUNNY.name, SUNNY);
		_allTypes.Add(CLOUDY.name, CLOUDY);
		_allTypes.Add(SUNNY_CLOUDY.name, SUNNY_CLOUDY);
		_allTypes.Add(RAIN.name, RAIN);
		_allTypes.Add(SUNNY_GREY_CLOUDS.name, SUNNY_GREY_CLOUDS);

		// add stuff to our types
		foreach (XMLNode node in xml)
		{
			WeatherType typeToSet = getTypeByName(node.attributes["name"]);

			if (typeToSet != null)
			{
				// Effects are appended to the shared instance's list and the list is not cleared,
				// so loading twice adds the entries again.
				typeToSet.initFromXML(node);
			}
			else
			{
				Debug.Log("ERROR parsing Insurance.  Could not find Insurance named: " + node.attributes["name"]);
			}
		}
	}

	public static WeatherType getTypeByName(string typeName)
	{
		// Reading the still-null dictionary throws if the static initFromXML has not run.
		if(_allTypes.ContainsKey(typeName) == true)
		{
			return _allTypes[typeName];
		}

		return null;
	}

	public void initFromXML(XMLNode xml)
	{
		minTemp = Convert.ToInt32(xml.attributes["minTemp"]);
		maxTemp = Convert.ToInt32(xml.attributes["maxTemp"]);
		XMLNodeList children = xml.children;

		foreach (XMLNode child in children)
		{
			DisasterType type = DisasterType.getTypeByName(child.attributes["name"]);
			// The range is split on '-'. For example, "10-30" creates DisasterEffect(type, 10,
			// 30).
			string range = child.attributes["percentLikelyHood"];
			string[] rangeParts = range.Split('-');
			DisasterEffect effect = new DisasterEffect(type, Convert.ToInt32(rangeParts[0]), Convert.ToInt32(rangeParts[1]));
			disasterEffects.Add(effect);
		}
	}

	/// <summary>
	/// Scales Unity's Random.value, which runs from 0 to 1 inclusive, across the range and
	/// truncates. For example, min 50, max 80 and value 0.5 give 65. maxTemp is reached only when
	/// the value is exactly 1.
	/// </summary>
	public int getRandomTemp()
	{
		int totalDif = maxTemp - minTemp;
		return (int)(UnityEngine.Random.value * totalDif + minTemp);
	}

    public string toString()
    {
        return "WeatherType: " + this.name + " minTemp: " + minTemp + " maxTemp: " + maxTemp + "   Disasters: " + disasterEffects;
    }
}
