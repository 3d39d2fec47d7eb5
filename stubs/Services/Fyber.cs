// Stand-in for the Fyber ad SDK (and its AdColony adapter): a rewarded video is ready (unless a test fails the next request) and is always watched to the end.
using System;
using UnityEngine;

namespace FyberPlugin
{
	public enum AdFormat
	{
		REWARDED_VIDEO
	}

	/// <summary>
	/// What Fyber.Start hands back; the game keeps it but reads nothing from it.
	/// </summary>
	public class Settings
	{
	}

	public class Fyber
	{
		private string _appId;

		private Fyber(string appId)
		{
			_appId = appId;
		}

		public static Fyber With(string appId)
		{
			return new Fyber(appId);
		}

		public Settings Start()
		{
			Debug.Log("Fyber SDK started for app " + _appId);
			return new Settings();
		}
	}

	public class RewardedVideoRequester
	{
		/// <summary>
		/// Set by a test: the next request fails through RequestFail instead.
		/// </summary>
		public static bool FailNextRequest;

		public static RewardedVideoRequester Create()
		{
			return new RewardedVideoRequester();
		}

		/// <summary>
		/// A video is available: AdAvailable follows on the next frame (RequestFail if FailNextRequest was set).
		/// </summary>
		public void Request()
		{
			if (FailNextRequest)
			{
				FailNextRequest = false;
				ServiceCallbackRunner.Later(1, delegate { FyberCallback.RaiseRequestFail(new RequestError("request failed")); });
				return;
			}
			Ad ad = new Ad(AdFormat.REWARDED_VIDEO);
			ServiceCallbackRunner.Later(1, delegate { FyberCallback.RaiseAdAvailable(ad); });
		}
	}

	public class Ad
	{
		public AdFormat AdFormat { get; private set; }

		public Ad(AdFormat format)
		{
			AdFormat = format;
		}

		/// <summary>
		/// Shows the ad: AdStarted on the next frame, then AdFinished, watched to the end, on the frame after.
		/// </summary>
		public void Start()
		{
			ServiceCallbackRunner.Later(1, delegate { FyberCallback.RaiseAdStarted(this); });
			ServiceCallbackRunner.Later(2, delegate { FyberCallback.RaiseAdFinished(new AdResult(AdFormat, "OK", "CLOSE_FINISHED")); });
		}
	}

	public class AdResult
	{
		public AdFormat AdFormat { get; private set; }
		public string Status { get; private set; }
		public string Message { get; private set; }

		public AdResult(AdFormat format, string status, string message)
		{
			AdFormat = format;
			Status = status;
			Message = message;
		}
	}

	/// <summary>
	/// A failed request.
	/// </summary>
	public class RequestError
	{
		public string Description { get; private set; }

		public RequestError(string description)
		{
			Description = description;
		}
	}

	public static class FyberCallback
	{
		public static event Action<string> NativeError;
		public static event Action<Ad> AdAvailable;
		public static event Action<AdFormat> AdNotAvailable;
		public static event Action<RequestError> RequestFail;
		public static event Action<Ad> AdStarted;
		public static event Action<AdResult> AdFinished;

		internal static void RaiseAdAvailable(Ad ad)
		{
			if (AdAvailable != null)
			{
				AdAvailable(ad);
			}
		}

		internal static void RaiseRequestFail(RequestError error)
		{
			if (RequestFail != null)
			{
				RequestFail(error);
			}
		}

		internal static void RaiseAdStarted(Ad ad)
		{
			if (AdStarted != null)
			{
				AdStarted(ad);
			}
		}

		internal static void RaiseAdFinished(AdResult result)
		{
			if (AdFinished != null)
			{
				AdFinished(result);
			}
		}
	}
}

/// <summary>
/// The AdColony adapter's Android hooks; the stand-in ad network needs no native set-up, pausing or resuming.
/// </summary>
public static class FyberAdColonyFix
{
	public static void AndroidInitializePlugin()
	{
	}

	public static void AndroidPause()
	{
	}

	public static void AndroidResume()
	{
	}
}
