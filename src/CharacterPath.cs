/*
 * Finds a character's way over the house grid: from the cell the character stands on, through
 * neighbouring cells (no diagonals) that have a floor and hold nothing with a body, never across a
 * wall, to the
 * reachable cell nearest the point it was sent to (the tapped cell itself when it can be reached; the
 * nearest free cell beside an item). The way is the list of the cell centres after the start cell.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterPath
{
	private Grid _grid;
	private List<Vector3> _waypoints = new List<Vector3>();

	/// <summary>
	/// Forgets the last way and takes the house grid of the level now loaded.
	/// </summary>
	public void Init()
	{
		_waypoints = new List<Vector3>();
		_grid = null;
		GameObject architecture = GameObject.Find("House Architecture");
		if (architecture != null)
		{
			_grid = architecture.GetComponent<Grid>();
		}
	}

	/// <summary>
	/// The last way found.
	/// </summary>
	public List<Vector3> waypoints
	{
		get { return _waypoints; }
	}

	/// <summary>
	/// The cell at a world point, or null without a grid.
	/// </summary>
	public Cell CellAt(Vector3 point)
	{
		if (_grid == null)
		{
			Init();
		}
		if (_grid == null)
		{
			return null;
		}
		return _grid.TranslateToCell(point.x, point.z);
	}

	/// <summary>
	/// True when a character can stand on the cell: it is in the house's world, has a floor and
	/// holds nothing with a body (Cell.passable).
	/// </summary>
	public bool IsOpen(Cell cell)
	{
		return cell != null && InWorld(cell.i, cell.j) && cell.floorType != (int)TileGrid.FloorType.NONE && cell.passable;
	}

	/// <summary>
	/// Finds the way from 'from' to the reachable cell nearest 'to' and keeps it as waypoints.
	/// Returns null (and keeps no way) when there is no grid or the character is already on that cell.
	/// </summary>
	public List<Vector3> FindPath(Vector3 from, Vector3 to)
	{
		_waypoints = new List<Vector3>();
		Cell start = CellAt(from);
		if (start == null || !InWorld(start.i, start.j))
		{
			return null;
		}

		int n = TileGrid.NUM_TILES;
		Cell[,] previous = new Cell[n, n];
		bool[,] seen = new bool[n, n];
		Queue<Cell> open = new Queue<Cell>();
		open.Enqueue(start);
		seen[start.i, start.j] = true;

		Cell best = start;
		float bestDistance = DistanceSq(start, to);

		while (open.Count > 0)
		{
			Cell cell = open.Dequeue();
			float distance = DistanceSq(cell, to);
			if (distance < bestDistance)
			{
				best = cell;
				bestDistance = distance;
			}
			foreach (Cell next in Neighbours(cell))
			{
				if (seen[next.i, next.j])
				{
					continue;
				}
				seen[next.i, next.j] = true;
				if (!IsOpen(next))
				{
					continue;
				}
				previous[next.i, next.j] = cell;
				open.Enqueue(next);
			}
		}

		if (best == start)
		{
			return null;
		}

		for (Cell c = best; c != start; c = previous[c.i, c.j])
		{
			_waypoints.Insert(0, new Vector3(c.x, 0f, c.y));
		}
		return _waypoints;
	}

	/// <summary>
	/// The open cell nearest the point (the cell under it when that one is open), or null.
	/// </summary>
	public Cell ClosestOpenCell(Vector3 point)
	{
		Cell here = CellAt(point);
		if (here == null)
		{
			return null;
		}
		if (IsOpen(here))
		{
			return here;
		}
		Cell[] open = _grid.GetCells(delegate(Cell c) { return IsOpen(c); });
		Cell best = null;
		float bestDistance = float.MaxValue;
		foreach (Cell c in open)
		{
			float distance = DistanceSq(c, point);
			if (distance < bestDistance)
			{
				best = c;
				bestDistance = distance;
			}
		}
		return best;
	}

	// The cells beside this one that no wall separates from it.
	private List<Cell> Neighbours(Cell cell)
	{
		List<Cell> cells = new List<Cell>();
		if (!cell.walls.negX)
		{
			AddCell(cells, cell.i - 1, cell.j);
		}
		if (!cell.walls.posX)
		{
			AddCell(cells, cell.i + 1, cell.j);
		}
		if (!cell.walls.negZ)
		{
			AddCell(cells, cell.i, cell.j - 1);
		}
		if (!cell.walls.posZ)
		{
			AddCell(cells, cell.i, cell.j + 1);
		}
		return cells;
	}

	private void AddCell(List<Cell> cells, int i, int j)
	{
		if (InWorld(i, j))
		{
			cells.Add(_grid.TranslateToCell(i * TileGrid.TILE_SIZE + TileGrid.TILE_SIZE / 2f, j * TileGrid.TILE_SIZE + TileGrid.TILE_SIZE / 2f));
		}
	}

	private static bool InWorld(int i, int j)
	{
		return i >= 0 && j >= 0 && i < TileGrid.NUM_TILES && j < TileGrid.NUM_TILES;
	}

	private static float DistanceSq(Cell cell, Vector3 point)
	{
		float dx = cell.x - point.x;
		float dz = cell.y - point.z;
		return dx * dx + dz * dz;
	}
}
