/*
 * Switches its PackedSprite to animation 1 for a lost life and back to animation 0 on reset.
 */
using UnityEngine;

public class LifeIcon : MonoBehaviour {
	
	private PackedSprite _sprite;
	
	private void Awake()
	{
		_sprite = GetComponent<PackedSprite>();
	}
	
	public void SetLifeLost()
	{
		_sprite.PlayAnim(1);
	}
	
	public void Reset()
	{
		_sprite.PlayAnim(0);
	}
}
