// Stand-in for the UI kit's SpriteText (a text label: text, colour, size, anchor, hidden flag; nothing is drawn).
using System.Text;
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	public enum Anchor_Pos
	{
		Upper_Left,
		Upper_Center,
		Upper_Right,
		Middle_Left,
		Middle_Center,
		Middle_Right,
		Lower_Left,
		Lower_Center,
		Lower_Right
	}

	public string text = string.Empty;
	public Color color = Color.white;
	public Anchor_Pos anchor = Anchor_Pos.Upper_Left;
	// line height in world units
	public float characterSize = 1f;
	public float characterSpacing = 1f;
	// widest a single line may be (0: no limit), in world units or, with maxWidthInPixels, screen pixels
	public float maxWidth = 0f;
	public bool maxWidthInPixels = false;
	public bool password = false;
	public string maskingCharacter = "*";
	public TextAsset font;
	public Material fontMaterial;

	[SerializeField]
	protected bool m_hidden = false;

	protected SpriteFont spriteFont;
	// the text as shown (masked for passwords)
	protected StringBuilder displaySB;
	protected float worldUnitsPerTexel;
	protected float worldUnitsPerScreenPixel = 1f;
	protected Rect3D m_clippingRect;

	public virtual string Text
	{
		get { return text; }
		set
		{
			text = value == null ? string.Empty : value;
			LayoutText();
		}
	}

	// What the label shows: the text, masked if it is a password.
	public string DisplayString
	{
		get
		{
			if (password && !string.IsNullOrEmpty(maskingCharacter))
			{
				return new string(maskingCharacter[0], text.Length);
			}
			return text;
		}
	}

	public Color Color
	{
		get { return color; }
		set { color = value; }
	}

	public Rect3D ClippingRect
	{
		get { return m_clippingRect; }
		set { m_clippingRect = value; }
	}

	public void Hide(bool tf)
	{
		m_hidden = tf;
	}

	public bool IsHidden()
	{
		return m_hidden;
	}

	public void SetColor(Color c)
	{
		color = c;
	}

	public void SetAnchor(Anchor_Pos a)
	{
		anchor = a;
	}

	public void SetCharacterSize(float size)
	{
		characterSize = size;
		LayoutText();
	}

	public void SetFont(TextAsset newFont, Material fontMaterial)
	{
		font = newFont;
		this.fontMaterial = fontMaterial;
		spriteFont = new SpriteFont(newFont);
		LayoutText();
	}

	#region layout
	// Builds the shown text and the scale values; single-line truncation (or, in subclasses,
	// resizing) runs on it.
	protected void LayoutText()
	{
		Measure();
		displaySB.Length = 0;
		displaySB.Append(text);
		DoSingleLineTruncation();
	}

	// Sets up the font and the scale for measuring.
	protected void Measure()
	{
		if (spriteFont == null)
		{
			spriteFont = new SpriteFont(font);
		}
		if (displaySB == null)
		{
			displaySB = new StringBuilder();
		}
		worldUnitsPerTexel = characterSize / spriteFont.lineHeight;
	}

	// Masks a password. Nothing is drawn, so no line is cut to maxWidth.
	protected virtual void DoSingleLineTruncation()
	{
		if (password && !string.IsNullOrEmpty(maskingCharacter))
		{
			for (int i = 0; i < displaySB.Length; i++)
			{
				displaySB[i] = maskingCharacter[0];
			}
		}
	}

	// Width of str on screen, in pixels.
	public float GetScreenWidth(string str)
	{
		Measure();
		return spriteFont.GetWidth(str) * worldUnitsPerTexel * characterSpacing / worldUnitsPerScreenPixel;
	}

	// Index into the shown text of the plain text's character plainCharIndex.
	public int PlainIndexToDisplayIndex(int plainCharIndex)
	{
		return plainCharIndex;
	}

	// World position just before the shown character charIndex, on the first line.
	public Vector3 GetInsertionPointPos(int charIndex)
	{
		Measure();
		int n = System.Math.Max(0, System.Math.Min(charIndex, text.Length));
		float x = n * spriteFont.charWidth * worldUnitsPerTexel * characterSpacing;
		return transform.position + new Vector3(x, 0f, 0f);
	}

	public Vector3 UnclippedTopLeft
	{
		get { return transform.position; }
	}

	public Vector3 UnclippedBottomRight
	{
		get
		{
			Measure();
			float w = text.Length * spriteFont.charWidth * worldUnitsPerTexel * characterSpacing;
			return transform.position + new Vector3(w, -characterSize, 0f);
		}
	}
	#endregion
}
