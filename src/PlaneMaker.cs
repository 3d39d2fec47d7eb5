/*
 * Makes flat rectangles (baseboards, decals) as scene objects: a MeshRenderer for the material and,
 * when asked, a BoxCollider of the rectangle's size. Nothing is drawn here, so the mesh itself (its
 * width and length segments) is not built; the object stands at the given position as its centre,
 * unscaled.
 */
using UnityEngine;

public class PlaneMaker
{
	public enum Orientation
	{
		Horizontal
	}

	public enum AnchorPoint
	{
		Center
	}

	/// <summary>
	/// A horizontal plane is width long on x and length long on z, lying on the x-z plane at the
	/// position's height.
	/// </summary>
	public GameObject CreatePlane(Vector3 position, float width, float length, Orientation orientation, AnchorPoint anchor, int widthSegments, int lengthSegments, string name, bool addCollider)
	{
		GameObject plane = new GameObject(name);
		plane.transform.position = position;
		plane.AddComponent(typeof(MeshRenderer));

		if (addCollider)
		{
			BoxCollider box = plane.AddComponent(typeof(BoxCollider)) as BoxCollider;
			box.size = new Vector3(width, 0.0f, length);
		}

		return plane;
	}
}
