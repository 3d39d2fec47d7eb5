// Stand-in for the UI kit's UVAnimation (a named sprite animation; no engine runs here).
[System.Serializable]
public class UVAnimation
{
	public string name;

	public UVAnimation()
	{
	}

	public UVAnimation(string n)
	{
		name = n;
	}
}
