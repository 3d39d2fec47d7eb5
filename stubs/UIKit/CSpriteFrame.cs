// Stand-in for the UI kit's CSpriteFrame (one frame of a sprite animation; no engine runs here).
using UnityEngine;

[System.Serializable]
public class CSpriteFrame
{
	// the frame's area of the sprite sheet, in UV space
	public Rect uvs;
}
