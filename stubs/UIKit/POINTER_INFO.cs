// Stand-in for the UI kit's POINTER_INFO (one pointer event handed to a control; no engine runs here).
using UnityEngine;

public struct POINTER_INFO
{
	public enum INPUT_EVENT
	{
		NO_CHANGE,
		PRESS,
		RELEASE,
		TAP,
		MOVE,
		DRAG,
		RELEASE_OFF,
		MOVE_OFF
	}

	public INPUT_EVENT evt;
	// the control the pointer is on
	public IUIObject targetObj;
	// where the pointer is now, and where it went down, in screen pixels
	public Vector3 devicePos;
	public Vector3 origPos;
}
