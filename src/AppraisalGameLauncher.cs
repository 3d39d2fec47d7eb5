/*
 * Starts and ends the appraisal that follows an attic round, through one lazily created instance.
 * The attic launcher calls startAppraisalGame when the player goes on to the vault; the prefab is
 * instantiated and renamed "AppraisalGame" so its panels can find it. StartGameNow begins the
 * appraisal, transitionToAttic goes back for a new attic round, and HandleReturnToHouse destroys
 * the appraisal and resumes the house game. Coroutines run on the GlobalDataModel because this
 * class is not a MonoBehaviour.
 */
using UnityEngine;
using System;


public class AppraisalGameLauncher : IDisposable{
	
	//--------------------------------------
	//SINGLETON INSTANCE:
	//--------------------------------------
	private static AppraisalGameLauncher _instance = null;
	/// <summary>
	/// Created on first access. Dispose clears the instance, so the next access builds a fresh one.
	/// </summary>
	public static AppraisalGameLauncher instance{
		get{
			if(_instance == null){
				_instance = new AppraisalGameLauncher();
			}
			return _instance;
		}
	}
	
	private bool _initialized;
	private GlobalDataModel _globalDataModel;
	private AppraisalGameController _appraisalGame;
	
	public AppraisalGameLauncher(){
		if(_instance != null){
			Debug.LogError("ERROR: AppraisalGameLauncher instantiated more than once.  Its a singleton!");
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
		_appraisalGame = null;
		_initialized = true;
	}
	
	/// <summary>
	/// Builds the vault. Its Start brings in the instructions panel.
	/// </summary>
	public void startAppraisalGame(){
		
		GameObject gmPrefab = Resources.Load("AppraisalGame") as GameObject;
		
		if(gmPrefab != null){
			gmPrefab = UnityEngine.Object.Instantiate(gmPrefab) as GameObject;
			if(gmPrefab != null) _appraisalGame = gmPrefab.GetComponent<AppraisalGameController>();
		}
		
		if(_appraisalGame != null){
			_appraisalGame.name = "AppraisalGame";
		}
		else{
			Debug.LogError("There was a problem Instantiating or Finding the AppraisalGame");
		}
	}
	
	/// <summary>
	/// Leaves the vault for a new attic round. The house game stays stopped.
	/// </summary>
	public void transitionToAttic(){
		GameObject.Destroy(_appraisalGame.gameObject);
		_appraisalGame = null;
		AtticGameLauncher.instance.startAtticGame();
	}
	
	public void HandleReturnToHouse(){
		// Destroying the object runs the controller's OnDestroy, which unsubscribes its tap
		// handler.
		GameObject.Destroy(_appraisalGame.gameObject);
		_appraisalGame = null;
		_globalDataModel.StartCoroutine(BraveBexUtils.CleanUpAfterDestruction());
		_globalDataModel.ResumeHouseGameAfterMinigame();
		UIManager.instance.warnOnNonUiHits = true;
	}
	
	public void StartGameNow(){
		
		_appraisalGame.OnBeginGame();
	}
	
}
