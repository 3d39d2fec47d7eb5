/*
 * Runs the start screen: it hides the start button, shows the connecting label, asks
 * globalDataModel for the server version status, and looks up the BraveBexLoader on the
 * "AssetLoader" object. Update counts the seconds spent waiting for the version answer.
 * VersionStatusHandler then shows a popup for a required update or a down service, moves to
 * LoginPanel if the loader is ready, or subscribes to the loader's events. The retry button
 * handlers feed back into the same version and load handlers.
 */
using UnityEngine;


public class StartPanel : AFUIPanel
{
	// the label at the top
	[SerializeField]
	protected SpriteText connectingToServerText = null;
	
	[SerializeField]
	protected UIButton startButton = null;
	
	//if desired, set the bkgscreen to points to the bkgscreen sprite member that will stretch to the aspect ratio of this particular device
	[SerializeField]
	SimpleSprite bkgscreen = null;
	
	public bool stretchBackground=false;

	/// <summary>
	/// Seconds added up by Update, reset to zero in Start; after the popup it is set to -99999, so
	/// it would need about 100014 more seconds to pass 15 again.
	/// </summary>
	public float timeWaiting;
	/// <summary>
	/// Set true once a version result arrives; nothing here sets it back to false, so the timer
	/// stays stopped after that.
	/// </summary>
	bool timerPaused;
	
	private BraveBexLoader _loader;
	
	public override void Start() 
	{
		base.Start();
		
		timeWaiting = 0;
		timerPaused = false;
		startButton.Hide(true);
		connectingToServerText.Hide(false);
		
		// The loader is looked up before the version check, whose answer uses it.
		GameObject ldGo = GameObject.Find("AssetLoader");
		if (ldGo != null) {
			_loader = ldGo.GetComponent<BraveBexLoader>();	
		}
		
		if (globalDataModel != null) {
			globalDataModel.CheckVersionStatus(VersionStatusHandler);
		}
		
		//set the background rect size to be the exact size of the screen being rendered
		//into, even if that's an unusual aspect ratio, as long as the sprite's background
		//rect hasn't been set to auto resize to the screen.  This keeps the aspect ratio
		//perfect on the device.  Also: If this app is ever loaded in a device that changes
		//its screen resolution after it has already been opened, this panel cannot ever
		//be faulted back into view for regeneration or the form factor of its background
		//sprite will contain stretching artifacts again.
		if (stretchBackground && bkgscreen)
			bkgscreen.PixelSize = new Vector2(Screen.width, Screen.height);

		GATrackingSingleton.PageViewEvent("StartPage");
	}

	public void Update() {
		if (timerPaused) {
			return;
		}
		
		timeWaiting += Time.deltaTime;
		// For example, at 60 fps it passes 15 after about 901 frames, and the popup is shown once.
		if (timeWaiting > 15) {
			timeWaiting = -99999;
			print ("Showing 15 second loading apology.");
			EZGUIController.AddPopup("Sorry", "\n\nThis is taking longer than expected! Stay with us!");
		}
	}

	protected void VersionStatusHandler(bool serviceAvailable, bool updateRequired, string instructions) {
		Debug.Log ("Version/Service Check Results: \n serviceAvailable: "+serviceAvailable+"\n updateRequired: "+updateRequired+"\n instructions: "+instructions);
		
		OCTrackingSingleton.PageView("MS:iBraveBex:Splash");
		
		// The slow-load popup therefore only covers the wait for the version answer, not the later
		// wait for the loader.
		timerPaused = true;
		if (updateRequired) {
			EZGUIController.AddPopup("Sorry", "\n\n\nAn update is required.\n\n"+instructions, new string[0]);
		} else if (!serviceAvailable) {
			EZGUIController.AddPopup("Sorry", "\n\n\n\nLogin service is unavailable at this time.", new string[] { "Try Again" }, new EZInputDelegate[] { TryGetVersionAgainHandler });
		} else if (_loader.IsReady) {
			connectingToServerText.Hide(true);
			UIPanelManager.instance.BringIn("LoginPanel", UIPanelManager.MENU_DIRECTION.Forwards);
		} else {
			// Both handlers stay attached until finisheInitialLoadHandler runs, so each retry
			// reports back through them.
			_loader.Ready += finisheInitialLoadHandler;
			_loader.InitialLoadFailed += initialLoadFailedHandler;
			// Handles a failure that was already recorded before the handlers were attached.
			if (_loader.DidLoadFail) {
				initialLoadFailedHandler();
			}
		}
	}
	
	private void finisheInitialLoadHandler() {
		// Detaches both handlers so a later Ready or failure event cannot bring in LoginPanel
		// twice or open another popup.
		_loader.Ready -= finisheInitialLoadHandler;
		_loader.InitialLoadFailed -= initialLoadFailedHandler;
		connectingToServerText.Hide(true);
		UIPanelManager.instance.BringIn("LoginPanel", UIPanelManager.MENU_DIRECTION.Forwards);
	}
	
	private void initialLoadFailedHandler() {
		EZGUIController.AddPopup("Sorry", "\n\n\n\nThe initial load failed.  Please check your connection.", new string[] { "Try Again" }, new EZInputDelegate[] { TryLoadAgainHandler });
	}
	
	protected void TryGetVersionAgainHandler( ref POINTER_INFO ptr ) {
		// Acts only on release, so other pointer events on the popup button do nothing.
		if( ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE ) {
			// Restarts a failed asset load along with the version check, so a good version result
			// can still reach a ready loader.
			if (_loader.DidLoadFail) {
				_loader.RetryInitialLoad();
			}
			// The new result comes back to VersionStatusHandler and takes the same branches as the
			// first check.
			globalDataModel.RetryVersionCheck(VersionStatusHandler);
			EZGUIController.FindPopupPanel().Dismiss();
		}
	}

	protected void TryLoadAgainHandler( ref POINTER_INFO ptr ) {
		if( ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE ) {
			// Its outcome arrives through the handlers that VersionStatusHandler already attached.
			_loader.RetryInitialLoad();
			EZGUIController.FindPopupPanel().Dismiss();
		}
	}

    public void StartButtonPressed()
    {
        Debug.Log("start pressed");

        UIPanelManager.instance.BringIn("LoginPanel", UIPanelManager.MENU_DIRECTION.Forwards);
    }
}
