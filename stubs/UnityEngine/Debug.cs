// Stand-in for the Unity engine's Debug log: lines go to standard error (no engine runs here).
using System;

namespace UnityEngine
{
	public static class Debug
	{
		// Errors and exceptions logged since the host last reset.
		internal static int ErrorCount;

		public static void Log(object message) { Write("", message, null); }
		public static void Log(object message, Object context) { Write("", message, context); }
		public static void LogWarning(object message) { Write("Warning: ", message, null); }
		public static void LogWarning(object message, Object context) { Write("Warning: ", message, context); }
		public static void LogError(object message) { ErrorCount++; Write("Error: ", message, null); }
		public static void LogError(object message, Object context) { ErrorCount++; Write("Error: ", message, context); }

		private static void Write(string kind, object message, Object context)
		{
			string text = kind + (message == null ? "Null" : message.ToString());
			if ((object)context != null)
				text += " [" + context.name + "]";
			Console.Error.WriteLine(text);
		}
	}
}
