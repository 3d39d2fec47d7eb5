/*
 * Lazy singleton that starts the driving minigame from the house game. It pauses the house game,
 * instantiates the DrivingGame prefab from Resources and passes the chosen vehicle to its
 * controller; later it destroys the game and resumes the house game. IsDriveable decides which
 * household items qualify.
 */
using UnityEngine;

public class DrivingGameLauncher : System.IDisposable
{
	private static DrivingGameLauncher _instance = null;
	/// <summary>
	/// First access creates the instance, which runs Init; after Dispose, the next access builds a
	/// fresh one.
	/// </summary>
	public static DrivingGameLauncher instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new DrivingGameLauncher();
			}
			
			return _instance;
		}
	}
	
	private bool _initialized;
	
	private GlobalDataModel _globalDataModel;
	
	
	private string _vehicleType = string.Empty;
	
	private long _vehicleUID = -1;
	
	private DrivingGameController _drivingGame;
	
	
	public DrivingGameLauncher()
	{
		// _instance is assigned only after this constructor returns, so this logs only when the
		// constructor is called directly while an instance already exists.
		if (_instance != null)
		{
			Debug.LogError("ERROR: DrivingGameLauncher instantiated more than once.  Its a singleton!");
		}
		
		_initialized = false;
		Init();
	}

	
	public void Dispose()
	{
		_globalDataModel = null;
		
		_initialized = false;
		_instance = null;
	}

	
	public void Init()
	{
		if (_initialized)
		{
			Debug.LogWarning("DrivingGameLauncher already initialized, should not happen again.  not preventing it.");
		}
		
		if (_globalDataModel == null)
		{
			_globalDataModel = GameObject.Find("Data Model/GlobalDataModel").GetComponent<GlobalDataModel>();
		}
		if (_globalDataModel == null)
		{
			Debug.LogError("GlobalDataModel not set and not found.");
		}
		
		_drivingGame = null;
		
		_initialized = true;
	}
	
	
	public void HandleVehicleClickAction(string key, long uid)
	{
		_vehicleType = key;
		_vehicleUID = uid;
		Debug.Log("Clicked For Driving -- " + key);
		
		_globalDataModel.StopHouseGameForMinigame();
		// The launcher is not a MonoBehaviour, so the data model hosts the cleanup coroutine.
		_globalDataModel.StartCoroutine(BraveBexUtils.CleanUpAfterDestruction());
		
		GameObject drivingGameGo = Resources.Load("DrivingGame") as GameObject;
		if (drivingGameGo != null)
		{
			drivingGameGo = Object.Instantiate(drivingGameGo) as GameObject;
			if (drivingGameGo != null)
			{
				_drivingGame = drivingGameGo.GetComponent<DrivingGameController>();
			}
			
			drivingGameGo = null;
		}
		
		if (_drivingGame != null)
		{
			_drivingGame.name = "DrivingGame";
			// Called right after Instantiate and before the controller's Start, which reapplies
			// the type.
			_drivingGame.SetVehicleType(_vehicleType, _vehicleUID);
			// The event name drops the "Vehicle_" prefix: key "Vehicle_X" tracks
			// "drivingGameOpenX".
			string removedPrefix = key.Replace("Vehicle_", string.Empty);
			GATrackingSingleton.GenericEvent("drivingGameOpen" + removedPrefix);
		}
		else
		{
			Debug.LogError("There was a problem Instantiating or Finding the DrivingGame");
		}
	}
	
	/// <summary>
	/// Destroying the game object lets the controller's OnDestroy restore the sound volumes; the
	/// house game then resumes.
	/// </summary>
	public void HandleReturnToHouse()
	{
		//destroy the game
		Object.Destroy(_drivingGame.gameObject);
		_drivingGame = null;
		_globalDataModel.StartCoroutine(BraveBexUtils.CleanUpAfterDestruction());
		_globalDataModel.ResumeHouseGameAfterMinigame();
	}
	
	/// <summary>
	/// True only for items whose uid is in the car or motorcycle list with no pending accident of
	/// that kind; a car stays drivable when only a motorcycle accident is pending. Reading instance
	/// creates the singleton if needed.
	/// </summary>
	public static bool IsDriveable(HouseholdItemDefinition i_itemDef)
	{
		if (i_itemDef == null)
		{
			return false;
		}
		
		bool driveableType = false;
		bool hasDisaster = false;
		
		long[] cars = ItemOwnType.cars;
		long[] motorcycles = ItemOwnType.motorcycles;
		
		System.Collections.Generic.List<DisasterType> pendingDisastersList = instance._globalDataModel.YourHousehold.getDisasters();
		
		foreach (long uid in cars)
		{
			if (uid == i_itemDef.uid)
			{
				driveableType = true;
				foreach (DisasterType type in pendingDisastersList)
				{
					if (type == DisasterType.CAR_ACCIDENT)
					{
						hasDisaster = true;
						break;
					}
				}
				break;
			}
		}
		foreach (long uid in motorcycles)
		{
			if (uid == i_itemDef.uid)
			{
				driveableType = true;
				foreach (DisasterType type in pendingDisastersList)
				{
					if (type == DisasterType.MOTORCYCLE_ACCIDENT)
					{
						hasDisaster = true;
						break;
					}
				}
				break;
			}
		}
		
		return driveableType && !hasDisaster;
	}
}
