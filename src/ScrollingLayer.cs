/*
 * One band of the driving game's scenery (the road with its grass, the hills, the sky) that
 * scrolls to the left while a drive runs. It counts the pixels it has scrolled since Reset; the
 * things riding on it (ScrollingObject) move by the same amount, and the controller ends the drive
 * by the count of the road layer. It scrolls at its base speed (pixels per second) while the
 * vehicle is at the left of the road, and faster the further right the speed modifier (the
 * vehicle's place along the road, 0 to 1) says it is: the base speed over max(0.3, 1 - place), the
 * same factor by which the controller shortens the gaps between new objects, so that their
 * spacing on the road stays the same. posY and height are the band's bottom edge and height.
 */
using UnityEngine;

public class ScrollingLayer : MonoBehaviour
{
	private const float MIN_GAP_FACTOR = 0.3f;
	
	[SerializeField] private float _speed = 200f;
	
	private PackedSprite _sprite;
	private System.Func<float> _speedModifier;
	private float _pixelsScrolled;
	private bool _paused = true;
	
	public float PixelsScrolled { get { return _pixelsScrolled; } }
	
	public float posY { get { return transform.localPosition.y - height / 2; } }
	
	public float height { get { return _sprite.height; } }
	
	private void Awake()
	{
		_sprite = GetComponent<PackedSprite>();
	}
	
	public void SetSpeedModifier(System.Func<float> speedModifier)
	{
		_speedModifier = speedModifier;
	}
	
	public void Reset()
	{
		_pixelsScrolled = 0f;
	}
	
	public void Pause()
	{
		_paused = true;
	}
	
	public void Resume()
	{
		_paused = false;
	}
	
	private void Update()
	{
		if (_paused)
		{
			return;
		}
		
		float speed = _speed;
		if (_speedModifier != null)
		{
			speed /= Mathf.Max(MIN_GAP_FACTOR, 1f - _speedModifier());
		}
		_pixelsScrolled += speed * Time.deltaTime;
	}
}
