// Stand-in for the UI kit's TextureAnim (a named state of a control and its frames; no engine runs here).
[System.Serializable]
public class TextureAnim
{
	public string name;
	public CSpriteFrame[] spriteFrames = new CSpriteFrame[0];

	public TextureAnim()
	{
	}

	public TextureAnim(string n)
	{
		name = n;
	}
}
