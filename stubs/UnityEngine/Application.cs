// Stand-in for the Unity engine's Application: level loading from Levels/ and player facts (no engine runs here).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		private static string _pendingLevel;
		private static AsyncOperation _pendingOp;
		private static string _loadedLevelName = "";
		internal static bool QuitRequested;

		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;
		public static string loadedLevelName { get { return _loadedLevelName; } }

		// The level names in build order, from Levels/levels.txt.
		internal static List<string> LevelNames()
		{
			List<string> names = new List<string>();
			string file = Path.Combine(Resources.Root, "Levels", "levels.txt");
			if (File.Exists(file))
			{
				foreach (string line in File.ReadAllLines(file))
				{
					if (line.Trim().Length > 0)
						names.Add(line.Trim());
				}
			}
			return names;
		}

		// The level loads at the start of the next frame.
		public static void LoadLevel(string name)
		{
			LoadLevelAsync(name);
		}

		// progress stays 0 until the level is loaded on the next frame, then is 1 and isDone true.
		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			AsyncOperation op = new AsyncOperation();
			if (LevelNames().IndexOf(levelName) < 0)
			{
				Debug.LogError("Level '" + levelName + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return op;
			}
			_pendingLevel = levelName;
			_pendingOp = op;
			return op;
		}

		public static void OpenURL(string url)
		{
			Debug.Log("Application.OpenURL: " + url);
		}

		public static void Quit()
		{
			Debug.Log("Application.Quit");
			QuitRequested = true;
		}

		internal static void RunPendingLoad()
		{
			if (_pendingLevel == null)
				return;
			string name = _pendingLevel;
			AsyncOperation op = _pendingOp;
			_pendingLevel = null;
			_pendingOp = null;
			LoadNow(name, true);
			op._progress = 1f;
			op._isDone = true;
		}

		// Destroys the objects not kept across loads, builds the level, wakes it, then tells every
		// active script the level was loaded (unless this is the first level).
		internal static void LoadNow(string name, bool announce)
		{
			int index = LevelNames().IndexOf(name);
			EngineCore.ClearScene(false);
			_loadedLevelName = name;
			string file = Path.Combine(Resources.Root, "Levels", name + ".xml");
			List<GameObject> roots = File.Exists(file) ? SceneFile.Load(file, true) : new List<GameObject>();
			if (!File.Exists(file))
				Debug.LogError("Level file not found: " + file);
			foreach (GameObject root in roots)
				EngineCore.AddToScene(root, false);
			foreach (GameObject root in roots)
				EngineCore.Refresh(root);
			if (!announce)
				return;
			foreach (GameObject go in EngineCore.SceneObjects())
			{
				if (!go.activeInHierarchy)
					continue;
				foreach (Component c in go._components.ToArray())
				{
					if (c is MonoBehaviour && !c._destroyed)
						EngineCore.CallWithArg((MonoBehaviour)c, "OnLevelWasLoaded", index);
				}
			}
		}

		internal static void ResetState()
		{
			_pendingLevel = null;
			_pendingOp = null;
			_loadedLevelName = "";
			QuitRequested = false;
			backgroundLoadingPriority = ThreadPriority.BelowNormal;
		}
	}
}
