// Stand-in for the Unity engine's Ray (no engine runs here).
namespace UnityEngine
{
	public struct Ray
	{
		private Vector3 _origin;
		private Vector3 _direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			_origin = origin;
			_direction = direction.normalized;
		}

		internal Vector3 origin { get { return _origin; } }
		internal Vector3 direction { get { return _direction; } }

		public Vector3 GetPoint(float distance)
		{
			return _origin + _direction * distance;
		}
	}
}
