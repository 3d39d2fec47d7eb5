/*
 * One thing that scrolls past in the driving game: a tree, a flower, a cloud, a safety point, an
 * obstacle or the destination building. Init shows it just past the right edge of the screen at the
 * given height and ties it to a ScrollingLayer; from then on it moves left exactly as far as that
 * layer scrolls, and hides itself once it is past the left edge of the screen, so that the
 * controller can give it back to its pool. x is its left edge, width its sprite's width and y its
 * height, in the local space that the controller's lane proxies and the vehicle share (the screen
 * centred on the driving game). Reset hides it and lets go of its layer.
 */
using UnityEngine;

public class ScrollingObject : MonoBehaviour
{
	private PackedSprite _sprite;
	private ScrollingLayer _layer;
	private float _lastPixelsScrolled;
	private bool _hidden;
	private bool _paused;
	
	public PackedSprite Sprite { get { return _sprite; } }
	
	public bool Hidden { get { return _hidden; } }
	
	public float width { get { return _sprite.width; } }
	
	public float x { get { return transform.localPosition.x - width / 2; } }
	
	public float y { get { return transform.localPosition.y; } }
	
	private void Awake()
	{
		_sprite = GetComponent<PackedSprite>();
		Reset();
	}
	
	public void Init(float y, ScrollingLayer layer)
	{
		_layer = layer;
		_lastPixelsScrolled = layer.PixelsScrolled;
		
		// The left edge starts on the right edge of the screen.
		Vector3 pos = transform.localPosition;
		pos.x = DrivingGameController.ScreenWidth / 2 + width / 2;
		pos.y = y;
		transform.localPosition = pos;
		
		_paused = false;
		Hide(false);
	}
	
	public void Reset()
	{
		_layer = null;
		_paused = false;
		Hide(true);
	}
	
	public void Pause()
	{
		_paused = true;
	}
	
	public void Resume()
	{
		_paused = false;
	}
	
	protected virtual void Hide(bool hide)
	{
		_hidden = hide;
		_sprite.Hide(hide);
	}
	
	private void Update()
	{
		if (_hidden || _layer == null)
		{
			return;
		}
		
		// Moves by what the layer scrolled since the last frame; while paused that is let go by.
		float pixelsScrolled = _layer.PixelsScrolled;
		if (!_paused)
		{
			Vector3 pos = transform.localPosition;
			pos.x -= pixelsScrolled - _lastPixelsScrolled;
			transform.localPosition = pos;
		}
		_lastPixelsScrolled = pixelsScrolled;
		
		if (x + width < -DrivingGameController.ScreenWidth / 2)
		{
			Hide(true);
		}
	}
}
