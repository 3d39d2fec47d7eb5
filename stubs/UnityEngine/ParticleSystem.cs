// Stand-in for the Unity engine's ParticleSystem (no engine runs here).
namespace UnityEngine
{
	// Emits nothing; keeps whether it is playing.
	public class ParticleSystem : Component
	{
		private bool _playing;

		internal bool isPlaying { get { return _playing; } }

		public void Play()
		{
			_playing = true;
		}

		public void Pause()
		{
			_playing = false;
		}
	}
}
