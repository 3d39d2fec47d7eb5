// Stand-in for the Unity engine's Font (no engine runs here).
namespace UnityEngine
{
	// A placeholder: no glyphs.
	public class Font : Object
	{
	}
}
