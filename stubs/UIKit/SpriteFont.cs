// Stand-in for the UI kit's SpriteFont (bitmap font metrics; no font data is read: every glyph is half a line wide).
using System.Text;
using UnityEngine;

public class SpriteFont
{
	// line height and glyph width, in texels
	public float lineHeight = 32f;
	public float charWidth = 16f;
	public TextAsset fontDef;

	public SpriteFont()
	{
	}

	public SpriteFont(TextAsset def)
	{
		fontDef = def;
	}

	// Width in texels of str's characters start to end (both included).
	public float GetWidth(StringBuilder str, int start, int end)
	{
		if (str == null)
		{
			return 0f;
		}
		if (start < 0)
		{
			start = 0;
		}
		if (end >= str.Length)
		{
			end = str.Length - 1;
		}
		if (end < start)
		{
			return 0f;
		}
		return (end - start + 1) * charWidth;
	}

	public float GetWidth(string str)
	{
		return str == null ? 0f : str.Length * charWidth;
	}
}
