// Stand-in for the Unity engine's Random (no engine runs here).
namespace UnityEngine
{
	public static class Random
	{
		private static System.Random _source = new System.Random(0);

		// The host seeds the generator so that a run can be repeated.
		public static void InitState(int seed)
		{
			_source = new System.Random(seed);
		}

		public static float value { get { return (float)_source.NextDouble(); } }

		// max is exclusive; an empty range gives min.
		public static int Range(int min, int max)
		{
			return max > min ? _source.Next(min, max) : min;
		}
	}
}
