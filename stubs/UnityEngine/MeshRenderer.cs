// Stand-in for the Unity engine's MeshRenderer (no engine runs here).
namespace UnityEngine
{
	public class MeshRenderer : Renderer
	{
	}
}
