/*
 * Replaces placeholder keys in text with current household data: a family member's, spouse's or
 * child's name, a job position name or a bonus amount. init must be called first; it fills the key
 * list and caches the GlobalDataModel component that getReplacementText reads on every call.
 */
using UnityEngine;
using System.Collections.Generic;

public class KeyString{
	public const string FAMILY_MEMBER = "family member";
	public const string POSITION = "position";
	public const string SPOUSE = "Spouse";
	public const string CHILD = "child";
	public const string BONUS = "bonus";
	
	static private string[] _allKeys;
	
	static GlobalDataModel globalDataModel;
	
	public static void init()
	{
		_allKeys = new string[5];
		_allKeys[0] = FAMILY_MEMBER;
		_allKeys[1] = POSITION;
		_allKeys[2] = SPOUSE;
		_allKeys[3] = CHILD;
		_allKeys[4] = BONUS;
		// Find returns null when nothing exists at this path, and the GetComponent call would then
		// throw, so the scene must contain the object here.
		globalDataModel = GameObject.Find("Data Model/GlobalDataModel").GetComponent<GlobalDataModel>();
	}
	
	public static string[] allKeys
	{
		get { return _allKeys; }
	}
	
	public static string getReplacementText(string keyText)
	{
		return getReplacementText(keyText, false);
	}
	
	/// <summary>
	/// Unknown keys, and SPOUSE or CHILD with nobody to name, give an empty string; with forSpouse
	/// true, POSITION and BONUS read the spouse, so a spouse must exist.
	/// </summary>
	public static string getReplacementText(string keyText, bool forSpouse)
	{
		string replacementText = string.Empty;
		List<string> family = new List<string>();
		switch(keyText)
		{
		case FAMILY_MEMBER:
			family.Add(globalDataModel.houseHold.Player.Profile.Name);
			if(globalDataModel.houseHold.Spouse != null)
			{
				family.Add(globalDataModel.houseHold.Spouse.Profile.Name);
			}
			int kidLength = globalDataModel.houseHold.Kids.Count;
			for(int i = 0; i < kidLength; i++)
			{
				family.Add(globalDataModel.houseHold.Kids[i].Profile.Name);
			}
			// Scales Random.value by the member count and floors it: with player, spouse and one
			// kid (3 names), 0.5 gives 1.5, index 1, the spouse.
			int randIndex = (int) Mathf.Floor((Random.value * (float)family.Count));
			replacementText = family[randIndex];
			break;
		case POSITION:
			if(forSpouse)
			{
				 replacementText = globalDataModel.houseHold.Spouse.Position.name;
			}
			else
			{
				 replacementText = globalDataModel.houseHold.Player.Position.name;
			}
			break;
		case SPOUSE:
			if(globalDataModel.houseHold.Spouse != null)
			{
				replacementText = globalDataModel.houseHold.Spouse.Profile.Name;
			}
			break;
		case CHILD:
			// kidLength and randIndex share the switch block's scope with the FAMILY_MEMBER case,
			// so they are assigned here rather than redeclared.
			kidLength = globalDataModel.houseHold.Kids.Count;
			for(int i = 0; i < kidLength; i++)
			{
				family.Add(globalDataModel.houseHold.Kids[i].Profile.Name);
			}
			randIndex = (int)Mathf.Floor((Random.value * (float)family.Count));
			if(family.Count > 0)
			{
				replacementText = family[randIndex];

			}
			break;
		case BONUS:
			if(forSpouse)
			{
				// The rate is followed by ' coins', so a rate of 50 becomes '50 coins'.
				replacementText = globalDataModel.houseHold.Spouse.Position.rate + " coins";
			}
			else
			{
				replacementText = globalDataModel.houseHold.Player.Position.rate + " coins";
			}
			break;
		default:
			break;
		}
		return replacementText;
	}
}
