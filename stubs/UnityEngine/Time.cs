// Stand-in for the Unity engine's Time: game time advances 1/30 s per frame (no engine runs here).
using System.Diagnostics;

namespace UnityEngine
{
	public static class Time
	{
		private static readonly Stopwatch _clock = Stopwatch.StartNew();

		public static float deltaTime { get { return EngineCore.FrameTime * EngineCore.TimeScale; } }
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float time { get { return (float)EngineCore.TimeNow; } }
		public static int frameCount { get { return EngineCore.FrameCount; } }
		public static float timeScale { get { return EngineCore.TimeScale; } set { EngineCore.TimeScale = value < 0f ? 0f : value; } }
		// Real time, from the wall clock.
		public static float realtimeSinceStartup { get { return (float)_clock.Elapsed.TotalSeconds; } }
	}
}
