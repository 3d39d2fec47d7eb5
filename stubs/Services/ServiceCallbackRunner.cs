// Stand-in for the native threads of the ad and billing SDKs: their answers reach the game on a later frame.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs an SDK callback a given number of frames after the call that caused it, never inside that call.
/// </summary>
public class ServiceCallbackRunner : MonoBehaviour
{
	private static ServiceCallbackRunner _instance;

	public static void Later(int frames, Action call)
	{
		if (_instance == null)
		{
			GameObject go = new GameObject("ServiceCallbackRunner");
			DontDestroyOnLoad(go);
			_instance = go.AddComponent<ServiceCallbackRunner>();
		}
		_instance.StartCoroutine(Run(frames, call));
	}

	private static IEnumerator Run(int frames, Action call)
	{
		for (int i = 0; i < frames; i++)
		{
			yield return null;
		}
		call();
	}
}
