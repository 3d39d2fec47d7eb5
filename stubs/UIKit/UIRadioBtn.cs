// Stand-in for the UI kit's UIRadioBtn (a button that is set on a tap and clears the others of its group).
using UnityEngine;

public class UIRadioBtn : AutoSpriteControlBase
{
	// radio buttons with the same group number under the same parent object form one group
	public int radioGroup = 0;

	[SerializeField]
	protected bool m_value = false;

	public bool Value
	{
		get { return m_value; }
		set
		{
			m_value = value;
			SetState(value ? 1 : 0);
			if (value)
			{
				ClearGroup();
			}
		}
	}

	protected void ClearGroup()
	{
		Transform parent = transform.parent;
		if (parent == null)
		{
			return;
		}
		for (int i = 0; i < parent.childCount; i++)
		{
			UIRadioBtn other = parent.GetChild(i).GetComponent<UIRadioBtn>();
			if (other != null && other != this && other.radioGroup == radioGroup && other.m_value)
			{
				other.m_value = false;
				other.SetState(0);
			}
		}
	}

	protected override void DoControlAction(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			Value = true;
		}
	}
}
