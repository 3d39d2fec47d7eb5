// Stand-in for the UI kit's UIPanelBase (a panel, shown by activating its object; transitions finish at once).
using System.Collections.Generic;
using UnityEngine;

public class UIPanelBase : MonoBehaviour, IUIContainer
{
	public delegate void TransitionCompleteDelegate(UIPanelBase panel, EZTransition transition);

	[SerializeField]
	protected bool m_controlIsEnabled = true;

	protected IUIContainer m_container;
	protected TransitionCompleteDelegate tempTransCompleteDel;

	public virtual void Start()
	{
	}

	#region IUIObject / IUIContainer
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

	// Input from the panel's controls ends here.
	public virtual void OnInput(POINTER_INFO ptr)
	{
	}

	public virtual void AddChild(GameObject go)
	{
	}

	public virtual void RemoveChild(GameObject go)
	{
	}
	#endregion

	// Kept for the panel's own code to read; the kit does not block the panel's controls with it.
	public bool controlIsEnabled
	{
		get { return m_controlIsEnabled; }
		set { m_controlIsEnabled = value; }
	}

	public bool IsShowing
	{
		get { return gameObject.activeInHierarchy; }
	}

	public virtual void BringIn()
	{
		StartTransition(true);
	}

	public virtual void Dismiss()
	{
		StartTransition(false);
	}

	// Hooks for panels to set themselves up or tidy up when brought in or dismissed.
	public virtual void OnBringIn()
	{
	}

	public virtual void OnDismiss()
	{
	}

	// Called once, when the next transition completes.
	public void AddTempTransitionDelegate(TransitionCompleteDelegate del)
	{
		tempTransCompleteDel += del;
	}

	// Brings the panel in (activates its object) or dismisses it (deactivates it). The transition
	// ends at once: the one-shot completion delegates run and are dropped.
	public void StartTransition(bool bringIn)
	{
		gameObject.SetActive(bringIn);
		EZTransition transition = new EZTransition(bringIn ? "Bring In Forward" : "Dismiss Forward");
		TransitionCompleteDelegate del = tempTransCompleteDel;
		tempTransCompleteDel = null;
		if (del != null)
		{
			del(this, transition);
		}
	}
}
