/*
 * Builds static lookups of household item definitions from XML. Each household_item node is parsed
 * once and stored in one dictionary under both its key and its uid text, and it is appended to a
 * per-type list in document order. init must run before any getter, because the dictionaries are
 * created only there.
 */
using System.Collections.Generic;

public class HouseholdItemManager
{
	private static Dictionary<string, HouseholdItem> _items;
	private static Dictionary<string, List<HouseholdItem>> _itemsByType;
	
	public HouseholdItemManager()
	{
	}
	
	public static void init(XMLNode i_xml)
	{
		_items = new Dictionary<string, HouseholdItem>();
		_itemsByType = new Dictionary<string, List<HouseholdItem>>();
		
		XPath xp = new XPath();
		XMLNodeList itemList = xp.parse(i_xml, "household_item");
		foreach (XMLNode n in itemList)
		{
			HouseholdItem hi = new  HouseholdItem();
			hi.initFromXML(n);
			_items[hi.key] = hi;
			_items[hi.uid.ToString()] = hi;
			List<HouseholdItem> lst;
			
			if (!_itemsByType.ContainsKey(hi.type))
			{
				lst = new List<HouseholdItem>();
				_itemsByType[hi.type] = lst;
			}
			else
			{
				lst = _itemsByType[hi.type];
			}
			lst.Add(hi);
		}
	}
	
	public static List<HouseholdItem> getHouseholdItemsByType(string i_type)
	{
		if (_itemsByType.ContainsKey(i_type))
		{
			return _itemsByType[i_type];
		}
		return null;
	}
	
	public static HouseholdItem getHouseholdItemByKey(string i_key)
	{
		if (_items.ContainsKey(i_key))
		{
			return _items[i_key];
		}
		return null;
	}
	
	/// <summary>
	/// Looks the item up by the uid's decimal text, which matches the second entry that init
	/// writes.
	/// </summary>
	public static HouseholdItem getHouseholdItemByID(long i_uid)
	{
		if (_items.ContainsKey(i_uid.ToString()))
		{
			return _items[i_uid.ToString()];
		}
		return null;
	}
}
