/*
 * The store: one button per store item of a category (XMLStoreItemProvider's catagory names, any
 * case), each showing the item's name and price; a tap buys the item through PurchaseController.
 * "Clothing" lists the clothes the current character can wear (men's, women's, boys' or girls'),
 * "Groceries" the food, pet food, vitamins and lemons. The same class serves the toolbar's
 * StorePanel, whose Clothing and Groceries buttons open the StoreScreen panel on those lists;
 * BackButton returns to the panel that opened the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class StoreScreen : AFUIPanel
{
	public const string CLOTHING = "Clothing";
	public const string GROCERIES = "Groceries";
	private const string ITEM_PREFIX = "Item";

	[SerializeField]
	protected SpriteText _title;
	[SerializeField]
	protected GameObject _itemList;

	private string _returnPanel;
	private List<StoreItem> _items = new List<StoreItem>();
	private int _ownedCount;

	/// <summary>
	/// Lists the store items of screenType; BackButton brings in returnPanel.
	/// </summary>
	public void Init(string screenType, string returnPanel)
	{
		_returnPanel = returnPanel;
		if (_title != null)
		{
			_title.Text = screenType;
		}

		_items.Clear();
		foreach (StoreItem item in XMLStoreItemProvider.storeItems)
		{
			if (!item.unpurchasable && IsOfScreen(item, screenType))
			{
				_items.Add(item);
			}
		}
		ShowItems();
	}

	private bool IsOfScreen(StoreItem item, string screenType)
	{
		string type = screenType.ToLower();
		if (type == CLOTHING.ToLower())
		{
			return item.catagory == ClothingCatagory(globalDataModel.CurrentCharacter);
		}
		if (type == GROCERIES.ToLower())
		{
			return item is StoreGroceryItem;
		}
		return item.catagory.ToLower() == type;
	}

	// The clothes a character can wear: kids (character type 2) wear the children's.
	private static string ClothingCatagory(Character character)
	{
		bool female = character.Profile.Sex == CharacterAvatarSex.Female;
		if (character.CharacterType == 2)
		{
			return female ? StoreClothingItem.CHILD_FEMALE : StoreClothingItem.CHILD_MALE;
		}
		return female ? StoreClothingItem.ADULT_FEMALE : StoreClothingItem.ADULT_MALE;
	}

	private void ShowItems()
	{
		// The old buttons leave the list at once (they are destroyed at the end of the frame).
		foreach (Transform child in _itemList.GetComponentsInChildren<Transform>())
		{
			if (child.parent == _itemList.transform)
			{
				child.parent = null;
				Destroy(child.gameObject);
			}
		}

		foreach (StoreItem item in _items)
		{
			GameObject go = new GameObject(ITEM_PREFIX + item.uid);
			go.layer = _itemList.layer;
			go.transform.parent = _itemList.transform;
			UIButton button = go.AddComponent<UIButton>();
			button.AddInputDelegate(ButtonPressed);
		}
		LabelItems();
	}

	// Each item button shows the item's name and price, and whether the family owns it.
	private void LabelItems()
	{
		_ownedCount = globalDataModel.Player.OwnedItems.Count;
		foreach (StoreItem item in _items)
		{
			Transform t = _itemList.transform.Find(ITEM_PREFIX + item.uid);
			if (t != null)
			{
				t.GetComponent<UIButton>().Text = item.name + " - " + item.price + " coins" + (item.owned ? " (owned)" : string.Empty);
			}
		}
	}

	// A purchase is answered later: the labels follow the owned items.
	void Update()
	{
		if (_items.Count > 0 && globalDataModel.Player.OwnedItems.Count != _ownedCount)
		{
			LabelItems();
		}
	}

	protected override void ButtonPressed(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		UIButton button = ptr.targetObj as UIButton;
		if (button == null || !button.enabled)
			return;

		string name = button.name.ToLower();
		switch (name)
		{
			case "clothingbutton":
				OpenStoreScreen(CLOTHING);
				break;
			case "groceriesbutton":
				OpenStoreScreen(GROCERIES);
				break;
			case "backbutton":
				UIPanelManager.instance.BringIn(_returnPanel != null ? _returnPanel : "StorePanel");
				break;
			default:
				if (name.StartsWith(ITEM_PREFIX.ToLower()))
				{
					Buy(XMLStoreItemProvider.findItemByUID(System.Convert.ToInt64(button.name.Substring(ITEM_PREFIX.Length))));
				}
				break;
		}
	}

	private void OpenStoreScreen(string screenType)
	{
		string returnPanel = name;
		UIPanelManager.instance.BringIn("StoreScreen");
		StoreScreen screen = UIPanelManager.instance.CurrentPanel as StoreScreen;
		if (screen != null)
		{
			screen.Init(screenType, returnPanel);
		}
	}

	private void Buy(StoreItem item)
	{
		if (item == null)
			return;

		// A placed item counts against the house's item limit.
		HouseholdStoreItem householdItem = item as HouseholdStoreItem;
		if (householdItem != null && householdItem.allowPlacement
			&& EquipedHouseholdItemManager.instance.GetPlacedItemsCount() >= Settings.MAX_ITEM_COUNT)
		{
			UIPanelManager.instance.BringIn("ItemLimitIntroPanel");
			return;
		}

		if (item is StoreClothingItem)
		{
			PurchaseController.instance.purchaseItem(item, globalDataModel.CurrentCharacter);
		}
		else
		{
			PurchaseController.instance.purchaseItem(item);
		}
		// A placeable item is put down in edit mode, away from the store.
		if (householdItem != null && householdItem.allowPlacement)
		{
			UIPanelManager.instance.Dismiss();
		}
	}
}
