// Stand-in for the Unity engine's LayerMask (no engine runs here).
namespace UnityEngine
{
	public struct LayerMask
	{
		private int _mask;

		// The project's named layers.
		private static readonly string[] _layerNames = new string[32];

		static LayerMask()
		{
			_layerNames[0] = "Default";
			_layerNames[1] = "TransparentFX";
			_layerNames[2] = "Ignore Raycast";
			_layerNames[4] = "Water";
			_layerNames[5] = "UI";
			_layerNames[8] = "GUI";
		}

		internal int value { get { return _mask; } }

		// -1 for a name that is no layer.
		public static int NameToLayer(string layerName)
		{
			for (int i = 0; i < _layerNames.Length; i++)
			{
				if (_layerNames[i] != null && _layerNames[i] == layerName)
					return i;
			}
			return -1;
		}

		public static implicit operator LayerMask(int intVal)
		{
			LayerMask m;
			m._mask = intVal;
			return m;
		}

		public static implicit operator int(LayerMask mask)
		{
			return mask._mask;
		}
	}
}
