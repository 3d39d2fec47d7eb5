// Stand-in for the Unity engine's UnityEngine.UI namespace, imported by two game files but not used (no engine runs here).
namespace UnityEngine.UI
{
	internal static class NamespacePlaceholder
	{
	}
}
