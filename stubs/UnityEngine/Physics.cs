// Stand-in for the Unity engine's Physics (no engine runs here).
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		// Every layer but "Ignore Raycast".
		private const int DefaultRaycastLayers = ~(1 << 2);

		// The nearest enabled box collider on an active object that the ray enters.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			List<RaycastHit> hits = Cast(ray, float.PositiveInfinity, DefaultRaycastLayers);
			if (hits.Count == 0)
			{
				hitInfo = new RaycastHit();
				return false;
			}
			hitInfo = hits[0];
			return true;
		}

		// Every collider the ray enters within distance on the layers in layerMask, nearest first.
		public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask)
		{
			return Cast(ray, distance, layerMask).ToArray();
		}

		private static List<RaycastHit> Cast(Ray ray, float maxDistance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Object o in Object.FindObjectsOfType(typeof(BoxCollider)))
			{
				BoxCollider box = o as BoxCollider;
				if (box == null || !box.enabled)
					continue;
				int layer = box.gameObject.layer;
				if (layer < 0 || layer > 31 || (layerMask & (1 << layer)) == 0)
					continue;
				float t;
				if (HitBox(box, ray, out t) && t <= maxDistance)
					hits.Add(new RaycastHit(box, ray.GetPoint(t), t));
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits;
		}

		// Works in the box's local space, where it is axis-aligned; the ray's parameter is the same
		// there because the mapping is affine. A ray that starts inside the box does not hit it.
		private static bool HitBox(BoxCollider box, Ray ray, out float t)
		{
			t = 0f;
			Transform tr = box.transform;
			Vector3 o = tr.InverseTransformPoint(ray.origin);
			Vector3 d = tr.InverseTransformPoint(ray.origin + ray.direction) - o;
			Vector3 half = box.size * 0.5f;
			Vector3 lo = box.center - half;
			Vector3 hi = box.center + half;
			float near = float.NegativeInfinity;
			float far = float.PositiveInfinity;
			for (int axis = 0; axis < 3; axis++)
			{
				float oa = axis == 0 ? o.x : axis == 1 ? o.y : o.z;
				float da = axis == 0 ? d.x : axis == 1 ? d.y : d.z;
				float la = axis == 0 ? lo.x : axis == 1 ? lo.y : lo.z;
				float ha = axis == 0 ? hi.x : axis == 1 ? hi.y : hi.z;
				if (la > ha)
				{
					float swap = la; la = ha; ha = swap;
				}
				if (da > -1e-9f && da < 1e-9f)
				{
					if (oa < la || oa > ha)
						return false;
					continue;
				}
				float t1 = (la - oa) / da;
				float t2 = (ha - oa) / da;
				if (t1 > t2)
				{
					float swap = t1; t1 = t2; t2 = swap;
				}
				if (t1 > near) near = t1;
				if (t2 < far) far = t2;
				if (near > far)
					return false;
			}
			if (!(near >= 0f))
				return false;
			t = near;
			return true;
		}
	}
}
