// Stand-in for the Unity engine's AudioClip (no engine runs here).
namespace UnityEngine
{
	// A placeholder: no sound.
	public class AudioClip : Object
	{
	}
}
