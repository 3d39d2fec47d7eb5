/*
 * Holds nine fixed garden seed types and loads their category, prices, food value and grow and
 * wilt times from XML. initFromXML fills a static array in which each type's typeID is its slot,
 * and every lookup reads that array, so it must run first. Times are converted to milliseconds at
 * load, and the growTime and wiltTime properties return them unless GardenPlotManager's override
 * flag is set.
 */
using UnityEngine;
using System;

public class PlantSeedType 
{
	private static PlantSeedType[] _allTypes;

	public string name;
	public int typeID;
	public string category;
	public int price;
	public int saleValue;
	public int foodValue;
	private float _growTime;
	private float _wiltTime;
	
	
	public PlantSeedType(string name, int typeID)
	{
		this.name = name;
		this.typeID = typeID;
	}
	
	public static PlantSeedType DIRT = new PlantSeedType("Dirt", 0);
	public static PlantSeedType CARROT = new PlantSeedType("Carrot", 1);
	public static PlantSeedType LETTUCE = new PlantSeedType("Lettuce", 2);
	public static PlantSeedType POTATO = new PlantSeedType("Potato", 3);
	public static PlantSeedType TOMATO = new PlantSeedType("Tomato", 4);
	
	public static PlantSeedType IRIS = new PlantSeedType("Iris", 5);
	public static PlantSeedType DAISY = new PlantSeedType("Daisy", 6);
	public static PlantSeedType SUNFLOWER = new PlantSeedType("Sunflower", 7);
	public static PlantSeedType TULIP = new PlantSeedType("Tulip", 8);
	
	public static string CATEGORY_VEGETABLE = "vegetable";
	public static string CATEGORY_FLOWER = "flower";
	
	public static PlantSeedType[] allTypes 
	{
		get {return _allTypes;}
	}
	
	
	
	public static void initFromXML(XMLNodeList plantSeeds)
	{
		// Nine slots for typeIDs 0 to 8; every slot must be filled, since getPlantByName reads
		// .name on each element.
		_allTypes = new PlantSeedType[9];
		
		_allTypes[DIRT.typeID] = DIRT;
		_allTypes[CARROT.typeID] = CARROT;
		_allTypes[LETTUCE.typeID] = LETTUCE;
		_allTypes[POTATO.typeID] = POTATO;
		_allTypes[TOMATO.typeID] = TOMATO;
		_allTypes[IRIS.typeID] = IRIS;
		_allTypes[DAISY.typeID] = DAISY;
		_allTypes[SUNFLOWER.typeID] = SUNFLOWER;
		_allTypes[TULIP.typeID] = TULIP;
		
		foreach (XMLNode htNode in plantSeeds)
		{
			PlantSeedType plant = getPlantByName((htNode.attributes["name"]));
			if (plant != null)
			{
				if (htNode.attributes.ContainsKey("category")) {plant.category = htNode.attributes["category"];}
				
				//manually double check to make sure the category was typed all lowercase
				if (plant.category != CATEGORY_VEGETABLE && plant.category != CATEGORY_FLOWER && plant != DIRT)
				{
					// Also fires when the category attribute is missing, because category then
					// stays null; DIRT is exempt, and loading continues after the log.
					Debug.LogError("ERROR: a plant seed type has an invalid category in the xml.  plant's name: " + plant.name + "  xml entered category: " + plant.category);
				}
				
				if (htNode.attributes.ContainsKey("price")) {plant.price = Convert.ToInt32(htNode.attributes["price"]);}
				if (htNode.attributes.ContainsKey("saleValue")) {plant.saleValue = Convert.ToInt32(htNode.attributes["saleValue"]);}
				if (htNode.attributes.ContainsKey("foodValue")) {plant.foodValue = Convert.ToInt32(htNode.attributes["foodValue"]);}
				// Both times go through parseTimeString, so they are stored in milliseconds.
				if (htNode.attributes.ContainsKey("growTime")) {plant._growTime = parseTimeString(htNode.attributes["growTime"]);}
				if (htNode.attributes.ContainsKey("wiltTime")) {plant._wiltTime = parseTimeString(htNode.attributes["wiltTime"]);}
			}
			else
			{ 
				Debug.LogError("ERROR parsing Plant Seed Types.  Could not find plant named: " + htNode.attributes["name"]);
			}
		}
	}
	
	//times are specified in the xml as amount:unit (days, hours, minutes or seconds), or "never"
	private static float parseTimeString(string timeString)
	{
		// 'never' is stored as 0, the same value a plant has when the attribute is absent.
		if (timeString == "never") {return 0;}
		
		string[] split = timeString.Split(':');
		// Convert.ToUInt32 throws on a negative or non-numeric amount, and a string without ':'
		// has no split[1] and throws as well.
		float time = (float)Convert.ToUInt32(split[0]);
		string unit = split[1];
		// Lowercasing lets 'Hours' match; an unknown unit leaves the amount unconverted.
		unit = unit.ToLower();
		//convert all time units to milliseconds
		switch (unit)
		{
			case "days":
				time = time * 1000f * 60f * 60f * 24f;
				break;
			// For '2:hours': 2 × 1000 × 60 × 60 = 7,200,000 ms.
			case "hours":
				time = time * 1000f * 60f * 60f;
				break;
			case "minutes":
				time = time * 1000f * 60f;
				break;
			case "seconds":
				time = time * 1000f;
				break;
		}
		
		return time;
	}
	
	
	
	public static PlantSeedType getPlantByName(string plantName)
	{
		for (int i=0; i<_allTypes.Length; i++)
		{
			if (_allTypes[i].name == plantName) {return _allTypes[i];}
		}
		return null;
	}
	
	/// <summary>
	/// Case-insensitive substring search in the fixed order below, where the first match wins:
	/// 'Seed_Tomato' returns TOMATO, and a string holding both 'dirt' and 'carrot' returns DIRT.
	/// Returns null when no name appears.
	/// </summary>
	public static PlantSeedType getPlantByNameEmbedded(string i_fullString)
	{
		string stringLowerCase = i_fullString.ToLower();
		
		if(stringLowerCase.Contains("dirt"))
		{
			return DIRT;
		}
		
		if(stringLowerCase.Contains("carrot"))
		{
			return CARROT;
		}
		
		if(stringLowerCase.Contains("lettuce"))
		{
			return LETTUCE;
		}
		
		if(stringLowerCase.Contains("potato"))
		{
			return POTATO;
		}
		
		if(stringLowerCase.Contains("tomato"))
		{
			return TOMATO;
		}
		
		if(stringLowerCase.Contains("iris"))
		{
			return IRIS;
		}
		
		if(stringLowerCase.Contains("daisy"))
		{
			return DAISY;
		}
		
		if(stringLowerCase.Contains("sunflower"))
		{
			return SUNFLOWER;
		}
		
		if(stringLowerCase.Contains("tulip"))
		{
			return TULIP;
		}
		
		return null;
	}
	
	//Each plant type has its own unique num
	public static PlantSeedType getPlantByTypeId(int typeId)
	{
		// Direct index with no range check; ids outside 0 to 8 throw.
		return _allTypes[typeId];
	}
	
	public float growTime
	{
		get
		{
			// if this flag is true, then ignore any growth and wilt times in data
			// and use a generic 60 seconds time for all plants
			if (GardenPlotManager.Instance.overrideGrowWiltTimes)
			{
				// Given in milliseconds, the same unit parseTimeString stores.
				return 1000f * 60f;
			}
			else
			{
				return this._growTime;
			}
		}
	}
	
	public float wiltTime
	{
		get 
		{
			// if this flag is true, then ignore any growth and wilt times in data
			// and use a generic 60 seconds time for all plants
			if (GardenPlotManager.Instance.overrideGrowWiltTimes)
			{
				return 1000f * 60f;
			}
			else
			{
				return this._wiltTime;
			}
		}
	}
	
	//for debugging
	public string toString()
	{
		// Reads the growTime property, so it shows the override value when the flag is on and
		// needs GardenPlotManager.Instance.
		return "PlantSeedType:" + name + " growTime:" + growTime + " category:" + category + " price:" + price;
	}
	
	
}
