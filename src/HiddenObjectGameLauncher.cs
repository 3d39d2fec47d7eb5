/*
 * Starts and ends the hidden-object minigame from the house game through one lazily created
 * instance. enterModeFromHouse pauses the house game, records the scene and instantiates the
 * controller prefab, whose Awake reads sceneName at once. StartGameNow then begins a round, and
 * HandleReturnToHouse destroys the controller and resumes the house game. Coroutines run on the
 * GlobalDataModel because this class is not a MonoBehaviour.
 */
using UnityEngine;
using System;


public class HiddenObjectGameLauncher : IDisposable{
	
	//--------------------------------------
	//SINGLETON INSTANCE:
	//--------------------------------------
	private static HiddenObjectGameLauncher _instance = null;
	/// <summary>
	/// Created on first access. Dispose clears the instance, so the next access builds a fresh one.
	/// </summary>
	public static HiddenObjectGameLauncher instance{
		get{
			if(_instance == null){
				_instance = new HiddenObjectGameLauncher();
			}
			return _instance;
		}
	}
	
	public int[] wantedItems;
	public string sceneName;
	
	private bool _initialized;
	private GlobalDataModel _globalDataModel;
	private HiddenObjectGameController _hogGame;
	
	public HiddenObjectGameLauncher(){
		if(_instance != null){
			Debug.LogError("ERROR: HiddenObjectGameLauncher instantiated more than once.  Its a singleton!");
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
		_hogGame = null;
		// Scene used when enterModeFromHouse has not set one.
		sceneName = "cellar";
		_initialized = true;

	}
	
	
	
	public void enterModeFromHouse(string scene){
		_globalDataModel.StopHouseGameForMinigame();
		_globalDataModel.StartCoroutine(BraveBexUtils.CleanUpAfterDestruction());
		UIManager.instance.warnOnNonUiHits = false;
		// Must be set before startHiddenObjectGame, because the controller's Awake runs inside
		// Instantiate and loads this scene's assets.
		sceneName = scene;
		startHiddenObjectGame();
	}
	
	protected void startHiddenObjectGame(){
		
		GameObject gmPrefab = Resources.Load("HiddenObjectGame") as GameObject;
		
		if(gmPrefab != null){
			gmPrefab = UnityEngine.Object.Instantiate(gmPrefab) as GameObject;
			if(gmPrefab != null) _hogGame = gmPrefab.GetComponent<HiddenObjectGameController>();
		}
		
		if(_hogGame != null){
			_hogGame.name = "HiddenObjectGame";
			
			GATrackingSingleton.GenericEvent("hogGamePlay", sceneName);
		}
		else{
			Debug.LogError("There was a problem Instantiating or Finding the HiddenObjectGame");
		}
	}
	
	public void HandleReturnToHouse(){
		// Destroying the object runs the controller's OnDestroy, which unsubscribes its tap
		// handler.
		GameObject.Destroy(_hogGame.gameObject);
		_hogGame = null;
		_globalDataModel.StartCoroutine(BraveBexUtils.CleanUpAfterDestruction());
		_globalDataModel.ResumeHouseGameAfterMinigame();
		UIManager.instance.warnOnNonUiHits = true;
	}
	
	public void StartGameNow(){
		
		_hogGame.OnBeginGame();
	}
	
}
