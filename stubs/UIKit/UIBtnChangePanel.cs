// Stand-in for the UI kit's UIBtnChangePanel (a button that changes the panel manager's panel on a tap).
using UnityEngine;

public class UIBtnChangePanel : UIButton
{
	public enum ChangeType
	{
		BringIn,
		BringInImmediate,
		Dismiss,
		DismissImmediate,
		Toggle
	}

	// the manager to act on; UIPanelManager.instance when not set
	public UIPanelManager panelManager;
	// the panel to bring in (by name; unused for Dismiss)
	public string panel = string.Empty;
	public ChangeType changeType = ChangeType.BringIn;

	protected override void DoControlAction(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		UIPanelManager mgr = panelManager != null ? panelManager : UIPanelManager.instance;
		if (mgr == null)
		{
			return;
		}
		switch (changeType)
		{
		case ChangeType.BringIn:
			if (!string.IsNullOrEmpty(panel))
			{
				mgr.BringIn(panel);
			}
			break;
		case ChangeType.BringInImmediate:
			if (!string.IsNullOrEmpty(panel))
			{
				mgr.BringInImmediate(panel);
			}
			break;
		case ChangeType.Dismiss:
			mgr.Dismiss();
			break;
		case ChangeType.DismissImmediate:
			mgr.DismissImmediate();
			break;
		case ChangeType.Toggle:
			if (mgr.CurrentPanel != null && string.Equals(mgr.CurrentPanel.name, panel, System.StringComparison.OrdinalIgnoreCase))
			{
				mgr.Dismiss();
			}
			else if (!string.IsNullOrEmpty(panel))
			{
				mgr.BringIn(panel);
			}
			break;
		}
	}
}
