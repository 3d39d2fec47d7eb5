// Stand-in for the UI kit's SPRITE_FRAME (the frame a sprite shows; no engine runs here).
using UnityEngine;

[System.Serializable]
public struct SPRITE_FRAME
{
	public Rect uvs;

	public void Copy(CSpriteFrame f)
	{
		uvs = f.uvs;
	}
}
