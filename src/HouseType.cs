/*
 * Maps house style enums to XML asset ids and builds one description per style from a house-data
 * XML node. Init reads each house child and stores a new entry at the array slot given by its id;
 * allTypes logs an error when it is read before Init but still returns the array.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class HouseType
{
	public int id;
	public string name;
	public string url;
	public string description;

	public static string GetHouseXmlAssetId(eHouseType type)
	{
		switch (type)
		{
			case eHouseType.CAPE:
				return "CapeStyleHouse";
			case eHouseType.RANCH:
				return "RanchHouse";
			case eHouseType.MODERN:
				return "ModernHouse";
			case eHouseType.VICTORIAN:
				return "VictorianHouse";
		}

		// Reached for NUM_HOUSE_TYPES or any int cast to the enum outside the four styles.
		throw new Exception("Failed to Get House Xml Asset Id");
	}

	private static HouseType[] _allTypes = new HouseType[(int)eHouseType.NUM_HOUSE_TYPES];

	public static HouseType[] allTypes
	{
		get
		{
			if (_bInitialized == false)
			{
				Debug.LogError("AllHouseTypeDescriptions data not ready yet.  Either don't try to access it so early, or go back and make sure its available sooner.");
			}

			return _allTypes;
		}
	}

	private static bool _bInitialized = false;

	public static void Init(XMLNode i_houseTypeXmlData)
	{
		XPath parser = new XPath();

		XMLNodeList houseTypeXmlDataList = parser.parse(i_houseTypeXmlData, "house");

		foreach (XMLNode houseNode in houseTypeXmlDataList)
		{
			// A missing attribute keeps these defaults, so a house with no id is stored in slot 0;
			// unknown attribute keys are ignored by the switch.
			int id = 0;
			string name = string.Empty;
			string url = string.Empty;
			string description = string.Empty;
			foreach (KeyValuePair<string, string> entry in houseNode.attributes)
			{
				switch(entry.Key)
				{
					case "id":
					id = Convert.ToInt32(entry.Value);
					break;
					case "name":
					name = entry.Value;
					break;
					case "url":
					url = entry.Value;
					break;
					case "description":
					description = entry.Value;
					break;
				}
			}

			// The id indexes a 4-slot array, so ids must be 0 to 3: a larger id throws, and a
			// repeated id replaces the earlier entry.
			_allTypes[id] = new HouseType();
			_allTypes[id].id = id;
			_allTypes[id].name = name;
			_allTypes[id].url = url;
			_allTypes[id].description = description;
		}

		_bInitialized = true;
	}

	public enum eHouseType
	{
		CAPE,
		RANCH,
		MODERN,
		VICTORIAN,
		NUM_HOUSE_TYPES
	}
}
