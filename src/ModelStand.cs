/*
 * Dresses the model with items tapped on the rack. Before a new item is added, clashing items are
 * removed, and the coverup sprites are updated. The Go button checks the outfit with
 * OutfitValidator; a valid outfit goes to FashionMinigame, while a missing piece flashes
 * indicators for 0.8. init must run before items are shown, and dispose undoes it.
 */
using UnityEngine;
using System.Collections.Generic;

public class ModelStand : MonoBehaviour
{
	// references
	[SerializeField]
	private SpriteText _styleTxt;
	[SerializeField]
	private UIButton _goBtn;
	[SerializeField]
	private PackedSprite _missingTop;
	[SerializeField]
	private PackedSprite _missingBottom;
	[SerializeField]
	private PackedSprite _missingShoes;
	[SerializeField]
	private PackedSprite _coverupTop;
	[SerializeField]
	private PackedSprite _coverupBottom;
	
	// properties
	private Timer _missingTimer;
	private List<ModelItem> _clothes;
	private ModelItem _currentItem;
	private Vector3 _originalLocation;
	private GameObject itemSource;
	private FashionMinigame fashionMinigame;
	
	private string _style;

	private void Start ()
	{
		_styleTxt.gameObject.SetActive (false);
		_goBtn.gameObject.SetActive (false);
		_missingTop.gameObject.SetActive (false);
		_missingBottom.gameObject.SetActive (false);
		_missingShoes.gameObject.SetActive (false);
	}

	public void init (FashionMinigame game)
	{
		fashionMinigame = game;
		_styleTxt.gameObject.SetActive (true);
		_goBtn.gameObject.SetActive (true);
		_styleTxt.Text = string.Empty;
		
		// Each init adds this delegate and creates a timer, and dispose removes and destroys them,
		// so the two calls have to be paired.
		_goBtn.AddValueChangedDelegate (handleGo);
		
		_clothes = new List<ModelItem> ();
		
		hideMissing ();
		
		GameObject timerObj = new GameObject ("MissingTimer");
		timerObj.transform.parent = transform;
		_missingTimer = timerObj.AddComponent (typeof(Timer)) as Timer;
		// When the timer fires, the missing indicators are hidden and the optional items are shown
		// again.
		_missingTimer.call = new BraveBexUtils.Action <Timer> (hideMissing);
		_missingTimer.delay = 0.8f;
		
		itemSource = Resources.Load ("Gui/Minigames/ModelItem", typeof(GameObject)) as GameObject;
	}

	public void showItem (RackItem item)
	{
		// remove any clothes that intersect with item
		removeConflictingClothes (item);
		
		// The position comes from the item's XML x and y attributes, at z 1.
		ModelItem modelItem = (GameObject.Instantiate (itemSource, new Vector3 (System.Convert.ToInt32 (item.xmlData.attributes ["x"]), System.Convert.ToInt32 (item.xmlData.attributes ["y"]), 1), Quaternion.identity) as GameObject).GetComponent<ModelItem> ();
		if (item.type == ClothingTypes.SHOES) {
			// Shoes are shifted 0.1 along z so they draw at a different depth from other items.
			modelItem.transform.Translate (new Vector3 (0, 0, 0.1f));
		}
		// The state is set by name before init, because init reads StateName.
		modelItem.SetToggleState (item.id);
		modelItem.init (item);
		modelItem.model = this;
		_clothes.Add (modelItem);
		modelItem.SetInputDelegate (itemClick);
		
		hideCoverup (modelItem);
	}

	private void itemClick (ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
			fashionMinigame.soundFXManager.PlaySound("fashion_Pickupclothing");
			(ptr.targetObj as ModelItem).rackItem.placed = false;
			(ptr.targetObj as ModelItem).model.removeItem (ptr.targetObj as ModelItem);
			
			// Wraps from state 0 to 35, like the rack's click handler.
			if ((ptr.targetObj as ModelItem).StateNum == 0) {
				(ptr.targetObj as ModelItem).SetToggleState (35);
			} else {
				(ptr.targetObj as ModelItem).SetToggleState ((ptr.targetObj as ModelItem).StateNum - 1);
			}
		}
	}
	
	// ======================================================================================
	// COVERUP

	private void hideCoverup (ModelItem item)
	{
		// Shirts and outfits cover the top, while pants, outfits and tights cover the bottom.
		if (item.type == ClothingTypes.SHIRT || item.type == ClothingTypes.OUTFIT) {
			_coverupTop.gameObject.SetActive (false);
		}
		if (item.type == ClothingTypes.PANTS || item.type == ClothingTypes.OUTFIT || item.type == ClothingTypes.TIGHTS) {
			_coverupBottom.gameObject.SetActive (false);
		}
	}
	
	private void showCoverup (ModelItem item)
	{
		if (item.type == ClothingTypes.SHIRT || item.type == ClothingTypes.OUTFIT) {
			_coverupTop.gameObject.SetActive (true);
		}
		// Called after the item has left _clothes, so these checks only see what is still worn.
		// For example, removing pants while tights remain keeps the bottom coverup hidden.
		if (
		    (item.type == ClothingTypes.PANTS && !isWearingType (ClothingTypes.TIGHTS)) || 
		    (item.type == ClothingTypes.OUTFIT && !isWearingType (ClothingTypes.TIGHTS)) || 
		    (item.type == ClothingTypes.TIGHTS && !isWearingType (ClothingTypes.PANTS) && !isWearingType (ClothingTypes.OUTFIT))
		) {
			_coverupBottom.gameObject.SetActive (true);
		}
	}
	
	private void showAllCoverups ()
	{
		_coverupTop.gameObject.SetActive (true);
		_coverupBottom.gameObject.SetActive (true);
	}
	
	// ======================================================================================
	// MISSING INDICATORS 

	private void hideMissing ()
	{
		hideMissing (null);
	}

	/// <summary>
	/// Takes a Timer so it can serve as the timer callback.
	/// </summary>
	private void hideMissing (Timer timer)
	{
		_missingTop.gameObject.SetActive (false);
		_missingBottom.gameObject.SetActive (false);
		_missingShoes.gameObject.SetActive (false);
		
		foreach (ModelItem item in _clothes) {
			if (item.optional) {
				item.gameObject.SetActive (true);
			}
		}
	}

	private void showMissing (List<string> missing)
	{
		if (missing.IndexOf (ClothingTypes.SHIRT) != -1) {
			_missingTop.gameObject.SetActive (true);
		}
		if (missing.IndexOf (ClothingTypes.PANTS) != -1) {
			_missingBottom.gameObject.SetActive (true);
		}
		if (missing.IndexOf (ClothingTypes.SHOES) != -1) {
			_missingShoes.gameObject.SetActive (true);
		}
		
		// Optional items are hidden while the indicators show, and the timer restores them.
		foreach (ModelItem item in _clothes) {
			if (item.optional) {
				item.gameObject.SetActive (false);
			}
		}
		
		_missingTimer.reset ();
		_missingTimer.start ();
	}
	
	// ======================================================================================
	// CONFLICTING CLOTHS
	
	private void removeConflictingClothes (RackItem item)
	{
		// Replaces any item of the same type. Outfits also clash with shirts and pants, and shirts
		// or pants clash with outfits. Tights and pants can be worn together.
		flagConflicts (item, new string[]{item.type});
		if (item.type == ClothingTypes.OUTFIT) {
			
			flagConflicts (item, new string[]{ClothingTypes.SHIRT, ClothingTypes.PANTS});
		}
		if (item.type == ClothingTypes.SHIRT || item.type == ClothingTypes.PANTS) {
			flagConflicts (item, new string[]{ClothingTypes.OUTFIT});
		}
		
		removeItems ();
	}

	private void flagConflicts (RackItem item, string[] conflictingTypes)
	{
		foreach (ModelItem modelItem in _clothes) {
			foreach (string type in conflictingTypes) {
				if (type == modelItem.type) {
					modelItem.removalFlag = true;
				}
			}
		}
	}

	private void removeItems ()
	{
		// Removal happens in a second pass because removeItem changes _clothes.
		List<ModelItem> removalList = new List<ModelItem> ();
		foreach (ModelItem modelItem in _clothes) {
			if (modelItem.removalFlag) {
				removalList.Add (modelItem);
			}
		}
		
		foreach (ModelItem modelItem in removalList) {
			// Returns the removed item to the rack.
			modelItem.rackItem.placed = false;
			removeItem (modelItem);
		}
	}

	public void removeItem (ModelItem item)
	{
		// Logs the error but carries on with removal anyway.
		if (_clothes.IndexOf (item) == -1) {
			Debug.LogError ("[ModelStand : Error] Model is not wearing item: " + item.id);
		}
		
		_clothes.Remove (item);
		GameObject.Destroy (item.gameObject);
		showCoverup (item);
	}

	public bool isWearing (ModelItem item)
	{
		foreach (ModelItem m in _clothes) {
			// Matches by id, not by reference.
			if (m.id == item.id) {
				return true;
			}
		}
		return false;
	}

	public bool isWearingType (string type)
	{
		foreach (ModelItem m in _clothes) {
			if (m.type == type) {
				return true;
			}
		}
		return false;
	}

	// ======================================================================================
	// GO
	
	private void handleGo (IUIObject obj)
	{
		List<string> missing = OutfitValidator.getMissingClothes (_clothes);
		if (missing.Count == 0) {
			fashionMinigame.soundFXManager.PlaySound("fashion_Correctclothing");
			// onOutfitSubmitted clears the clothes and may end the game.
			fashionMinigame.onOutfitSubmitted ();
			showAllCoverups ();
		} else {
			fashionMinigame.soundFXManager.PlaySound("fashion_Missingclothing");
			showMissing (missing);
		}
	}

	public void removeClothes ()
	{
		foreach (ModelItem item in _clothes) {
			GameObject.Destroy (item.gameObject);
		}
		_clothes = new List<ModelItem> ();
		showAllCoverups ();
	}

	public void dispose ()
	{
		_goBtn.RemoveValueChangedDelegate (handleGo);
		GameObject.Destroy (_missingTimer.gameObject);
		
		_styleTxt.gameObject.SetActive (false);
		_goBtn.gameObject.SetActive (false);
		
		removeClothes ();
	}
	
	// ======================================================================================
	// ACCESSORS
	
	public List<ModelItem> clothes {
		get {
			return _clothes;
		}
	}
	
	public string style {
		get {
			return _style;
		}
		set {
			_style = value;
			// The label shows the style in upper case.
			_styleTxt.Text = value.ToUpper ();
		}
	}

}
