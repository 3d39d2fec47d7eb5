// Stand-in for the UI kit's UIButton (a push button; nothing is drawn).
using UnityEngine;

public class UIButton : AutoSpriteControlBase
{
	public enum CONTROL_STATE
	{
		NORMAL,
		OVER,
		ACTIVE,
		DISABLED
	}

	// played on a tap in the game; kept here, nothing sounds
	public AudioSource soundOnClick;

	// The state the button shows. It only changes the look: input still follows controlIsEnabled.
	public CONTROL_STATE controlState
	{
		get { return (CONTROL_STATE)m_curState; }
	}

	public void SetControlState(CONTROL_STATE s)
	{
		SetState((int)s);
	}
}
