// Stand-in for the Unity engine's TextureFormat (no engine runs here).
namespace UnityEngine
{
	public enum TextureFormat
	{
		ARGB32 = 5
	}
}
