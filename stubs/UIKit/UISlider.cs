// Stand-in for the UI kit's UISlider (a slider holding a value from 0 to 1; nothing is drawn).
using UnityEngine;

public class UISlider : AutoSpriteControlBase
{
	[SerializeField]
	protected float m_value = 0f;

	public float Value
	{
		get { return m_value; }
		set { m_value = value < 0f ? 0f : (value > 1f ? 1f : value); }
	}
}
