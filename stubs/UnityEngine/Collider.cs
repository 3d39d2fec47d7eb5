// Stand-in for the Unity engine's Collider (no engine runs here).
namespace UnityEngine
{
	public class Collider : Component
	{
		[SerializeField]
		private bool _enabled = true;

		// Only enabled colliders are hit by Physics.
		public bool enabled { get { return _enabled; } set { _enabled = value; } }
	}
}
