// Stand-in for the Unity engine's Plane (no engine runs here).
namespace UnityEngine
{
	public struct Plane
	{
		private Vector3 _normal;
		private float _distance;

		public Plane(Vector3 inNormal, Vector3 inPoint)
		{
			_normal = inNormal.normalized;
			_distance = -Vector3.Dot(_normal, inPoint);
		}

		// enter is the distance along the ray to the plane; false when the ray runs parallel to the
		// plane (enter 0) or meets it behind its origin (enter negative).
		public bool Raycast(Ray ray, out float enter)
		{
			float along = Vector3.Dot(ray.direction, _normal);
			float height = -Vector3.Dot(ray.origin, _normal) - _distance;
			if (along > -1e-6f && along < 1e-6f)
			{
				enter = 0f;
				return false;
			}
			enter = height / along;
			return enter > 0f;
		}
	}
}
