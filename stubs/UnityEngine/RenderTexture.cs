// Stand-in for the Unity engine's RenderTexture (no engine runs here).
namespace UnityEngine
{
	public class RenderTexture : Texture
	{
		// The texture that rendering and ReadPixels use; null for the screen.
		public static RenderTexture active { get; set; }
	}
}
