// Stand-in for the Unity engine's SkinnedMeshRenderer (no engine runs here).
namespace UnityEngine
{
	public class SkinnedMeshRenderer : Renderer
	{
		[SerializeField]
		private Transform[] _bones = new Transform[0];
		[SerializeField]
		private Mesh _sharedMesh;

		public Transform[] bones { get { return _bones; } set { _bones = value; } }
		public Mesh sharedMesh { get { return _sharedMesh; } set { _sharedMesh = value; } }
	}
}
