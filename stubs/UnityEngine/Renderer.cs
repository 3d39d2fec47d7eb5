// Stand-in for the Unity engine's Renderer (no engine runs here).
namespace UnityEngine
{
	public class Renderer : Component
	{
		[SerializeField]
		private bool _enabled = true;
		[SerializeField]
		private Material[] _materials = new Material[0];
		// Whether this renderer already holds its own copies of the materials it was given.
		private bool _ownMaterials;

		public bool enabled { get { return _enabled; } set { _enabled = value; } }

		// Reading gives this renderer's own copies, so changes to them touch no other object. A
		// renderer with no material gets a blank one.
		public Material material
		{
			get
			{
				if (_materials.Length == 0)
				{
					_materials = new Material[] { new Material() };
					_materials[0].name = "Default-Diffuse";
				}
				OwnMaterials();
				return _materials[0];
			}
			set
			{
				OwnMaterials();
				if (_materials.Length == 0)
					_materials = new Material[1];
				_materials[0] = value;
			}
		}

		// A new array each time; assign it back to change the renderer's list.
		public Material[] materials
		{
			get
			{
				OwnMaterials();
				return (Material[])_materials.Clone();
			}
			set
			{
				_materials = value != null ? (Material[])value.Clone() : new Material[0];
				_ownMaterials = true;
			}
		}

		private void OwnMaterials()
		{
			if (_ownMaterials)
				return;
			_ownMaterials = true;
			Material[] own = new Material[_materials.Length];
			for (int i = 0; i < own.Length; i++)
			{
				if (_materials[i] != null)
				{
					own[i] = new Material(_materials[i]);
					own[i].name = _materials[i].name + " (Instance)";
				}
			}
			_materials = own;
		}
	}
}
