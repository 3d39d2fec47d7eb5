// Stand-in for the UI kit's EZCameraSettings (a camera the UI manager casts pointer rays from).
using UnityEngine;

[System.Serializable]
public class EZCameraSettings
{
	public Camera camera;
	// layers the camera's rays hit
	public LayerMask mask;
	// how far the rays reach
	public float depth = Mathf.Infinity;
	// order among the cameras' rays
	public int rayDepth;
}
