// Stand-in for the Unity engine's Object base class (no engine runs here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		private static int _lastId;
		internal int _instanceId = ++_lastId;
		// Set once the object is gone: it then compares equal to null and converts to false.
		internal bool _destroyed;
		private string _name = "";

		public virtual string name { get { return _name; } set { _name = value; } }
		public HideFlags hideFlags { get; set; }

		public int GetInstanceID()
		{
			return _instanceId;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public override bool Equals(object other)
		{
			if (other != null && !(other is Object))
				return false;
			return this == (Object)other;
		}

		public override int GetHashCode()
		{
			return _instanceId;
		}

		private static bool Alive(Object o)
		{
			return (object)o != null && !o._destroyed;
		}

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = (object)x == null, yNull = (object)y == null;
			if (xNull && yNull) return true;
			if (yNull) return !Alive(x);
			if (xNull) return !Alive(y);
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public static implicit operator bool(Object exists)
		{
			return Alive(exists);
		}

		// Takes effect at the end of the frame.
		public static void Destroy(Object obj)
		{
			EngineCore.QueueDestroy(obj);
		}

		public static void DestroyImmediate(Object obj)
		{
			EngineCore.DestroyNow(obj);
		}

		// The object's whole hierarchy survives level loads.
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go == null && target is Component)
				go = ((Component)target).gameObject;
			if (go != null)
				go.transform.root.gameObject._keep = true;
		}

		public static Object Instantiate(Object original)
		{
			return EngineCore.Clone(original, null, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return EngineCore.Clone(original, position, rotation);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)EngineCore.Clone(original, null, null);
		}

		// Game objects and components on active objects in the scene.
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in EngineCore.SceneObjects())
			{
				if (!go.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType(go))
					found.Add(go);
				foreach (Component c in go._components)
				{
					if (type.IsInstanceOfType(c) && !c._destroyed)
						found.Add(c);
				}
			}
			return found.ToArray();
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		internal Object ShallowCopy()
		{
			Object copy = (Object)MemberwiseClone();
			copy._instanceId = ++_lastId;
			copy._destroyed = false;
			return copy;
		}
	}
}
