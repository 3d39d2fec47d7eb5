// Stand-in for the analytics SDKs (Google Analytics and Omniture trackers): every event is written to the log.
using UnityEngine;

/// <summary>
/// Google Analytics tracker: logs each event and page view.
/// </summary>
public class GATrackingSingleton
{
	public static void GenericEvent(string action)
	{
		Debug.Log("GA event: " + action);
	}

	public static void GenericEvent(string category, string action)
	{
		Debug.Log("GA event: " + category + " / " + action);
	}

	public static void GenericEvent(string category, string action, string label)
	{
		Debug.Log("GA event: " + category + " / " + action + " / " + label);
	}

	public static void PageViewEvent(string page)
	{
		Debug.Log("GA page view: " + page);
	}
}

/// <summary>
/// The GA library's request logger; the game supplies GAEmptyLogger.
/// </summary>
public interface IGALogger
{
	void log(string data);
	void logStartRequest(string url);
	void logSuccessfulRequest(string url);
	void logFailedRequest(string url, string error);
}

/// <summary>
/// Omniture tracker: logs each event and page view.
/// </summary>
public class OCTrackingSingleton
{
	public static void GenericEvent(string[] events, string eVar, string prop, string products, float value)
	{
		Debug.Log("OC event: [" + string.Join(",", events) + "] eVar=" + eVar + " prop=" + prop + " products=" + products + " value=" + value);
	}

	public static void PageView(string pageName)
	{
		Debug.Log("OC page view: " + pageName);
	}
}
