// Stand-in for the Unity engine's Camera (no engine runs here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// Looks down its transform's +z; screen pixels run from the bottom-left corner over the whole
	// Screen, viewport coordinates from (0,0) bottom-left to (1,1) top-right.
	public class Camera : Behaviour
	{
		[SerializeField]
		private bool _orthographic;
		[SerializeField]
		private float _orthographicSize = 5f;
		[SerializeField]
		private float _fieldOfView = 60f;
		[SerializeField]
		private float _nearClipPlane = 0.3f;
		[SerializeField]
		private int _cullingMask = -1;
		// 0 until set: the screen's own width over height.
		[SerializeField]
		private float _aspect;

		public bool orthographic { get { return _orthographic; } set { _orthographic = value; } }
		// Half the view's height in world units, for an orthographic camera.
		public float orthographicSize { get { return _orthographicSize; } set { _orthographicSize = value; } }
		// The view's full vertical angle in degrees, for a perspective camera.
		public float fieldOfView { get { return _fieldOfView; } set { _fieldOfView = value; } }
		public int cullingMask { get { return _cullingMask; } set { _cullingMask = value; } }

		public float aspect
		{
			get { return _aspect > 0f ? _aspect : pixelWidth / pixelHeight; }
			set { _aspect = value; }
		}

		internal float pixelWidth { get { return Screen.width; } }
		public float pixelHeight { get { return Screen.height; } }

		// The first enabled camera tagged "MainCamera", else the first enabled one.
		public static Camera main
		{
			get
			{
				Camera[] cams = allCameras;
				foreach (Camera c in cams)
				{
					if (c.tag == "MainCamera")
						return c;
				}
				return cams.Length > 0 ? cams[0] : null;
			}
		}

		// The enabled cameras on active objects.
		public static Camera[] allCameras
		{
			get
			{
				List<Camera> cams = new List<Camera>();
				foreach (Object o in Object.FindObjectsOfType(typeof(Camera)))
				{
					Camera c = o as Camera;
					if (c != null && c.enabled)
						cams.Add(c);
				}
				return cams.ToArray();
			}
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float halfHeight = HalfHeightAt(local.z);
			float halfWidth = halfHeight * aspect;
			float sx = (local.x / halfWidth + 1f) * 0.5f * pixelWidth;
			float sy = (local.y / halfHeight + 1f) * 0.5f * pixelHeight;
			return new Vector3(sx, sy, local.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			return new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return ViewportPointToRay(ScreenToViewportPoint(position));
		}

		// The ray starts on the near clip plane.
		public Ray ViewportPointToRay(Vector3 position)
		{
			float nx = position.x * 2f - 1f;
			float ny = position.y * 2f - 1f;
			Quaternion rot = transform.rotation;
			if (_orthographic)
			{
				Vector3 start = new Vector3(nx * _orthographicSize * aspect, ny * _orthographicSize, _nearClipPlane);
				return new Ray(transform.position + rot * start, rot * new Vector3(0f, 0f, 1f));
			}
			float tanHalf = HalfHeightAt(1f);
			Vector3 dir = new Vector3(nx * tanHalf * aspect, ny * tanHalf, 1f);
			return new Ray(transform.position + rot * (dir * _nearClipPlane), rot * dir);
		}

		// Half the view's height at depth z in front of the camera.
		private float HalfHeightAt(float z)
		{
			if (_orthographic)
				return _orthographicSize;
			return z * (float)Math.Tan(_fieldOfView * Math.PI / 360.0);
		}
	}
}
