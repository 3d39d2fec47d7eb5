/*
 * Represents one household member in a life-simulation scene: it keeps career progress, energy and
 * positives, dresses a skinned 3D model, and shows a need bubble over it. AddToScene creates the
 * model and its store copy, then dresses them through SetOutfit, SetHair and SetAccessory. Those
 * methods re-bone prefab meshes onto objPlayer and keep the hair and hat-hair state in Profile
 * consistent. Career, work and stat changes update fields and then queue the character for posting
 * through the shared Household. That only happens while _allowPost is true, and
 * InitFromWebServiceData turns it off while it loads saved data. UpdateNeedIcon runs every two
 * seconds after AddToScene until RemoveFromScene cancels it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using BraveBexMobile.WebServices.ReturnObjects.Structs;

public class Character : Actor
{	//  constants
	/// <summary>
	/// Upper bound of the Positives getter, which adds household cleanliness to _positives before
	/// clamping.
	/// </summary>
	protected const int MAX_POSITIVES = 35;
    /// <summary>
    /// Upper bound for _positives alone, so a full 30 plus cleanliness can still reach
    /// MAX_POSITIVES.
    /// </summary>
    protected const int VARIABLE_POSITIVE_POINTS = 30;
    protected const int MAX_ENERGY = 35;
	
	//  variables
	private ArrayList _outfit;
	/// <summary>
	/// Each of these lists holds the GameObjects re-parented under objPlayer for one clothing slot;
	/// their setters destroy the old objects before storing the new list.
	/// </summary>
	private ArrayList _hair;
	private ArrayList _accessory;
	
	/// <summary>
	/// Scratch reference reused by the Set* methods for the loaded prefab and its temporary clone;
	/// each method sets it back to null when done.
	/// </summary>
	private GameObject aGameObject = null;
	private Transform outfitParent;
	private Transform hairParent;
	
	public GameObject objPlayer;
	public GameObject storeCharacter;
	public CharacterControls playerControls;
	public GameObject playerCamera = null;
	public GameObject objectOccupied = null;
	public bool canUpdate = true;
	
	protected Household _houseHold;
	//  path characters
	protected int _careerId;
	protected int _positionId;
	protected Position _position;
	protected Career _career;
	/// <summary>
	/// One entry per career tried, each keeping the total shifts worked in it so that switching
	/// back restores the earlier position.
	/// </summary>
	protected List<CareerData> _careers;
	//  stats
	protected int _energy;
	protected int _positives;
	//  network stuff
	protected bool _allowDispatch;
	protected bool _allowPost;
	//  misc
	public string insuranceRep;
	protected NeedIconType _needIcon;
	protected int _characterType;
	protected DateTime _birthdate;
	private NeedIconType _previousNeed;
	public bool hadVitaminsToday;
	
	/// <summary>
	/// Shifts worked since the last promotion in the current career, compared against
	/// Position.promotionRequirement.
	/// </summary>
	protected int _workCount;
	
	public NeedIcon needBubble;
	
	// minigame changes
	private bool getsOneFreeWorkForAd;
	
	public Character()
	{
	}
	/// <summary>
	/// Calls the two-argument Init and then stores the household, which the stat getters,
	/// QueueForPost and UpdateNeedIcon all read.
	/// </summary>
	public virtual void Init(AFCharacter source, CharacterProfile inProfile, Household houseHold)
	{
		Init(source, inProfile);
		_houseHold = houseHold;
	}
	
	public override void Dispose()
	{
		base.Dispose();
	}
	
	/// <summary>
	/// Only empties the three lists; the GameObjects in them are not destroyed here, and a later
	/// setter call will not destroy them either.
	/// </summary>
	public void Clean(){
		if(accessory != null)accessory.Clear();
		if(hair != null)hair.Clear();
		if(outfit != null)outfit.Clear();
	}
	
	private void Start()
    {
	}
	
	// Update is called once per frame
	private void Update()
	{
	}
		
	public ArrayList outfit{
	    get{
	        return _outfit;
	    }
	    set{
	        // Destroying the previous pieces first keeps a single outfit attached to objPlayer
	        // when one is swapped for another.
	        if (_outfit != null)
	        {
	            foreach (GameObject gameObj in _outfit)	{
					GameObject.Destroy(gameObj);
				}
	        }
	        _outfit = value;
	    }
	}
	
	public void SetOutfit(string outfitName){
		SetOutfit(outfitName, true);
	}
	
	/// <summary>
	/// Loads the named prefab, falling back to the sex's default outfit. When update is true, it
	/// stores the number after the last underscore as Profile.Outfit, so "outfit_f_03" gives 3. It
	/// reads the name before Instantiate, which adds a suffix to clone names.
	/// </summary>
	public void SetOutfit(string outfitName, bool update){
		aGameObject = Resources.Load("ClothesAndAccessories/Outfits/" + outfitName, typeof(GameObject)) as GameObject;
		if(aGameObject == null){
			aGameObject = Resources.Load("ClothesAndAccessories/Outfits/outfit_" + Profile.SexName + "_01", typeof(GameObject)) as GameObject;
		}
		
		if(aGameObject != null){
			
			if (update)
			{
				string[] pieces = aGameObject.name.Split('_');
                Profile.Outfit = System.Convert.ToInt32(pieces[pieces.Length - 1]);
			}
			aGameObject = GameObject.Instantiate(aGameObject, objPlayer.transform.position, objPlayer.transform.rotation) as GameObject;
			outfit = AddClothes(aGameObject, objPlayer);
			// AddClothes has already moved the skinned meshes under objPlayer, so destroying the
			// temporary root only removes the empty shell.
			GameObject.Destroy(aGameObject);
		}
		aGameObject = null;
	}
	
	public ArrayList hair
	{
	  get
	  {
	    return _hair;
	  }
	  set
	  {
	    if (_hair != null)
	    {
	      foreach (GameObject gameObj in _hair) {
						GameObject.Destroy(gameObj);
				}
	    }
	    _hair = value;
	  }
	}
	
	/// <summary>
	/// Works like SetOutfit but always writes Profile.HairStyle. If the current accessory hides
	/// hair, the new hair's material is copied onto the hat-hair piece and the new hair is hidden
	/// at once.
	/// </summary>
	public void SetHair(string hairName){
		aGameObject = Resources.Load("ClothesAndAccessories/Hairs/" + hairName, typeof(GameObject)) as GameObject;
		
		if(aGameObject == null){
			aGameObject = Resources.Load("ClothesAndAccessories/Hairs/hair_" + Profile.SexName + "_01", typeof(GameObject)) as GameObject;
		}
		
		if(aGameObject != null){
			
			string[] pieces = aGameObject.name.Split('_');
            Profile.HairStyle = System.Convert.ToInt32(pieces[pieces.Length - 1]);
			aGameObject = GameObject.Instantiate(aGameObject, objPlayer.transform.position, objPlayer.transform.rotation) as GameObject;
			hair = AddClothes(aGameObject, objPlayer);
			if (Profile.HairRemovedForAccessory)
			{
				SetHatHairMaterialFromAccessory(GetMaterialFromHair());
				ShowHair(false);
			}
			GameObject.Destroy(aGameObject);
		}
		aGameObject = null;
	}
	
	public ArrayList accessory
	{
	  get
	  {
	    return _accessory;
	  }
	  set
	  {
	    if (_accessory != null)
	    {
	      foreach (GameObject gameObj in _accessory) {
						GameObject.Destroy(gameObj);
				}
	    }
	    _accessory = value;
	  }
	}
	
	public void SetAccessory(string accessoryName){
		// These two names mean no accessory: the slot is emptied and set to 1, and any hair hidden
		// for a hat is shown again.
		if(accessoryName == "k_accs_m_01" || accessoryName == "k_accs_f_01"){
			accessory = null;
            Profile.Accessory = 1;
			if (Profile.HairRemovedForAccessory)
			{
				Profile.HairRemovedForAccessory = false;
				ShowHair(true);
			}
			return;
		}
		
		aGameObject = Resources.Load("ClothesAndAccessories/Accessories/" + accessoryName, typeof(GameObject)) as GameObject;
		
		if(aGameObject == null){
			aGameObject = Resources.Load("ClothesAndAccessories/Accessories/accs_" + Profile.SexName + "_01", typeof(GameObject)) as GameObject;
		}
		
		if(aGameObject != null){
			
			string[] pieces = aGameObject.name.Split('_');
            Profile.Accessory = System.Convert.ToInt32(pieces[pieces.Length - 1]);
			aGameObject = GameObject.Instantiate(aGameObject, objPlayer.transform.position, objPlayer.transform.rotation) as GameObject;
			accessory = AddClothes(aGameObject, objPlayer);
			GameObject.Destroy(aGameObject);
			aGameObject = null;
			
			string debug = "Setting Accessory: " + accessoryName;
			
			// The store item's removeHair flag decides whether the new accessory hides hair. If
			// the previous accessory hid hair and this one does not, SetHair reloads the hair,
			// which also resets Profile.HairStyle from its name.
			StoreClothingItem aClothingItem = XMLStoreItemProvider.findClothingItemByClothingName(accessoryName);
			if (aClothingItem != null)
			{
				if (aClothingItem.removeHair && !Profile.HairRemovedForAccessory)
				{
					ShowHair(false);
					Profile.HairRemovedForAccessory = true;
					debug += "   removed hair.";
				}
				else if (Profile.HairRemovedForAccessory && !aClothingItem.removeHair)
				{
					Profile.HairRemovedForAccessory = false;
					SetHair(Profile.HairStyleName);
					debug += "   restored hair: " + Profile.HairStyleName;
				}
                
			}
			// While hair is hidden, the hat-hair piece gets the hair's material so it matches the
			// chosen hair style; this runs even when no store item was found.
			if (Profile.HairRemovedForAccessory)
			{
				bool matSet = SetHatHairMaterialFromAccessory(GetMaterialFromHair());
				debug += "   materialSet? " + matSet;
			}
            
            Debug.Log(debug);
		}
	}
	
	/// <summary>
	/// Toggles only the renderers, so the hair objects stay attached and can be shown again without
	/// reloading.
	/// </summary>
	private void ShowHair(bool show) {
		
		if (_hair != null) {
			foreach (GameObject h in _hair) {
				if (h.renderer != null) {
					h.renderer.enabled = show;
				}
			}
		}
	}
	
	/// <summary>
	/// Uses the first hair piece only; returns null when there is no hair or that piece has no
	/// renderer.
	/// </summary>
	private Material GetMaterialFromHair() {
		Material theMat = null;
		if (_hair != null) {
			if (_hair.Count > 0) {
				GameObject hairObj = _hair[0] as GameObject;
				Renderer rend = hairObj.renderer;
				if (rend != null) {
					theMat = rend.material;
				}
			}
		}
		return theMat;
	}
	
	/// <summary>
	/// Targets the first accessory piece whose name contains "HatHair" and returns true only if
	/// that piece had a renderer to assign to.
	/// </summary>
	private bool SetHatHairMaterialFromAccessory(Material mat) {
		
		bool hatMatSet = false;
		
		if (_accessory != null) {
			GameObject hatHair = null;
			foreach (GameObject acc in _accessory) {
				if (acc.name.Contains("HatHair")) {
					hatHair = acc;
					break;
				}
			}
			if (hatHair != null) {
				Renderer rend = hatHair.renderer;
				if (rend != null) {
					rend.material = mat;
					hatMatSet = true;
				}
			}
		}
		
		return hatMatSet;
	}
	
	/// <summary>
	/// Returns one entry per SkinnedMeshRenderer found under BonedObj; an object without any gives
	/// an empty list.
	/// </summary>
	private ArrayList AddClothes( GameObject BonedObj, GameObject RootObj ) 
	{ 
		// bone the individual item to the skinned mesh renderer of the main model
		
		ArrayList itemList = new ArrayList();
		
		Renderer[] skinnedMeshRenderers = BonedObj.gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
		
		foreach( SkinnedMeshRenderer theRenderer in skinnedMeshRenderers )
		{
			itemList.Add(ProcessBonedObject(theRenderer, RootObj));
		}
		
		return itemList;
	}
	
	/// <summary>
	/// Moves the renderer's object under the character root and rebinds every bone to the
	/// same-named transform in the root's skeleton, so the clothing deforms with the character's
	/// animation instead of the prefab's bones.
	/// </summary>
	private GameObject ProcessBonedObject( SkinnedMeshRenderer ThisRenderer, GameObject RootObj ) 
	{
		ThisRenderer.gameObject.transform.parent = RootObj.transform; //Set the gameobject directly on the parent object
		
		Transform[] newBones = new Transform[ThisRenderer.bones.Length];
	 	for ( int i = 0; i < ThisRenderer.bones.Length; ++i ) 
		{
			//loop through each bone and attach it to the root of the skinned mesh renderer
			newBones[i] = FindChildByName( ThisRenderer.bones[i].name, RootObj.transform );
	 	}
		ThisRenderer.bones = newBones;
		
		return ThisRenderer.gameObject;
	}
    
	/// <summary>
	/// Depth-first pre-order search that returns the first transform with the exact name, including
	/// the start node itself, or null.
	/// </summary>
	private Transform FindChildByName( string ThisName, Transform ThisGObj )  
	{ 
		//find the bone by name and return it
		if( ThisGObj.name == ThisName ) {
	   		return ThisGObj.transform;
		}
		
		foreach( Transform child in ThisGObj ) {
			Transform found = FindChildByName( ThisName, child );
			
			if( found ) {
				return found;
			}
		}
		return null; 
	 }
	
	/// <summary>
	/// Records one shift. It increments the shift counters, pays earnings into the household, and
	/// promotes when _workCount reaches exactly promotionRequirement below the career's top level.
	/// Returns whether a promotion happened.
	/// </summary>
	public bool completeWork(int earnings){
		_allowDispatch = false;
		bool promoted = false;
		
		_workCount++;
		if(_careers != null){		
			foreach(CareerData data in _careers){
				if(data.CareerType == _careerId){
					// Every entry with the current career type is incremented; this total is what
					// CareerId later feeds to GetCareerLevel.
					data.NumWorked ++;
				}
			}
		}
		
		_houseHold.AddToBankBalance(earnings); 
		OCTrackingSingleton.GenericEvent(new String[]{"event52"},String.Empty,String.Empty,";;;;event52=",earnings);
		if(Position.level < Career.NumLevels){
			promoted = (_workCount == Position.promotionRequirement);
			if(promoted){
				promotePlayer();
			}
		}
		
		// Notifies the work timer; canWork then depends on the timer's usesSinceLastUpdate again,
		// since the free shift is cleared next.
		if(workAction != null) 
			workAction.update();
		
		getsOneFreeWorkForAd = false;
		
		_allowDispatch = true;
		DispatchChangeEvent();
		QueueForPost(1);
		
		return promoted;
	}
	

	public void resetWorkCooldown()
	{
		getsOneFreeWorkForAd = true;
	}
	
	/// <summary>
	/// Player (type 0) and spouse (type 1) each have their own work timer; any other type uses the
	/// "default" id.
	/// </summary>
	private TimedAction workAction{
		get{
			string id = "default";
			if(_characterType == 0){
				id = "Player";
			}
			else if(_characterType == 1){
				id = "Spouse";
			}
			return TimedActionManager.instance.getAction(TimedActionType.WAITING_TO_WORK, id);
		}
	}
	
	/// <summary>
	/// Maps total shifts worked in a career to a position and the shifts counted toward the next
	/// promotion. Thresholds are 2, 6, 10, 16, 22, 30, 38, 48 and 60; for example, 12 shifts fall
	/// in the 10–15 band, giving level 4 with remainder 2.
	/// </summary>
	public cCareerLevel GetCareerLevel(int i_numWorked)
	{
		int lvl,remain;
		
		if (i_numWorked < 2)
		{
			lvl = 1;
			remain = i_numWorked;
		}
		else if (i_numWorked < 6)
		{
			lvl = 2;
			remain = i_numWorked - 2;
		}
		else if (i_numWorked < 10)
		{
			lvl = 3;
			remain = i_numWorked - 6;
		}
		else if (i_numWorked < 16)
		{
			lvl = 4;
			remain = i_numWorked - 10;
		}
		else if (i_numWorked < 22)
		{
			lvl = 5;
			remain = i_numWorked - 16;
		}
		else if (i_numWorked < 30)
		{
			lvl = 6;
			remain = i_numWorked - 22;
		}
		else if (i_numWorked < 38)
		{
			lvl = 7;
			remain = i_numWorked - 30;
		}
		else if (i_numWorked < 48)
		{
			lvl = 8;
			remain = i_numWorked - 38;
		}
		else if (i_numWorked < 60)
		{
			lvl = 9;
			remain = i_numWorked - 48;
		}
		else
		{
			lvl = 10;
			remain = i_numWorked - 60;
		}
				
		return new cCareerLevel(lvl,remain);
	}
	
	/// <summary>
	/// Inverse of GetCareerLevel: the threshold for the current position plus _workCount. Position
	/// 4 with 3 shifts gives 13; position 1 or an unknown id starts from 0.
	/// </summary>
	public int GetTotalNumWorked()
	{
		int numWorked = 0;
		
		switch (PositionId)
		{
			case 2:
				numWorked = 2;
				break;
			case 3:
				numWorked = 6;
				break;
			case 4:
				numWorked = 10;
				break;
			case 5:
				numWorked = 16;
				break;
			case 6:
				numWorked = 22;
				break;
			case 7:
				numWorked = 30;
				break;
			case 8:
				numWorked = 38;
				break;
			case 9:
				numWorked = 48;
				break;
			case 10:
				numWorked = 60;
				break;
			default:
				break;
		}
		
		numWorked += _workCount;
		
		return numWorked;
	}
	
	/// <summary>
	/// Resets the counter before raising PositionId; the setter then fetches the new Position for
	/// the current career.
	/// </summary>
	public void promotePlayer(){
		_workCount = 0;
		PositionId = PositionId + 1;
		QueueForPost(1);
	}
	
	private void DispatchChangeEvent()
	{
		if(_allowDispatch){
		}
	}
	
	/// <summary>
	/// True only for a player or spouse with a career id of 0 or more whose work timer allows a
	/// use, or who has the one free shift.
	/// </summary>
	public bool canWork{
		get{
			bool retVal = false;
			
			if(CareerId >= 0)
			{
				if(_characterType == 0 || _characterType == 1)
				{
					if(workAction != null)
					{
						if(workAction.usesSinceLastUpdate > 0 || getsOneFreeWorkForAd)
						{
							retVal = true;	
						}	
					}
				}
			}

			return retVal;
		}
	}
	
	public string waitTimeForWork{
		get{
			TimedAction action = workAction;
			if(action != null){
				return action.timeStringBeforeNextUse;
			}
			return string.Empty;
		}
	}

	/// <summary>
	/// Positions 1–4 give 1, positions 5–7 give 2, and 8 or higher gives 3.
	/// </summary>
	public int MinigameDifficulty
	{
		get
		{
			//Easy / Normal / Hard
			int retVal = 1;
			
			if (PositionId >= 8)
				retVal = 3;
			else if (PositionId >= 5)
				retVal = 2;
			
			return retVal;
		}
	}
	
	public int PositionId
	{
		get{ return _positionId; }
		set{
			_positionId = value;
			// Looks up using _careerId, so the career must be set before the position for the
			// lookup to match.
			_position = CareerManager.GetPosition(_careerId,_positionId);
			DispatchChangeEvent();
		}
	}
	
	/// <summary>
	/// Switching careers restores the saved position and progress from _careers, or adds a fresh
	/// entry at position 1 with no shifts. A negative id is stored but returns before anything else
	/// changes.
	/// </summary>
	public int CareerId
	{
		get{ return _careerId; }
	    set{
			_careerId = value;
			if(_careerId < 0) return;
			cCareerLevel level = null;
			if(_careers != null){
				foreach(CareerData data in _careers){
					if(data.CareerType == value){
						level = GetCareerLevel(data.NumWorked);
						PositionId = level.Position;
						_workCount = level.Remainder;
					}
				}
			}
			if(level == null){
				if(_careers == null){
					_careers = new List<CareerData>();
				}
				CareerData data = new CareerData();
				data.CareerType = value;
				data.NumWorked = 0;
				_careers.Add(data);
				PositionId = 1;
				_workCount = 0;
			}
			// The Career is fetched after PositionId is set, so between those steps Position
			// already belongs to the new career while Career still holds the old one.
			_career = CareerManager.GetCareerById(_careerId);
			DispatchChangeEvent();
			QueueForPost(0);
	    }
	}
	
	public Position Position
	{
		get{ return _position; }	
	}
	
	public Career Career
	{ get { return _career; }}
	
	public bool IsMarried{
		get{ return _houseHold.Spouse != null; }
	}
	
	public int Energy
	{
		// Vitamin points can lift the reported energy above the stored value, but never past 35.
		get{ return Math.Min(_energy + _houseHold.VitaminPoints, MAX_ENERGY);}
	}
	
	public int UnadjEnergyForDB
	{
		get{ return _energy; }
	}
	
	/// <summary>
	/// Divides the capped Energy, so the result stays between 0 and 1 when _energy is not negative.
	/// </summary>
	public double PercentEnergy
	{
		get{ return (double)Energy / MAX_ENERGY; }
	}
	
	/// <summary>
	/// Clamps the stored energy to 0–35; vitamin bonuses are applied only when reading Energy.
	/// </summary>
	public void AddEnergy(int energy)
	{
		_energy += energy;
		if(_energy < 0) _energy = 0;
		if (_energy > MAX_ENERGY)
		{
			_energy = MAX_ENERGY;
		}
		
		DispatchChangeEvent();
		QueueForPost(3);
	}
	
	public int BankBalance
	{
		get{ return _houseHold.BankBalance; }
	}
	
	public int NumKids
	{
		get{ return _houseHold.NumKids; }
	}
	
	public int Positives
	{
		get{ 
			// For example, _positives 28 with cleanliness 10 gives 38, capped to 35; negative
			// cleanliness can pull it down, but not below 0.
			return Math.Max(Math.Min(_positives + _houseHold.Cleanliness, MAX_POSITIVES), 0); 
		}
	}
	
	public int UnadjPositivesForDB
	{
		get{ return _positives; }
	}
	
	public double PercentPositives
	{
		get{ return (double)Positives / MAX_POSITIVES; }
	}
	
	/// <summary>
	/// Clamps the stored value to 0–30, leaving room for the cleanliness bonus up to MAX_POSITIVES.
	/// </summary>
	public void AddPositives(int addAmount)
	{
		_positives += addAmount;
		if(_positives < 0) _positives = 0;
		if (_positives > VARIABLE_POSITIVE_POINTS)
		{
			_positives = VARIABLE_POSITIVE_POINTS;
		}
		DispatchChangeEvent();
		QueueForPost(3);
	}
	
	public int Happiness
	{
		get{ 
            // Without a position, 30 stands in for the level bonus, which is what level 10 times 3
            // would give.
            if ( Position == null )
            {
                return Positives + 30 + Energy;
            }
            int total = Positives + (Position.level * 3) + Energy;
			return total;
		}
	}
	
	public double PercentHappy
	{
        // With Positives 35, a level-10 bonus of 30 and Energy 35 the sum is 100, giving 1.0.
        get { return Happiness / 100f; }
	}
	
	public double Prosperity
	{
		get{ return 0; }
	}
	
	public DateTime Birthdate
	{
		get{ return _birthdate; }
	}
	
	#region public methods
	public void ClearNeedIcon()
	{
		_needIcon = null;
		UpdateNeedIcon();
	}
	
	public void UpdateStats()
	{
		UpdateNeedIcon();
		_allowDispatch = true;
		DispatchChangeEvent();
	}
	/// <summary>
	/// Chooses one bubble in priority order: disaster repair, work, cleaning, then a positives or
	/// energy need. It returns early when there is no source, no bubble, or when State is non-zero,
	/// which hides it.
	/// </summary>
	public virtual void UpdateNeedIcon() // virtual for testing purposes
	{
		if(_source == null)
			return;
		
		if(needBubble == null)
			return;
		
		if(State != 0)
		{
			needBubble.HideBubble();
			return;
		}
		
		List<NeedIconType> needs = new List<NeedIconType>();
		List<DisasterType> disasters = _houseHold.getDisasters();
		if(disasters.Count > 0)
		{
			if( _houseHold.hasDisaster( DisasterType.CAR_ACCIDENT ) || _houseHold.hasDisaster( DisasterType.MOTORCYCLE_ACCIDENT ) || _houseHold.hasDisaster( DisasterType.BOAT_ACCIDENT ) ) {
				needBubble.SetNeedIcon(NeedIconType.REPAIR_AUTO);
			} else {
				needBubble.SetNeedIcon(NeedIconType.REPAIR);
			}
			// _previousNeed is reset whenever a fixed icon wins, so the no-repeat rule below only
			// applies to consecutive stat-based needs.
			_previousNeed = null;
			return;
		}
		if(canWork){
			needBubble.SetNeedIcon(NeedIconType.WORK);
			_previousNeed = null;
			return;
		}
		if(_houseHold.Cleanliness < 5){
			needBubble.SetNeedIcon(NeedIconType.CLEAN);
			_previousNeed = null;
			return;
		}
		// The list has a single entry, so the shuffle leaves RECREATION as the pick.
		if(Positives < 15)
		{
			List<NeedIconType> types = new List<NeedIconType>();
			types.Add(NeedIconType.RECREATION);
			BraveBexUtils.ShuffleList(types);
			needs.Add(types[0]);
		}
		// The previous need can match at most one of the three, so at least two candidates remain
		// and the shuffle picks a different one from last time.
		if(Energy < 15)
		{
			List<NeedIconType> types = new List<NeedIconType>();
			if(_previousNeed != NeedIconType.EAT){
				types.Add(NeedIconType.EAT);
			}
			if(_previousNeed != NeedIconType.FITNESS){
				types.Add(NeedIconType.FITNESS);
			}
			if(_previousNeed != NeedIconType.SLEEP){
				types.Add(NeedIconType.SLEEP);
			}
			BraveBexUtils.ShuffleList(types);
			needs.Add(types[0]);
		}
		if(needs.Count > 1){
			// Ascending priority, so the need with the lowest priority value is shown.
			needs.Sort(delegate(NeedIconType n1, NeedIconType n2) {return n1.priority.CompareTo(n2.priority);} );
			
		}
		if(needs.Count > 0){
			_previousNeed = needs[0];
			needBubble.SetNeedIcon(_previousNeed);
		}
		else{
			_previousNeed = null;
			needBubble.HideBubble();
		}
	}
	#endregion
	
	// Set to default values
	public virtual void SetDefaults()
	{
		// Player defaults to retail sales of level 1 for all characters
		CareerId = 1;
		PositionId = 1;
		_workCount = 0;
		_positives = 15;
		_energy = 30;

		// Defaults for dating profile
		Profile = new CharacterProfile();
		Profile.PopulateWithDefaultValues();
	}
	
	public int CharacterType
	{
		get{ return _characterType; }
	}
	
	/// <summary>
	/// Posting is off during InitFromWebServiceData so that loading saved values does not queue the
	/// character for posting again.
	/// </summary>
	public void QueueForPost(int priority)
	{
		if(_allowPost){
			_houseHold.QueueCharacterForPost(this,priority);
		}
	}
	
	public void InitFromWebServiceData(CharacterData charData)
	{
		_allowPost = false;
		
		// Careers must be assigned before CareerId so the setter can restore position and shift
		// count from the saved totals.
		_careers = charData.Careers;

		CareerId = charData.CurrentCareer.CareerType;

		_characterType = charData.CharacterType;

		_positives = charData.Positives;

		_energy = charData.Energy;

		_birthdate = charData.Birthday;
		
		Profile = new CharacterProfile();
		
		Profile.Name = charData.Name;
		Profile.Sex = charData.Gender;
		Profile.BodyType = charData.BodyType;
		Profile.HairStyle = charData.HairStyle;
		Profile.Outfit = charData.Outfit;
		Profile.Accessory = charData.Accessory;
		
		// For type 2 the names get "k_" added. The hair name needs at least two underscores and
		// gets "k_" before its third part, so "a_b_c" becomes "a_bk_c".
		if (_characterType == 2)
		{
			Profile.AccessoryName = "k_" + Profile.AccessoryName;
			
			Profile.OutfitName = "k_" + Profile.OutfitName;
			
			string[] hairname = Profile.HairStyleName.Split('_');
			Profile.HairStyleName = hairname[0] + "_" + hairname[1] + "k_" + hairname[2];

		}
		
		_allowPost = true;
	}
	
	/// <summary>
	/// Undoes AddToScene: destroys the parent of the controls, drops the UI camera registration,
	/// deactivates the camera and destroys the store copy.
	/// </summary>
	public void RemoveFromScene()
	{
		if(playerControls != null){
			GameObject.Destroy(playerControls.transform.parent.gameObject);
			playerControls = null;
		}
		
		int camIndex = Array.FindIndex(UIManager.instance.uiCameras, delegate(EZCameraSettings a){return a.camera.gameObject == playerCamera;});
		Debug.Log("Found camIndex = " + camIndex);
		if(camIndex >= 0){
			UIManager.instance.RemoveCamera(camIndex);
		}
		
		if(playerCamera != null){
			playerCamera.SetActive(false);
			playerCamera = null;
		}
		
		if(storeCharacter != null){
			GameObject.Destroy(storeCharacter.gameObject);
			storeCharacter = null;
		}
		
		objPlayer = null;
		
		// With _source null, any pending UpdateNeedIcon call returns immediately.
		_source = null;
		CancelInvoke("UpdateNeedIcon");
	}
	
	// Change the skin's tone color
	public void ChangeBody(GameObject character, Color color)
	{
		SkinnedMeshRenderer[] skinnedMeshRenderers = character.GetComponentsInChildren<SkinnedMeshRenderer>();
		foreach( SkinnedMeshRenderer theRenderer in skinnedMeshRenderers )
		{
			foreach (var material in theRenderer.materials) 
			{
				if(material.name.IndexOf("skin") > -1 || material.name.IndexOf("blinn2") > -1)//gets rid of the eyes & mouth, but gets body
				{
					material.color = color;
				}
			}
		}
	}
	
	/// <summary>
	/// Returns early when a camera is already assigned, so repeated calls do not create a second
	/// model.
	/// </summary>
	public void AddToScene()
	{
		if(playerCamera != null){
			return;
		}
		
		bool active;
		GameObject container;
		// The player uses the controls object already in the scene and is shown. Other types get
		// an inactive copy placed far away, and child (type 2) copies are shifted further so that
		// two children do not overlap.
		if(_characterType == 0){
			container = GameObject.Find("HouseControls");
			active = true;
		}
		else{
			container = Resources.Load("HouseControls", typeof (GameObject)) as GameObject;
			
			container = GameObject.Instantiate(container, new Vector3(2100.0f, 0, 2000.0f), Quaternion.identity) as GameObject;
			if(_characterType == 2)
			{
				if(Profile.Sex == CharacterAvatarSex.Female)
				{
					container.transform.Translate(new Vector3(100.0f, 0, 0));
				}
				else
				{
					container.transform.Translate(new Vector3(0, 0, 100.0f));
				}
			}
			
			active = false;
		}

		if(container != null){
			Transform playerCont = container.transform.Find("Player");
			if(playerCont){
				_source = playerCont.GetComponent<AFCharacter>();
				playerControls = playerCont.GetComponent<CharacterControls>();
				if(_characterType != 0){
					playerControls.path.Init ();
				}
				playerCamera = container.transform.Find("CameraPivot/CameraOffset/Main Camera").gameObject;
				UIManager.instance.AddCamera(playerCamera.camera, 512, Mathf.Infinity, 1);
				playerCamera.SetActive(active);

				//Load proper character model for gender, but use idle animation to display
				string pathOfCharacter = _characterType == 2 ? "CharacterModelChild" : "CharacterModel";
				// The model prefab is chosen by adding the sex to the base name. It is
				// instantiated twice: once as the playable model under the controls, and once as
				// the store preview on the GUI layer.
				GameObject characterObj = Resources.Load(pathOfCharacter + Profile.Sex, typeof(GameObject)) as GameObject;
				objPlayer = GameObject.Instantiate(characterObj, playerControls.transform.position, playerControls.transform.rotation) as GameObject;
				objPlayer.name = "All_Animations_Test";
				objPlayer.transform.parent = playerControls.transform;
				
				storeCharacter = GameObject.Instantiate(characterObj, GameObject.Find("All_Animations_Test2").transform.position, GameObject.Find("All_Animations_Test2").transform.rotation) as GameObject;
				storeCharacter.name = "All_Animations_Test1";
				storeCharacter.transform.parent = GameObject.Find("StorePlayerCamera").transform;
				storeCharacter.AddComponent(typeof(StoreCharacter));
				storeCharacter.GetComponent<StoreCharacter>().init(this);
				foreach ( Transform child in storeCharacter.GetComponentsInChildren< Transform >() ) {
					child.gameObject.layer = LayerMask.NameToLayer("GUI");
				}

				playerControls.init(objPlayer.animation);
				if(BraveBexUtils.ShouldLog(BraveBexUtils.LF_INTERNAL_ONLY))
				{
					Debug.Log ("playerControls == null? " + (playerControls == null) );
				}
				if(BraveBexUtils.ShouldLog(BraveBexUtils.LF_INTERNAL_ONLY))
				{
					Debug.Log ("playerControls.ezguiController == null? " + (playerControls.ezguiController == null) );
				}
				playerControls.isActive = active;
				playerControls.character = this;
				if(objPlayer != null){
					// Dressing must follow objPlayer's creation, because the Set* methods clone
					// prefabs at objPlayer and re-bone them onto it.
					SetOutfit(ProfileUtil.getDescriptionString(ProfileUtil.OUTFIT,this.Profile.Outfit,this.Profile.Sex,_characterType == 2));
					SetHair(ProfileUtil.getDescriptionString(ProfileUtil.HAIR,this.Profile.HairStyle,this.Profile.Sex,_characterType == 2));
					SetAccessory(ProfileUtil.getDescriptionString(ProfileUtil.ACCESSORY,this.Profile.Accessory,this.Profile.Sex,_characterType == 2));
					if(_characterType == 2)
					{
						// Child skin colors are at even indices, (BodyType - 1) * 2, so BodyType 3
						// gives index 4 for a child and index 2 for an adult.
						ChangeBody(objPlayer, (Color)SkinColors.Colors[((Profile.BodyType - 1) * 2)]);
						ChangeBody(storeCharacter, (Color)SkinColors.Colors[((Profile.BodyType - 1) * 2)]);

					}
					else
					{
						ChangeBody(objPlayer, (Color)SkinColors.Colors[(Profile.BodyType - 1)]);
						ChangeBody(storeCharacter, (Color)SkinColors.Colors[(Profile.BodyType - 1)]);
					}

					storeCharacter.GetComponent<StoreCharacter>().Dress();
					storeCharacter.SetActive(active);
					needBubble = objPlayer.GetComponentInChildren<NeedIcon>();
					UpdateNeedIcon();
					// Starts the two-second polling that RemoveFromScene cancels by name.
					InvokeRepeating("UpdateNeedIcon", 2f, 2f);
					
				}
			}
		}
	}
	
	
	#region CareerLevel stuff
	
	/// <summary>
	/// Result of GetCareerLevel: Position is the career level and Remainder is the number of shifts
	/// worked past that level's threshold.
	/// </summary>
	public class cCareerLevel {
		public cCareerLevel(int p,int r){ 
			Position = p;
			Remainder = r;
		}
		
		public int Position {get; set;}
		public int Remainder {get; set;}
	}

	
	#endregion
}
