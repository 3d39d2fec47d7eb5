/*
 * The player's vehicle in the driving game. A touch on the screen (or a drag) tells it where to
 * head: the lane nearest the finger, of the four lane proxies, and the finger's place along the
 * road, kept between _minX and _maxX. Each frame it moves toward that lane and that place at its
 * steering speeds. The further right it drives, the faster the road scrolls
 * (GetVehicleXPercentage). While the behaviour is disabled (the countdown, a pause, the end of a
 * drive) it neither hears touches nor moves. x is its front (right) edge, width its sprite's width
 * and y its centre height, in the local space that the lane proxies and the scrolling objects share.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class VehicleController : MonoBehaviour
{
	private const float FLASH_TIME = 0.1f;
	
	// Turns screen touches into positions in the game.
	[SerializeField] private Camera _camera;
	[SerializeField] private List<Transform> _lanes = new List<Transform>();
	
	// The range of the vehicle's centre along the road.
	[SerializeField] private float _minX = -380f;
	[SerializeField] private float _maxX = 120f;
	
	// Pixels per second.
	[SerializeField] private float _laneChangeSpeed = 600f;
	[SerializeField] private float _driveSpeed = 400f;
	
	private PackedSprite _sprite;
	private Vector3 _startPosition;
	private Vector3 _target;
	
	public float width { get { return _sprite.width; } }
	
	public float x { get { return transform.localPosition.x + width / 2; } }
	
	public float y { get { return transform.localPosition.y; } }
	
	private void Awake()
	{
		_sprite = GetComponent<PackedSprite>();
		_startPosition = transform.localPosition;
		_target = _startPosition;
	}
	
	private void OnEnable()
	{
		FingerGestures.OnFingerDown += OnFingerDown;
		FingerGestures.OnDragMove += OnDragMove;
	}
	
	private void OnDisable()
	{
		FingerGestures.OnFingerDown -= OnFingerDown;
		FingerGestures.OnDragMove -= OnDragMove;
	}
	
	private void OnFingerDown(int fingerIndex, Vector2 fingerPos)
	{
		SteerToward(fingerPos);
	}
	
	private void OnDragMove(Vector2 fingerPos, Vector2 delta)
	{
		SteerToward(fingerPos);
	}
	
	private void SteerToward(Vector2 screenPos)
	{
		Vector3 worldPos = _camera.ScreenPointToRay(new Vector3(screenPos.x, screenPos.y, 0f)).origin;
		Vector3 localPos = transform.parent.InverseTransformPoint(worldPos);
		
		_target.x = localPos.x;
		if (_target.x < _minX)
		{
			_target.x = _minX;
		}
		if (_target.x > _maxX)
		{
			_target.x = _maxX;
		}
		
		float nearest = float.MaxValue;
		foreach (Transform lane in _lanes)
		{
			float distance = Mathf.Abs(lane.localPosition.y - localPos.y);
			if (distance < nearest)
			{
				nearest = distance;
				_target.y = lane.localPosition.y;
			}
		}
	}
	
	private void Update()
	{
		Vector3 pos = transform.localPosition;
		pos.x = MoveToward(pos.x, _target.x, _driveSpeed * Time.deltaTime);
		pos.y = MoveToward(pos.y, _target.y, _laneChangeSpeed * Time.deltaTime);
		transform.localPosition = pos;
	}
	
	private static float MoveToward(float from, float to, float maxStep)
	{
		if (Mathf.Abs(to - from) <= maxStep)
		{
			return to;
		}
		return from + (to > from ? maxStep : -maxStep);
	}
	
	/// <summary>
	/// 0 with the vehicle at the left end of its range, 1 at the right end.
	/// </summary>
	public float GetVehicleXPercentage()
	{
		float percentage = (transform.localPosition.x - _minX) / (_maxX - _minX);
		return Mathf.Max(0f, percentage > 1f ? 1f : percentage);
	}
	
	public Vector3 GetVehiclePosition()
	{
		return transform.position;
	}
	
	/// <summary>
	/// Shows the look whose sprite animation is named after the item key ("car", "Vehicle_Car"...,
	/// any case).
	/// </summary>
	public void SetVehicleType(string type)
	{
		if (type == null)
		{
			return;
		}
		
		string lookName = type.Replace("Vehicle_", string.Empty).ToLower();
		for (int i = 0; i < _sprite.animations.Length; i++)
		{
			if (_sprite.animations[i].name.ToLower() == lookName)
			{
				_sprite.PlayAnim(i);
				return;
			}
		}
		Debug.LogWarning("VehicleController has no look for vehicle type " + type);
	}
	
	public void Reset()
	{
		StopAllCoroutines();
		_sprite.Hide(false);
		transform.localPosition = _startPosition;
		_target = _startPosition;
	}
	
	/// <summary>
	/// Blinks the vehicle times times (after a crash).
	/// </summary>
	public void FlashCar(int times)
	{
		StopAllCoroutines();
		StartCoroutine(Flash(times));
	}
	
	private IEnumerator Flash(int times)
	{
		for (int i = 0; i < times; i++)
		{
			_sprite.Hide(true);
			yield return new WaitForSeconds(FLASH_TIME);
			_sprite.Hide(false);
			yield return new WaitForSeconds(FLASH_TIME);
		}
	}
}
