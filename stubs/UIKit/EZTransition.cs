// Stand-in for the UI kit's EZTransition (an animated change; here every transition finishes at once).
[System.Serializable]
public class EZTransition
{
	public string name;

	public EZTransition()
	{
	}

	public EZTransition(string n)
	{
		name = n;
	}

	// Nothing is animated, so starting a transition finishes it.
	public void Start()
	{
	}

	// Stops the transition if it runs; none keeps running here.
	public void StopSafe()
	{
	}
}
