/*
 * Builds and manages the rack of clickable clothing items. fillRack spawns two rows of RackItem
 * prefabs, gives each a random unused toggle state, and fetches that state's XML through
 * ClothingManager. Tapping an item hides it on the rack and passes it to the model stand.
 * rerollRack and replaceClothes give items new states while avoiding names already in use, and
 * clear destroys every rack object.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ClothesRack
{
	// references
	private ClothingManager _clothingManager;

	// properties
	private Rect _rackSpace;
	private List<RackItem> _clothes;
	private RackItem _currentItem;
	private Vector3 _originalLocation;
	private GameObject itemSource;
	private FashionMinigame fashionMinigame;
	
	// ======================================================================================
	// CONSTRUCTOR
	
	public ClothesRack (ClothingManager clothingManager, Rect rackSpace, FashionMinigame game)
	{
		_clothingManager = clothingManager;
		_rackSpace = rackSpace;
		fashionMinigame = game;
		_clothes = new List<RackItem> ();
		itemSource = Resources.Load ("Gui/Minigames/RackItem", typeof(GameObject)) as GameObject;
	}
	
	// ======================================================================================
	// BUILD RACK
	
	public void fillRack (int numItems)
	{
		// Items are split over two rows using integer division, so an odd count drops one item.
		// With the 216-wide rack and 6 items, spacing is 216 / 3 = 72, which gives x offsets of 0,
		// 72 and 144.
		float spacing = _rackSpace.width / (numItems / 2);
		List<string> usedItems = new List<string> ();
		
		for (int i = 0; i < 2; i++) {
			for (int j = 0; j < numItems / 2; j++) {
				// Each row sits 104.5 units below the one before it, at z 1.
				RackItem item = (GameObject.Instantiate (itemSource, new Vector3 (_rackSpace.x + j * spacing, _rackSpace.y - (i * 104.5f), 1), Quaternion.identity) as GameObject).GetComponent<RackItem> ();
				// States are drawn from 0 to 35.
				item.SetToggleState ((int)Mathf.Floor (UnityEngine.Random.value * 36));  // randomize
				
				// Draws again while the state name is already in this fill, or while the item sits
				// at (74, -3.5) with a height above 113.
				while (usedItems.IndexOf (item.StateName) != -1 || (item.transform.position.x == 74 && item.transform.position.y == -3.5 && item.height > 113)) {
					item.SetToggleState ((int)Mathf.Floor (UnityEngine.Random.value * 36));
					// ensure no matching items
				}
				
				XMLNode data = _clothingManager.getClothingData (item.StateName);
				
				// Recorded so that later items in this fill cannot take the same state.
				usedItems.Add (item.StateName);
				item.init (data);
				
				_clothes.Add (item);
				item.SetInputDelegate (itemClick);
			}
		}
	}
	
	// ======================================================================================
	// ITEM CLICK
	
	private void itemClick (ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
			fashionMinigame.soundFXManager.PlaySound("fashion_Placeclothing");
			(ptr.targetObj as RackItem).placed = true;
			fashionMinigame._model.showItem (ptr.targetObj as RackItem);
			
			// Steps the toggle state back by one, wrapping from 0 to 35. StateName changes with
			// it, but the id, type and data set by init keep their values.
			if ((ptr.targetObj as RackItem).StateNum == 0) {
				(ptr.targetObj as RackItem).SetToggleState (35);
			} else {
				(ptr.targetObj as RackItem).SetToggleState ((ptr.targetObj as RackItem).StateNum - 1);
			}
		}
	}

	// ======================================================================================
	// REROLL

	public void rerollRack ()
	{
		// find placed items
		List<string> placedItems = new List<string> ();
		// Placed items keep their states, so their names are collected first to stop rerolled
		// items from duplicating them.
		foreach (RackItem item in _clothes) {
			if (item.placed) {
				placedItems.Add (item.StateName);
			}
		}
		
		// reroll unplaced items
		foreach (RackItem item in _clothes) {
			if (!item.placed) {
				rerollItem (item, placedItems);
				// Each new name is added so that later rerolls in this loop avoid it too.
				placedItems.Add (item.StateName);
			}
		}
	}
	
	private void rerollItem (RackItem item, List<string> placedItems)
	{
		// Uses the same random draw and rejection rules as fillRack. changeItem then moves the
		// item's id, type and data to the new state.
		item.SetToggleState ((int)Mathf.Floor (UnityEngine.Random.value * 36));
		while (placedItems.IndexOf (item.StateName) != -1 || (item.transform.position.x == 74 && item.transform.position.y == -3.5 && item.height > 113)) {
			item.SetToggleState ((int)Mathf.Floor (UnityEngine.Random.value * 36));
		}
		
		XMLNode data;
		data = _clothingManager.getClothingData (item.StateName);
		item.changeItem (item.StateName, data);
	}
	
	// ======================================================================================
	// MODEL UPDATE

	public void replaceClothes (List<ModelItem> clothes)
	{
		// find placed items
		List<string> placedItems = new List<string> ();
		// Every rack name is collected, including those of the items about to be rerolled, so a
		// replaced item cannot get its old state back.
		foreach (RackItem item in _clothes) {
			placedItems.Add (item.StateName);
		}
		
		// reroll unplaced items
		foreach (ModelItem modelItem in clothes) {
			RackItem item = modelItem.rackItem;
			// Clearing placed re-activates the rack item before it gets its new state.
			item.placed = false;
			rerollItem (item, placedItems);
			placedItems.Add (item.StateName);
		}
	}
	
	// ======================================================================================
	// CLEAR

	public void clear ()
	{
		foreach (RackItem item in _clothes) {
			GameObject.Destroy (item.gameObject);
		}
		_clothes = new List<RackItem> ();
	}
}
