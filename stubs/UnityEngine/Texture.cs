// Stand-in for the Unity engine's Texture (no engine runs here).
namespace UnityEngine
{
	// No pixels; a blank placeholder measures 1 x 1 unless its size is set.
	public class Texture : Object
	{
		private int _width = 1;
		private int _height = 1;

		public virtual int width { get { return _width; } set { _width = value; } }
		public virtual int height { get { return _height; } set { _height = value; } }
	}
}
