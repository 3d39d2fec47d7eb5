// Stand-in for the Unity engine's Behaviour (no engine runs here).
namespace UnityEngine
{
	public class Behaviour : Component
	{
		[SerializeField]
		private bool m_Enabled = true;
		// OnEnable has been sent and OnDisable not yet.
		internal bool _live;

		// A script gets OnEnable / OnDisable when this changes on an active object.
		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value)
					return;
				m_Enabled = value;
				if (_gameObject != null && !_destroyed)
					EngineCore.Refresh(_gameObject, false);
			}
		}
	}
}
