// Stand-in for the Unity engine's scene and prefab loading: reads the plain XML prefab and level files (no engine runs here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace UnityEngine
{
	// <GameObject name active layer tag position rotation scale> elements, nested, each holding its
	// components as elements named after their classes; a component's attributes set its serialized
	// fields and settable properties. A level file has a <Level> root holding the root objects.
	internal static class SceneFile
	{
		private static readonly Dictionary<string, Type> _types = new Dictionary<string, Type>();
		private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		private class Context
		{
			public string File;
			public bool Level;
			public List<GameObject> Roots = new List<GameObject>();
			public List<Action> Fixups = new List<Action>();
		}

		// The file's root objects, built out of the scene with no messages sent.
		internal static List<GameObject> Load(string file, bool level)
		{
			Context ctx = new Context { File = file, Level = level };
			XElement top;
			try
			{
				top = XDocument.Load(file).Root;
			}
			catch (Exception ex)
			{
				Debug.LogError(file + ": " + ex.Message);
				return ctx.Roots;
			}
			if (top.Name.LocalName == "Level")
			{
				foreach (XElement e in top.Elements("GameObject"))
					ctx.Roots.Add(Build(e, null, ctx));
			}
			else
				ctx.Roots.Add(Build(top, null, ctx));
			foreach (Action fix in ctx.Fixups)
				fix();
			return ctx.Roots;
		}

		private static GameObject Build(XElement e, Transform parent, Context ctx)
		{
			GameObject go = new GameObject((string)e.Attribute("name") ?? "GameObject", true);
			if (parent != null)
			{
				go.transform._parent = parent;
				parent._children.Add(go.transform);
			}
			foreach (XAttribute a in e.Attributes())
			{
				string v = a.Value.Trim();
				switch (a.Name.LocalName)
				{
					case "name": break;
					case "active": go._activeSelf = bool.Parse(v); break;
					case "tag": go.tag = v; break;
					case "position": go.transform.localPosition = (Vector3)ParseStruct(typeof(Vector3), v); break;
					case "rotation": go.transform.localEulerAngles = (Vector3)ParseStruct(typeof(Vector3), v); break;
					case "scale": go.transform.localScale = (Vector3)ParseStruct(typeof(Vector3), v); break;
					case "layer":
						int layer;
						if (!int.TryParse(v, out layer))
							layer = LayerMask.NameToLayer(v);
						if (layer < 0)
							Warn(ctx, "unknown layer '" + v + "' on " + go.name);
						else
							go.layer = layer;
						break;
					default: Warn(ctx, "unknown attribute " + a.Name + " on GameObject " + go.name); break;
				}
			}
			foreach (XElement child in e.Elements())
			{
				string kind = child.Name.LocalName;
				if (kind == "GameObject")
				{
					Build(child, go.transform, ctx);
					continue;
				}
				Type type = FindType(kind);
				if (type == null)
				{
					Debug.LogError(ctx.File + ": no component class " + kind + " (on " + go.name + ")");
					continue;
				}
				Component c = type == typeof(Transform) ? go.transform : go.AddComponent(type);
				if (c == null)
					continue;
				foreach (XAttribute a in child.Attributes())
					Assign(c, a.Name.LocalName, a.Value, ctx);
				foreach (IGrouping<string, XElement> items in child.Elements().GroupBy(x => x.Name.LocalName))
					AssignItems(c, items.Key, items.ToList(), ctx);
			}
			return go;
		}

		// An array or List field of a [Serializable] class takes one child element of the component's
		// element per item, named after the field; the item's attributes set its fields as above.
		private static void AssignItems(Component target, string member, List<XElement> items, Context ctx)
		{
			FieldInfo f = null;
			for (Type t = target.GetType(); t != null && f == null; t = t.BaseType)
				f = t.GetField(member, Members);
			Type element = f == null ? null : ElementType(f.FieldType);
			if (element == null || !element.IsClass || !element.IsDefined(typeof(SerializableAttribute), false))
			{
				Warn(ctx, target.GetType().Name + " on " + target.name + " has no list of serializable items " + member);
				return;
			}
			IList list = f.FieldType.IsArray ? (IList)Array.CreateInstance(element, items.Count) : (IList)Activator.CreateInstance(f.FieldType);
			for (int i = 0; i < items.Count; i++)
			{
				object item = Activator.CreateInstance(element, true);
				foreach (XAttribute a in items[i].Attributes())
				{
					FieldInfo itemField = element.GetField(a.Name.LocalName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
					if (itemField == null)
					{
						Warn(ctx, element.Name + " has no field " + a.Name.LocalName);
						continue;
					}
					string text = a.Value;
					Action assign = () => itemField.SetValue(item, Parse(itemField.FieldType, ElementType(itemField.FieldType), text, target, ctx));
					if (IsSceneRef(ElementType(itemField.FieldType) ?? itemField.FieldType))
						ctx.Fixups.Add(assign);
					else
						assign();
				}
				if (f.FieldType.IsArray)
					list[i] = item;
				else
					list.Add(item);
			}
			f.SetValue(target, list);
		}

		// A component class by simple name: the global namespace first, then UnityEngine, then any.
		private static Type FindType(string name)
		{
			Type found;
			if (_types.TryGetValue(name, out found))
				return found;
			List<Type> all = new List<Type>();
			foreach (Assembly asm in new[] { typeof(Object).Assembly }.Concat(AppDomain.CurrentDomain.GetAssemblies()).Distinct())
			{
				Type[] types;
				try { types = asm.GetTypes(); }
				catch (ReflectionTypeLoadException ex) { types = ex.Types.Where(t => t != null).ToArray(); }
				all.AddRange(types.Where(t => t.Name == name && !t.IsAbstract && typeof(Component).IsAssignableFrom(t)));
			}
			found = all.FirstOrDefault(t => t.Namespace == null) ?? all.FirstOrDefault(t => t.Namespace == "UnityEngine") ?? all.FirstOrDefault();
			_types[name] = found;
			return found;
		}

		private static void Assign(Component target, string member, string text, Context ctx)
		{
			Type memberType = null;
			Action<object> set = null;
			for (Type t = target.GetType(); t != null && set == null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(member, Members);
				// The engine's serializer skips a public field marked [NonSerialized], but this
				// check does not test for that attribute, so such a field is still set from the
				// file.
				if (f != null && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
				{
					memberType = f.FieldType;
					set = v => f.SetValue(target, v);
					break;
				}
				// This stub also sets a settable property of any access, reached only when this
				// class has no usable field of that name, whereas the engine's serializer fills
				// fields alone.
				PropertyInfo p = t.GetProperties(Members).FirstOrDefault(x => x.Name == member && x.GetIndexParameters().Length == 0);
				if (p != null && p.GetSetMethod(true) != null)
				{
					memberType = p.PropertyType;
					set = v => p.SetValue(target, v);
				}
			}
			if (set == null)
			{
				Warn(ctx, target.GetType().Name + " on " + target.name + " has no field or property " + member);
				return;
			}
			Type element = ElementType(memberType);
			Action assign = () =>
			{
				try
				{
					set(Parse(memberType, element, text, target, ctx));
				}
				catch (Exception ex)
				{
					Debug.LogError(ctx.File + ": cannot set " + target.GetType().Name + "." + member + " on " + target.name + " to '" + text + "': " + ex.Message);
				}
			};
			if (IsSceneRef(element ?? memberType))
				ctx.Fixups.Add(assign);
			else
				assign();
		}

		private static Type ElementType(Type t)
		{
			if (t.IsArray)
				return t.GetElementType();
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return t.GetGenericArguments()[0];
			return null;
		}

		private static bool IsSceneRef(Type t)
		{
			return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t);
		}

		private static object Parse(Type type, Type element, string text, Component target, Context ctx)
		{
			if (element == null)
				return ParseOne(type, text.Trim(), target, ctx);
			List<string> items = SplitList(element, text);
			if (type.IsArray)
			{
				Array array = Array.CreateInstance(element, items.Count);
				for (int i = 0; i < items.Count; i++)
					array.SetValue(ParseOne(element, items[i], target, ctx), i);
				return array;
			}
			IList list = (IList)Activator.CreateInstance(type);
			foreach (string item in items)
				list.Add(ParseOne(element, item, target, ctx));
			return list;
		}

		// Items are split at ';' when there is one, else at ','; vector-like items then take their
		// numbers in groups.
		private static List<string> SplitList(Type element, string text)
		{
			List<string> items = new List<string>();
			if (text.Trim().Length == 0)
				return items;
			if (text.Contains(";"))
			{
				foreach (string s in text.Split(';'))
					items.Add(s.Trim());
				return items;
			}
			string[] parts = text.Split(',');
			int group = GroupSize(element);
			for (int i = 0; i < parts.Length; i += group)
				items.Add(string.Join(",", parts.Skip(i).Take(group)).Trim());
			return items;
		}

		private static int GroupSize(Type t)
		{
			if (t == typeof(Vector2)) return 2;
			if (t == typeof(Vector3) || t == typeof(Quaternion)) return 3;
			if (t.IsValueType && !t.IsPrimitive && !t.IsEnum && t.Namespace == "UnityEngine") return 4;
			return 1;
		}

		private static object ParseOne(Type type, string text, Component target, Context ctx)
		{
			if (type == typeof(string))
				return text;
			if (text.Length == 0 || (text == "null" && !type.IsValueType))
				return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (type == typeof(bool))
				return bool.Parse(text);
			if (type.IsEnum)
				return Enum.Parse(type, text.Replace('|', ','), true);
			if (type.IsPrimitive || type == typeof(decimal))
				return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
			if (typeof(Object).IsAssignableFrom(type))
				return ParseObject(type, text, ctx);
			if (type.IsValueType && type.Namespace == "UnityEngine")
				return ParseStruct(type, text);
			throw new NotSupportedException("no file form for " + type.Name);
		}

		// "res:Path" loads through Resources; a game object or component is otherwise a path of
		// names from the file's root ("." is the root; in a level, from a root object's name).
		private static object ParseObject(Type type, string text, Context ctx)
		{
			bool scene = IsSceneRef(type);
			if (text.StartsWith("res:") || !scene)
			{
				string path = text.StartsWith("res:") ? text.Substring(4) : text;
				Object asset = Resources.Load(path, scene ? typeof(GameObject) : type);
				if (asset == null)
					Warn(ctx, "no resource " + path + " of type " + type.Name);
				if (scene && type != typeof(GameObject) && asset != null)
					return ((GameObject)asset).GetComponent(type);
				return asset;
			}
			GameObject go = Resolve(text, ctx);
			if (go == null)
			{
				Warn(ctx, "no object at path " + text);
				return null;
			}
			if (type == typeof(GameObject))
				return go;
			Component c = go.GetComponent(type);
			if (c == null)
				Warn(ctx, "no " + type.Name + " on " + text);
			return c;
		}

		private static GameObject Resolve(string path, Context ctx)
		{
			if (!ctx.Level)
			{
				Transform root = ctx.Roots[0].transform;
				Transform t = path == "." ? root : root.Find(path);
				return t == null ? null : t.gameObject;
			}
			string[] parts = path.Split(new[] { '/' }, 2);
			foreach (GameObject root in ctx.Roots)
			{
				if (root.name != parts[0])
					continue;
				Transform t = parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
				if (t != null)
					return t.gameObject;
			}
			return null;
		}

		// "x,y[,z[,w]]" for vectors, rects and colours; a Quaternion takes Euler angles.
		internal static object ParseStruct(Type type, string text)
		{
			float[] n = text.Split(',').Select(s => float.Parse(s.Trim(), CultureInfo.InvariantCulture)).ToArray();
			if (type == typeof(Quaternion))
				return Quaternion.Euler(n[0], n[1], n.Length > 2 ? n[2] : 0f);
			if (type == typeof(Color32))
				return new Color32((byte)n[0], (byte)n[1], (byte)n[2], n.Length > 3 ? (byte)n[3] : (byte)255);
			foreach (ConstructorInfo ctor in type.GetConstructors())
			{
				ParameterInfo[] ps = ctor.GetParameters();
				if (ps.Length == n.Length && ps.All(p => p.ParameterType == typeof(float)))
					return ctor.Invoke(n.Cast<object>().ToArray());
			}
			throw new FormatException("cannot read " + type.Name + " from '" + text + "'");
		}

		private static void Warn(Context ctx, string message)
		{
			Debug.LogWarning(ctx.File + ": " + message);
		}
	}
}
