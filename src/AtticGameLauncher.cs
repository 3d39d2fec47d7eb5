/*
 * Starts and ends the attic minigame from the house game through one lazily created instance, as
 * HiddenObjectGameLauncher does for the other rooms. enterModeFromHouse pauses the house game and
 * instantiates the attic prefab, renamed "AtticGame" so its panels can find it. StartGameNow begins
 * a round. transitionToVault replaces the attic by the appraisal of the ten items just found; the
 * attic's static lists outlive the destroyed object, so the appraisal reads them through
 * AtticGameController.getTenThings. HandleReturnToHouse destroys the attic and resumes the house
 * game. Coroutines run on the GlobalDataModel because this class is not a MonoBehaviour.
 */
using UnityEngine;
using System;


public class AtticGameLauncher : IDisposable{
	
	//--------------------------------------
	//SINGLETON INSTANCE:
	//--------------------------------------
	private static AtticGameLauncher _instance = null;
	/// <summary>
	/// Created on first access. Dispose clears the instance, so the next access builds a fresh one.
	/// </summary>
	public static AtticGameLauncher instance{
		get{
			if(_instance == null){
				_instance = new AtticGameLauncher();
			}
			return _instance;
		}
	}
	
	private bool _initialized;
	private GlobalDataModel _globalDataModel;
	private AtticGameController _atticGame;
	
	public AtticGameLauncher(){
		if(_instance != null){
			Debug.LogError("ERROR: AtticGameLauncher instantiated more than once.  Its a singleton!");
		}
		_initialized = false;
		Init();
	}
	
	public void Dispose(){
		_globalDataModel = null;
		_initialized = false;
		_instance = null;
	}
	
	public void Init(){
		if(_globalDataModel == null){
			_globalDataModel = GameObject.Find("Data Model/GlobalDataModel").GetComponent<GlobalDataModel>();
		}
		if(_globalDataModel == null){
			Debug.LogError("GlobalDataModel not set and not found.");
		}
		_atticGame = null;
		_initialized = true;
	}
	
	
	public void enterModeFromHouse(){
		_globalDataModel.StopHouseGameForMinigame();
		_globalDataModel.StartCoroutine(BraveBexUtils.CleanUpAfterDestruction());
		UIManager.instance.warnOnNonUiHits = false;
		startAtticGame();
	}
	
	/// <summary>
	/// Builds a fresh attic for each round, also when coming back from the appraisal, so every
	/// round starts with new timers and one tap handler. Its Start brings in the instructions.
	/// </summary>
	public void startAtticGame(){
		
		GameObject gmPrefab = Resources.Load("AtticGame") as GameObject;
		
		if(gmPrefab != null){
			gmPrefab = UnityEngine.Object.Instantiate(gmPrefab) as GameObject;
			if(gmPrefab != null) _atticGame = gmPrefab.GetComponent<AtticGameController>();
		}
		
		if(_atticGame != null){
			_atticGame.name = "AtticGame";
			
			GATrackingSingleton.GenericEvent("atticGamePlay");
		}
		else{
			Debug.LogError("There was a problem Instantiating or Finding the AtticGame");
		}
	}
	
	/// <summary>
	/// Leaves the finished attic for the vault. The house game stays stopped.
	/// </summary>
	public void transitionToVault(){
		GameObject.Destroy(_atticGame.gameObject);
		_atticGame = null;
		AppraisalGameLauncher.instance.startAppraisalGame();
	}
	
	public void HandleReturnToHouse(){
		// Destroying the object runs the controller's OnDestroy, which unsubscribes its tap
		// handler.
		GameObject.Destroy(_atticGame.gameObject);
		_atticGame = null;
		_globalDataModel.StartCoroutine(BraveBexUtils.CleanUpAfterDestruction());
		_globalDataModel.ResumeHouseGameAfterMinigame();
		UIManager.instance.warnOnNonUiHits = true;
	}
	
	public void StartGameNow(){
		
		_atticGame.OnBeginGame();
	}
	
}
