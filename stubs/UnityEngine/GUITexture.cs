// Stand-in for the Unity engine's GUITexture (no engine runs here).
namespace UnityEngine
{
	// Holds its texture and its pixel rectangle on the screen; draws nothing.
	public class GUITexture : Behaviour
	{
		[SerializeField]
		private Texture _texture;
		[SerializeField]
		private Rect _pixelInset;

		public Texture texture { get { return _texture; } set { _texture = value; } }
		public Rect pixelInset { get { return _pixelInset; } set { _pixelInset = value; } }
	}
}
