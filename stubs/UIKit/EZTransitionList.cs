// Stand-in for the UI kit's EZTransitionList (the transitions of one control state; no engine runs here).
[System.Serializable]
public class EZTransitionList
{
	public EZTransition[] list;

	public EZTransitionList()
	{
		list = new EZTransition[0];
	}

	public EZTransitionList(EZTransition[] l)
	{
		list = l;
	}
}
