// Stand-in for the FingerGestures touch library: the host's touches in the 3D view are raised as its gesture events.
using UnityEngine;

public class FingerGestures : MonoBehaviour
{
	public delegate void FingerDownEventHandler(int fingerIndex, Vector2 fingerPos);
	public delegate void FingerUpEventHandler(int fingerIndex, Vector2 fingerPos, float timeHeldDown);
	public delegate void FingerLongPressEventHandler(int fingerIndex, Vector2 fingerPos);
	public delegate void DragBeginEventHandler(Vector2 fingerPos, Vector2 startPos);
	public delegate void DragMoveEventHandler(Vector2 fingerPos, Vector2 delta);
	public delegate void DragEndEventHandler(Vector2 fingerPos);
	public delegate void PinchEventHandler(Vector2 fingerPos1, Vector2 fingerPos2);
	public delegate void PinchMoveEventHandler(Vector2 fingerPos1, Vector2 fingerPos2, float delta);

	public static event FingerDownEventHandler OnFingerDown;
	public static event FingerUpEventHandler OnFingerUp;
	public static event FingerLongPressEventHandler OnFingerLongPress;
	public static event DragBeginEventHandler OnDragBegin;
	public static event DragMoveEventHandler OnDragMove;
	public static event DragEndEventHandler OnDragEnd;
	public static event PinchEventHandler OnPinchBegin;
	public static event PinchMoveEventHandler OnPinchMove;
	public static event PinchEventHandler OnPinchEnd;

	// How long the finger stays down in each host gesture (seconds).
	private const float TapHeldTime = 0.1f;
	private const float LongPressHeldTime = 1.0f;
	private const float DragHeldTime = 1.0f;
	// Frames a held finger stays still after a long press before it drags on.
	private const int DragSettleFrames = 3;

	// Distance between the two fingers when a host pinch starts (pixels).
	private const float PinchStartGap = 200f;

	/// <summary>
	/// Host entry: one finger touches screenPos and lifts at once (finger down, finger up).
	/// </summary>
	public static void HostTap(Vector2 screenPos)
	{
		PointerInThreeDView();
		RaiseFingerDown(0, screenPos);
		RaiseFingerUp(0, screenPos, TapHeldTime);
	}

	/// <summary>
	/// Host entry: one finger is held on screenPos past the long-press time, then lifted
	/// (finger down, long press, finger up).
	/// </summary>
	public static void HostLongPress(Vector2 screenPos)
	{
		PointerInThreeDView();
		RaiseFingerDown(0, screenPos);
		if (OnFingerLongPress != null)
		{
			OnFingerLongPress(0, screenPos);
		}
		RaiseFingerUp(0, screenPos, LongPressHeldTime);
	}

	/// <summary>
	/// Host entry: one finger is held on from past the long-press time, then drags to to and lifts
	/// there (finger down, long press, drag begin, a few frames held, drag move, finger up, drag end).
	/// </summary>
	public static void HostLongPressDrag(Vector2 from, Vector2 to)
	{
		PointerInThreeDView();
		RaiseFingerDown(0, from);
		if (OnFingerLongPress != null)
		{
			OnFingerLongPress(0, from);
		}
		if (OnDragBegin != null)
		{
			OnDragBegin(from, from);
		}
		for (int i = 0; i < DragSettleFrames; i++)
		{
			PlayerHost.Frame();
		}
		if (OnDragMove != null)
		{
			OnDragMove(to, new Vector2(to.x - from.x, to.y - from.y));
		}
		RaiseFingerUp(0, to, LongPressHeldTime + DragHeldTime);
		if (OnDragEnd != null)
		{
			OnDragEnd(to);
		}
	}

	/// <summary>
	/// Host entry: one finger goes down at from, moves to to and lifts there (finger down, drag begin,
	/// drag move, finger up, drag end). The finger is reported up before the drag ends, as HouseGame's
	/// finger-up handler expects when it tells a drag from a tap.
	/// </summary>
	public static void HostDrag(Vector2 from, Vector2 to)
	{
		PointerInThreeDView();
		RaiseFingerDown(0, from);
		if (OnDragBegin != null)
		{
			OnDragBegin(from, from);
		}
		if (OnDragMove != null)
		{
			OnDragMove(to, new Vector2(to.x - from.x, to.y - from.y));
		}
		RaiseFingerUp(0, to, DragHeldTime);
		if (OnDragEnd != null)
		{
			OnDragEnd(to);
		}
	}

	/// <summary>
	/// Host entry: two fingers centred on the screen move apart by delta pixels (together when negative)
	/// (pinch begin, pinch move, pinch end).
	/// </summary>
	public static void HostPinch(float delta)
	{
		PointerInThreeDView();
		float centreX = Screen.width / 2f;
		float centreY = Screen.height / 2f;
		float startHalfGap = PinchStartGap / 2f;
		float endHalfGap = (PinchStartGap + delta) / 2f;
		if (OnPinchBegin != null)
		{
			OnPinchBegin(new Vector2(centreX - startHalfGap, centreY), new Vector2(centreX + startHalfGap, centreY));
		}
		if (OnPinchMove != null)
		{
			OnPinchMove(new Vector2(centreX - endHalfGap, centreY), new Vector2(centreX + endHalfGap, centreY), delta);
		}
		if (OnPinchEnd != null)
		{
			OnPinchEnd(new Vector2(centreX - endHalfGap, centreY), new Vector2(centreX + endHalfGap, centreY));
		}
	}

	private static void RaiseFingerDown(int fingerIndex, Vector2 pos)
	{
		if (OnFingerDown != null)
		{
			OnFingerDown(fingerIndex, pos);
		}
	}

	private static void RaiseFingerUp(int fingerIndex, Vector2 pos, float timeHeldDown)
	{
		if (OnFingerUp != null)
		{
			OnFingerUp(fingerIndex, pos, timeHeldDown);
		}
	}

	/// <summary>
	/// The host's gestures touch the 3D view, not a UI control: tells the UI kit so before raising them.
	/// </summary>
	private static void PointerInThreeDView()
	{
		UIManager.PointerOverUI = false;
	}
}
