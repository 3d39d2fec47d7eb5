/*
 * Wraps a rewarded-video ad SDK for one ad at a time, kept in three pieces of state: requestingAd,
 * isAdAvailable and the stored Ad. requestRewardVideo starts a request. The SDK events then settle
 * it: OnAdAvailable stores the ad, OnAdNotAvailable and OnRequestFail clear the pending flag. Each
 * result is reported to DisasterManager and to one set of caller callbacks. showRewardVideo plays
 * the stored ad once, and OnAdFinished treats only a fully watched close as success. SDK events
 * are subscribed in OnEnable and removed in OnDisable. App pause and the next Update forward pause
 * and resume to the Android AdColony helper.
 */
using UnityEngine;

using FyberPlugin;

public class FyberMain : MonoBehaviour
{
	public delegate void CallbackDelegate();

	private FyberPlugin.Settings settings;
	
	private Ad rewardedVideoAd;

	/// <summary>
	/// True from OnAdAvailable until showRewardVideo plays the ad.
	/// </summary>
	private bool isAdAvailable;
	/// <summary>
	/// True from a guarded request until an available, not-available or failed result arrives.
	/// </summary>
	private bool requestingAd;
	/// <summary>
	/// Only one set of listeners exists; addCallbacks overwrites all four at once.
	/// </summary>
	private CallbackDelegate onAdLoad;
	private CallbackDelegate onAdFail;
	private CallbackDelegate onAdWatched;
	private CallbackDelegate onAdWatchedFail;

	/// <summary>
	/// Starts true, so the first Update also calls AndroidResume once.
	/// </summary>
	private bool was_paused = true;

	// Use this for initialization
	void Start ()
	{
		Init();
	}

	public void Init()
	{
		isAdAvailable = false;

		// The only parameter you pass Fyber when starting it is the App ID. 
		string appId = "YOUR_FYBER_APP_ID";

		settings = Fyber.With(appId).Start();
        Debug.Log("Called Fyber.Start()");
        
		// For more details on current limitations and supported versions see the wiki
		FyberAdColonyFix.AndroidInitializePlugin();
	}

	public bool isRequestingAd()
	{
		return requestingAd;
	}

	public bool anyAdsAvailable()
	{
		return isAdAvailable;
	}

	public void addCallbacks(CallbackDelegate onLoad, CallbackDelegate onFail, CallbackDelegate onWatch)
	{
		// The three-argument form leaves onAdWatchedFail null, so incomplete views notify no one.
		addCallbacks(onLoad, onFail, onWatch, null);
	}

	public void addCallbacks(CallbackDelegate onLoad, CallbackDelegate onFail, CallbackDelegate onWatch, CallbackDelegate onAdWatchFail)
	{
		onAdLoad = onLoad;
		onAdFail = onFail;
		onAdWatched = onWatch;
		onAdWatchedFail = onAdWatchFail;
	}

	public void removeCallbacks()
	{
		onAdLoad = null;
		onAdFail = null;
		onAdWatched = null;
	}


	/// <summary>
	/// Skips both guards, does not set requestingAd and keeps current callbacks.
	/// </summary>
	public void forceRequestVideo()
	{
		Debug.Log("Called FyberMain.forceRequestVideo()");
		RewardedVideoRequester.Create().Request();
	}
	public void requestRewardVideo()
	{
		// Ignored while a request is pending or an ad is already stored.
		if(requestingAd)
		{
			Debug.Log("Trying to request a Fyber ad when a load is already in progress.");
			return;
		}
		else if(isAdAvailable)
		{
			Debug.Log("Trying to request a Fyber ad when one is already loaded!");
			return;
		}

		requestingAd = true;
		// Listeners are cleared before the request, so callers must call addCallbacks after
		// requestRewardVideo to hear about this load.
		removeCallbacks();
		RewardedVideoRequester.Create().Request();
	}

	public void showRewardVideo()
	{
		// Single use: the ad and flag are cleared after Start, so a second call only logs until a
		// new ad loads.
		if(rewardedVideoAd != null)
		{
			Debug.Log("Showing Fyber Ad. - " + rewardedVideoAd.ToString());
			rewardedVideoAd.Start();
			rewardedVideoAd = null;
			isAdAvailable = false;
		}
		else
		{
			Debug.Log("Trying to show a Fyber ad when none was loaded.");
		}
	}

	private void OnAdAvailable(Ad ad)
	{
		if(ad != null)
		{
			Debug.Log("FYBER OnAdAvailable. " + ad.ToString());
		}

		switch(ad.AdFormat)
		{
			case AdFormat.REWARDED_VIDEO:
			{
				// State is updated before DisasterManager and onAdLoad are notified, so they see
				// anyAdsAvailable() as true.
				rewardedVideoAd = ad;
				requestingAd = false;
				isAdAvailable = true;
				if(DisasterManager.instance != null)
				{
					DisasterManager.instance.afterAdLoaded();
				}

				if(onAdLoad != null)
				{
					onAdLoad();
				}
			}
			break;

			default:
				// Unknown ad format
				break;
		}
	}

	private void OnAdStarted(Ad ad)
	{
		switch(ad.AdFormat)
		{
			case AdFormat.REWARDED_VIDEO:
			{
				rewardedVideoAd = null;
				Debug.Log("Fyber reward video started!");
			}
			break;

			default:
			// Unknown ad format
			break;
		}
	}

	private void OnAdFinished(FyberPlugin.AdResult result)
	{
		switch(result.AdFormat)
		{
			case AdFormat.REWARDED_VIDEO:
			{
				Debug.Log("rewarded video closed with result: " + result.Status + " and message: " + result.Message);
				// Only the message "CLOSE_FINISHED" counts as watched; any other close goes to
				// onAdWatchedFail.
				if (result.Message == "CLOSE_FINISHED")
				{
					if(DisasterManager.instance == null)
					{
						Debug.Log("The DisasterManager is null because there are no disasters? Weird?");
					}
					else
					{
						DisasterManager.instance.afterAdWatched();
					}
				
					if(onAdWatched != null)
					{
						Debug.Log("Calling onAdWatched.");
						onAdWatched();
					}
					else
					{
						Debug.Log("onAdWatched is null. This is normal for Disaster-type ads.");
					}
				}
				else
				{
					if(onAdWatchedFail != null)
					{
						onAdWatchedFail();
					}				
				}
			}
			break;

			default:
			// Unknown ad format
			break;
		}
	}

	void OnEnable()
	{
		Debug.Log("Fyber OnEnable - setting callbacks!");

		// Each subscription here has a matching removal in OnDisable, so a disabled component
		// receives no SDK events.
		FyberCallback.NativeError += OnNativeExceptionReceivedFromSDK;

		FyberCallback.AdAvailable += OnAdAvailable;
		FyberCallback.AdNotAvailable += OnAdNotAvailable;
		FyberCallback.RequestFail += OnRequestFail;
		FyberCallback.AdStarted += OnAdStarted;
		FyberCallback.AdFinished += OnAdFinished;
	}

	void OnDisable()
	{
		Debug.Log("Fyber OnDisable - removing callbacks!");

		FyberCallback.NativeError -= OnNativeExceptionReceivedFromSDK;

		FyberCallback.AdAvailable -= OnAdAvailable;
		FyberCallback.AdNotAvailable -= OnAdNotAvailable;
		FyberCallback.RequestFail -= OnRequestFail;
		FyberCallback.AdStarted -= OnAdStarted;
		FyberCallback.AdFinished -= OnAdFinished;
	}

	private void OnAdNotAvailable(AdFormat adFormat)
	{
		Debug.Log("FYBER OnAdNotAvailable.");

		switch (adFormat) {
		case AdFormat.REWARDED_VIDEO:
			{
				// isAdAvailable is left unchanged here.
				rewardedVideoAd = null;
				requestingAd = false;
				if(DisasterManager.instance != null)
				{
					DisasterManager.instance.afterAdFailed();
				}

				if(onAdFail != null)
				{
					onAdFail();
				}
			}
			break;

		default:
			// Unknown ad format
			break;
		}
	}

	private void OnRequestFail(RequestError error)
	{
		Debug.Log("FYBER OnRequestError: " + error.Description);
		// Only the pending flag is cleared; no caller callback or DisasterManager method runs.
		requestingAd = false;
	}

	/*!
 	 * \brief This method is called whenever there is a native exception received from the SDK
 	 *        Please see logcat for more information on the native exception
 	 *
 	 * \param message - The native exception message
 	 *
 	 * \return Nothing
 	 */
	public void OnNativeExceptionReceivedFromSDK(string message)
	{
		print("FyberMain.cs got a hardware exception. Not sure whose fault this is? Message is: " + message);
		Debug.LogError("FYBER OnNativeExceptionReceivedFromSDK: " + message);
	}

	void OnApplicationPause (bool pauseStatus)
	{
		// Set for both pause and resume events; the matching AndroidResume runs on the next
		// Update.
		was_paused = true;
		FyberAdColonyFix.AndroidPause();
	}

	void Update ()
	{
		if(was_paused)
		{
			was_paused = false;
			FyberAdColonyFix.AndroidResume();
		}
	}
}
