// Stand-in for the UI kit's Rect3D (a clipping rectangle in world space; nothing is clipped or drawn here).
using UnityEngine;

public struct Rect3D
{
	public Vector3 topLeft;
}
