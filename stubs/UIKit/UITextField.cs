// Stand-in for the UI kit's UITextField (a text entry field: focus, typed text, commit; no keyboard or drawing).
using UnityEngine;

public class UITextField : AutoSpriteControlBase, IKeyFocusable
{
	public delegate void FocusDelegate(UITextField field);
	public delegate void CommitDelegate(IKeyFocusable control);

	// commit (commit delegates, then methodToInvoke) when the field loses focus
	public bool commitOnLostFocus = false;
	public bool multiline = false;

	// layout of the text and caret inside the field, in local units
	public Vector3 marginTopLeft;
	public Vector3 marginBottomRight;
	public Vector2 caretSize;
	public Vector2 caretOffset;
	public AutoSprite caret;

	// [0] normal, [1] focused
	public EZTransitionList[] transitions = new EZTransitionList[]
	{
		new EZTransitionList(new EZTransition[] { new EZTransition("Normal") }),
		new EZTransitionList(new EZTransition[] { new EZTransition("Focus") })
	};

	protected Vector3 origTextPos;
	protected Rect3D clientClippingRect;
	// caret position, as a character index into the text
	protected int insert;
	protected bool m_hasFocus = false;

	protected FocusDelegate focusDelegate;
	protected CommitDelegate commitDelegate;

	public override void Start()
	{
		base.Start();
		SpriteText st = FindSpriteText();
		if (st != null)
		{
			origTextPos = st.transform.localPosition;
		}
		insert = Text.Length;
	}

	public override EZTransitionList[] Transitions
	{
		get { return transitions; }
		set { transitions = value; }
	}

	#region delegates
	public void AddFocusDelegate(FocusDelegate del)
	{
		focusDelegate += del;
	}

	public void RemoveFocusDelegate(FocusDelegate del)
	{
		focusDelegate -= del;
	}

	public void AddCommitDelegate(CommitDelegate del)
	{
		commitDelegate += del;
	}

	public void RemoveCommitDelegate(CommitDelegate del)
	{
		commitDelegate -= del;
	}
	#endregion

	#region focus and commit
	// The field takes keyboard focus: the focus delegates run.
	public virtual bool GotFocus()
	{
		m_hasFocus = true;
		insert = Text.Length;
		if (focusDelegate != null)
		{
			focusDelegate(this);
		}
		return true;
	}

	// The field loses keyboard focus; it commits if commitOnLostFocus is set.
	public virtual void LostFocus()
	{
		if (!m_hasFocus)
		{
			return;
		}
		m_hasFocus = false;
		if (commitOnLostFocus)
		{
			Commit();
		}
	}

	// Text typed on the keyboard: it is set and the value-changed delegates run.
	public void TypeText(string typed)
	{
		string t = typed == null ? string.Empty : typed;
		if (!multiline)
		{
			t = t.Replace("\r", string.Empty).Replace("\n", string.Empty);
		}
		Text = t;
		insert = Text.Length;
		FireValueChanged();
	}

	// The keyboard's done key: focus ends, the commit delegates run, then methodToInvoke is called.
	public void Commit()
	{
		m_hasFocus = false;
		if (commitDelegate != null)
		{
			commitDelegate(this);
		}
		InvokeMethod();
	}
	#endregion

	#region input
	// A text field calls methodToInvoke on commit and its value-changed delegates on typing, not on a tap.
	protected override void OnInvokeEvent()
	{
	}

	// A press on the field gives it focus.
	protected override void DoControlAction(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS && !m_hasFocus)
		{
			GotFocus();
		}
	}
	#endregion

	#region layout (nothing is drawn)
	protected void PositionText(bool recur)
	{
	}

	protected virtual void PositionCaret(bool recur)
	{
	}
	#endregion
}
