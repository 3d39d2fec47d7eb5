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

	protected int m_curFrame;
	protected int m_curState;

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
		m_curFrame = 0;
	}

	public override void PlayAnim(string name)
	{
		base.PlayAnim(name);
		if (animations != null)
		{
			for (int i = 0; i < animations.Length; i++)
			{
				if (animations[i] != null && animations[i].name == name)
				{
					m_curAnimIndex = i;
					break;
				}
			}
		}
		m_curFrame = 0;
	}

	public void DoAnim(FRAME_ACTION a)
	{
		m_animPlaying = (a == FRAME_ACTION.PLAY);
		if (a == FRAME_ACTION.STOP)
		{
			m_curFrame = 0;
		}
	}

	public void SetCurFrame(int index)
	{
		m_curFrame = index;
	}

	// Shows the sprite's visual state number index (for a button: normal, over, active, disabled).
	public virtual void SetState(int index)
	{
		m_curState = index;
	}

	public override void Copy(SpriteRoot s)
	{
		base.Copy(s);
		AutoSpriteBase a = s as AutoSpriteBase;
		if (a != null)
		{
			animations = a.animations;
			m_curAnimIndex = a.m_curAnimIndex;
			m_curAnimName = a.m_curAnimName;
			m_curFrame = a.m_curFrame;
		}
	}
}
