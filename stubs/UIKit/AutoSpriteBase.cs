// Stand-in for the UI kit's AutoSpriteBase (a sprite with named animations, states and frames; nothing is drawn).
using UnityEngine;

public class AutoSpriteBase : SpriteBase
{
	public enum FRAME_ACTION
	{
		PLAY,
		PAUSE,
		STOP
	}

	public UVAnimation[] animations = new UVAnimation[0];

	[SerializeField]
	protected TextureAnim[] m_states = new TextureAnim[0];

	// The animations by name, for prefab and level files ("idle,walk").
	public string[] AnimationNames
	{
		get
		{
			string[] names = new string[animations == null ? 0 : animations.Length];
			for (int i = 0; i < names.Length; i++)
			{
				names[i] = animations[i] == null ? null : animations[i].name;
			}
			return names;
		}
		set
		{
			animations = new UVAnimation[value == null ? 0 : value.Length];
			for (int i = 0; i < animations.Length; i++)
			{
				animations[i] = new UVAnimation(value[i]);
			}
		}
	}

	public virtual TextureAnim[] States
	{
		get { return m_states; }
		set { m_states = value; }
	}

	public override void PlayAnim(int index)
	{
		base.PlayAnim(index);
		if (animations != null && index >= 0 && index < animations.Length && animations[index] != null)
		{
			m_curAnimName = animations[index].name;
		}
	}

	// Frames and visual states only change the look, and nothing is drawn here.
	public void DoAnim(FRAME_ACTION a)
	{
	}

	public void SetCurFrame(int index)
	{
	}

	// Shows the sprite's visual state number index (for a button: normal, over, active, disabled).
	public virtual void SetState(int index)
	{
	}

	public override void Copy(SpriteRoot s)
	{
		base.Copy(s);
		AutoSpriteBase a = s as AutoSpriteBase;
		if (a != null)
		{
			animations = a.animations;
			m_curAnimName = a.m_curAnimName;
		}
	}
}
