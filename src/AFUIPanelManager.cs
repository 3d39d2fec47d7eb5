using UnityEngine;

public class AFUIPanelManager : UIPanelManager
{
    /// <summary>
    /// This now new instances a panel based on the <paramref name="panelName"/> param through <see cref="AFUIPanelLoader"/>,
    /// then calls the base BringIn.
    /// </summary>
    /// <param name="panelName"></param>
    /// <param name="dir"></param>
    public override void BringIn(string panelName, MENU_DIRECTION dir)
    {
        if (panelName != string.Empty)
        {
            UIPanelBase panel = AFUIPanelLoader.instance.LoadPanel(panelName);
            if (panel != null && panels.IndexOf(panel) < 0)// As long as we found the panel, and it is not already somewhere in the hierarchy as a child.
            {
                panel.name = panelName;
                AddChild(panel.gameObject);
            }
        }

        base.BringIn(panelName, dir);
    }

    /// <summary>
    /// This now new instances a panel based on the <paramref name="panelName"/> param through <see cref="AFUIPanelLoader"/>,
    /// then calls the base BringInImmediate.
    /// </summary>
    /// <param name="panelName"></param>
    /// <param name="dir"></param>
    public override void BringInImmediate(string panelName, MENU_DIRECTION dir)
    {
        if (panelName != string.Empty)
        {
            UIPanelBase panel = AFUIPanelLoader.instance.LoadPanel(panelName);
            if (panel != null && panels.IndexOf(panel) < 0)// As long as we found the panel, and it is not already somewhere in the hierarchy as a child.
            {
                panel.name = panelName;
                AddChild(panel.gameObject);
            }
        }

        base.BringInImmediate(panelName, dir);
    }

    public override void BringIn(UIPanelBase panel, MENU_DIRECTION dir)
    {
        AFUIPanel aFPanel = panel as AFUIPanel;
        if (aFPanel == null)
        {
            Debug.LogWarning("Panel Manager Is Bringing In A Panel Which Does Not Derive From AFUIPanel.");
        }

        base.BringIn(panel, dir);

        if (aFPanel != null)
        {
            aFPanel.OnBringIn();
        }
    }

    public override void Dismiss(MENU_DIRECTION dir)
    {
        string oldPanel = string.Empty;
        if (curPanel != null)
        {
            oldPanel = curPanel.name;
        }

        AFUIPanel aFPanel = curPanel as AFUIPanel;
        if (aFPanel != null)
        {
            aFPanel.OnDismiss();
        }

        // Since this method resets curPanel to null, the panel's name was stored first.
        base.Dismiss(dir);

        AFUIPanelLoader.instance.UnloadPanel(oldPanel);
    }
}
