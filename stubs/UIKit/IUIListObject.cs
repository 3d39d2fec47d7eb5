// Stand-in for the UI kit's IUIListObject (an item of a scroll list; no engine runs here).
public interface IUIListObject : IUIObject
{
	bool selected { get; set; }
}
