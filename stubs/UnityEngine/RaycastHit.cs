// Stand-in for the Unity engine's RaycastHit (no engine runs here).
namespace UnityEngine
{
	/// <summary>
	/// The engine's hit also carries a surface normal, which this stub leaves out.
	/// </summary>
	public struct RaycastHit
	{
		private Vector3 _point;
		private Collider _collider;
		private float _distance;

		internal RaycastHit(Collider collider, Vector3 point, float distance)
		{
			_collider = collider;
			_point = point;
			_distance = distance;
		}

		public Vector3 point { get { return _point; } set { _point = value; } }
		public Collider collider { get { return _collider; } }
		public Transform transform { get { return _collider != null ? _collider.transform : null; } }
		public float distance { get { return _distance; } }
	}
}
