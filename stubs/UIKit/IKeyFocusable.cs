// Stand-in for the UI kit's IKeyFocusable (a control that takes keyboard focus; no engine runs here).
public interface IKeyFocusable
{
	bool GotFocus();
	void LostFocus();
}
