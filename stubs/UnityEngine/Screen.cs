// Stand-in for the Unity engine's Screen and SystemInfo: a 960 x 640 device (no engine runs here).
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get { return 960; } }
		public static int height { get { return 640; } }
	}

	public static class SystemInfo
	{
		public static int systemMemorySize { get { return 1024; } }
		public static int graphicsMemorySize { get { return 256; } }
		// Nothing is drawn, so there are no image effects.
		public static bool supportsImageEffects { get { return false; } }
	}
}
