/*
 * Defines twenty named positive-event singletons and fills their benefit, value, requirements and
 * popup text from XML. initFromXML must run before getTypeByName or allTypes is used, because it
 * builds the lookup array. The XML data is written onto the shared static instances, so any code
 * holding a field such as HAPPY_BIRTHDAY sees the loaded values.
 */
using System;
using UnityEngine;

public class PositiveEventType
{
	public static PositiveEventType HAPPY_BIRTHDAY = new PositiveEventType("happyBirthday");
	public static PositiveEventType BBQ_WINNER = new PositiveEventType("bbqWinner");
	public static PositiveEventType PTA_RAFFLE = new PositiveEventType("ptaRaffle");
	public static PositiveEventType BEST_GARDEN = new PositiveEventType("bestGarden");
	public static PositiveEventType BANK_ERROR = new PositiveEventType("bankError");
	public static PositiveEventType SWIM_MEET = new PositiveEventType("swimMeet");
	public static PositiveEventType HOME_MAGAZINE = new PositiveEventType("homeMagazine");
	public static PositiveEventType PRETTY_PET_SECOND = new PositiveEventType("prettyPetSecond");
	public static PositiveEventType PRETTY_PET_FIRST = new PositiveEventType("prettyPetFirst");
	public static PositiveEventType MARATHON = new PositiveEventType("marathon");
	public static PositiveEventType SUPER_MARKET_SAVER = new PositiveEventType("supermarketSaver");
	public static PositiveEventType NEW_NEIGHBORS = new PositiveEventType("newNeighbors");
	public static PositiveEventType VITAMIN_GIVAWAY = new PositiveEventType("vitaminGivaway");
	public static PositiveEventType SPELLING_BEE = new PositiveEventType("spellingBee");
	public static PositiveEventType HOME_AUTO_DISCOUNT = new PositiveEventType("homeAutoDiscount");
	public static PositiveEventType HOME_BIKE_DISCOUNT = new PositiveEventType("homeBikeDiscount");
	public static PositiveEventType LOYAL_CUSTOMER = new PositiveEventType("loyalCustomer");
	public static PositiveEventType GOOD_DRIVER = new PositiveEventType("goodDriver");
	public static PositiveEventType HOME_INSURANCE_TRANSFER = new PositiveEventType("homeInsuranceTransfer");
	public static PositiveEventType CHILI_CONTEST_WINNER = new PositiveEventType("chiliContestWinner");

	/// <summary>
	/// Stays null until initFromXML runs, and is rebuilt by each call.
	/// </summary>
	private static PositiveEventType[] _allTypes;
	/// <summary>
	/// Matches the twenty static instances placed by index in initFromXML.
	/// </summary>
	private static int _numPositiveEvents = 20;

	public string name;
	public string[] requirements;
	public string benefit;
	public int value;
	public string title;
	public string description;
	public string shareIcon;

	public static PositiveEventType[] allTypes
	{
		get
		{
			return _allTypes;
		}
	}

	public PositiveEventType(string name)
	{
		this.name = name;
	}

	/// <summary>
	/// Each XML node is matched to an existing instance by its name attribute, so a node cannot add
	/// a new type. Nodes whose name is not listed are logged and skipped.
	/// </summary>
	public static void initFromXML(XMLNodeList xml)
	{
		// create typed array
		_allTypes = new PositiveEventType[_numPositiveEvents];
		_allTypes[0] = HAPPY_BIRTHDAY;
		_allTypes[1] = BBQ_WINNER;
		_allTypes[2] = PTA_RAFFLE;
		_allTypes[3] = BANK_ERROR;
		_allTypes[4] = BEST_GARDEN;
		_allTypes[5] = SWIM_MEET;
		_allTypes[6] = HOME_MAGAZINE;
		_allTypes[7] = PRETTY_PET_SECOND;
		_allTypes[8] = PRETTY_PET_FIRST;
		_allTypes[9] = MARATHON;
		_allTypes[10] = SUPER_MARKET_SAVER;
		_allTypes[11] = NEW_NEIGHBORS;
		_allTypes[12] = VITAMIN_GIVAWAY;
		_allTypes[13] = SPELLING_BEE;
		_allTypes[14] = HOME_AUTO_DISCOUNT;
		_allTypes[15] = HOME_BIKE_DISCOUNT;
		_allTypes[16] = LOYAL_CUSTOMER;
		_allTypes[17] = GOOD_DRIVER;
		_allTypes[18] = HOME_INSURANCE_TRANSFER;
		_allTypes[19] = CHILI_CONTEST_WINNER;

		// add stuff to our types
		XPath xpath = new XPath();
		foreach (XMLNode node in xml)
		{
			PositiveEventType typeToSet = getTypeByName(node.attributes["name"]);

			if (typeToSet != null)
			{
				typeToSet.benefit = node.attributes["benefit"];
				typeToSet.value = Convert.ToInt32(node.attributes["value"]);
				// Stays null when the attribute is absent, and buildRequirements then returns an
				// empty array.
				string reqString = null;

				if (node.attributes.ContainsKey("requirements"))
				{
					reqString = node.attributes["requirements"];
				}
				typeToSet.requirements = buildRequirements(reqString);

				// Each popup field takes the inner text of the first child matched by that name.
				typeToSet.title = xpath.parse(node, "popUpTitle")[0].innerText;
				typeToSet.description = xpath.parse(node, "popUpDescription")[0].innerText;
				typeToSet.shareIcon = xpath.parse(node, "shareIcon")[0].innerText;
			}
			else
			{
				Debug.Log("ERROR parsing Positive Events.  Could not find positive named: " + node.attributes["name"]);
			}
		}
	}

	/// <summary>
	/// Does a linear, case-sensitive scan and returns null when no name matches. A foreach over the
	/// still-null array throws if initFromXML has not run.
	/// </summary>
	public static PositiveEventType getTypeByName(string typeName)
	{
		foreach (PositiveEventType positiveType in _allTypes)
		{
			if (positiveType.name == typeName)
			{
				return positiveType;
			}
		}

		return null;
	}

	/// <summary>
	/// Splits on ':'. For example, "a:b" gives ["a","b"]. Null or empty input gives a zero-length
	/// array, so a matched type's requirements is not null after loading.
	/// </summary>
	private static string[] buildRequirements(string reqString)
	{
		string[] requirements = new String[0];

		if (reqString != null && reqString != String.Empty)
		{
			requirements = reqString.Split(':');
		}

		return requirements;
	}

	public override string ToString()
	{
		// Guards against null requirements because a type absent from the XML never has them set.
		return "PositiveType: " + name + " benefit: " + benefit + " value: " + value + "reqs: " + (requirements == null ? "" : String.Join(":", requirements));
	}
}
