// Stand-in for the UI kit's SpriteBase (a sprite that can play animations; nothing is drawn).
using UnityEngine;

public class SpriteBase : SpriteRoot
{
	protected int m_curAnimIndex = -1;
	protected string m_curAnimName;
	protected bool m_animPlaying;

	// the animation last played (null before any)
	public string CurAnimName
	{
		get { return m_curAnimName; }
	}

	public virtual void PlayAnim(int index)
	{
		m_curAnimIndex = index;
		m_curAnimName = null;
		m_animPlaying = true;
	}

	public virtual void PlayAnim(string name)
	{
		m_curAnimIndex = -1;
		m_curAnimName = name;
		m_animPlaying = true;
	}
}
