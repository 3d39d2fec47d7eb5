/*
 * The tiles of the house ground: a square world of NUM_TILES by NUM_TILES tiles of TILE_SIZE units
 * (0 to 4800 on Unity x and z), and the kinds of floor a tile can have. The FloorType numbers are
 * the ones XMLData gives the floor materials of the "FloorAndDirtTypes" text: 1 for "indoor", 2 for
 * "outdoor" and 0 for a tile without floor.
 */
public class TileGrid
{
	public const int TILE_SIZE = 64;
	public const int NUM_TILES = 75;

	public enum FloorType
	{
		NONE = 0,
		INSIDE = 1,
		OUTSIDE = 2
	}
}
