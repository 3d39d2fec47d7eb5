/*
 * Keeps a fixed set of disaster kinds and fills their uid, repair cost, insurance link and pop-up
 * text from XML. initFromXML rebuilds a name-keyed map of the static instances, then adds each
 * node it finds by name to a second map keyed by uid, so only disasters present in the XML are
 * reachable by id. Setting insuranceTypeId resolves the InsuranceType at once, so
 * InsuranceType.initFromXML has to run before this load.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DisasterType 
{
	private static Dictionary<string, DisasterType> _allTypes;
	private static Dictionary<int, DisasterType> _allTypesID;
	
	public string name;
	public int uid;
	public int repairCost;
	public InsuranceType insuranceType;
	private string _insuranceTypeId;
	/// <summary>
	/// Set by the constructor; true only for roofLeak and fallenTree.
	/// </summary>
	public bool hideAfterFix = false;
    public string title;
    public string description;
	
	public DisasterType(string name, bool hide)
	{
		this.name = name;
		this.hideAfterFix = hide;
	}
	
	
	public static DisasterType BURGLURY = new DisasterType("burglary", false);
	public static DisasterType ROOF_LEAK = new DisasterType("roofLeak", true);
	public static DisasterType FALLEN_TREE = new DisasterType("fallenTree", true);
	public static DisasterType CAR_ACCIDENT = new DisasterType("carAccident", false);
	public static DisasterType MOTORCYCLE_ACCIDENT = new DisasterType("motorcycleAccident", false);
	public static DisasterType BURST_PIPE = new DisasterType("burstPipe", false);
	public static DisasterType BROKEN_WINDOW = new DisasterType("brokenWindow", false);
	public static DisasterType FIRE = new DisasterType("fire", false);
	public static DisasterType BOAT_ACCIDENT = new DisasterType("boatAccident", false);

	public static Dictionary<string,DisasterType> allTypes 
	{
		get {return _allTypes;}
	}
	
	public static Dictionary<int,DisasterType> allTypesID 
	{
		get {return _allTypesID;}
	}
	
	public static void initFromXML(XMLNodeList xml)
	{
		_allTypes = new Dictionary<string,DisasterType>();
		_allTypesID = new Dictionary<int,DisasterType>();
		_allTypes.Add(BURGLURY.name, BURGLURY);
		_allTypes.Add(ROOF_LEAK.name, ROOF_LEAK);
		_allTypes.Add(FALLEN_TREE.name, FALLEN_TREE);
		_allTypes.Add(CAR_ACCIDENT.name, CAR_ACCIDENT);
		_allTypes.Add(MOTORCYCLE_ACCIDENT.name, MOTORCYCLE_ACCIDENT);
		_allTypes.Add(BURST_PIPE.name, BURST_PIPE);
		_allTypes.Add(BROKEN_WINDOW.name, BROKEN_WINDOW);
		_allTypes.Add(FIRE.name, FIRE);
		_allTypes.Add(BOAT_ACCIDENT.name, BOAT_ACCIDENT);

		
		XPath parser = new XPath();
		foreach (XMLNode node in xml)
		{
			DisasterType disaster = getTypeByName(node.attributes["name"]);
			if (disaster != null)
			{
				disaster.uid = Convert.ToInt32(node.attributes["uid"]);
				disaster.repairCost = Convert.ToInt32(node.attributes["repairCost"]);
				// Goes through the property setter, which also fills insuranceType; an unknown
				// insurance name leaves insuranceType null while the id string is still kept.
				disaster.insuranceTypeId = node.attributes["insuranceType"];
				
				// Uses the text of the first popUpTitle child; popUpDescription below works the
				// same way.
				disaster.title = parser.parse(node, "popUpTitle")[0].innerText;
				disaster.description = parser.parse(node, "popUpDescription")[0].innerText;
				
				// Dictionary.Add throws on a uid already present, so uids must be unique across
				// nodes; each call to initFromXML starts from new, empty maps.
				_allTypesID.Add(disaster.uid, disaster);
				
			}
			else
			{ 
				Debug.Log("ERROR parsing Disasters.  Could not find disaster named: " + node.attributes["name"]);
			}
		}
	}
	

	
	/// <summary>
	/// Returns null for an unknown name; the map exists only after initFromXML.
	/// </summary>
	public static DisasterType getTypeByName(string typeName)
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
	/// Only disasters listed in the XML have a uid entry, so the others return null.
	/// </summary>
	public static DisasterType getTypeByID(int i_uid)
	{
		if (_allTypesID.ContainsKey(i_uid))
		{
			DisasterType disasterType = _allTypesID[i_uid];
			return disasterType;
		}
		else
		{
			return null;
		}
	}
	
	public string insuranceTypeId 
	{
		get {return _insuranceTypeId;}
		set 
		{
			_insuranceTypeId = value;
			insuranceType = InsuranceType.getTypeByName(value);
		}
	}

	/// <summary>
	/// Plain method, not an override of ToString, so it is used only when called by name.
	/// </summary>
	public string toString()
	{
		return "DisasterType: " + name + " repairCost: " + repairCost + " insuranceType: " + _insuranceTypeId;
	}
}
