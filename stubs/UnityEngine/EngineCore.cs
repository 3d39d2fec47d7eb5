// Stand-in for the Unity engine's player loop: scene, messages, coroutines, invokes, destroys, level loads (no engine runs here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class EngineCore
	{
		// Scene root objects in the order they came.
		internal static readonly List<GameObject> Roots = new List<GameObject>();
		// Scripts in the scene in the order they were added.
		private static readonly List<MonoBehaviour> _scripts = new List<MonoBehaviour>();
		private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
		private static readonly List<InvokeEntry> _invokes = new List<InvokeEntry>();
		private static readonly List<Object> _toDestroy = new List<Object>();
		private static readonly Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();

		// Counts frames begun; a coroutine waiting a frame resumes once this passes the count it yielded at.
		internal static int FrameSerial;
		internal static double TimeNow;
		/// <summary>
		/// Game time grows by exactly this step at the end of each Frame, so every frame lasts 1/30
		/// s of game time, unlike Unity, where frame time follows real time.
		/// </summary>
		internal const float FrameTime = 1f / 30f;

		private class InvokeEntry
		{
			public MonoBehaviour Target;
			public string Method;
			public double Due;
			public float Repeat;
		}

		// ---- scene -------------------------------------------------------------------------

		internal static IEnumerable<GameObject> SceneObjects()
		{
			List<GameObject> all = new List<GameObject>();
			foreach (GameObject root in Roots.ToArray())
				AddTree(root.transform, all);
			return all;
		}

		internal static void AddTree(Transform t, List<GameObject> into)
		{
			into.Add(t.gameObject);
			foreach (Transform child in t._children)
				AddTree(child, into);
		}

		internal static void Register(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
				_scripts.Add(mb);
		}

		// Brings an inert hierarchy (built from a file or cloned) into the scene as a root, then
		// wakes it when awake is set.
		internal static void AddToScene(GameObject root, bool awake)
		{
			List<GameObject> tree = new List<GameObject>();
			AddTree(root.transform, tree);
			foreach (GameObject go in tree)
			{
				go._prefab = false;
				foreach (Component c in go._components)
					Register(c);
			}
			if (root.transform._parent == null && !Roots.Contains(root))
				Roots.Add(root);
			if (awake)
				Refresh(root);
		}

		// Sends the messages that follow a change of active state or enabled flag on go (and its
		// children when deep): Awake the first time an object is active, OnEnable / OnDisable as a
		// script becomes live or stops being live. Deactivated objects lose their coroutines.
		internal static void Refresh(GameObject go, bool deep = true)
		{
			if (go._prefab || go._destroyed)
				return;
			List<GameObject> tree = new List<GameObject>();
			if (deep)
				AddTree(go.transform, tree);
			else
				tree.Add(go);
			foreach (GameObject g in tree)
			{
				foreach (Component c in g._components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || mb._destroyed || g._destroyed)
						continue;
					bool active = g.activeInHierarchy;
					if (active && !mb._awoken)
					{
						mb._awoken = true;
						Call(mb, "Awake");
					}
					bool live = g.activeInHierarchy && mb.enabled && !mb._destroyed;
					if (live && !mb._live)
					{
						mb._live = true;
						Call(mb, "OnEnable");
					}
					else if (!live && mb._live)
					{
						mb._live = false;
						Call(mb, "OnDisable");
					}
					if (!g.activeInHierarchy)
						StopCoroutines(mb, r => true);
				}
			}
		}

		// ---- messages ----------------------------------------------------------------------

		// The method by name on the most derived class that has one, any access.
		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo found;
			if (_methods.TryGetValue(key, out found))
				return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && !m.IsGenericMethodDefinition && (found == null || m.GetParameters().Length < found.GetParameters().Length))
						found = m;
				}
			}
			_methods[key] = found;
			return found;
		}

		// Calls a message; an exception in it is logged. An IEnumerator result runs as a coroutine.
		internal static bool Call(MonoBehaviour target, string name)
		{
			MethodInfo m = FindMethod(target.GetType(), name);
			if (m == null || m.GetParameters().Length != 0)
				return false;
			Invoke(target, m, new object[0]);
			return true;
		}

		// Calls name(arg) or name() on the target.
		internal static bool CallWithArg(MonoBehaviour target, string name, object arg)
		{
			MethodInfo m = FindMethod(target.GetType(), name);
			if (m == null)
				return false;
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length == 0)
				Invoke(target, m, new object[0]);
			else if (ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg)))
				Invoke(target, m, new object[] { arg });
			else
				return false;
			return true;
		}

		private static void Invoke(MonoBehaviour target, MethodInfo m, object[] args)
		{
			try
			{
				object result = m.Invoke(target, args);
				IEnumerator routine = result as IEnumerator;
				if (routine != null)
					StartCoroutine(target, routine);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException ?? e);
			}
		}

		// ---- coroutines --------------------------------------------------------------------

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null)
				return null;
			if (owner._destroyed || owner.gameObject == null || !owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(owner, routine);
			_coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
		{
			foreach (Coroutine c in _coroutines.ToArray())
			{
				if (c._owner == owner && !c._done && which(c))
					Finish(c);
			}
		}

		// Runs the routine until it waits for something or ends.
		private static void Step(Coroutine c)
		{
			while (!c._done)
			{
				if (c._owner._destroyed)
				{
					Finish(c);
					return;
				}
				IEnumerator e = c._stack.Peek();
				bool more;
				try
				{
					more = e.MoveNext();
				}
				catch (Exception ex)
				{
					Debug.LogError(ex);
					Finish(c);
					return;
				}
				if (!more)
				{
					c._stack.Pop();
					if (c._stack.Count == 0)
						Finish(c);
					continue;
				}
				object y = e.Current;
				IEnumerator nested = y as IEnumerator;
				if (nested != null)
				{
					c._stack.Push(nested);
					continue;
				}
				c._wait = y;
				c._yieldSerial = FrameSerial;
				WaitForSeconds w = y as WaitForSeconds;
				if (w != null)
					c._resumeAt = TimeNow + w._seconds;
				return;
			}
		}

		private static void Finish(Coroutine c)
		{
			if (c._done)
				return;
			c._done = true;
			c._stack.Clear();
			_coroutines.Remove(c);
			foreach (Coroutine w in _coroutines.ToArray())
			{
				if (w._wait == c && !w._done)
				{
					w._wait = null;
					Step(w);
				}
			}
		}

		private static bool Ready(Coroutine c)
		{
			object w = c._wait;
			if (w is WaitForEndOfFrame)
				return false;
			if (w is Coroutine)
				return ((Coroutine)w)._done;
			if (w is AsyncOperation)
				return ((AsyncOperation)w).isDone;
			if (FrameSerial <= c._yieldSerial)
				return false;
			if (w is WaitForSeconds)
				return TimeNow + 1e-6 >= c._resumeAt;
			// Any other yielded value, a WWW included, resumes on the next frame; Unity holds a
			// WWW until its download ends, but every WWW in this stub is done at once.
			return true;
		}

		private static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in _coroutines.ToArray())
			{
				if (c._done)
					continue;
				if (c._owner._destroyed)
				{
					Finish(c);
					continue;
				}
				if (endOfFrame ? c._wait is WaitForEndOfFrame : Ready(c))
					Step(c);
			}
		}

		// ---- invokes -----------------------------------------------------------------------

		internal static void AddInvoke(MonoBehaviour target, string method, float delay, float repeat)
		{
			_invokes.Add(new InvokeEntry { Target = target, Method = method, Due = TimeNow + delay, Repeat = repeat });
		}

		internal static void CancelInvokes(MonoBehaviour target, string method)
		{
			_invokes.RemoveAll(i => i.Target == (object)target && i.Method == method);
		}

		private static void RunInvokes()
		{
			foreach (InvokeEntry i in _invokes.ToArray())
			{
				if (i.Target._destroyed)
				{
					_invokes.Remove(i);
					continue;
				}
				if (TimeNow + 1e-6 < i.Due || !_invokes.Contains(i))
					continue;
				if (i.Repeat >= 0f)
					i.Due = Math.Max(i.Due + i.Repeat, TimeNow + 1e-4);
				else
					_invokes.Remove(i);
				if (!Call(i.Target, i.Method))
					Debug.LogError("Trying to Invoke method: " + i.Target.GetType().Name + "." + i.Method + " couldn't be called.");
			}
		}

		// ---- destroy -----------------------------------------------------------------------

		internal static void QueueDestroy(Object obj)
		{
			if (obj && !_toDestroy.Contains(obj))
				_toDestroy.Add(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if (!obj)
				return;
			GameObject go = obj as GameObject;
			Component comp = obj as Component;
			if (go != null)
				DestroyTree(go);
			else if (comp is Transform)
				Debug.LogError("Can't destroy Transform component of '" + comp.name + "'.");
			else if (comp != null)
				DestroyComponent(comp, true);
			else
				obj._destroyed = true;
		}

		private static void DestroyTree(GameObject go)
		{
			List<GameObject> tree = new List<GameObject>();
			AddTree(go.transform, tree);
			foreach (GameObject g in tree)
			{
				foreach (Component c in g._components.ToArray())
					DisableForDestroy(c);
			}
			foreach (GameObject g in tree)
			{
				foreach (Component c in g._components.ToArray())
					DestroyComponent(c, false);
				g._destroyed = true;
			}
			Transform t = go.transform;
			if (t._parent != null)
				t._parent._children.Remove(t);
			Roots.Remove(go);
		}

		private static void DisableForDestroy(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && mb._live && !mb._destroyed)
			{
				mb._live = false;
				Call(mb, "OnDisable");
			}
		}

		private static void DestroyComponent(Component c, bool alone)
		{
			if (c._destroyed)
				return;
			if (alone)
				DisableForDestroy(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && mb._awoken)
				Call(mb, "OnDestroy");
			c._destroyed = true;
			if (alone)
				c.gameObject._components.Remove(c);
			if (mb != null)
			{
				StopCoroutines(mb, r => true);
				_invokes.RemoveAll(i => i.Target == (object)mb);
			}
		}

		// ---- instantiate -------------------------------------------------------------------

		// Copies a game object's hierarchy (or a component's) with the serialized fields of its
		// components; references into the copy point at the copy. Other objects are copied as they are.
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (!original)
			{
				Debug.LogError("The Object you want to instantiate is null.");
				return null;
			}
			GameObject go = original as GameObject;
			Component comp = original as Component;
			if (go == null && comp == null)
			{
				Object copy = original.ShallowCopy();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			GameObject source = go ?? comp.gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject clone = CloneTree(source.transform, null, map);
			clone.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component)
					Serialized.CopyFields(pair.Key, pair.Value, map);
			}
			Transform ct = clone.transform;
			if (position.HasValue)
				ct.localPosition = position.Value;
			if (rotation.HasValue)
				ct.localRotation = rotation.Value;
			AddToScene(clone, true);
			return go != null ? clone : map[comp];
		}

		private static GameObject CloneTree(Transform source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject sg = source.gameObject;
			GameObject g = new GameObject(sg.name, true);
			g._activeSelf = sg._activeSelf;
			g.layer = sg.layer;
			g.tag = sg.tag;
			map[sg] = g;
			map[source] = g.transform;
			foreach (Component c in sg._components)
			{
				if (c is Transform || c._destroyed)
					continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				cc._gameObject = g;
				g._components.Add(cc);
				map[c] = cc;
			}
			if (parent != null)
			{
				g.transform._parent = parent;
				parent._children.Add(g.transform);
			}
			foreach (Transform child in source._children)
				CloneTree(child, g.transform, map);
			return g;
		}

		// ---- frames and levels -------------------------------------------------------------

		internal static void Frame()
		{
			// A frame sends only Start, Update and LateUpdate, unlike Unity, which also sends
			// FixedUpdate, OnGUI and rendering messages.
			FrameSerial++;
			// destroys asked for between frames (by host commands) happen before a pending level load, as in a frame's end
			RunDestroys();
			Application.RunPendingLoad();
			for (int pass = 0; pass < 10; pass++)
			{
				bool any = false;
				foreach (MonoBehaviour mb in _scripts.ToArray())
				{
					if (!mb._started && mb._live && !mb._destroyed)
					{
						mb._started = true;
						any = true;
						Call(mb, "Start");
					}
				}
				if (!any)
					break;
			}
			foreach (MonoBehaviour mb in _scripts.ToArray())
			{
				if (mb._started && mb._live && !mb._destroyed)
					Call(mb, "Update");
			}
			RunInvokes();
			RunCoroutines(false);
			foreach (MonoBehaviour mb in _scripts.ToArray())
			{
				if (mb._started && mb._live && !mb._destroyed)
					Call(mb, "LateUpdate");
			}
			RunCoroutines(true);
			RunDestroys();
			TimeNow += FrameTime;
		}

		static void RunDestroys()
		{
			while (_toDestroy.Count > 0)
			{
				Object o = _toDestroy[0];
				_toDestroy.RemoveAt(0);
				DestroyNow(o);
			}
			_scripts.RemoveAll(mb => mb._destroyed);
		}

		// Destroys every scene object (all of them, or those not kept across loads).
		internal static void ClearScene(bool all)
		{
			foreach (GameObject root in Roots.ToArray())
			{
				if (all || !root._keep)
					DestroyTree(root);
			}
			_toDestroy.RemoveAll(o => !o);
			if (all)
			{
				_toDestroy.Clear();
				_coroutines.Clear();
				_invokes.Clear();
				_scripts.Clear();
			}
			_scripts.RemoveAll(mb => mb._destroyed);
		}

		internal static void ResetClock()
		{
			FrameSerial = 0;
			TimeNow = 0;
		}
	}
}
