/*
 * One square of the house grid. i counts the cells along Unity x and j along Unity z; x and y are
 * the world position of the cell's centre on Unity x and z (y is the ground's second axis, so a
 * thing is put on the cell at new Vector3(cell.x, 0, cell.y)). floorType is a TileGrid.FloorType
 * number, walls tells which edges have a wall, and the objects the grid has put on the cell make it
 * no longer empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class Cell
{
	public int i;
	public int j;
	public float x;
	public float y;
	public int floorType;
	public CellWalls walls = new CellWalls();

	private List<GameObject> _objects = new List<GameObject>();

	public Cell(int i, int j)
	{
		this.i = i;
		this.j = j;
		x = i * TileGrid.TILE_SIZE + TileGrid.TILE_SIZE / 2.0f;
		y = j * TileGrid.TILE_SIZE + TileGrid.TILE_SIZE / 2.0f;
	}

	/// <summary>
	/// True when no object stands on the cell; an object destroyed since it was put here no longer
	/// counts.
	/// </summary>
	public bool empty
	{
		get { return IsFreeFor(null); }
	}

	/// <summary>
	/// True when no object other than obj stands on the cell.
	/// </summary>
	public bool IsFreeFor(GameObject obj)
	{
		foreach (GameObject o in _objects)
		{
			if (o != null && !object.ReferenceEquals(o, obj))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// True when nothing with a body (a BoxCollider) stands on the cell, so a character can walk
	/// over it; an object without one (a door, a marker) only keeps other items off the cell.
	/// </summary>
	public bool passable
	{
		get
		{
			foreach (GameObject o in _objects)
			{
				if (o != null && o.GetComponent<BoxCollider>() != null)
				{
					return false;
				}
			}
			return true;
		}
	}

	public void AddObject(GameObject obj)
	{
		if (!_objects.Contains(obj))
		{
			_objects.Add(obj);
		}
	}

	public void RemoveObject(GameObject obj)
	{
		_objects.Remove(obj);
	}

	public void Clear()
	{
		floorType = 0;
		walls.Clear();
		_objects.Clear();
	}
}
