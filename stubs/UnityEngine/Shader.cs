// Stand-in for the Unity engine's Shader (no engine runs here).
using System.Collections.Generic;

namespace UnityEngine
{
	// A named placeholder; every shader is supported.
	public class Shader : Object
	{
		private static readonly Dictionary<string, Shader> _found = new Dictionary<string, Shader>();

		// The same placeholder for the same name.
		public static Shader Find(string name)
		{
			Shader s;
			if (!_found.TryGetValue(name, out s))
			{
				s = new Shader();
				s.name = name;
				_found[name] = s;
			}
			return s;
		}

		public bool isSupported { get { return true; } }
	}
}
