/*
 * The walls on the four edges of one grid cell, named after the Unity axis the edge faces: negX is
 * the edge toward smaller x, posZ the edge toward larger z, and so on. Grid.AddWall sets them on
 * the two cells a wall runs between.
 */
public class CellWalls
{
	public bool negX;
	public bool posX;
	public bool negZ;
	public bool posZ;

	public bool HasAny()
	{
		return negX || posX || negZ || posZ;
	}

	public void Clear()
	{
		negX = posX = negZ = posZ = false;
	}
}
