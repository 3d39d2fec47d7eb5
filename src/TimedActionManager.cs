/*
 * Keeps up to 50 timed actions for the player and turns them into household effects and
 * web-service posts, and separately picks the weather shown in the game. The expected order is
 * instance, then initFromWebServiceData, then startUpdating. initFromWebServiceData builds actions
 * from stored records, adds any that are missing, queues those new ones for posting and calls init
 * to subscribe to TimedActionEvent. After that, two repeating timers take over: one fires
 * completion events for due actions, whose handler changes the household, and the other sends the
 * batched updates. WeatherManager reads one location lookup, maps its condition code to a weather
 * type and category, and for rain or snow creates a particle effect that survives scene loads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BraveBexMobile;
using BraveBexMobile.WebServices.ReturnObjects.Structs;
using BraveBexMobile.WebServices;
using BraveBexMobile.WebServices.Enums;
using BraveBexUtils = BraveBexMobile.Utils;

#region TimedActionManager

/// <summary>
/// Lazy singleton, reached through instance. It holds the actions and the pending posts in fixed
/// 50-slot arrays and finds GlobalDataModel by its GameObject name. Dispose destroys both timers,
/// clears the arrays and drops the singleton, so the next instance call builds a fresh,
/// uninitialized manager.
/// </summary>
public class TimedActionManager : IDisposable
{
	public const int TICK = 5000;
	
	public Timer updateTimer;
	/// <summary>
	/// Count of filled slots in actions and the slot the next addAction writes. It is never
	/// decreased or range-checked, so a 51st addAction throws IndexOutOfRangeException.
	/// </summary>
	private int actionsIndex;
	private Timer _postUpdateTimer;
	/// <summary>
	/// Number of pending entries at the front of _actionUpdatesToPost. postActionUpdates sends
	/// exactly that prefix and resets this count to 0.
	/// </summary>
	private int actionUpdateIndex;
	public TimedAction[] actions = new TimedAction[50];
	/// <summary>
	/// Pending posts, keyed by action type and object id. queueActionUpdateForPost overwrites the
	/// time of a matching entry instead of adding a second copy of it.
	/// </summary>
	private TimedActionData[] _actionUpdatesToPost = new TimedActionData[50];
	
	public TimedActionManager(){
		_actionUpdatesToPost = new TimedActionData[50];
		actions = new TimedAction[50];
	}
	#region DATA_MODEL

	private static TimedActionManager _instance = null;
	private GlobalDataModel _globalDataModel = null;
	protected GlobalDataModel globalDataModel {
		get{
			if(_globalDataModel == null){
				_globalDataModel = UnityEngine.GameObject.Find("GlobalDataModel").GetComponent<GlobalDataModel>();
			}
			return _globalDataModel;
		}
	}
	
	public static TimedActionManager instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new TimedActionManager();
			}
			return _instance;
		}
	}
	
	/// <summary>
	/// Each timer is unparented before its GameObject is destroyed. Nulling the fields lets a later
	/// Dispose skip them.
	/// </summary>
	public void Dispose(){
		_actionUpdatesToPost = null;
		actions = null;
		
		if(updateTimer != null){
			updateTimer.transform.parent = null;
			UnityEngine.Object.Destroy(updateTimer.gameObject);
			updateTimer = null;
		}
		if(_postUpdateTimer != null){
			_postUpdateTimer.transform.parent = null;
			UnityEngine.Object.Destroy(_postUpdateTimer.gameObject);
			_postUpdateTimer = null;
		}
		
		TimedActionEvent.Dispose();
		
		_instance = null;
	}

	private bool _initialized = false;
	
	public void init()
	{
		TimedActionEvent.Updated += actionUpdateHandler;
		TimedActionEvent.Completed += actionCompleteHandler;
	}
	
	public bool initialized{
		get{ return _initialized; }
	}
	
	/// <summary>
	/// Seeds a new player by building one TimedAction per record and queueing each record at LOW
	/// priority. It then posts the batch at once instead of waiting for the 10-second post timer.
	/// </summary>
	public void createAndPostNewUserDefaults()
    {
        DateTime startTime = System.DateTime.Now.ToUniversalTime();

		TimedActionData[] defaultActionData = new TimedActionData[] {
			new TimedActionData(TimedActionType.CLEANLINESS_DEGRADE.id,		startTime,		"default"),
			new TimedActionData(TimedActionType.ENERGY_DEGRADE.id,			startTime,		"default"),
			new TimedActionData(TimedActionType.POSITIVE_POINTS_DEGRADE.id,	startTime,		"default"),
			new TimedActionData(TimedActionType.WAITING_TO_WORK.id,			new System.DateTime(1970,1,1),		"Player"),
			new TimedActionData(TimedActionType.WAITING_TO_WORK.id,			new System.DateTime(1970,1,1),		"Spouse"),
			new TimedActionData(TimedActionType.WAITING_FOR_STORK_SERVICE.id,	new System.DateTime(1970,1,1),	"default"),

			new TimedActionData(TimedActionType.GIVE_LOGIN_COINS.id,		startTime, 		"default"),
			new TimedActionData(TimedActionType.CONSUME_FOOD.id,			startTime, 		"default"),
			new TimedActionData(TimedActionType.USE_VITAMIN.id,				startTime, 		"default"),
			new TimedActionData(TimedActionType.CONSUME_PET_FOOD.id,		startTime, 		"default")
			// the treasure, flowers, rake, garden and attic actions are made in initFromWebServiceData
			// for every player who lacks them, so they are not listed here as well
		};

		int defaultActionDataLength = defaultActionData.Length;
		for (int i = 0; i < defaultActionDataLength; ++i)
        {
			TimedActionData tAD = defaultActionData[i];
			TimedAction action = new TimedAction(TimedActionType.getActionByTypeId(tAD.ActionType), tAD.ObjectID);
			// Times are stored as milliseconds since the Unix epoch plus 0.5. For example, a start
			// 1 second after midnight UTC on 1970-01-01 gives 1000 + 0.5 = 1000.5. The
			// WAITING_TO_WORK and stork records use the epoch itself, giving 0.5.
			DateTime time = new DateTime(1970, 1, 1);

			TimeSpan diff = tAD.LastUsed.ToUniversalTime() - time;
			action.lastTimeUsed = diff.TotalMilliseconds + 0.5;
			
			addAction(action);
			queueActionUpdateForPost(globalDataModel.BuildTimedActionUpdateInput(action.actionType.id, action.lastTimeUsed, action.objectId), (int)eTimeActionUpdatePostPriorityType.LOW);
		}
		
		// if there are action updates to queue, post them. otherwise they will just sit/build up until the queue timer triggers a post
		if(_actionUpdatesToPost.Length > 0){
			postActionUpdates();
		}
    }
	
	/// <summary>
	/// Rebuilds the actions from stored records while noting which feature timers and insurance
	/// payments are present. It then creates and queues LOW any that are missing, and only then
	/// calls init and marks the manager initialized. Before that point updateActions does nothing.
	/// </summary>
	public void initFromWebServiceData(TimedActionData[] actionsArray)
    {
		int timedActionUpdateLength = actionsArray.Length;
		// An empty array seeds the defaults and then carries on. The loop below then does nothing,
		// all flags stay false, and every optional action is created too.
		if (timedActionUpdateLength == 0) {
			createAndPostNewUserDefaults();
		}

		bool hasFlowerAction		= false;
		bool hasGardenAction		= false;
		bool hasRakeAction			= false;
		bool hasGardenDegradeAction	= false;

		bool hasBoatIns				= false;
		bool hasCarIns				= false;
		bool hasHomeIns				= false;
		bool hasLifeIns				= false;
		bool hasMotoIns				= false;
		bool hasUmbrellaPol			= false;

		bool hasTreasureAction		= false;
		bool hasTreasureAction1		= false;
		bool hasHogRewardAction		= false;
		// Number of garden plots. Plot ids are "49000" followed by 0 to 5, giving "490000" through
		// "490005".
		const int gardenMaxVal		= 6;
		float baseWaitTime			= 0;
		for (int i = 0; i < timedActionUpdateLength; ++i)
        {
			TimedActionData action = actionsArray[i];
			TimedActionType type = TimedActionType.getActionByTypeId(action.ActionType);
			
			if (type == TimedActionType.PAY_INSURANCE)
            {
				// Record objects for insurance hold the insurance type's numeric uid as a string,
				// so Convert.ToInt32 throws FormatException if one is not numeric.
				InsuranceType insType = InsuranceType.getTypeByUID(Convert.ToInt32(action.ObjectID));
				
				switch (insType.name)
                {
					case "boatInsurance":
						hasBoatIns = true;
						break;
					
					case "carInsurance":
						hasCarIns = true;
						break;
					
					case "homeInsurance":
						hasHomeIns = true;
						break;
					
					case "lifeInsurance":
						hasLifeIns = true;
						break;
					
					case "motorcycleInsurance":
						hasMotoIns = true;
						break;
					
					case "umbrellaPolicy":
						hasUmbrellaPol = true;
						break;
				}
			}
			
			TimedAction tempAction = new TimedAction(type, action.ObjectID);
			if (type == TimedActionType.PAY_INSURANCE) {
				// a payment falls due once per policy interval, as when the policy was bought
				tempAction.waitTime *= InsuranceType.getTypeByUID(Convert.ToInt32(action.ObjectID)).paymentInterval;
			}
			// Unlike the defaults, LastUsed is used here without ToUniversalTime.
			DateTime time = new DateTime(1970, 1, 1);
			TimeSpan diff = action.LastUsed - time;
			tempAction.lastTimeUsed = diff.TotalMilliseconds + 0.5;
			
			if(tempAction.actionType == TimedActionType.GARDEN_DEGRADE && tempAction.objectId == "default"){
				// we used to actually support a 'default' garden degrade, but we don't any more.
				// however this object may come back from WS if it exists for the user so skip it.
				continue;
			}
			
			addAction(tempAction);
			
			if (tempAction.actionType == TimedActionType.WAIT_FOR_FLOWERS) {
				hasFlowerAction = true;
			}
			
			// A flowers action that starts with no pending uses sets FlowersGathered to 5.
			if (tempAction.actionType == TimedActionType.WAIT_FOR_FLOWERS && tempAction.usesSinceLastUpdate == 0){
				globalDataModel.houseHold.FlowersGathered = 5;
			}
			
			// A substring test, so any garden object id containing "4900" counts. A single stored
			// garden record is therefore enough to stop all six plots being created.
			if (tempAction.actionType == TimedActionType.WAIT_FOR_GARDEN && tempAction.objectId.IndexOf("4900") > -1) {
				hasGardenAction = true;
			}
			
			if (tempAction.actionType == TimedActionType.WAIT_FOR_ZEN_RAKE && tempAction.objectId == "410082") {
				hasRakeAction = true;
			}

			if (tempAction.actionType == TimedActionType.GARDEN_DEGRADE && tempAction.objectId.IndexOf("4900") > -1) {
				hasGardenDegradeAction = true;
			}
			if (tempAction.actionType == TimedActionType.ACTIVATE_TREASURE) {
				hasTreasureAction = true;
			}
			if (tempAction.actionType == TimedActionType.WAIT_FOR_ATTIC_REWARD1) {
				hasTreasureAction1 = true;
			}
			if (tempAction.actionType == TimedActionType.WAIT_FOR_SHED_REWARD1) {
				hasHogRewardAction = true;
			}
		}


		// Timers created with lastTimeUsed 0 start at the epoch, while GARDEN_DEGRADE and
		// insurance below start at the current time.
		if(!hasTreasureAction) {
			TimedAction action = new TimedAction(TimedActionType.ACTIVATE_TREASURE);
			action.lastTimeUsed = 0;
			addAction(action);
			queueActionUpdateForPost(globalDataModel.BuildTimedActionUpdateInput(action.actionType.id, action.lastTimeUsed, action.objectId), (int)eTimeActionUpdatePostPriorityType.LOW);
		}

		if (!hasFlowerAction) {
			TimedAction action = new TimedAction(TimedActionType.WAIT_FOR_FLOWERS);
			action.lastTimeUsed = 0;

			addAction(action);
			queueActionUpdateForPost(globalDataModel.BuildTimedActionUpdateInput(action.actionType.id, action.lastTimeUsed, action.objectId), (int)eTimeActionUpdatePostPriorityType.LOW);
		}
		if (!hasRakeAction) {
			TimedAction action = new TimedAction(TimedActionType.WAIT_FOR_ZEN_RAKE, "410082");
			action.lastTimeUsed = 0;

			addAction(action);
			queueActionUpdateForPost(globalDataModel.BuildTimedActionUpdateInput(action.actionType.id, action.lastTimeUsed, action.objectId), (int)eTimeActionUpdatePostPriorityType.LOW);
		}
		if (!hasGardenAction) {
			for (int i = 0; i < gardenMaxVal; i++) {
				// Builds ids by string concatenation. For example, i = 3 gives "490003".
				TimedAction action = new TimedAction(TimedActionType.WAIT_FOR_GARDEN, "49000" + i);
				action.lastTimeUsed = 0;

				addAction(action);
				queueActionUpdateForPost(globalDataModel.BuildTimedActionUpdateInput(action.actionType.id, action.lastTimeUsed, action.objectId), (int)eTimeActionUpdatePostPriorityType.LOW);
			}
		}
		if (!hasGardenDegradeAction) {
			for (int i = 0; i < gardenMaxVal; i++) {
				// Garden decay starts counting from now, so newly created plots do not decay for
				// time that passed before they existed.
				TimedAction action = new TimedAction(TimedActionType.GARDEN_DEGRADE, "49000" + i);
				DateTime time = new System.DateTime(1970, 1, 1);
				TimeSpan diff = System.DateTime.Now.ToUniversalTime() - time;
				action.lastTimeUsed = diff.TotalMilliseconds + 0.5;
				
				addAction(action);
				queueActionUpdateForPost(globalDataModel.BuildTimedActionUpdateInput(action.actionType.id, action.lastTimeUsed, action.objectId), (int)eTimeActionUpdatePostPriorityType.LOW);
			}
		}
		if (!hasTreasureAction1) {
			TimedActionType[] actions = new TimedActionType[]{
				TimedActionType.WAIT_FOR_ATTIC_REWARD1, 
				TimedActionType.WAIT_FOR_ATTIC_REWARD2, 
				TimedActionType.WAIT_FOR_ATTIC_REWARD3
			};
			for(int i = 0; i < 3; ++i) {
				TimedAction action = new TimedAction(actions[i]);
				action.lastTimeUsed = 0;
				
				addAction(action);
				queueActionUpdateForPost(globalDataModel.BuildTimedActionUpdateInput(action.actionType.id, action.lastTimeUsed, action.objectId), (int)eTimeActionUpdatePostPriorityType.LOW);
			}
		}
		if (!hasHogRewardAction) {
			// the reward timers of the hidden-object scenes, which HiddenObjectSuccessPanel looks up by scene name
			TimedActionType[] hogRewards = new TimedActionType[]{
				TimedActionType.WAIT_FOR_SHED_REWARD1, TimedActionType.WAIT_FOR_SHED_REWARD2, TimedActionType.WAIT_FOR_SHED_REWARD3,
				TimedActionType.WAIT_FOR_CELLAR_REWARD1, TimedActionType.WAIT_FOR_CELLAR_REWARD2, TimedActionType.WAIT_FOR_CELLAR_REWARD3,
				TimedActionType.WAIT_FOR_CLOSET_REWARD1, TimedActionType.WAIT_FOR_CLOSET_REWARD2, TimedActionType.WAIT_FOR_CLOSET_REWARD3
			};
			for(int i = 0; i < hogRewards.Length; ++i) {
				TimedAction action = new TimedAction(hogRewards[i]);
				action.lastTimeUsed = 0;
				
				addAction(action);
				queueActionUpdateForPost(globalDataModel.BuildTimedActionUpdateInput(action.actionType.id, action.lastTimeUsed, action.objectId), (int)eTimeActionUpdatePostPriorityType.LOW);
			}
		}

		// Adds a payment timer for each insurance the household holds that had no stored record.
		// The six flags above decide this by the names matched in the switch.
		foreach (InsuranceType insType in InsuranceType.allTypes.Values)
        {
			if (globalDataModel.houseHold.hasInsuranceType(insType))
            {
				if(insType == InsuranceType.BOAT_INSURANCE  			&& !hasBoatIns ||
					insType == InsuranceType.CAR_INSURANCE 				&& !hasCarIns ||
					insType == InsuranceType.HOME_INSURANCE				&& !hasHomeIns ||
					insType == InsuranceType.LIFE_INSURANCE				&& !hasLifeIns ||
					insType == InsuranceType.MOTORCYCLE_INSURANCE		&& !hasMotoIns ||
					insType == InsuranceType.UMBRELLA_POLICY 			&& !hasUmbrellaPol){

					TimedActionType at = TimedActionType.PAY_INSURANCE;
	
					// PAY_INSURANCE is a shared type object, so its waitTime is scaled only around
					// the constructor call and restored right after. This keeps the shared type at
					// its base value for later use. For example, a base of 60 and an interval of 3
					// give 180 while the action is built, then 60 again.
					baseWaitTime = at.waitTime;
					at.waitTime = baseWaitTime * insType.paymentInterval;
					TimedAction ta = new TimedAction(at, insType.uid.ToString());
					DateTime time = new DateTime(1970,1,1);
					TimeSpan diff = System.DateTime.Now.ToUniversalTime() - time;
					ta.lastTimeUsed = diff.TotalMilliseconds + 0.5;

					addAction(ta);
					at.waitTime = baseWaitTime;
					
					queueActionUpdateForPost(globalDataModel.BuildTimedActionUpdateInput(ta.actionType.id , ta.lastTimeUsed, ta.objectId), (int)eTimeActionUpdatePostPriorityType.LOW);
				}
			}
		}	
		
		// init adds event handlers each time it runs, so this method should run once per manager.
		// If it runs again, each event is handled twice.
		init();
		_initialized = true;
	}
	
	/// <summary>
	/// Runs one pass at once, then creates two timers under the GlobalDataModel object: actions are
	/// checked every 5 seconds and posts are sent every 10 seconds. Both handlers restart their own
	/// timer, which keeps the timers repeating.
	/// </summary>
	public void startUpdating()
    {	
		updateActions();

		GameObject timerGameObject = new GameObject("TimedAction-UpdateTimer");
		timerGameObject.transform.parent = globalDataModel.transform;
        updateTimer = (Timer)timerGameObject.AddComponent(typeof(Timer));
		updateTimer.call = updateHandler;
		updateTimer.delay = 5.0f;
		updateTimer.start();
		
		// set up post update timer
		timerGameObject = new GameObject("TimedAction-PostUpdateTimer");
		timerGameObject.transform.parent = globalDataModel.transform;
		_postUpdateTimer = (Timer)timerGameObject.AddComponent(typeof(Timer));
		_postUpdateTimer.call = updatePostTick;
        _postUpdateTimer.delay = 10.0f;
		_postUpdateTimer.start();
	}
	
	/// <summary>
	/// Deduplicates against every slot, so a later update of the same action and object only
	/// refreshes the queued LastUsed. Only IMMEDIATE posts right away; other priorities wait for
	/// the post timer.
	/// </summary>
	public void queueActionUpdateForPost(BraveBexMobile.WebServices.ReturnObjects.Structs.TimedActionData i_actionUpdInp, int i_priority)
    {
		// dedupe
		bool actionHasBeenQueued = false;
		// The whole 50-slot array is scanned, so empty slots are skipped by the null test.
		foreach(BraveBexMobile.WebServices.ReturnObjects.Structs.TimedActionData actionUpdate in _actionUpdatesToPost) {
			if(actionUpdate != null && actionUpdate.ActionType == i_actionUpdInp.ActionType && actionUpdate.ObjectID == i_actionUpdInp.ObjectID) {
				// Update to newest time value
				actionUpdate.LastUsed = i_actionUpdInp.LastUsed;
				actionHasBeenQueued = true;
			}
		}
		
		if(!actionHasBeenQueued) {
			_actionUpdatesToPost[actionUpdateIndex] = i_actionUpdInp;
        	actionUpdateIndex++;
		}
		
		// CHECK IF WE SHOULD IMMEDIATELY POST OR NOT
		if (i_priority == (int)eTimeActionUpdatePostPriorityType.IMMEDIATE)
        {
			// Sends the whole pending batch, not just this entry.
			postActionUpdates();
		}
	}
	
	
	/// <summary>
	/// Called by the post timer. postActionUpdates restarts the timer itself, so only the empty
	/// case needs to restart it here.
	/// </summary>
	private void updatePostTick(Timer timer)
    {
		if(actionUpdateIndex > 0){
			postActionUpdates();
		}
		else {
			_postUpdateTimer.reset();
			_postUpdateTimer.start();
		}
	}
	
	/// <summary>
	/// Copies the filled prefix into an exactly sized array, hands it to the web service with
	/// PostResult as the callback, restarts the post timer, then starts an empty queue. Because the
	/// queue is already cleared, PostResult cannot resend entries whose post fails.
	/// </summary>
	private void postActionUpdates()
    {
		BraveBexMobile.WebServices.ReturnObjects.Structs.TimedActionData[] actionUpdates = new BraveBexMobile.WebServices.ReturnObjects.Structs.TimedActionData[actionUpdateIndex];
		
		// COPY THE CURRENT ARRAY TO THE NEW ARRAY		
		for (int i = 0; i < actionUpdateIndex; i++)
        {
			actionUpdates[i] = _actionUpdatesToPost[i];
		}
		// SEND THE NEW ARRAY TO THE WEB SERVICES 
		globalDataModel.PostTimedActionData(actionUpdates, new BasicDataServiceCallback(PostResult));
		
		if(_postUpdateTimer != null){
			_postUpdateTimer.reset();
			_postUpdateTimer.start();
		}
		
		//resetting values
		_actionUpdatesToPost = new TimedActionData[50];
		// With actionUpdateIndex back at 0, new entries are written from slot 0 of the fresh
		// array.
		actionUpdateIndex = 0;
	}
	
	/// <summary>
	/// Only logs errors, first the raw code and then its name. Success does nothing.
	/// </summary>
	private void PostResult(int errorVal)
    {
		if (errorVal == (int)eBraveBexError.eBraveBexError_no_error)
        {
		}
        else
        {
			Debug.Log("t#result.Erroval is: " + errorVal);
			Debug.Log("postResult Error in TimedActionManager... Error was: " + eBraveBexErrorLookup.eBraveBexErrorToString((eBraveBexError)errorVal));
		} 
	}
	
	/// <summary>
	/// Handles TimedActionEvent.Updated. Work timers are posted at once; every other action waits
	/// for the next post tick.
	/// </summary>
	private void actionUpdateHandler(TimedAction timedAction)
    {
		int priority = (int)eTimeActionUpdatePostPriorityType.LOW;
		if(timedAction.actionType.id == TimedActionType.WAITING_TO_WORK.id){
			priority = (int)eTimeActionUpdatePostPriorityType.IMMEDIATE;
		}
		queueActionUpdateForPost((globalDataModel.BuildTimedActionUpdateInput(timedAction.actionType.id, timedAction.lastTimeUsed, timedAction.objectId)), priority);
	}
	
	//----------------------------------------
	//  TIMED ACTION MANAGER
	//----------------------------------------

	public void addAction(TimedAction action)
    {
		actions[actionsIndex] = (action);
		actionsIndex++;
	}

	/// <summary>
	/// Returns the first action of the type whatever its object id, or null if there is none. For
	/// types with many objects, such as garden plots, use getAction with an id.
	/// </summary>
	public TimedAction getActionByType(TimedActionType type)
    {
		TimedAction returnAction = null;
        
		foreach (TimedAction action in actions) {
			if(action != null) {
				if (action.actionType == type)
                {
					returnAction = action;
					break;
				}
			}
		}
		return returnAction;
	}
	
	/// <summary>
	/// Uses "default", the object id given to actions built without an id in
	/// createAndPostNewUserDefaults.
	/// </summary>
	public TimedAction getAction(TimedActionType type){
		return getAction(type, "default");
	}

	/// <summary>
	/// Matches both type and object id and returns the first match, or null.
	/// </summary>
	public TimedAction getAction(TimedActionType type, string objectId)
    {
		TimedAction returnAction = null;

		foreach (TimedAction action in actions) {
			if(action != null) {
				if (action.actionType == type && action.objectId == objectId) {
					returnAction = action;
					break;
				}
			}
		}
		
		return returnAction;
	}
	
	/// <summary>
	/// Goes through getActionByType, so with several objects of one type only the first is updated.
	/// </summary>
	public void updateAction(TimedActionType type)
    {
		TimedAction action = getActionByType(type);
		if (action != null) {
			action.update();
		}
	}
	
	/// <summary>
	/// Restarts the update timer before the pass, so an exception in updateActions would stop later
	/// ticks.
	/// </summary>
	private void updateHandler(Timer timer)
    {
		updateTimer.reset();
		updateTimer.start();
		updateActions();
	}
	
	/// <summary>
	/// Raises ActionComplete for every active action that has pending uses. Empty slots and
	/// inactive actions are skipped.
	/// </summary>
	public void updateActions()
    {
		if (!_initialized) {
			return;
		}

		foreach (TimedAction action in actions) {
			if(action != null && !action.isActive) {
				continue;
			}
			if (action != null && action.usesSinceLastUpdate > 0) {
				applyAction(action);
			}
		}
	}

	/// <summary>
	/// Goes through the event, so actionCompleteHandler and any other Completed subscribers all
	/// react.
	/// </summary>
	private void applyAction(TimedAction action)
    {
        TimedActionEvent.ActionComplete(action);
    }
	
	// What a due action does to the household, once for each wait that has passed (login coins
	// come once however long the player was away); the action is then marked used, which posts it.
	private void actionCompleteHandler(TimedAction action)
	{
		Household houseHold = globalDataModel.houseHold;
		TimedActionType type = action.actionType;
		int uses = action.usesSinceLastUpdate;
		// Each use counts as one wait. For example, a value of 2 with 3 uses gives an amount of 6.
		int amount = type.value * uses;
		
		// Kids, the player, and the spouse only when one exists.
		List<Character> members = new List<Character>(houseHold.Kids);
		members.Add(houseHold.Player);
		if (houseHold.Spouse != null) {
			members.Add(houseHold.Spouse);
		}
		
		if (type == TimedActionType.ENERGY_DEGRADE) {
			foreach (Character member in members) {
				member.AddEnergy(-amount);
			}
		}
		else if (type == TimedActionType.POSITIVE_POINTS_DEGRADE) {
			foreach (Character member in members) {
				member.AddPositives(-amount);
			}
		}
		else if (type == TimedActionType.CLEANLINESS_DEGRADE) {
			houseHold.AddCleanliness(-amount);
		}
		else if (type == TimedActionType.CONSUME_FOOD) {
			// Scaled by family size. For example, an amount of 6 with 4 members gives -24 food.
			houseHold.AddFood(-amount * houseHold.NumFamilyMemebers);
		}
		else if (type == TimedActionType.USE_VITAMIN) {
			houseHold.AddVitamins(-amount * houseHold.NumFamilyMemebers);
		}
		else if (type == TimedActionType.CONSUME_PET_FOOD) {
			// pets are the owned items 470000 to 479999 (cat, dog, fish)
			if (houseHold.Player.OwnedItems.Exists(delegate(long uid) { return uid >= 470000L && uid < 480000L; })) {
				// Pet food drops only while such an item is owned; otherwise it stays the same.
				houseHold.AddPetFood(-amount);
			}
		}
		else if (type == TimedActionType.PAY_INSURANCE) {
			// The object id holds the insurance uid as a string, so a non-numeric id throws
			// FormatException.
			InsuranceType insurance = InsuranceType.getTypeByUID(Convert.ToInt32(action.objectId));
			if (houseHold.hasInsuranceType(insurance)) {
				// Charged only while the household still holds this policy, at one payment per
				// elapsed interval. The action is marked used either way.
				houseHold.AddToBankBalance(-insurance.payment * uses);
			}
		}
		else if (type == TimedActionType.GIVE_LOGIN_COINS) {
			houseHold.AddToBankBalance(type.value);
		}
		else if (type == TimedActionType.GARDEN_DEGRADE) {
			// Passes the first static item with this id, or null if none is loaded. The garden is
			// degraded once per use.
			List<StaticItem> gardens = XMLData.GetAllObjectsWithIdString(action.objectId);
			GameObject garden = (gardens.Count > 0) ? gardens[0].gameObject : null;
			for (int i = 0; i < uses; i++) {
				ItemStateManager.instance.DegradeGarden(action.objectId, garden);
			}
		}
		else {
			// the other actions are waits that their own features read
			return;
		}
		
		action.update();
	}
}

#endregion // END TimedActionManager

#region WeatherManager

/// <summary>
/// Weather comes from a GeoV2 lookup and falls back to sunny and 70 if there is no data.
/// basicWeather is the category ("sun", "rain" or "snow") that decides which particle effect is
/// shown.
/// </summary>
public class WeatherManager
{
	private WeatherType _currentWeather;
	private int _currentTemp;
	private bool _hasInitialized = false;
	
	private GeoV2 geo;
	
	public string basicWeather;
	public bool hasLoaded;
	private GameObject weatherAnimation;

	public WeatherManager()
    {
	}
	
	public void init()
    {
		// The result is read right after construction, with no callback in between.
		geo = new GeoV2();
		// the lookup has answered (or failed, leaving no data) by the time it is made
		geoCompleteHandler();
	}
	
	public void geoIOErrorHandler()
    {
		chooseDefaultWeather();
	}

    public void geoCompleteHandler()
    {
		// getConditionFromCode sets basicWeather as a side effect. The particle code below depends
		// on that, so the mapping must run first.
		GeoWeatherData data = geo.returnData;

        if(data != null)
        {
            _currentTemp = data.temperature;
            _currentWeather = getConditionFromCode(data.condition);
        }
        else
        {
			chooseDefaultWeather();
		}

		_hasInitialized = true;
		
		// Loads the prefab "Gui/rain" or "Gui/snow" from Resources and places it at the prefab's
		// own position and rotation. A second call would create a second effect.
		if(basicWeather == "snow" || basicWeather == "rain"){
			GameObject particles = Resources.Load("Gui/" + basicWeather, typeof(GameObject)) as GameObject;
			weatherAnimation = GameObject.Instantiate(particles, particles.transform.position, particles.transform.rotation) as GameObject;
			// Makes the effect stay across scene loads, so pause and resume work on the same
			// object.
			weatherAnimation.AddComponent<DontDestroyOnLoad>();
		}
    }
	
	public bool hasInitialized
	{
		get{
			return _hasInitialized;
		}
	}

	/// <summary>
	/// Stops both the emission and the renderer. resumeWeatherParticles restores both.
	/// </summary>
	public void pauseWeatherParticles(){
		if(weatherAnimation != null){
			weatherAnimation.GetComponent<ParticleSystem>().Pause();
			weatherAnimation.renderer.enabled = false;
		}
	}
	
	public void resumeWeatherParticles(){
		if(weatherAnimation != null){
			weatherAnimation.GetComponent<ParticleSystem>().Play();
			weatherAnimation.renderer.enabled = true;
		}
	}
	
	//Possible Weather Conditions:
	//    - Sunny

	//    - Sunny/PTCloudy

	//    - Sunny/PTCloudy

	//    - Cloudy

	//    - Rain

	//    - Cloudy/PTCloudy

	//    - Windy

	//    - Windy/Snow

	//    - Wintry Mix

	//    - Rain

	//    - Lightning

	//    - Lightning

	//    - Wintry Mix

	//    - Rain

	//    - Snow

	//    - Snow

	private WeatherType getConditionFromCode(int conditionCode)
    {
        // Maps the codes 1 to 16 to a type and a category. For example, code 9 gives "snow" and
        // SUNNY_WINTRY_MIX. Several codes share a result.
        switch (conditionCode)
        {
            case 1:
				basicWeather = "sun";
                return WeatherType.SUNNY;
            case 2:
				basicWeather = "sun";
                return WeatherType.SUNNY_CLOUDY;
            case 3:
				basicWeather = "sun";
                return WeatherType.SUNNY_CLOUDY;
            case 4:
				basicWeather = "sun";
                return WeatherType.CLOUDY;
            case 5:
				basicWeather = "rain";
                return WeatherType.RAIN;
            case 6:
				basicWeather = "sun";
                return WeatherType.CLOUDY;
            case 7:
				basicWeather = "sun";
                return WeatherType.WINDY;
            case 8:
				basicWeather = "snow";
                return WeatherType.SNOW_WINDY;
            case 9:
				basicWeather = "snow";
                return WeatherType.SUNNY_WINTRY_MIX;
			case 10:
				basicWeather = "rain";
                return WeatherType.RAIN;
            case 11:
				basicWeather = "rain";
                return WeatherType.LIGHTNING;
            case 12:
				basicWeather = "rain";
                return WeatherType.LIGHTNING;
            case 13:
				basicWeather = "snow";
                return WeatherType.SUNNY_WINTRY_MIX;
            case 14:
				basicWeather = "rain";
                return WeatherType.RAIN;
            case 15:
				basicWeather = "snow";
                return WeatherType.SNOW_GREY_CLOUDS;
            case 16:
				basicWeather = "snow";
                return WeatherType.SNOW_GREY_CLOUDS;
			default:
				// Unknown codes, including 0 and negative values, fall back to sunny.
				basicWeather = "sun";
                return WeatherType.SUNNY;
        }
    }

    /***	MISC.METHODS		***/
    // Assigns default weather if user isn't connected
    private void chooseDefaultWeather()
    {
		// Also sets _hasInitialized, so geoIOErrorHandler alone marks the manager ready.
		Debug.Log("using default weather");
        _currentWeather = WeatherType.SUNNY;
		basicWeather = "sun";
        _currentTemp = 70;
        _hasInitialized = true;
    }

    /// <summary>
    /// The setter replaces only the type; basicWeather and any particle effect stay as they are.
    /// </summary>
    public WeatherType currentWeather
    {
        get { return _currentWeather; }
        set { _currentWeather = value; }
    }

    public int currentTemp
    {
        get { return _currentTemp; }
        set { _currentTemp = value; }
    }
}

#endregion // END WeatherManager
	
#endregion // END CLASS TimedActionManager
