// Stand-in for the Unity engine's Resources and TextAsset: prefabs and text from the Resources/ folder (no engine runs here).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		private readonly string _text;

		public TextAsset() : this("") { }

		public TextAsset(string text)
		{
			_text = text ?? "";
		}

		public string text { get { return _text; } }
		public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(_text); } }
	}

	public static class Resources
	{
		private static readonly Dictionary<string, Object> _cache = new Dictionary<string, Object>();
		private static readonly Type[] _artTypes = { typeof(Texture), typeof(Texture2D), typeof(Material), typeof(Shader), typeof(AudioClip), typeof(Font), typeof(Mesh) };
		private static string _root;

		// The folder holding Resources/ and Levels/: next to the program, else the nearest folder
		// up from the current one that has Game.csproj.
		internal static string Root
		{
			get
			{
				if (_root != null)
					return _root;
				string here = AppContext.BaseDirectory;
				if (Directory.Exists(Path.Combine(here, "Levels")) || Directory.Exists(Path.Combine(here, "Resources")))
					return _root = here;
				for (DirectoryInfo d = new DirectoryInfo(Directory.GetCurrentDirectory()); d != null; d = d.Parent)
				{
					if (File.Exists(Path.Combine(d.FullName, "Game.csproj")))
						return _root = d.FullName;
				}
				return _root = Directory.GetCurrentDirectory();
			}
			set { _root = value; }
		}

		internal static string Folder { get { return Path.Combine(Root, "Resources"); } }

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		// A prefab (Resources/<path>.prefab) as a game object kept out of the scene, a text asset
		// (.xml or .txt), or for an art type a blank object named after the path; else null.
		public static Object Load(string path, Type systemTypeInstance)
		{
			Type type = systemTypeInstance ?? typeof(Object);
			string file = Path.Combine(Folder, path);
			if (type.IsAssignableFrom(typeof(GameObject)) && File.Exists(file + ".prefab"))
				return Cached("prefab|" + path, () =>
				{
					List<GameObject> roots = SceneFile.Load(file + ".prefab", false);
					return roots.Count > 0 ? roots[0] : null;
				});
			if (type.IsAssignableFrom(typeof(TextAsset)))
			{
				foreach (string ext in new string[] { ".xml", ".txt" })
				{
					if (File.Exists(file + ext))
						return Cached("text|" + path, () => new TextAsset(File.ReadAllText(file + ext)) { name = Path.GetFileName(path) });
				}
			}
			if (Array.IndexOf(_artTypes, type) >= 0)
				return Cached(type.Name + "|" + path, () =>
				{
					Object blank = (Object)Activator.CreateInstance(type, true);
					blank.name = Path.GetFileName(path);
					return blank;
				});
			return null;
		}

		private static Object Cached(string key, Func<Object> make)
		{
			Object found;
			if (!_cache.TryGetValue(key, out found) || !found)
			{
				found = make();
				_cache[key] = found;
			}
			return found;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation op = new AsyncOperation();
			op._progress = 1f;
			op._isDone = true;
			return op;
		}

		internal static void ClearCache()
		{
			foreach (Object o in _cache.Values)
			{
				GameObject go = o as GameObject;
				if (go == null)
					continue;
				List<GameObject> tree = new List<GameObject>();
				EngineCore.AddTree(go.transform, tree);
				foreach (GameObject g in tree)
					g._destroyed = true;
			}
			_cache.Clear();
		}
	}
}
