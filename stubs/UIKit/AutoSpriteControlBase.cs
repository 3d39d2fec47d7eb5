// Stand-in for the UI kit's AutoSpriteControlBase (base of every control: input, delegates, text, enabled flag; nothing is drawn).
using UnityEngine;

public class AutoSpriteControlBase : AutoSpriteBase, IUIObject
{
	// the label; lives on the control's SpriteText (child "control_text") once it has one
	public string text = string.Empty;

	// what the control calls by name on its whenToInvoke event (for text fields: on commit)
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = string.Empty;
	public POINTER_INFO.INPUT_EVENT whenToInvoke = POINTER_INFO.INPUT_EVENT.TAP;
	public float delay = 0f;

	[SerializeField]
	protected bool m_controlIsEnabled = true;
	protected bool deleted = false;

	protected EZInputDelegate inputDelegate;
	protected EZValueChangedDelegate changeDelegate;

	protected SpriteText m_spriteText;
	protected IUIContainer m_container;
	protected Camera m_renderCamera;
	protected EZTransitionList[] m_transitions;

	#region IUIObject
	public IUIContainer Container
	{
		get
		{
			if (UIContainerLookup.Alive(m_container))
			{
				return m_container;
			}
			return UIContainerLookup.Above(transform);
		}
		set { m_container = value; }
	}

	public void OnInput(POINTER_INFO ptr)
	{
		OnInput(ref ptr);
	}
	#endregion

	public virtual bool controlIsEnabled
	{
		get { return m_controlIsEnabled; }
		set { m_controlIsEnabled = value; }
	}

	public virtual string Text
	{
		get
		{
			SpriteText st = FindSpriteText();
			return st != null ? st.Text : text;
		}
		set
		{
			text = value == null ? string.Empty : value;
			SpriteText st = FindSpriteText();
			if (st != null)
			{
				st.Text = text;
			}
		}
	}

	// The control's label object; made (as child "control_text") on first use if the control has none.
	public SpriteText spriteText
	{
		get
		{
			SpriteText st = FindSpriteText();
			if (st == null)
			{
				GameObject go = new GameObject("control_text");
				go.layer = gameObject.layer;
				go.transform.parent = transform;
				go.transform.localPosition = Vector3.zero;
				st = go.AddComponent<SpriteText>();
				st.Text = text;
				st.Hide(m_hidden);
				m_spriteText = st;
			}
			return st;
		}
		set { m_spriteText = value; }
	}

	// The existing label object, without making one.
	public SpriteText FindSpriteText()
	{
		if (m_spriteText != null)
		{
			return m_spriteText;
		}
		Transform t = transform.Find("control_text");
		if (t != null)
		{
			m_spriteText = t.GetComponent<SpriteText>();
		}
		return m_spriteText;
	}

	public Camera RenderCamera
	{
		get
		{
			if (m_renderCamera != null)
			{
				return m_renderCamera;
			}
			if (UIManager.Exists())
			{
				foreach (EZCameraSettings cs in UIManager.instance.uiCameras)
				{
					if (cs != null && cs.camera != null)
					{
						return cs.camera;
					}
				}
			}
			return Camera.main;
		}
		set { m_renderCamera = value; }
	}

	public virtual EZTransitionList[] Transitions
	{
		get { return m_transitions; }
		set { m_transitions = value; }
	}

	public virtual EZTransitionList GetTransitions(int index)
	{
		EZTransitionList[] t = Transitions;
		if (t == null || index < 0 || index >= t.Length)
		{
			return null;
		}
		return t[index];
	}

	public override void Hide(bool tf)
	{
		base.Hide(tf);
		SpriteText st = FindSpriteText();
		if (st != null)
		{
			st.Hide(tf);
		}
	}

	#region delegates
	public void SetInputDelegate(EZInputDelegate del)
	{
		inputDelegate = del;
	}

	public void AddInputDelegate(EZInputDelegate del)
	{
		inputDelegate += del;
	}

	public void RemoveInputDelegate(EZInputDelegate del)
	{
		inputDelegate -= del;
	}

	public void SetValueChangedDelegate(EZValueChangedDelegate del)
	{
		changeDelegate = del;
	}

	public void AddValueChangedDelegate(EZValueChangedDelegate del)
	{
		changeDelegate += del;
	}

	public void RemoveValueChangedDelegate(EZValueChangedDelegate del)
	{
		changeDelegate -= del;
	}
	#endregion

	#region input
	// Whether the control acts on input at all: not destroyed, enabled and shown.
	protected bool TakesInput()
	{
		return !deleted && this != null && m_controlIsEnabled && !IsHidden();
	}

	// One pointer event: the input delegates first; on whenToInvoke the method by name and the
	// value-changed delegates; then the control's own action; then the event goes on to the container.
	public virtual void OnInput(ref POINTER_INFO ptr)
	{
		if (!TakesInput())
		{
			return;
		}
		if (inputDelegate != null)
		{
			inputDelegate(ref ptr);
		}
		if (ptr.evt == whenToInvoke)
		{
			OnInvokeEvent();
		}
		DoControlAction(ref ptr);
		IUIContainer c = Container;
		if (c != null)
		{
			c.OnInput(ptr);
		}
	}

	protected virtual void OnInvokeEvent()
	{
		InvokeMethod();
		FireValueChanged();
	}

	// What the kind of control does with the event after its delegates (toggle, change panel, ...).
	protected virtual void DoControlAction(ref POINTER_INFO ptr)
	{
	}

	protected void InvokeMethod()
	{
		if (scriptWithMethodToInvoke != null && !string.IsNullOrEmpty(methodToInvoke))
		{
			scriptWithMethodToInvoke.Invoke(methodToInvoke, delay);
		}
	}

	protected void FireValueChanged()
	{
		if (changeDelegate != null)
		{
			changeDelegate(this);
		}
	}
	#endregion

	protected virtual void OnDestroy()
	{
		deleted = true;
	}
}
