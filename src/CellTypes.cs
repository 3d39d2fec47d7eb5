/*
 * Kinds of grid cell as the wallpaper code tells them apart by a cell's floorType: a Walkable cell
 * is one with indoor floor (TileGrid.FloorType.INSIDE), so wallpaper goes on the wall faces that
 * look into the house.
 */
public enum CellTypes
{
	Walkable = 1
}
