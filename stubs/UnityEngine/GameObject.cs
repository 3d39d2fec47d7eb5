// Stand-in for the Unity engine's GameObject (no engine runs here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> _components = new List<Component>();
		internal bool _activeSelf = true;
		// A prefab (or an object still being built) sits outside the scene and gets no messages.
		internal bool _prefab;
		// Kept across level loads (DontDestroyOnLoad).
		internal bool _keep;
		private Transform _transform;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, false) { }

		internal GameObject(string name, bool prefab)
		{
			this.name = name;
			_prefab = prefab;
			_transform = new Transform();
			_transform._gameObject = this;
			_components.Add(_transform);
			if (!prefab)
				EngineCore.Roots.Add(this);
		}

		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any int is accepted here, unlike Unity, which only allows layers 0 to 31 and reports an
		/// error for others.
		/// </summary>
		public int layer { get; set; }
		/// <summary>
		/// Any string is accepted here, unlike Unity, which reports an error when the tag is not
		/// defined in the project.
		/// </summary>
		public string tag { get; set; } = "Untagged";

		/// <summary>
		/// A tag that is not defined simply compares unequal in this stub, unlike Unity, which
		/// reports an error for it.
		/// </summary>
		public bool CompareTag(string tag)
		{
			return this.tag == tag;
		}

		public bool activeSelf { get { return _activeSelf; } }

		// Active itself and through all its parents, and in the scene.
		public bool activeInHierarchy { get { return !_prefab && ActiveChain; } }

		internal bool ActiveChain
		{
			get
			{
				for (Transform t = _transform; t != null; t = t._parent)
				{
					if (!t._gameObject._activeSelf)
						return false;
				}
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (_activeSelf == value || _destroyed)
				return;
			_activeSelf = value;
			EngineCore.Refresh(this);
		}

		public Camera camera { get { return GetComponent<Camera>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(Transform) || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
			{
				Debug.LogError("AddComponent: cannot add " + componentType);
				return null;
			}
			foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type t in new Type[] { req.m_Type0, req.m_Type1, req.m_Type2 })
				{
					if (t != null && GetComponent(t) == null)
						AddComponent(t);
				}
			}
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c._gameObject = this;
			_components.Add(c);
			if (!_prefab)
			{
				EngineCore.Register(c);
				EngineCore.Refresh(this, false);
			}
			return c;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in _components)
			{
				if (type.IsInstanceOfType(c))
					return c;
			}
			return null;
		}

		public T GetComponent<T>()
		{
			Component c = GetComponent(typeof(T));
			return c == null ? default(T) : (T)(object)c;
		}

		// By class name (the class or one of its bases).
		public Component GetComponent(string type)
		{
			foreach (Component c in _components)
			{
				for (Type t = c.GetType(); t != null; t = t.BaseType)
				{
					if (t.Name == type)
						return c;
				}
			}
			return null;
		}

		public Component[] GetComponents(Type type)
		{
			return _components.FindAll(c => type.IsInstanceOfType(c)).ToArray();
		}

		public T[] GetComponents<T>()
		{
			return Cast<T>(GetComponents(typeof(T)));
		}

		// This object and its children, depth first; by default only active ones.
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			List<Component> found = new List<Component>();
			Collect(_transform, type, includeInactive, found);
			return found.ToArray();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return Cast<T>(GetComponentsInChildren(typeof(T), includeInactive));
		}

		public Component GetComponentInChildren(Type type)
		{
			Component[] all = GetComponentsInChildren(type);
			return all.Length > 0 ? all[0] : null;
		}

		public T GetComponentInChildren<T>()
		{
			Component c = GetComponentInChildren(typeof(T));
			return c == null ? default(T) : (T)(object)c;
		}

		private static void Collect(Transform t, Type type, bool includeInactive, List<Component> found)
		{
			if (!includeInactive && !t._gameObject.ActiveChain)
				return;
			foreach (Component c in t._gameObject._components)
			{
				if (type.IsInstanceOfType(c))
					found.Add(c);
			}
			foreach (Transform child in t._children.ToArray())
				Collect(child, type, includeInactive, found);
		}

		internal static T[] Cast<T>(Component[] all)
		{
			T[] result = new T[all.Length];
			for (int i = 0; i < all.Length; i++)
				result[i] = (T)(object)all[i];
			return result;
		}

		// Calls the named method (any access) on every script of this object.
		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null);
		}

		public void SendMessage(string methodName, object value)
		{
			bool received = false;
			foreach (Component c in _components.ToArray())
			{
				if (c is MonoBehaviour && !c._destroyed)
					received |= EngineCore.CallWithArg((MonoBehaviour)c, methodName, value);
			}
			if (!received)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// An active object by name (shallowest match first) or by path "A/B" from a root object.
		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.Trim('/').Split('/');
				List<Transform> level = new List<Transform>();
				foreach (GameObject root in EngineCore.Roots)
				{
					if (root.name == parts[0])
						level.Add(root._transform);
				}
				for (int i = 1; i < parts.Length; i++)
				{
					List<Transform> next = new List<Transform>();
					foreach (Transform t in level)
						next.AddRange(t._children.FindAll(c => c.name == parts[i]));
					level = next;
				}
				foreach (Transform t in level)
				{
					if (t._gameObject.activeInHierarchy)
						return t._gameObject;
				}
				return null;
			}
			Queue<Transform> queue = new Queue<Transform>();
			foreach (GameObject root in EngineCore.Roots)
			{
				if (root._activeSelf && !root._destroyed)
					queue.Enqueue(root._transform);
			}
			while (queue.Count > 0)
			{
				Transform t = queue.Dequeue();
				if (t.name == name)
					return t._gameObject;
				foreach (Transform child in t._children)
				{
					if (child._gameObject._activeSelf)
						queue.Enqueue(child);
				}
			}
			return null;
		}

		// A plane is a 10 x 10 square on the x-z plane, with a renderer and a thin box collider.
		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			GameObject go = new GameObject(type.ToString());
			go.AddComponent<MeshRenderer>();
			// Every primitive gets a box collider and no mesh filter in this stub, unlike Unity,
			// which adds a mesh filter and gives a sphere a sphere collider, a capsule or cylinder
			// a capsule collider, and a plane or quad a mesh collider.
			BoxCollider box = go.AddComponent<BoxCollider>();
			if (type == PrimitiveType.Plane)
				box.size = new Vector3(10f, 0f, 10f);
			else if (type == PrimitiveType.Quad)
				box.size = new Vector3(1f, 1f, 0f);
			return go;
		}
	}
}
