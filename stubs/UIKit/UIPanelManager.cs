// Stand-in for the UI kit's UIPanelManager (holds a set of panels and shows one at a time).
using System.Collections.Generic;
using UnityEngine;

public class UIPanelManager : MonoBehaviour, IUIContainer
{
	public enum MENU_DIRECTION
	{
		Forwards,
		Backwards,
		Auto
	}

	static UIPanelManager s_instance;

	// the panel that is current when the manager starts (made current without being brought in)
	public UIPanelBase initialPanel;

	protected List<UIPanelBase> panels = new List<UIPanelBase>();
	protected UIPanelBase curPanel;
	protected IUIContainer m_container;
	bool m_panelsFound;

	// The first manager made; cleared when it is destroyed.
	public static UIPanelManager instance
	{
		get
		{
			if (s_instance == null)
			{
				// a destroyed manager is dropped
				s_instance = null;
			}
			return s_instance;
		}
	}

	protected virtual void Awake()
	{
		if (s_instance == null)
		{
			s_instance = this;
		}
		FindPanels();
	}

	protected virtual void Start()
	{
		FindPanels();
		if (curPanel == null && initialPanel != null)
		{
			curPanel = initialPanel;
			if (!initialPanel.gameObject.activeSelf)
			{
				initialPanel.gameObject.SetActive(true);
			}
		}
	}

	protected virtual void OnDestroy()
	{
		if ((object)s_instance == (object)this)
		{
			s_instance = null;
		}
	}

	// Takes in every panel below the manager (inactive ones too), once.
	protected void FindPanels()
	{
		if (m_panelsFound)
		{
			return;
		}
		m_panelsFound = true;
		foreach (UIPanelBase p in GetComponentsInChildren<UIPanelBase>(true))
		{
			if (!panels.Contains(p))
			{
				panels.Add(p);
			}
		}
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

	public void OnInput(POINTER_INFO ptr)
	{
	}

	// Adds the panel on go to the panels the manager shows.
	public void AddChild(GameObject go)
	{
		FindPanels();
		if (go == null)
		{
			return;
		}
		UIPanelBase p = go.GetComponent<UIPanelBase>();
		if (p != null && !panels.Contains(p))
		{
			panels.Add(p);
		}
	}

	public void RemoveChild(GameObject go)
	{
		FindPanels();
		if (go == null)
		{
			return;
		}
		UIPanelBase p = go.GetComponent<UIPanelBase>();
		if (p != null)
		{
			panels.Remove(p);
		}
	}
	#endregion

	public UIPanelBase CurrentPanel
	{
		get { return curPanel; }
	}

	public UIPanelBase[] GetPanels()
	{
		FindPanels();
		panels.RemoveAll(p => p == null);
		return panels.ToArray();
	}

	// The panel of that name (any case), or null.
	protected UIPanelBase FindPanel(string panelName)
	{
		FindPanels();
		foreach (UIPanelBase p in panels)
		{
			if (p != null && string.Equals(p.name, panelName, System.StringComparison.OrdinalIgnoreCase))
			{
				return p;
			}
		}
		return null;
	}

	#region bring in
	public virtual void BringIn(string panelName)
	{
		BringIn(panelName, MENU_DIRECTION.Auto);
	}

	public virtual void BringIn(string panelName, MENU_DIRECTION dir)
	{
		UIPanelBase p = FindPanel(panelName);
		if (p == null)
		{
			Debug.LogWarning("UIPanelManager " + name + ": no panel named " + panelName);
			return;
		}
		BringIn(p, dir);
	}

	public virtual void BringIn(UIPanelBase panel)
	{
		BringIn(panel, MENU_DIRECTION.Auto);
	}

	// Makes panel current at once, dismissing the one before; the current panel, showing, stays as it is.
	public virtual void BringIn(UIPanelBase panel, MENU_DIRECTION dir)
	{
		if (panel == null)
		{
			return;
		}
		FindPanels();
		if (!panels.Contains(panel))
		{
			panels.Add(panel);
		}
		if (panel == curPanel && panel.IsShowing)
		{
			return;
		}
		UIPanelBase previous = curPanel;
		curPanel = panel;
		if (previous != null && previous != panel)
		{
			previous.StartTransition(false);
		}
		panel.StartTransition(true);
	}

	public virtual void BringInImmediate(string panelName)
	{
		BringInImmediate(panelName, MENU_DIRECTION.Auto);
	}

	// Transitions finish at once anyway, so this is BringIn.
	public virtual void BringInImmediate(string panelName, MENU_DIRECTION dir)
	{
		UIPanelBase p = FindPanel(panelName);
		if (p == null)
		{
			Debug.LogWarning("UIPanelManager " + name + ": no panel named " + panelName);
			return;
		}
		BringIn(p, dir);
	}
	#endregion

	#region dismiss
	public virtual void Dismiss()
	{
		Dismiss(MENU_DIRECTION.Auto);
	}

	// Dismisses the current panel; then no panel is current.
	public virtual void Dismiss(MENU_DIRECTION dir)
	{
		UIPanelBase p = curPanel;
		curPanel = null;
		if (p != null)
		{
			p.StartTransition(false);
		}
	}

	// Transitions finish at once anyway, so this is Dismiss.
	public void DismissImmediate()
	{
		Dismiss(MENU_DIRECTION.Auto);
	}
	#endregion
}
