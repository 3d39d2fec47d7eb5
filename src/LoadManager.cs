using UnityEngine;
using System.Collections;
using BraveBexMobile.WebServices.ServiceProxies;

public class LoadManager : MonoBehaviour, System.IDisposable{

	public enum LoadState
	{
		LOAD_STATE_PRELOADER = 0,
		LOAD_STATE_LOGIN_CREATE,
		
		LOAD_STATE_GAME_LOADER,
		LOAD_STATE_PLAY_GAME,
		LOAD_STATE_VISIT_LOADER,
		LOAD_STATE_VISIT_FRIEND,
		
		LOAD_STATE_RESTARTING
	}
	public enum Levels
	{
		LEVEL_LOADER = 0,
		LEVEL_LOGIN_CREATE,
		LEVEL_HOUSE_GAME,
		LEVEL_EMPTY
	}
	private static LoadManager _instance = null;
	public static LoadManager Instance
	{
		get
		{
			if(_instance == null)
			{
				BraveBexUtils.DebugLogError("Failed To Get LoadManager Instance");
			}
			return _instance;
		}
	}
	
	[SerializeField]
	private	PreloadScreen _preloadScreen 		= null;
	[SerializeField]
	private GameObject loadingText = null;
	[SerializeField]
	private	SpinnySprite _spinnySprite 			= null;
	public SpinnySprite SpinnySprite
	{
		get
		{
			return _spinnySprite;
		}
	}
	[SerializeField]
	private Camera _loadScreenCamera 			= null;
	
	public static bool _restart;
	public bool HasRestarted
	{
		get
		{
			return _restart;
		}
	}
	private static bool _androidIAPInit = false;
	
	private static LoadState _loadState;
	public LoadState loadState
	{
		get
		{
			return _loadState;
		}
		set
		{
			Debug.Log("Setting the Loadstate!  from: " + _loadState + "   to: " + value);
			_loadState = value;
		}
	}
	
	public void Dispose()
	{
		_instance = null;
	}
	
	// Use this for initialization
	void Awake()
	{
		//-------------V  we only want one LoadManager per game instance
		if(_instance != null)
		{
			Destroy(gameObject);
			return;
		}
		
		_instance 	= this;
		
		//-------------V  if we've reloaded this level during a restart, then don't go back to preloader
		if(loadState != LoadState.LOAD_STATE_RESTARTING)
		{
			loadState = LoadState.LOAD_STATE_PRELOADER;
		}
		BraveBexUtils.DebugLog("LoadManager is Awake", BraveBexUtils.LF_EDITOR_ONLY);
	}
	
	// Use this for initialization
	void Start()
	{
		if(loadState == LoadState.LOAD_STATE_PRELOADER)
		{
			//-----------V  when loading the first few things, don't let it drag down the game loading process
			Application.backgroundLoadingPriority = ThreadPriority.Low;
			
			//-------------V  In the editor you'll start out at the login/create screen.  This is to make testing easier.
			Application.LoadLevelAsync("LoginCreate");
		}
		BraveBexUtils.DebugLog("LoadManager is Started", BraveBexUtils.LF_EDITOR_ONLY);
	}
	
	public void Restart()
	{
	   _restart = true;
       loadState = LoadState.LOAD_STATE_RESTARTING;
	   Application.LoadLevelAsync("Loading");
	}
	
	void OnLevelWasLoaded(int level)
	{
		BraveBexUtils.DebugLog("LoadManager is OnLevelWasLoaded... level=" + level + "   loadState = " + loadState, BraveBexUtils.LF_INTERNAL_ONLY);
		switch (loadState)
		{
			case LoadState.LOAD_STATE_PRELOADER:
				loadState = LoadState.LOAD_STATE_LOGIN_CREATE;
				break;
			
			case LoadState.LOAD_STATE_GAME_LOADER:
				loadState = LoadState.LOAD_STATE_PLAY_GAME;
				break;
			case LoadState.LOAD_STATE_VISIT_LOADER:
				loadState = LoadState.LOAD_STATE_VISIT_FRIEND;
				break;
			
			case LoadState.LOAD_STATE_RESTARTING:
				loadState = LoadState.LOAD_STATE_PRELOADER;
				break;
				
			default:
				break;
		}
		//-----------^  since this is a major load, we can once again let it switch over to a high priority
		Application.backgroundLoadingPriority = ThreadPriority.High;
	}
	
	public void Load(LoadState i_ls)
	{
		BraveBexUtils.DebugLog("Load Called, trying to load = " + i_ls, BraveBexUtils.LF_INTERNAL_ONLY);
		if(loadState == LoadState.LOAD_STATE_PRELOADER || loadState == LoadState.LOAD_STATE_GAME_LOADER || loadState == LoadState.LOAD_STATE_VISIT_LOADER)
		{
			BraveBexUtils.DebugLog("OOPS. somehow called Load while already loading.  This is weird.");
			return;
		}
		Debug.Log("LOAD STATE PROGRESS - ALPHA");
		
		//-------------V  enable the loading text and the spinny
		loadingText.gameObject.SetActive(true);
		_spinnySprite.gameObject.SetActive(true);
		Debug.Log("LOAD STATE PROGRESS - BETA");
		
		switch (i_ls)
		{
			case LoadState.LOAD_STATE_PLAY_GAME:
				loadState = LoadState.LOAD_STATE_GAME_LOADER;
				break;
			case LoadState.LOAD_STATE_VISIT_FRIEND:
				loadState = LoadState.LOAD_STATE_VISIT_LOADER;
				break;
				
			default:
				BraveBexUtils.DebugLog("OOPS. somehow called load requesting to load state = " + i_ls);
				break;			
		}
		Debug.Log("LOAD STATE PROGRESS - GAMMA");
		
		//-----------V  when loading the first few things, don't let it drag down the game loading process
		Application.backgroundLoadingPriority = ThreadPriority.Low;
		AsyncOperation ao;
		ao =  Application.LoadLevelAsync("HouseGame");
		
		BraveBexUtils.DebugLog("Starting to load: ao=" + ao);
		StartCoroutine(DisplayLoadProgress(ao));
		
		Debug.Log("LOAD STATE PROGRESS - DELTA ANDROID");
		
#if UNITY_ANDROID
		if (_androidIAPInit == false) 
		{	
			// adding bulk coin purchase
	        SA_Singleton<AndroidInAppPurchaseManager>.Instance.AddProduct("coins_200");
			SA_Singleton<AndroidInAppPurchaseManager>.Instance.AddProduct("coins_1250");
			SA_Singleton<AndroidInAppPurchaseManager>.Instance.AddProduct("coins_5000");
	        
	        AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;
	        AndroidInAppPurchaseManager.ActionProductConsumed += OnProductConsumed;
	        
	        AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected; 
	        
	        SA_Singleton<AndroidInAppPurchaseManager>.Instance.LoadStore();
    	}
#endif
		
		Debug.Log("LOAD STATE PROGRESS - FINISHED");
	}
	
	private void OnBillingConnected(BillingResult result)
    {    
        //remove listener
        AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;
        
        if(result.isSuccess) 
        {
            SA_Singleton<AndroidInAppPurchaseManager>.Instance.RetrieveProducDetails();
            AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetrieveProductsFinished;
        }
        
        Debug.Log("Connection Responce: " + result.response.ToString() + " " + result.message);
    }
    
    private void OnRetrieveProductsFinished(BillingResult result)
    {
        //remove listener
        AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetrieveProductsFinished;  
        
        if(result.isSuccess) 
        {
			_androidIAPInit = true;
        }
        
        Debug.Log("Connection Responce: " + result.response.ToString() + " " + result.message);
    }
	
	public static bool IsIAPInit()
	{
		return _androidIAPInit;	
	}
	
    private void OnProductPurchased(BillingResult result) {              
        if(result.isSuccess) 
		{
            OnProcessingPurchasedProduct(result.purchase);
        } 
        else 
		{
            AndroidMessage.Create ("Product Purchase Failed", result.response.ToString() + " " + result.message);
        }
        
        Debug.Log("Purchased Responce: " + result.response.ToString() + " " + result.message);
    }
	
	private static void OnProcessingPurchasedProduct(GooglePurchaseTemplate purchase)
	{
		switch(purchase.SKU)
		{
			case "coins_200":
		        SA_Singleton<AndroidInAppPurchaseManager>.Instance.Consume("coins_200");
		        break;
	    	
			case "coins_1250":
				SA_Singleton<AndroidInAppPurchaseManager>.Instance.Consume("coins_1250");
				break;
			
			case "coins_5000":
				SA_Singleton<AndroidInAppPurchaseManager>.Instance.Consume("coins_5000");
				break;
		}
	}
	
    private void OnProductConsumed(BillingResult result) {
        
        if(result.isSuccess) 
		{
            OnProcessingConsumedProduct(result.purchase);
        } 
		else 
		{
            AndroidMessage.Create ("Product Purchase Failed", result.response.ToString() + " " + result.message);
        }
        
        Debug.Log("Purchased Responce: " + result.response.ToString() + " " + result.message);
    }

    static GlobalDataModel globalDataModel;
	private static void OnProcessingConsumedProduct(GooglePurchaseTemplate purchase)
	{
		if(globalDataModel == null)
		{
			globalDataModel	= GameObject.Find("Data Model/GlobalDataModel").GetComponent<GlobalDataModel>() as GlobalDataModel;
		}
		
		
		switch(purchase.SKU)
		{
			case "coins_200":
		        globalDataModel.YourHousehold.AddToBankBalance(200);
        	    break;
        	
        	case "coins_1250":
				globalDataModel.YourHousehold.AddToBankBalance(1250);
				break;
        	
        	case "coins_5000":
				globalDataModel.YourHousehold.AddToBankBalance(5000);
				break;
		}
	}
	
	
	IEnumerator DisplayLoadProgress(AsyncOperation ao)
	{
		string output = string.Empty;
		int progress = 0;
		while(true)
		{
			output += "..." + ao.progress;
			
			int nextProgress = (int)(ao.progress * 100);
			
			if(nextProgress > progress)
			{
				progress = nextProgress;
				
				if(progress == 100)
					break;
			}
			else
			{
				yield return 0;
			}
		}
	}
	
	//-------------V  this allows someone to turn the loading screen off.  It's used for things like
	//					character creator.
	public void ShowLoadingScreen(bool show)
	{
		_loadScreenCamera.enabled 	= show;
		_spinnySprite.gameObject.SetActive(show);
		loadingText.gameObject.SetActive(show);
		_preloadScreen.gameObject.SetActive(show);
	}
}
