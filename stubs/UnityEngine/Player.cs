// Stand-in for the Unity engine's player: the host that boots level 0, runs frames and reads commands from standard input (no engine runs here).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerHost
	{
		// Frames run after boot before the first command.
		private const int BootFrames = 3;
		private const int Seed = 1;

		public static void Main(string[] args)
		{
			Boot();
			for (int i = 1; i < BootFrames; i++)
				Frame();
			string line;
			while (!Application.QuitRequested && (line = Console.ReadLine()) != null)
			{
				line = line.Trim();
				if (line.Length == 0)
					continue;
				if (line == "quit")
					break;
				string output = Run(line);
				if (output.Length > 0)
				{
					Console.Out.Write(output.EndsWith("\n") ? output : output + "\n");
					Console.Out.Flush();
				}
			}
		}

		// Destroys every object (kept ones too) and clears time, PlayerPrefs, loaded resources,
		// level state and the log's error count; reseeds Random.
		public static void Reset()
		{
			EngineCore.ClearScene(true);
			Resources.ClearCache();
			Application.ResetState();
			EngineCore.ResetClock();
			PlayerPrefs.DeleteAll();
			Random.InitState(Seed);
			Debug.ErrorCount = 0;
			UIHost.Reset();
		}

		// Reset, load level 0 and run the first frame.
		public static void Boot()
		{
			Reset();
			List<string> levels = Application.LevelNames();
			if (levels.Count == 0)
				Debug.LogError("No levels in " + Path.Combine(Resources.Root, "Levels", "levels.txt"));
			else
				Application.LoadNow(levels[0], false);
			Frame();
		}

		// One frame: a pending level load, Start, Update, invokes, coroutines, LateUpdate,
		// end-of-frame coroutines, deferred destroys, then time advances by 1/30 s.
		public static void Frame()
		{
			EngineCore.Frame();
		}

		// Runs frames for that much game time.
		public static void Wait(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / EngineCore.FrameTime - 1e-4);
			for (int i = 0; i < frames; i++)
				Frame();
		}

		// The folder holding Resources/ and Levels/ (found next to the program, else up from the
		// current folder at Game.csproj); settable for tests.
		public static string DataRoot { get { return Resources.Root; } set { Resources.Root = value; } }

		// A stand-in's data file: folder/file in the data folder (next to the program), else
		// stubs/folder/file there (the repository).
		public static string DataFile(string folder, string file)
		{
			string beside = Path.Combine(DataRoot, folder, file);
			return File.Exists(beside) ? beside : Path.Combine(DataRoot, "stubs", folder, file);
		}

		// Errors and exceptions logged since the last reset.
		public static int ErrorCount { get { return Debug.ErrorCount; } }

		public static GameObject[] RootObjects()
		{
			return EngineCore.Roots.FindAll(g => g).ToArray();
		}

		// Runs one command line, then one frame; returns what the command prints.
		public static string Run(string commandLine)
		{
			string output = Command(commandLine.Trim());
			Frame();
			return output;
		}

		private static string Command(string line)
		{
			string[] words = line.Split(new[] { ' ' }, 2);
			string cmd = words[0];
			string rest = words.Length > 1 ? words[1].Trim() : "";
			try
			{
				switch (cmd)
				{
					case "tap":
						return Line(UIHost.Tap(rest));
					case "type":
						string[] nameText = rest.Split(new[] { ' ' }, 2);
						return Line(UIHost.Type(nameText[0], nameText.Length > 1 ? nameText[1] : ""));
					case "show":
						return Line(UIHost.Show());
					case "look":
						return Line(Look(rest));
					case "touch":
						FingerGestures.HostTap(Point(rest, 0));
						return "";
					case "hold":
						if (rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Length >= 4)
							FingerGestures.HostLongPressDrag(Point(rest, 0), Point(rest, 2));
						else
							FingerGestures.HostLongPress(Point(rest, 0));
						return "";
					case "drag":
						FingerGestures.HostDrag(Point(rest, 0), Point(rest, 2));
						return "";
					case "pinch":
						FingerGestures.HostPinch(Number(rest, 0));
						return "";
					case "console":
						return Line(DebugConsole.HostRun(rest));
					case "wait":
						Wait(Number(rest, 0));
						return "";
					case "quit":
						Application.QuitRequested = true;
						return "";
					default:
						return "error: unknown command: " + cmd + "\n";
				}
			}
			catch (FormatException)
			{
				return "error: bad numbers in: " + line + "\n";
			}
			catch (IndexOutOfRangeException)
			{
				return "error: missing numbers in: " + line + "\n";
			}
			catch (Exception ex)
			{
				Debug.LogError(ex);
				return "error: " + cmd + " failed: " + ex.Message + "\n";
			}
		}

		// Each active object with a collider or a renderer whose path contains text, as "path @X,Y (x,y,z)": its
		// screen point under the camera the game picks it with, and its world position. Objects behind that
		// camera or off the screen are left out.
		public static string Look(string text)
		{
			StringBuilder sb = new StringBuilder();
			foreach (GameObject root in RootObjects())
				Look(root.transform, null, text, sb);
			return sb.ToString();
		}

		private static void Look(Transform t, string path, string text, StringBuilder sb)
		{
			if (!t.gameObject.activeSelf)
				return;
			path = path == null ? t.name : path + "/" + t.name;
			if (path.Contains(text) && (t.GetComponent<Collider>() != null || t.GetComponent<Renderer>() != null))
			{
				Camera cam = LookCamera(t);
				Vector3 p = cam != null ? cam.WorldToScreenPoint(t.position) : Vector3.zero;
				Vector3 w = t.position;
				if (p.z > 0f && p.x >= 0f && p.x <= Screen.width && p.y >= 0f && p.y <= Screen.height)
					sb.AppendFormat(CultureInfo.InvariantCulture, "{0} @{1},{2} ({3},{4},{5})\n", path,
						Mathf.Round(p.x), Mathf.Round(p.y), Mathf.Round(w.x), Mathf.Round(w.y), Mathf.Round(w.z));
			}
			for (int i = 0; i < t.childCount; i++)
				Look(t.GetChild(i), path, text, sb);
		}

		// The camera the game casts touch rays from for t: the one in t's own hierarchy (the GUI's, the driving
		// game's, the current family member's), else the GUI camera for GUI-layer objects (the hidden-object
		// games), else the main one (the house's: Camera2 or the current family member's).
		private static Camera LookCamera(Transform t)
		{
			Camera cam = t.root.GetComponentInChildren<Camera>();
			if (cam != null && cam.enabled)
				return cam;
			GameObject gui = GameObject.Find("House GUI/EZGui Camera");
			if (gui != null && t.gameObject.layer == LayerMask.NameToLayer("GUI"))
				return gui.GetComponent<Camera>();
			return Camera.main;
		}

		private static string Line(string text)
		{
			if (string.IsNullOrEmpty(text))
				return "";
			return text.EndsWith("\n") ? text : text + "\n";
		}

		private static float Number(string text, int index)
		{
			string[] parts = text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			return float.Parse(parts[index], CultureInfo.InvariantCulture);
		}

		private static Vector2 Point(string text, int index)
		{
			return new Vector2(Number(text, index), Number(text, index + 1));
		}
	}
}
