// Stand-in for the UI kit's SpriteBase (a sprite that can play animations; nothing is drawn).
using UnityEngine;

public class SpriteBase : SpriteRoot
{
	protected string m_curAnimName;

	// the animation last played (null before any)
	public string CurAnimName
	{
		get { return m_curAnimName; }
	}

	public virtual void PlayAnim(int index)
	{
		m_curAnimName = null;
	}

	public virtual void PlayAnim(string name)
	{
		m_curAnimName = name;
	}
}
