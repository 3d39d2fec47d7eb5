// Stand-in for the Unity engine's Mesh (no engine runs here).
namespace UnityEngine
{
	// A placeholder: no geometry.
	public class Mesh : Object
	{
	}
}
