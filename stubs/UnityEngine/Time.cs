// Stand-in for the Unity engine's Time: game time advances 1/30 s per frame (no engine runs here).
namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get { return EngineCore.FrameTime; } }
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float time { get { return (float)EngineCore.TimeNow; } }
	}
}
