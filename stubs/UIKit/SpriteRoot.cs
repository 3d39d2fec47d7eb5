// Stand-in for the UI kit's SpriteRoot (base of every 2D sprite: size, colour, frame, hidden flag; nothing is drawn).
using UnityEngine;

public class SpriteRoot : MonoBehaviour
{
	// size in world units
	public float width;
	public float height;
	public Vector3 offset;
	public Color color = Color.white;

	[SerializeField]
	protected bool m_hidden = false;

	// the frame the sprite shows
	public SPRITE_FRAME frameInfo;

	protected Vector2 m_pixelSize;
	protected Material m_material;
	protected Rect3D m_clippingRect;

	public virtual void Start()
	{
	}

	public Color Color
	{
		get { return color; }
		set { color = value; }
	}

	public Vector2 PixelSize
	{
		get { return m_pixelSize; }
		set { m_pixelSize = value; }
	}

	public Rect3D ClippingRect
	{
		get { return m_clippingRect; }
		set { m_clippingRect = value; }
	}

	public Material Material
	{
		get { return m_material; }
	}

	public virtual void Hide(bool tf)
	{
		m_hidden = tf;
	}

	public bool IsHidden()
	{
		return m_hidden;
	}

	public void SetSize(float width, float height)
	{
		this.width = width;
		this.height = height;
	}

	public void Setup(float w, float h)
	{
		SetSize(w, h);
	}

	public void SetMaterial(Material mat)
	{
		m_material = mat;
	}

	// Takes over another sprite's look: size, offset, colour, frame and material.
	public virtual void Copy(SpriteRoot s)
	{
		if (s == null)
		{
			return;
		}
		width = s.width;
		height = s.height;
		offset = s.offset;
		color = s.color;
		frameInfo = s.frameInfo;
		m_pixelSize = s.m_pixelSize;
		m_material = s.m_material;
	}

	// Sets up the sprite's frame coordinates; nothing is drawn, so there is nothing more to do.
	public virtual void InitUVs()
	{
	}

	// Re-reads the render camera for pixel-perfect sizing; nothing is drawn here.
	public void UpdateCamera()
	{
	}
}
