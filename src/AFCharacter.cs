/*
 * A character's body in the house: the "Player" object of its "HouseControls" rig, which carries
 * the character model. It walks along a list of ground points at walkSpeed units a second, facing
 * the way it goes, and calls back when it arrives; it can also stand at a point at once (a hop),
 * face a point or a heading, and step off an item onto the nearest free cell.
 */
using System.Collections.Generic;
using UnityEngine;

public class AFCharacter : MonoBehaviour
{
	public float walkSpeed = 240f;

	private List<Vector3> _route = new List<Vector3>();
	private BraveBexUtils.Action _arrived;
	private CharacterPath _path;

	/// <summary>
	/// Walks through the points in order; arrived is called once the last one is reached.
	/// </summary>
	public void WalkAlong(List<Vector3> points, BraveBexUtils.Action arrived)
	{
		_route = new List<Vector3>(points);
		_arrived = arrived;
		if (_route.Count == 0)
		{
			Arrive();
		}
	}

	/// <summary>
	/// Stops where the character stands; the arrival callback is dropped.
	/// </summary>
	public void Stop()
	{
		_route.Clear();
		_arrived = null;
	}

	/// <summary>
	/// Stands on the ground at the point at once.
	/// </summary>
	public void JumpTo(Vector3 point)
	{
		Stop();
		transform.position = new Vector3(point.x, 0f, point.z);
	}

	/// <summary>
	/// Turns to look at the point (on the ground plane).
	/// </summary>
	public void Face(Vector3 point)
	{
		float dx = point.x - transform.position.x;
		float dz = point.z - transform.position.z;
		if (dx * dx + dz * dz < 0.0001f)
		{
			return;
		}
		FaceHeading(Mathf.Atan2(dx, dz) * 180f / Mathf.PI);
	}

	/// <summary>
	/// Turns to the heading, in degrees about y (0 looks along +z).
	/// </summary>
	public void FaceHeading(float degrees)
	{
		transform.rotation = Quaternion.Euler(0f, degrees, 0f);
	}

	/// <summary>
	/// Steps onto the nearest cell with a floor and nothing on it (when the one under the character
	/// is not such a cell).
	/// </summary>
	public void MoveToClosestOpenCell()
	{
		if (_path == null)
		{
			_path = new CharacterPath();
			_path.Init();
		}
		Cell cell = _path.ClosestOpenCell(transform.position);
		if (cell == null || cell == _path.CellAt(transform.position))
		{
			return;
		}
		List<Vector3> way = _path.FindPath(transform.position, new Vector3(cell.x, 0f, cell.y));
		if (way != null)
		{
			WalkAlong(way, null);
		}
	}

	private void Update()
	{
		if (_route.Count == 0)
		{
			return;
		}
		float travel = walkSpeed * Time.deltaTime;
		while (_route.Count > 0 && travel > 0f)
		{
			Vector3 position = transform.position;
			Vector3 target = _route[0];
			float dx = target.x - position.x;
			float dz = target.z - position.z;
			float distance = Mathf.Sqrt(dx * dx + dz * dz);
			if (distance <= travel)
			{
				transform.position = new Vector3(target.x, position.y, target.z);
				travel -= distance;
				_route.RemoveAt(0);
				continue;
			}
			Face(target);
			float t = travel / distance;
			transform.position = new Vector3(position.x + dx * t, position.y, position.z + dz * t);
			travel = 0f;
		}
		if (_route.Count == 0)
		{
			Arrive();
		}
	}

	private void Arrive()
	{
		BraveBexUtils.Action arrived = _arrived;
		_arrived = null;
		if (arrived != null)
		{
			arrived();
		}
	}
}
