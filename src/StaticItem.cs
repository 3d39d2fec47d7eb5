/*
 * One object of a house layout: its item definition (prefab name), its id, its coordinates (already
 * in world axes) and orientation, and the scene object made for it (null for hidden markers).
 */
using UnityEngine;

public class StaticItem
{
	private string _definition;
	private string _id;
	private Vector3 _coordinates;
	private int _orientation;
	private GameObject _gameObject;

	public StaticItem(string definition, string id, int x, int y, int z)
	{
		_definition = definition;
		_id = id;
		_coordinates = new Vector3(x, y, z);
	}

	public string Definition
	{
		get { return _definition; }
	}

	public string ID
	{
		get { return _id; }
	}

	public Vector3 Coordinates
	{
		get { return _coordinates; }
	}

	public int Orientation
	{
		get { return _orientation; }
		set { _orientation = value; }
	}

	public GameObject gameObject
	{
		get { return _gameObject; }
		set { _gameObject = value; }
	}
}
