// Stand-in for the UI kit's UIPanel (the usual panel; behaves as UIPanelBase).
public class UIPanel : UIPanelBase
{
}
