// Stand-in for the Unity engine's PlayerPrefs, kept in memory for the run (no engine runs here).
using System.Collections.Generic;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		private static readonly Dictionary<string, object> _values = new Dictionary<string, object>();

		// SetInt and HasKey serve the test of the console's clearprefs; the game calls only DeleteAll.
		public static void SetInt(string key, int value) { _values[key] = value; }
		public static bool HasKey(string key) { return _values.ContainsKey(key); }
		public static void DeleteAll() { _values.Clear(); }
	}
}
