// Stand-in for the Unity engine's Texture2D (no engine runs here).
namespace UnityEngine
{
	public class Texture2D : Texture
	{
		public Texture2D()
		{
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
		}

		// Copying pixels from the screen: there are none here.
		public void ReadPixels(Rect source, int destX, int destY)
		{
		}

		// Uploading the pixels: nothing is drawn here.
		public void Apply()
		{
		}
	}
}
