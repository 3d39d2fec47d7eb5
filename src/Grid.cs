/*
 * The house ground as a grid of cells, on "House Architecture" next to HouseBuilder. The builder
 * empties it, gives the cells their floor types from the floor planes, puts walls on the cell
 * edges they run along and puts items on the cells they cover; the game asks it where a floor is
 * indoor, which cells are free and whether an object fits where it stands.
 * A cell is covered by an area when the cell's centre lies inside the area; an area that holds no
 * cell centre (a small item, or an object standing on a spot) covers the cell under its middle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Grid : MonoBehaviour
{
	private Cell[,] _cells;

	/// <summary>
	/// The cells each object was put on by AddObject, so it can be taken off them again wherever
	/// it has moved since.
	/// </summary>
	private Dictionary<GameObject, List<Cell>> _objectCells = new Dictionary<GameObject, List<Cell>>();

	private Cell[,] cells
	{
		get
		{
			if (_cells == null)
			{
				_cells = new Cell[TileGrid.NUM_TILES, TileGrid.NUM_TILES];
				for (int i = 0; i < TileGrid.NUM_TILES; i++)
				{
					for (int j = 0; j < TileGrid.NUM_TILES; j++)
					{
						_cells[i, j] = new Cell(i, j);
					}
				}
			}
			return _cells;
		}
	}

	/// <summary>
	/// Takes every floor, wall and object off the grid.
	/// </summary>
	public void Clear()
	{
		foreach (Cell cell in cells)
		{
			cell.Clear();
		}
		_objectCells.Clear();
	}

	/// <summary>
	/// Gives floorType to every cell the floor plane covers. A floor added later covers what an
	/// earlier one gave, so rooms go after the yard they stand in.
	/// </summary>
	public void AddFloor(GameObject floor, int floorType)
	{
		foreach (Cell cell in CellsUnder(FootprintComponent.GroundArea(floor)))
		{
			cell.floorType = floorType;
		}
	}

	/// <summary>
	/// Puts the wall on the cell edge nearest to its middle line, on both cells it runs between,
	/// for the stretch of cells its length covers.
	/// </summary>
	public void AddWall(GameObject wall)
	{
		Rect area = Area(wall);
		int size = TileGrid.TILE_SIZE;
		if (area.width >= area.height)
		{
			// Runs along x: the wall stands between cell rows j - 1 and j.
			int j = Mathf.FloorToInt((area.y + area.height / 2.0f) / size + 0.5f);
			foreach (int i in Span(area.x, area.width))
			{
				Cell below = GetCell(i, j - 1);
				Cell above = GetCell(i, j);
				if (below != null)
				{
					below.walls.posZ = true;
				}
				if (above != null)
				{
					above.walls.negZ = true;
				}
			}
		}
		else
		{
			// Runs along z: the wall stands between cell columns i - 1 and i.
			int i = Mathf.FloorToInt((area.x + area.width / 2.0f) / size + 0.5f);
			foreach (int j in Span(area.y, area.height))
			{
				Cell left = GetCell(i - 1, j);
				Cell right = GetCell(i, j);
				if (left != null)
				{
					left.walls.posX = true;
				}
				if (right != null)
				{
					right.walls.negX = true;
				}
			}
		}
	}

	/// <summary>
	/// Puts the object on the cells it covers where it stands now (taking it off the cells it held
	/// before, if any).
	/// </summary>
	public void AddObject(GameObject obj)
	{
		RemoveItemFromGrid(obj);
		List<Cell> held = CellsUnder(Area(obj));
		foreach (Cell cell in held)
		{
			cell.AddObject(obj);
		}
		_objectCells[obj] = held;
	}

	/// <summary>
	/// Takes the object off the cells AddObject put it on.
	/// </summary>
	public void RemoveItemFromGrid(GameObject obj)
	{
		if ((object)obj == null)
		{
			return;
		}
		List<Cell> held;
		if (_objectCells.TryGetValue(obj, out held))
		{
			foreach (Cell cell in held)
			{
				cell.RemoveObject(obj);
			}
			_objectCells.Remove(obj);
		}
	}

	/// <summary>
	/// True when the object, where it stands now, lies inside the world on floored cells that hold
	/// no other object, with no wall running through it.
	/// </summary>
	public bool IsPlaceable(GameObject obj)
	{
		Rect area = Area(obj);
		if (area.x < 0 || area.y < 0 ||
			area.x + area.width > TileGrid.NUM_TILES * TileGrid.TILE_SIZE ||
			area.y + area.height > TileGrid.NUM_TILES * TileGrid.TILE_SIZE)
		{
			return false;
		}

		List<Cell> under = CellsUnder(area);
		if (under.Count == 0)
		{
			return false;
		}
		foreach (Cell cell in under)
		{
			if (cell.floorType == (int)TileGrid.FloorType.NONE || !cell.IsFreeFor(obj))
			{
				return false;
			}
			if ((cell.walls.posX && under.Contains(GetCell(cell.i + 1, cell.j))) ||
				(cell.walls.posZ && under.Contains(GetCell(cell.i, cell.j + 1))))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Every cell the match accepts, ordered by i, then by j.
	/// </summary>
	public Cell[] GetCells(Predicate<Cell> match)
	{
		List<Cell> found = new List<Cell>();
		foreach (Cell cell in cells)
		{
			if (match(cell))
			{
				found.Add(cell);
			}
		}
		return found.ToArray();
	}

	/// <summary>
	/// The cell at world position (x, z). Outside the world it is a cell of its own with no floor,
	/// no walls and nothing on it.
	/// </summary>
	public Cell TranslateToCell(float x, float z)
	{
		int i = Mathf.FloorToInt(x / TileGrid.TILE_SIZE);
		int j = Mathf.FloorToInt(z / TileGrid.TILE_SIZE);
		Cell cell = GetCell(i, j);
		if (cell == null)
		{
			cell = new Cell(i, j);
		}
		return cell;
	}

	private Cell GetCell(int i, int j)
	{
		if (i < 0 || j < 0 || i >= TileGrid.NUM_TILES || j >= TileGrid.NUM_TILES)
		{
			return null;
		}
		return cells[i, j];
	}

	private Rect Area(GameObject obj)
	{
		FootprintComponent footprint = obj.GetComponent<FootprintComponent>();
		if (footprint != null)
		{
			return footprint.area;
		}
		return new Rect(obj.transform.position.x, obj.transform.position.z, 0.0f, 0.0f);
	}

	/// <summary>
	/// The indices of the cells whose centres lie in [start, start + length] on one axis; when
	/// there is none, the index of the cell under the middle.
	/// </summary>
	private List<int> Span(float start, float length)
	{
		int size = TileGrid.TILE_SIZE;
		List<int> span = new List<int>();
		int first = (int)Mathf.Ceil((start - size / 2.0f) / size);
		for (int k = first; k * size + size / 2.0f <= start + length; k++)
		{
			span.Add(k);
		}
		if (span.Count == 0)
		{
			span.Add(Mathf.FloorToInt((start + length / 2.0f) / size));
		}
		return span;
	}

	/// <summary>
	/// The cells of the world that the area covers.
	/// </summary>
	private List<Cell> CellsUnder(Rect area)
	{
		List<Cell> under = new List<Cell>();
		foreach (int i in Span(area.x, area.width))
		{
			foreach (int j in Span(area.y, area.height))
			{
				Cell cell = GetCell(i, j);
				if (cell != null)
				{
					under.Add(cell);
				}
			}
		}
		return under;
	}
}
