// Stand-in for the UI kit's EZScreenPlacement (screen placement settings; nothing is drawn, so nothing is placed).
using UnityEngine;

public class EZScreenPlacement : MonoBehaviour
{
	public enum HORIZONTAL_ALIGN
	{
		NONE,
		SCREEN_LEFT,
		SCREEN_RIGHT,
		SCREEN_CENTER,
		TARGET
	}

	public enum VERTICAL_ALIGN
	{
		NONE,
		SCREEN_TOP,
		SCREEN_BOTTOM,
		SCREEN_CENTER,
		TARGET
	}

	// what the position is measured from on each axis
	[System.Serializable]
	public class RelativeTo
	{
		public HORIZONTAL_ALIGN horizontal = HORIZONTAL_ALIGN.SCREEN_LEFT;
		public VERTICAL_ALIGN vertical = VERTICAL_ALIGN.SCREEN_TOP;
	}

	public Camera renderCamera;
	public RelativeTo relativeTo = new RelativeTo();
	// the object a TARGET alignment follows
	public Transform relativeObject;

	protected virtual void Awake()
	{
		if (relativeTo == null)
		{
			relativeTo = new RelativeTo();
		}
	}

	// Places the object on screen; nothing is drawn, so its position is left as it is.
	public void PositionOnScreen()
	{
	}
}
