// Stand-in for the Unity engine's Material (no engine runs here).
using System.Collections.Generic;

namespace UnityEngine
{
	// Holds the shader and the properties set on it by name; draws nothing.
	public class Material : Object
	{
		private Shader _shader;
		private Color _color = Color.white;
		private bool _hasColor;
		private Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();
		private Dictionary<string, Vector2> _offsets = new Dictionary<string, Vector2>();
		private Dictionary<string, Vector2> _scales = new Dictionary<string, Vector2>();

		// A blank placeholder: the default shader and a blank main texture, as an asset material
		// would carry one.
		public Material() : this(Shader.Find("Diffuse"))
		{
			_textures["_MainTex"] = new Texture();
		}

		public Material(Shader shader)
		{
			_shader = shader;
		}

		// A copy of source: its name, shader and every property.
		public Material(Material source)
		{
			name = source.name;
			_shader = source._shader;
			_color = source._color;
			_hasColor = source._hasColor;
			_textures = new Dictionary<string, Texture>(source._textures);
			_offsets = new Dictionary<string, Vector2>(source._offsets);
			_scales = new Dictionary<string, Vector2>(source._scales);
		}

		public Shader shader { get { return _shader; } set { _shader = value; } }

		// The "_Color" property.
		public Color color
		{
			get { return _color; }
			set { _color = value; _hasColor = true; }
		}

		// The "_MainTex" property.
		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public Vector2 mainTextureOffset
		{
			set { SetTextureOffset("_MainTex", value); }
		}

		// True for a property this material holds a value for.
		public bool HasProperty(string propertyName)
		{
			return (propertyName == "_Color" && _hasColor) || _textures.ContainsKey(propertyName)
				|| _offsets.ContainsKey(propertyName) || _scales.ContainsKey(propertyName);
		}

		public Texture GetTexture(string propertyName)
		{
			Texture t;
			return _textures.TryGetValue(propertyName, out t) ? t : null;
		}

		public void SetTexture(string propertyName, Texture texture)
		{
			_textures[propertyName] = texture;
		}

		// (0,0) until set.
		public Vector2 GetTextureOffset(string propertyName)
		{
			Vector2 v;
			return _offsets.TryGetValue(propertyName, out v) ? v : Vector2.zero;
		}

		public void SetTextureOffset(string propertyName, Vector2 offset)
		{
			_offsets[propertyName] = offset;
		}

		// (1,1) until set.
		public Vector2 GetTextureScale(string propertyName)
		{
			Vector2 v;
			return _scales.TryGetValue(propertyName, out v) ? v : new Vector2(1f, 1f);
		}

		public void SetTextureScale(string propertyName, Vector2 scale)
		{
			_scales[propertyName] = scale;
		}
	}
}
