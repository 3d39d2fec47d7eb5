// Stand-in for the debug console's logger: levelled messages passed to the log targets in LogFunc.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Logger
{
	/// <summary>
	/// Named levels; "loglevel" also takes a number 0-10, and 0 turns the logger off.
	/// </summary>
	public enum Level
	{
		Off,
		Error,
		Warning,
		Info,
		Verbose
	}

	public static Dictionary<Level, int> levelToInt = new Dictionary<Level, int>
	{
		{ Level.Off, 0 },
		{ Level.Error, 1 },
		{ Level.Warning, 3 },
		{ Level.Info, 5 },
		{ Level.Verbose, 10 }
	};

	/// <summary>
	/// Messages at or below this level are passed on.
	/// </summary>
	public static int _level = 5;

	/// <summary>
	/// The log targets; Debug.Log is the default one.
	/// </summary>
	public static Action<object> LogFunc = Debug.Log;

	/// <summary>
	/// Logs an informational message.
	/// </summary>
	public static void Log(object message)
	{
		if (_level >= levelToInt[Level.Info] && LogFunc != null)
		{
			LogFunc(message);
		}
	}
}
