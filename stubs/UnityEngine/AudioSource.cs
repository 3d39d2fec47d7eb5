// Stand-in for the Unity engine's AudioSource (no engine runs here).
namespace UnityEngine
{
	// Holds a clip and its settings; plays nothing.
	public class AudioSource : Behaviour
	{
		[SerializeField]
		private AudioClip _clip;
		[SerializeField]
		private bool _loop;
		[SerializeField]
		private float _volume = 1f;

		public AudioClip clip { get { return _clip; } set { _clip = value; } }
		public bool loop { get { return _loop; } set { _loop = value; } }
		public float volume { get { return _volume; } set { _volume = value; } }

		// Nothing is heard here.
		public void Play()
		{
		}

		public void Stop()
		{
		}
	}
}
