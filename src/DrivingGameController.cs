/*
 * Runs a timed lane-driving minigame. A countdown plays, then scrolling layers and pooled scenery
 * and road objects move past a vehicle until time runs out, the road distance is covered, or three
 * obstacles are hit. Update drives everything from _elapsedGameTime: it spawns objects from the
 * pool lists into _scrollingObjects and returns them when they are hidden or hit. The expected
 * order is ResetGame, then OnDestinationChosen to start the countdown, then CountdownComplete
 * calling StartGame, while PauseGame, ResumeGame and EndGame toggle _paused and the layers. On
 * success, the destination's rewards go to the character and household, and volumes changed by
 * muting are restored when the object is destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public class DrivingGameController : MonoBehaviour, System.IDisposable
{
	private long _vehicleUID = -1;
	public long VehicleUID { get { return _vehicleUID; } }
	
	/// <summary>
	/// Seconds in a run; the on-screen timer counts down from this, and any seconds left at the end
	/// become the time bonus.
	/// </summary>
	const float GAME_LENGTH = 90f;
	/// <summary>
	/// Pixels scrolled on layer 0 that finish the run; the store spawns 200 pixels earlier, at
	/// 22300.
	/// </summary>
	const float GAME_DISTANCE = 22500f;
	/// <summary>
	/// Seconds between reaching the end and showing the success panel; Update keeps running during
	/// this wait while objects stay paused.
	/// </summary>
	const float TIME_TO_WAIT_AT_END = 2.1f;
	
	public const int MAX_FUEL_PER_VEHICLE = 5;
	
	/// <summary>
	/// The floored remainder shows 3, 2 and 1, then "GO!" during the last second.
	/// </summary>
	const float COUNTDOWN_LENGTH = 4f;
	
	[SerializeField] private ScrollingBuildingObject _store;
	[SerializeField] private FloatingTextController _floatingTextRed;
	[SerializeField] private FloatingTextController _floatingTextGreen;
	[SerializeField] private PackedSprite _gameBackground;
	
	[SerializeField] private UIButton _pauseButton;
	[SerializeField] private UIButton _muteOnButton;
	[SerializeField] private UIButton _muteOffButton;
	
	/// <summary>
	/// These lists act as pools of idle objects: spawning takes and removes index 0, and
	/// ReturnScrollingObjectToPool appends, so an object sits in its pool while idle and in
	/// _scrollingObjects while on screen.
	/// </summary>
	[SerializeField] private List<ScrollingTreeObject> _trees = new List<ScrollingTreeObject>();
	[SerializeField] private List<ScrollingCloudObject> _clouds = new List<ScrollingCloudObject>();
	[SerializeField] private List<ScrollingFlowerObject> _flowers = new List<ScrollingFlowerObject>();
	[SerializeField] private List<ScrollingCollectableRoadObject> _safetyPoints = new List<ScrollingCollectableRoadObject>();
	[SerializeField] private List<ScrollingRoadObstacleObject> _obstacles = new List<ScrollingRoadObstacleObject>();
	
	/// <summary>
	/// Lane y positions for road objects; Update indexes lanes 0 to 3, so at least four entries are
	/// needed.
	/// </summary>
	[SerializeField] private List<Transform> _laneProxies = new List<Transform>();
	
	/// <summary>
	/// One icon per allowed hit; HitScrollingObject indexes this list by the hit count, so three
	/// icons are needed.
	/// </summary>
	[SerializeField] private List<LifeIcon> _lifeIcons = new List<LifeIcon>();
	[SerializeField] private SpriteText _safteyPointsText;
	private int _collectedSafetyPointsCount = 0;
	private int _hitObstacleCount = 0;
	
	[SerializeField] private SpriteText _timeText;
	
	[SerializeField] private SpriteText _countdownText;
	
	private SoundFXManager soundManager;
	/// <summary>
	/// Captured in Awake; muting sets both volumes to 0, and unmuting or OnDestroy restores these
	/// values.
	/// </summary>
	private float _musicVolumeAtLaunch;
	private float _fxVolumeAtLaunch;
	private bool _mutedSound;
	
	/// <summary>
	/// Index 0 is the road layer: its PixelsScrolled measures progress, and it carries road, tree,
	/// flower and store objects. Index 2 carries clouds, so list order matters.
	/// </summary>
	[SerializeField] private List<ScrollingLayer> _scrollingLayers = new List<ScrollingLayer>();
	[SerializeField] private PackedSprite _grassLayerProxy;
	/// <summary>
	/// Objects currently on screen; Update tests and recycles them each frame, and ResetGame
	/// empties the list.
	/// </summary>
	private List<ScrollingObject> _scrollingObjects = new List<ScrollingObject>();
	
	private string _vehicleType;
	[SerializeField] private VehicleController _vehicleController;
	private DrivingDestinationType _destinationType;
	
	private float _elapsedGameTime;
	private float _showSuccessPanelTime;
	private float _remainingTimeAtEnd;
	private float _timeToNextObject;
	private float _timeToNextTree;
	private float _timeToNextCloud;
	private float _timeToNextFlower;
	/// <summary>
	/// Road distance at which the store spawns; it is set to float.MaxValue once the store spawns,
	/// so this happens only once per run.
	/// </summary>
	private float _roadPixelsToBuilding;
	/// <summary>
	/// Lane of the previous road object, or -1 after a reset; it keeps two consecutive road objects
	/// out of the same lane.
	/// </summary>
	private int _lastObjectAddedToRow;
	
	private bool _doCountdown;
	
	private bool _paused;
	private bool _gameEnding;
	
	private bool _firstTime;
	
	private GlobalDataModel _globalDataModel;
	private BraveBexFacebookConnector _fbConnector;
	
	/// <summary>
	/// Looks up shared scene objects by path and records the launch volumes so that muting can be
	/// undone later.
	/// </summary>
	private void Awake()
	{
		if (_globalDataModel == null)
		{
			_globalDataModel = GameObject.Find("Data Model/GlobalDataModel").GetComponent<GlobalDataModel>();
		}
		if (_globalDataModel == null)
		{
			Debug.LogError("GlobalDataModel not set and not found.");
		}
		
		if (_fbConnector == null)
		{
			_fbConnector = GameObject.Find("Data Model/BraveBexFacebookConnector").GetComponent<BraveBexFacebookConnector>();
		}
		if (_fbConnector == null)
		{
			Debug.LogError("BraveBexFacebookConnector not found.");
		}
		
		GameObject soundFXManagerObject = GameObject.Find("SoundFXManager");
		if (soundFXManagerObject != null)
		{
			soundManager = soundFXManagerObject.GetComponent<SoundFXManager>();
		}
		if (soundManager != null)
		{
			_musicVolumeAtLaunch = soundManager.GetMusicVolume();
			_fxVolumeAtLaunch = soundManager.fxVolume;
		}
		else
		{
			Debug.Log("Could not find soundManager for SettingsPanel.  Gui Components that use it won't work.");
		}
	}
	
	/// <summary>
	/// Runs as a coroutine: it wires the button delegates and gives each layer the vehicle's
	/// x-percentage method as its speed modifier. It then waits one frame before ResetGame and
	/// another before reading the background width.
	/// </summary>
	private System.Collections.IEnumerator Start()
	{
		MuteSound(false);
		_pauseButton.AddInputDelegate(OnPauseButtonPressed);
		_muteOnButton.AddInputDelegate(OnMuteOnButtonPressed);
		_muteOffButton.AddInputDelegate(OnMuteOffButtonPressed);
		
		if (_vehicleController != null)
		{
			foreach (ScrollingLayer sl in _scrollingLayers)
			{
				sl.SetSpeedModifier(_vehicleController.GetVehicleXPercentage);
			}
			
			// Reapplies a vehicle set by the launcher, which calls SetVehicleType right after
			// instantiation and before Start.
			if (_vehicleType != string.Empty)
			{
				SetVehicleType(_vehicleType, _vehicleUID);
			}
		}
		
		_paused = true;
		_doCountdown = false;
		_gameEnding = false;
		// Makes the first ResetGame show the instructions panel instead of the destination
		// chooser.
		_firstTime = true;
		
		yield return 0;
		ResetGame();
		
		yield return 0;
		_screenWidth = _gameBackground.width;
	}
	
	public void Dispose()
	{
		_globalDataModel = null;
		_fbConnector = null;
	}
	
	/// <summary>
	/// Restores the launch volumes so a mute inside the minigame does not carry over, then detaches
	/// the button delegates.
	/// </summary>
	private void OnDestroy()
	{
		Dispose();
		soundManager.SetMusicVolume(_musicVolumeAtLaunch);
		soundManager.fxVolume = _fxVolumeAtLaunch;
		
		_pauseButton.RemoveInputDelegate(OnPauseButtonPressed);
		_muteOnButton.RemoveInputDelegate(OnMuteOnButtonPressed);
		_muteOffButton.RemoveInputDelegate(OnMuteOffButtonPressed);
	}
	
	#region Button Callbacks
	/// <summary>
	/// Accepts only tap events whose target is an enabled UIButton.
	/// </summary>
	private bool IsValidButtonPress(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return false;
		
		UIButton item = ptr.targetObj as UIButton;
		if (item == null || !item.enabled) return false;
		
		return true;
	}
	
	private void OnPauseButtonPressed(ref POINTER_INFO ptr)
	{
		if (IsValidButtonPress(ref ptr))
		{
			UIPanelManager.instance.BringIn("PauseDrivingPanel");
			PauseGame();
		}
	}
	
	/// <summary>
	/// Swaps which mute button is visible: while unmuted, the mute-off button shows and pressing it
	/// mutes; while muted, the mute-on button shows.
	/// </summary>
	private void MuteSound(bool mute)
	{
		_mutedSound = mute;
		_muteOffButton.Hide(mute);
		_muteOnButton.Hide(!mute);
		
		if (mute)
		{
			soundManager.SetMusicVolume(0);
			soundManager.fxVolume = 0;
		}
		else
		{
			soundManager.SetMusicVolume(_musicVolumeAtLaunch);
			soundManager.fxVolume = _fxVolumeAtLaunch;
		}
	}
	
	private void OnMuteOnButtonPressed(ref POINTER_INFO ptr)
	{
		if (IsValidButtonPress(ref ptr))
		{
			MuteSound(false);
		}
	}
	
	private void OnMuteOffButtonPressed(ref POINTER_INFO ptr)
	{
		if (IsValidButtonPress(ref ptr))
		{
			MuteSound(true);
		}
	}
	#endregion
	
	/// <summary>
	/// Sets the store's frame and spends one fuel for this vehicle's uid, then starts the
	/// countdown. A null destination still starts the run, but it gives zero rewards at the end.
	/// </summary>
	public void OnDestinationChosen(DrivingDestinationType destinationType)
	{
		_destinationType = destinationType;
		if (_destinationType != null)
		{
			_store.GetComponent<PackedSprite>().PlayAnim(destinationType.spriteAnimIndex);
		}
		else
		{
			Debug.LogError("ERROR -- onDestinationChosen received an invalid event parameters, continuing but without setting the store frame.  Also success bonus values will be 0.");
		}
		
		int fuelForVehicle = ItemStateManager.instance.GetAvailableFuelForVehicleUID(_vehicleUID);
		ItemStateManager.instance.SetAvailableFuelForVehicleUID(_vehicleUID, fuelForVehicle - 1);
		// Tracks an empty tank when this run used the last unit, for example when fuel 1 becomes
		// 0.
		if (fuelForVehicle - 1 <= 0)
		{
			GATrackingSingleton.GenericEvent("drivingGameFuelEmpty");
		}
		StartCountdown();
	}
	
	public void SetVehicleType(string key, long uid)
	{
		_vehicleType = key;
		_vehicleUID = uid;
		if (_vehicleController != null)
		{
			_vehicleController.SetVehicleType(key);
		}
	}
	
	/// <summary>
	/// The pause button is off during the countdown and after the run ends, so pausing is possible
	/// only while a run is live.
	/// </summary>
	private void SetPauseButtonEnabled(bool enabled)
	{
		if (enabled)
		{
			_pauseButton.controlIsEnabled = true;
			_pauseButton.SetState((int)ButtonStates.UP);
		}
		else
		{
			_pauseButton.controlIsEnabled = false;
			_pauseButton.SetState((int)ButtonStates.INACTIVE);
		}
		
	}
	
	/// <summary>
	/// Unpauses so that Update advances the countdown, but leaves the vehicle and layers stopped
	/// from ResetGame until StartGame.
	/// </summary>
	protected void StartCountdown()
	{
		_countdownText.Hide(false);
		_countdownText.Text = "3";
		_doCountdown = true;
		_elapsedGameTime = 0f;
		SetPauseButtonEnabled(false);
		_paused = false;
		_gameEnding = false;
	}
	
	protected void StartGame()
	{
		SetPauseButtonEnabled(true);
		_paused = false;
		_gameEnding = false;
		_doCountdown = false;
		_elapsedGameTime = 0f;
		_vehicleController.enabled = true;
		_scrollingLayers.ForEach(a => a.Resume());
		_scrollingObjects.ForEach(a => a.Resume());
	}
	
	/// <summary>
	/// Unlike StartGame, this keeps _elapsedGameTime, so the timer continues from where PauseGame
	/// stopped it.
	/// </summary>
	public void ResumeGame()
	{
		_paused = false;
		_vehicleController.enabled = true;
		_scrollingLayers.ForEach(a => a.Resume());
		_scrollingObjects.ForEach(a => a.Resume());
		soundManager.PlaySound("driving_engine_rev");
	}
	
	protected void PauseGame()
	{
		_paused = true;
		_vehicleController.enabled = false;
		_scrollingLayers.ForEach(a => a.Pause());
		_scrollingObjects.ForEach(a => a.Pause());
	}
	
	/// <summary>
	/// Stops input and scrolling. The success path in Update clears _paused right afterwards so the
	/// end wait can be timed; the failure path leaves the game paused.
	/// </summary>
	protected void EndGame()
	{
		_paused = true;
		_gameEnding = true;
		SetPauseButtonEnabled(false);
		_vehicleController.enabled = false;
		_scrollingLayers.ForEach(a => a.Pause());
		_scrollingObjects.ForEach(a => a.Pause());
	}
	
	
	/// <summary>
	/// After the first run, ResetGame brings in the destination chooser, so a restart goes back to
	/// picking a destination.
	/// </summary>
	public void RestartGame()
	{
		ResetGame();
		_elapsedGameTime = 0f;
	}
	
	
	/// <summary>
	/// Update calls this once the countdown reaches COUNTDOWN_LENGTH; zeroing the clock makes the
	/// 90-second run begin after the countdown.
	/// </summary>
	private void CountdownComplete()
	{
		_countdownText.Hide(true);
		_doCountdown = false;
		_elapsedGameTime = 0f;
		soundManager.PlaySound("driving_engine_start");
		StartGame();
	}
	
	/// <summary>
	/// Returns the run to its pre-countdown state: counters and HUD reset, active objects go back
	/// to their pools, the vehicle is disabled, the layers are paused and the spawn timers are
	/// rearmed.
	/// </summary>
	protected void ResetGame()
	{
		_hitObstacleCount = 0;
		foreach (LifeIcon lifeIcon in _lifeIcons)
		{
			lifeIcon.Reset();
		}
		
		_collectedSafetyPointsCount = 0;
		_safteyPointsText.Text = "" + _collectedSafetyPointsCount;
		
		_timeText.Text = GetTimeString(GAME_LENGTH);
		
		foreach (ScrollingLayer sl in _scrollingLayers)
		{
			sl.Reset();
		}
		
		// Each on-screen object goes back to its pool before the list is cleared, so the pools are
		// full again for the next run.
		foreach (ScrollingObject so in _scrollingObjects)
		{
			so.Reset();
			ReturnScrollingObjectToPool(so);
		}
		_scrollingObjects.Clear();
		
		_vehicleController.enabled = false;
		_scrollingLayers.ForEach(a => a.Pause());
		_scrollingObjects.ForEach(a => a.Pause());
		
		SetPauseButtonEnabled(false);
		
		_elapsedGameTime = 0f;
		
		_lastObjectAddedToRow = -1;
		
		// These timers are offsets from the run clock, which StartGame zeroes: the first flower
		// comes at once, the first road object after 0.1 s, the first cloud after 0.5 s and the
		// first tree after 1.5 s.
		_timeToNextObject = 0.1f;
		_timeToNextTree = 1.5f;
		_timeToNextCloud = 0.5f;
		_timeToNextFlower = 0f;
		
		// This is 200 pixels short of GAME_DISTANCE, so the store appears just before the finish.
		_roadPixelsToBuilding = 22300;
		
		_vehicleController.Reset();
		
		_paused = true;
		_gameEnding = false;
		
		if (_firstTime)
		{
			UIPanelManager.instance.BringIn("DrivingInstructionsPanel");
			_firstTime = false;
		}
		else
		{
			UIPanelManager.instance.BringIn("ChooseDrivingDestinationPanel");
		}
	}

	
	
	/// <summary>
	/// Formats seconds as minutes and zero-padded whole seconds, flooring any fraction: 90 gives
	/// "1:30", 65.7 gives "1:05", and 0 or less gives "0:00".
	/// </summary>
	public static string GetTimeString(float seconds)
	{
		if (seconds <= 0f)
		{
			return "0:00";
		}
		
		float truncatedTime = seconds;
		
		int minutes = Mathf.FloorToInt(truncatedTime / 60);
		truncatedTime -= (minutes * 60);
		
		int secs = Mathf.FloorToInt(truncatedTime);
		
		string s = string.Empty;
		s += minutes;
		s += ":";
		
		if (secs < 10)
		{
			s += "0";
		}
		s += string.Empty + secs;
		
		return s;
	}
	
	
	/// <summary>
	/// Each unpaused frame advances the run clock and either runs the countdown or checks the end
	/// conditions, updates the timer, handles collisions and spawns objects.
	/// </summary>
	void Update()
	{
		if (_paused) return;
		
		_elapsedGameTime += Time.deltaTime;
		
		if (_doCountdown)
		{
			if (_elapsedGameTime >= COUNTDOWN_LENGTH)
			{
				CountdownComplete();
			}
			else
			{
				// Example: at 0.5 s this is 3; at 3.2 s it is 0, which shows "GO!".
				int countdownVal = Mathf.FloorToInt(COUNTDOWN_LENGTH - _elapsedGameTime);
				if (countdownVal == 0)
				{
					_countdownText.Text = "GO!";
				}
				else
				{
					_countdownText.Text = countdownVal + "";
				}
			}
		}
		else
		{
			float roadPixelsScrolled = _scrollingLayers[0].PixelsScrolled;
			// Once _gameEnding is set, this branch runs every frame until the success panel
			// appears.
			if (_gameEnding || _elapsedGameTime >= GAME_LENGTH || roadPixelsScrolled >= GAME_DISTANCE)
			{
				if (!_gameEnding) //just about to End game so show Text note
				{
					// This can be slightly negative when the time limit ended the run, because the
					// clock already includes this frame. Example: covering the distance at 80 s
					// leaves 10 s, and the bonus text shows floor(10 ×
					// SCORE_PER_REMAINING_SECOND).
					float totalTime = GAME_LENGTH - _elapsedGameTime;
					_remainingTimeAtEnd = Mathf.Max(0f, totalTime);
					if (totalTime > 0)
					{
						Vector3 floatingPos = _floatingTextGreen.transform.position;
						Vector3 timerPos = _timeText.transform.position;
						floatingPos.x = timerPos.x;
						floatingPos.y = timerPos.y;
						_floatingTextGreen.transform.position = floatingPos;
						_floatingTextGreen.displayFloatingText("" + Mathf.Max(0, Mathf.FloorToInt(DrivingSuccessPanel.SCORE_PER_REMAINING_SECOND * totalTime)));
					}
					// EndGame pauses everything, then _paused is cleared again so Update keeps
					// counting toward _showSuccessPanelTime, for example 80 + 2.1 = 82.1 s.
					EndGame();
					_paused = false;
					_gameEnding = true;
					_showSuccessPanelTime = _elapsedGameTime + TIME_TO_WAIT_AT_END;
				}
				if (_elapsedGameTime >= _showSuccessPanelTime)
				{
					// Setting _paused first makes this block run once; rewards are applied only
					// when a destination was chosen.
					_paused = true;
					UIPanelManager.instance.BringIn("DrivingSuccessPanel");
					if (_destinationType == null)
					{
						(UIPanelManager.instance.CurrentPanel as DrivingSuccessPanel).SetStats(_hitObstacleCount,
											 _collectedSafetyPointsCount,
											 _remainingTimeAtEnd,
											 0, 0, 0
											);
					}
					else
					{
						(UIPanelManager.instance.CurrentPanel as DrivingSuccessPanel).SetStats(_hitObstacleCount,
														_collectedSafetyPointsCount,
														_remainingTimeAtEnd,
														_destinationType.positives,
														_destinationType.energy,
														_destinationType.cleanliness
													);
						_globalDataModel.CurrentCharacter.AddPositives(_destinationType.positives);
						_globalDataModel.CurrentCharacter.AddEnergy(_destinationType.energy);
						_globalDataModel.YourHousehold.AddCleanliness(_destinationType.cleanliness);
					}
					
					soundManager.PlaySound("driving_success");
					GATrackingSingleton.GenericEvent("drivingGameWin");
				}
				return;
			}
			
			_timeText.Text = GetTimeString(GAME_LENGTH - _elapsedGameTime);
			
			// Hidden and hit objects are gathered first and handled after the loop, because
			// handling removes them from _scrollingObjects, which cannot change during foreach.
			List<ScrollingObject> objectsToReset = new List<ScrollingObject>();
			List<ScrollingObject> objectsHit = new List<ScrollingObject>();
			// Only road objects collide. The test treats the vehicle's x as its right edge and the
			// object's x as its left edge, and y values must lie within 20 of each other: vehicle
			// y 100 hits object y 115 but not 121.
			foreach (ScrollingObject so in _scrollingObjects)
			{
				if (so.Hidden)
				{
					objectsToReset.Add(so);
				}
				else if (so as ScrollingRoadObject && 
					_vehicleController.x > so.x && _vehicleController.x- _vehicleController.width < so.x + so.width &&
					_vehicleController.y - 10 < so.y + 10 && _vehicleController.y + 10 > so.y - 10 )
				{
					objectsHit.Add(so);
				}
			}
			
			objectsToReset.ForEach(a => ResetAndRelinquishScrollingObject(a));
			objectsHit.ForEach(a => HitScrollingObject(a));
			
			float newObjectYPos;
			ScrollingObject newObject;
			ScrollingLayer layer;
			float temp;
			// Spawn gaps shrink as the vehicle moves right: an x-percentage of 0.5 gives a factor
			// of 0.5, and the factor never drops below 0.3.
			float speedModifier = Mathf.Max(0.3f, 1f - _vehicleController.GetVehicleXPercentage());
			
			int lastObjectRow;
			
			bool addSafetyBonusInsteadOfObstacle;
			float spawnGapTimeScaleFactor, minGapTime, maxAdditionalGapTime;
			
			if (_elapsedGameTime > _timeToNextTree && _trees.Count > 0)
			{
				layer = _scrollingLayers[0];
				
				temp = _grassLayerProxy.height;
				// Picks a random y inside the grass band: its centre minus half its height, plus
				// up to its full height.
				newObjectYPos = _grassLayerProxy.transform.localPosition.y - temp / 2;
				newObjectYPos += Random.value * temp;
				
				newObject = _trees[0];
				
				_trees.RemoveAt(0);
				newObject.Init(newObjectYPos - 20f, _scrollingLayers[0]);
				_scrollingObjects.Add(newObject);
				
				// Base gap of 1 or 2 seconds before scaling.
				temp = Mathf.Ceil(Random.value * 1 + 1);
				temp *= speedModifier;
				_timeToNextTree = _elapsedGameTime + temp;
			}
			
			if (_elapsedGameTime > _timeToNextFlower && _flowers.Count > 0)
			{
				layer = _scrollingLayers[0];
				
				temp = _grassLayerProxy.height;
				newObjectYPos = _grassLayerProxy.transform.localPosition.y - temp / 2;
				newObjectYPos += Random.value * temp;
				
				newObject = _flowers[0];
				
				_flowers.RemoveAt(0);
				newObject.Init(newObjectYPos, _scrollingLayers[0]);
				_scrollingObjects.Add(newObject);
				
				// Base gap of 1 second when Random.value is at most 0.5, otherwise 2 seconds.
				temp = Mathf.Ceil(Random.value * 1 + 0.5f);
				temp *= speedModifier;
				_timeToNextFlower = _elapsedGameTime + temp;
			}
			
			if (_elapsedGameTime > _timeToNextCloud && _clouds.Count > 0)
			{
				layer = _scrollingLayers[2];
				
				newObjectYPos = layer.posY;
				// Clouds land within layer 2's height, offset by 10 from its posY.
				newObjectYPos += (Random.value * layer.height) + 10;
				
				newObject = _clouds[0];
				
				_clouds.RemoveAt(0);
				newObject.Init(newObjectYPos, _scrollingLayers[2]);
				_scrollingObjects.Add(newObject);
				
				// Base gap of 2 or 3 seconds.
				temp = Mathf.Ceil(Random.value * 1 + 1.5f);
				temp *= speedModifier;
				_timeToNextCloud = _elapsedGameTime + temp;
			}
			
			// The store spawns once; after that all spawn timers are set to float.MaxValue, so
			// nothing else appears before the end.
			if (roadPixelsScrolled > _roadPixelsToBuilding)
			{
				layer = _scrollingLayers[0];
				
				newObjectYPos = _grassLayerProxy.transform.localPosition.y - 20;
				
				// The store is never pooled; the same object is reused each run.
				newObject = _store;
				newObject.Init(newObjectYPos, layer);
				_scrollingObjects.Add(newObject);
				
				_roadPixelsToBuilding = float.MaxValue;
				
				_timeToNextCloud = _timeToNextFlower = _timeToNextTree = _timeToNextObject = float.MaxValue;
			}
			
			if (_elapsedGameTime > _timeToNextObject)
			{
				// The first road object may use any of the four lanes. Later ones draw from three
				// and step over the previous lane; with previous lane 1, a draw of 0 gives 0, 1
				// gives 2, and 2 gives 3.
				if (_lastObjectAddedToRow < 0)
				{
					lastObjectRow = Random.Range(0, 4);
				}
				else
				{
					lastObjectRow = Random.Range(0, 3);
					if (_lastObjectAddedToRow <= lastObjectRow)
					{
						lastObjectRow++;
					}
				}
				
				_lastObjectAddedToRow = lastObjectRow;
				
				newObjectYPos = _laneProxies[lastObjectRow].localPosition.y;
				
				// True when Random.value is at least 0.8, so roughly one road object in five is a
				// safety point.
				addSafetyBonusInsteadOfObstacle = Mathf.FloorToInt(Random.value + 0.2f) == 1;
				if (addSafetyBonusInsteadOfObstacle)
				{
					// Pools are read at index 0 without a count check, so there must be enough
					// safety points and obstacles for all that can be on screen at once.
					newObject = _safetyPoints[0];
					
					_safetyPoints.RemoveAt(0);
				}
				else
				{
					newObject = _obstacles[0];
					
					_obstacles.RemoveAt(0);
					
					// Plays a random animation so obstacles vary in look.
					newObject.Sprite.PlayAnim(Random.Range(0, newObject.Sprite.animations.Length));
				}
				
				newObject.Init(newObjectYPos, _scrollingLayers[0]);
				_scrollingObjects.Add(newObject);
				
				spawnGapTimeScaleFactor = (GAME_LENGTH - _elapsedGameTime) / GAME_LENGTH;
				if (spawnGapTimeScaleFactor < 0.18f)
				{
					spawnGapTimeScaleFactor = 0.18f;
				}
				minGapTime = 1f;
				maxAdditionalGapTime = 2f;
				// Base gap of 1 to 3 whole seconds, then scaled by speedModifier; for example,
				// Random.value 0.4 gives ceil(1.8) = 2.
				temp = Mathf.Ceil(Random.value * maxAdditionalGapTime + minGapTime);
				temp *= speedModifier;
				_timeToNextObject = _elapsedGameTime + temp;
			}
		}
	}
	
	/// <summary>
	/// Resets the object, drops it from the active list and returns it to its pool; callers must
	/// not be iterating _scrollingObjects.
	/// </summary>
	protected void ResetAndRelinquishScrollingObject(ScrollingObject i_so)
	{
		i_so.Reset();
		_scrollingObjects.Remove(i_so);
		ReturnScrollingObjectToPool(i_so);
	}
	
	/// <summary>
	/// Sorts an object into the pool of its type using Unity's object-to-bool conversion of each
	/// as-cast.
	/// </summary>
	protected void ReturnScrollingObjectToPool(ScrollingObject i_so)
	{
		if (i_so as ScrollingCollectableRoadObject)
		{
			_safetyPoints.Add(i_so as ScrollingCollectableRoadObject);
		}
		else if (i_so as ScrollingRoadObstacleObject)
		{
			_obstacles.Add(i_so as ScrollingRoadObstacleObject);
		}
		else if (i_so as ScrollingCloudObject)
		{
			_clouds.Add(i_so as ScrollingCloudObject);
		}
		else if (i_so as ScrollingTreeObject)
		{
			_trees.Add(i_so as ScrollingTreeObject);
		}
		else if (i_so as ScrollingFlowerObject)
		{
			_flowers.Add(i_so as ScrollingFlowerObject);
		}
		else if (i_so as ScrollingBuildingObject)
		{
			//nothing - because buildings are unique (1 per destination) they don't need to be pooled
		}
		else
		{
			Debug.LogError("ERROR: could not determine where to return the scrolling object, object reference lost");
		}
	}
	
	
	
	/// <summary>
	/// An obstacle costs a life and shows the hit penalty at the vehicle; a safety point adds to
	/// the count and shows its score. Either way, the object is recycled first so it cannot be hit
	/// again next frame.
	/// </summary>
	protected void HitScrollingObject(ScrollingObject i_so)
	{
		if (i_so as ScrollingRoadObstacleObject)
		{
			ResetAndRelinquishScrollingObject(i_so);
			// The icon at the old count is marked lost, so hits 1, 2 and 3 use icons 0, 1 and 2.
			_lifeIcons[_hitObstacleCount].SetLifeLost();
			_hitObstacleCount++;
			_vehicleController.FlashCar(2);
			
			soundManager.PlaySound("driving_crash");
			
			Vector3 floatingPos = _floatingTextRed.transform.position;
			Vector3 vehiclePos = _vehicleController.GetVehiclePosition();
			floatingPos.x = vehiclePos.x;
			floatingPos.y = vehiclePos.y;
			_floatingTextRed.transform.position = floatingPos;
			_floatingTextRed.displayFloatingText("" + DrivingSuccessPanel.SCORE_PER_HIT);
			
			// The third hit ends the run through EndGame, which leaves _paused set, so Update
			// stops and the success path never runs.
			if (_hitObstacleCount >= 3)
			{
				EndGame();
				UIPanelManager.instance.BringIn("DrivingFailurePanel");
				soundManager.PlaySound("driving_failure");
				GATrackingSingleton.GenericEvent("drivingGameLose");
			}
		}
		else if (i_so as ScrollingCollectableRoadObject)
		{
			ResetAndRelinquishScrollingObject(i_so);
			
			soundManager.PlaySound("driving_collect_safety_point");
			
			Vector3 floatingPos = _floatingTextGreen.transform.position;
			Vector3 vehiclePos = _vehicleController.GetVehiclePosition();
			floatingPos.x = vehiclePos.x;
			floatingPos.y = vehiclePos.y;
			_floatingTextGreen.transform.position = floatingPos;
			_floatingTextGreen.displayFloatingText("" + DrivingSuccessPanel.SCORE_PER_SAFTEY_POINT);
			_collectedSafetyPointsCount++;
			_safteyPointsText.Text = _collectedSafetyPointsCount + "";
		}
		else
		{
			Debug.LogError("ERROR: could not determine which type of scrolling object was hit.  nothing done");
		}
	}
	
	/// <summary>
	/// Set from the background width one frame after ResetGame. Being static, it can be read
	/// without a controller reference, and it keeps its last value after the controller is
	/// destroyed.
	/// </summary>
	private static float _screenWidth;
	public static float ScreenWidth { get { return _screenWidth; } }
}
