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

	public void SetControlState(CONTROL_STATE s)
	{
		SetState((int)s);
	}
}
