// Stand-in for the UI kit's UIListItemContainer (one scroll-list item; its controls' input goes on to it and its list).
using UnityEngine;

public class UIListItemContainer : ComponentContainer, IUIListObject
{
	protected UIScrollList m_list;
	protected bool m_selected;
	protected int m_index;

	public virtual bool selected
	{
		get { return m_selected; }
		set { m_selected = value; }
	}

	// place in the list
	public int Index
	{
		get { return m_index; }
		set { m_index = value; }
	}

	public void SetList(UIScrollList list)
	{
		m_list = list;
	}

	public UIScrollList GetScrollList()
	{
		if (m_list != null)
		{
			return m_list;
		}
		for (Transform p = transform.parent; p != null; p = p.parent)
		{
			UIScrollList l = p.GetComponent<UIScrollList>();
			if (l != null)
			{
				return l;
			}
		}
		return null;
	}

	public virtual void OnEnable()
	{
	}

	// Input from a control of the item: a tap counts as a click on the item; the event goes on to the list.
	public override void OnInput(POINTER_INFO ptr)
	{
		UIScrollList list = GetScrollList();
		if (list == null)
		{
			base.OnInput(ptr);
			return;
		}
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			list.DidClick(this);
		}
		list.OnInput(ptr);
	}
}
