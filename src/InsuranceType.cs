/*
 * Holds a fixed set of insurance policies as static instances and fills their payment terms, uid
 * and texts from XML, looked up by name or uid. initFromXML rebuilds the name-keyed map and must
 * run before any lookup, including the one DisasterType makes when its insurance ids are set.
 * Policies named in the XML but not in the fixed set are only logged.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class InsuranceType 
{
	private static Dictionary<string,InsuranceType> _allTypes;
	
	public string name;
	public int payment;
	public int paymentInterval;
	public int happinessBoost;
	
	public string displayName;
	public long uid;
	public string description;
	public string agentText;
	public string url;
	public int deductable;
	public string coverInfo;
	
	public InsuranceType(string name)
	{
		this.name = name;
	}
	
	public static InsuranceType CAR_INSURANCE = new InsuranceType("carInsurance");
	public static InsuranceType MOTORCYCLE_INSURANCE = new InsuranceType("motorcycleInsurance");
	public static InsuranceType BOAT_INSURANCE = new InsuranceType("boatInsurance");
	public static InsuranceType HOME_INSURANCE = new InsuranceType("homeInsurance");
	public static InsuranceType LIFE_INSURANCE = new InsuranceType("lifeInsurance");
	public static InsuranceType UMBRELLA_POLICY = new InsuranceType("umbrellaPolicy");

	public static Dictionary<string,InsuranceType> allTypes 
	{
		get {return _allTypes;}
	}
	
	public static void initFromXML(XMLNodeList xml)
	{
		_allTypes = new Dictionary<string,InsuranceType>();
		_allTypes.Add(CAR_INSURANCE.name, CAR_INSURANCE);
		_allTypes.Add(MOTORCYCLE_INSURANCE.name, MOTORCYCLE_INSURANCE);
		_allTypes.Add(BOAT_INSURANCE.name, BOAT_INSURANCE);
		_allTypes.Add(HOME_INSURANCE.name, HOME_INSURANCE);
		_allTypes.Add(LIFE_INSURANCE.name, LIFE_INSURANCE);
		_allTypes.Add(UMBRELLA_POLICY.name, UMBRELLA_POLICY);
		
		XPath parser = new XPath();
		foreach (XMLNode node in xml)
		{
			InsuranceType insurance = getTypeByName(node.attributes["name"]);
			if (insurance != null)
			{
				insurance.payment = Convert.ToInt32(node.attributes["payment"]);
				insurance.paymentInterval = Convert.ToInt32(node.attributes["paymentInterval"]);
				insurance.displayName = node.attributes["displayName"];
				// happinessBoost is the only attribute checked for presence and defaults to 0; the
				// others are read without a check.
				insurance.happinessBoost = node.attributes.ContainsKey("happinessBoost") ? Convert.ToInt32(node.attributes["happinessBoost"]) : 0;
				insurance.deductable = Convert.ToInt32(node.attributes["deductable"]);
				insurance.uid = Convert.ToInt64(node.attributes["uid"]);
				// Each text comes from the first child element with that name.
				insurance.description = parser.parse(node, "description")[0].innerText;
				insurance.agentText = parser.parse(node, "agentText")[0].innerText;
				insurance.coverInfo = parser.parse(node, "coverInfo")[0].innerText;
			}
			else
			{ 
				Debug.Log("ERROR parsing Insurance.  Could not find Insurance named: " + node.attributes["name"]);
			}
		}
	}
	

	
	/// <summary>
	/// Returns null for an unknown name.
	/// </summary>
	public static InsuranceType getTypeByName(string typeName)
	{
		if (_allTypes.ContainsKey(typeName))
		{
			return _allTypes[typeName];
		}
		else
		{
			return null;
		}
	}
	
	/// <summary>
	/// Linear scan over the map in its enumeration order; the int argument widens to long for the
	/// comparison and the first match wins. Policies absent from the XML keep uid 0, so a search
	/// for 0 can return one of them.
	/// </summary>
	public static InsuranceType getTypeByUID(int uid)
	{
		foreach(KeyValuePair<string, InsuranceType> type in _allTypes)
		{
			if (type.Value.uid == uid)
			{
				return type.Value;
			}
		}
		return null;
	}
	

	
	/// <summary>
	/// Debug text; a plain method rather than a ToString override.
	/// </summary>
	public string toString()
	{
		return "InsuranceType: " + name + " payment: " + payment + " coins every " + paymentInterval + " days  happinessBoost: " + happinessBoost;
	}
	
}
