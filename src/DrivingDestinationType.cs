/*
 * Provides four fixed destinations, each with a sprite animation index that doubles as its slot in
 * a static array, and loads their positives, energy and cleanliness from XML by name. initFromXML
 * must run before either lookup, since both read the array it builds.
 */
using UnityEngine;
using System;

public class DrivingDestinationType 
{
	private static DrivingDestinationType[] _allTypes;
	public string name;
	public int spriteAnimIndex;
	public int positives;
	public int energy;
	public int cleanliness;
	
	
	public DrivingDestinationType(string i_name, int i_spriteAnimIndex)
	{
		name = i_name;
		spriteAnimIndex = i_spriteAnimIndex;
	}
	
	public static DrivingDestinationType SUPER_MARKET = new DrivingDestinationType("SuperMarket", 0);
	public static DrivingDestinationType HARDWARE_STORE = new DrivingDestinationType("HardwareStore", 1);
	public static DrivingDestinationType GYM = new DrivingDestinationType ("Gym", 2);
	public static DrivingDestinationType TOY_STORE = new DrivingDestinationType ("ToyStore", 3);





	public static DrivingDestinationType[] allTypes 
	{
		get {return _allTypes;}
	}
	
	
	public static void initFromXML(XMLNodeList destinations)
	{
		// Size 4 is the highest spriteAnimIndex, 3, plus one; a new destination needs a larger
		// array and its own assignment, and every slot must be filled because getDestinationByName
		// reads .name on each element.
		_allTypes = new DrivingDestinationType[4];
		
		_allTypes[SUPER_MARKET.spriteAnimIndex] = SUPER_MARKET;
		_allTypes[HARDWARE_STORE.spriteAnimIndex] = HARDWARE_STORE;
		_allTypes[GYM.spriteAnimIndex] = GYM;
		_allTypes[TOY_STORE.spriteAnimIndex] = TOY_STORE;
		
		foreach(XMLNode htNode in destinations)
		{
			DrivingDestinationType destination = getDestinationByName(htNode.attributes["name"]);
			if (destination != null)
			{
				// Each attribute is optional; a missing one keeps its current value, which is 0 on
				// the first load.
				if (htNode.attributes.ContainsKey("positives")) {destination.positives = Convert.ToInt32(htNode.attributes["positives"]);}
				if (htNode.attributes.ContainsKey("energy")) {destination.energy = Convert.ToInt32(htNode.attributes["energy"]);}
				if (htNode.attributes.ContainsKey("cleanliness")) {destination.cleanliness = Convert.ToInt32(htNode.attributes["cleanliness"]);}
			}
			else
			{ 
				Debug.LogError("ERROR parsing Driving Destination Types.  Could not find destination named: " + htNode.attributes["name"]);
			}
		}
	}
	

	
	/// <summary>
	/// Exact, case-sensitive match: 'Gym' finds GYM but 'gym' returns null.
	/// </summary>
	public static DrivingDestinationType getDestinationByName(string destinationName)
	{
		for (int i=0; i<_allTypes.Length; i++)
		{
			if (_allTypes[i].name == destinationName) {return _allTypes[i];}
		}
		return null;
	}
	
	public static DrivingDestinationType getDestinationBySpriteAnimIndex(int i_spriteAnimIndex)
	{
		// No range check, so an index outside 0 to 3 throws IndexOutOfRangeException.
		return _allTypes[i_spriteAnimIndex];

	}	
	
	public string toString()
	{
		return "DrivingDestinationType:" + name + " positives:" + positives + " energy:" + energy + " cleanliness:" + cleanliness;
	}
	
}
