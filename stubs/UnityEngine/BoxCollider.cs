// Stand-in for the Unity engine's BoxCollider (no engine runs here).
namespace UnityEngine
{
	public class BoxCollider : Collider
	{
		[SerializeField]
		private Vector3 _center = new Vector3(0f, 0f, 0f);
		[SerializeField]
		private Vector3 _size = new Vector3(1f, 1f, 1f);

		// The box in the object's local space: centre and full edge lengths.
		public Vector3 center { get { return _center; } set { _center = value; } }
		public Vector3 size { get { return _size; } set { _size = value; } }
	}
}
