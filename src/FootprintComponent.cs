/*
 * Marks an object that takes up ground in the house grid with its whole body: the area is the box
 * of its BoxCollider seen from above (turned and scaled with the object). Grid uses it for walls
 * and items; an object without this component, or without a BoxCollider, takes only the spot it
 * stands on.
 */
using UnityEngine;

public class FootprintComponent : MonoBehaviour
{
	/// <summary>
	/// The ground area under the object as a Rect: x and y are the smallest Unity x and z, width
	/// and height the extent along x and z.
	/// </summary>
	public Rect area
	{
		get { return GroundArea(gameObject); }
	}

	/// <summary>
	/// The area under obj's BoxCollider, or a point at obj's position when it has none.
	/// </summary>
	public static Rect GroundArea(GameObject obj)
	{
		Transform t = obj.transform;
		BoxCollider box = obj.GetComponent<BoxCollider>();
		if (box == null)
		{
			return new Rect(t.position.x, t.position.z, 0.0f, 0.0f);
		}

		float minX = float.MaxValue;
		float maxX = float.MinValue;
		float minZ = float.MaxValue;
		float maxZ = float.MinValue;
		for (int corner = 0; corner < 4; corner++)
		{
			Vector3 local = box.center;
			local.x += ((corner & 1) == 0 ? -0.5f : 0.5f) * box.size.x;
			local.z += ((corner & 2) == 0 ? -0.5f : 0.5f) * box.size.z;
			Vector3 world = t.TransformPoint(local);
			minX = System.Math.Min(minX, world.x);
			maxX = System.Math.Max(maxX, world.x);
			minZ = System.Math.Min(minZ, world.z);
			maxZ = System.Math.Max(maxZ, world.z);
		}
		return new Rect(minX, minZ, maxX - minX, maxZ - minZ);
	}
}
