// Stand-in for the Unity engine's serialization of component fields, used by Instantiate (no engine runs here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Serialized
	{
		private const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		// Public fields and [SerializeField] ones of the class and its bases, as the engine saves them.
		private static readonly Dictionary<Type, List<FieldInfo>> _fields = new Dictionary<Type, List<FieldInfo>>();

		internal static List<FieldInfo> FieldsOf(Type type)
		{
			List<FieldInfo> list;
			if (_fields.TryGetValue(type, out list))
				return list;
			list = new List<FieldInfo>();
			_fields[type] = list;
			for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
						continue;
					if (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
					{
						if (CanSave(f.FieldType, 0))
							list.Add(f);
					}
				}
			}
			return list;
		}

		private static bool CanSave(Type t, int depth)
		{
			if (depth > 5)
				return false;
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
				return true;
			// A list or array whose items are themselves lists or arrays passes here, but the
			// engine serializes no such nested collection directly.
			if (t.IsArray)
				return t.GetArrayRank() == 1 && CanSave(t.GetElementType(), depth + 1);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return CanSave(t.GetGenericArguments()[0], depth + 1);
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t == typeof(object))
				return false;
			if (t.IsValueType)
				return t.Namespace == "UnityEngine" || t.IsDefined(typeof(SerializableAttribute), false);
			return t.IsDefined(typeof(SerializableAttribute), false) && !typeof(IEnumerable).IsAssignableFrom(t);
		}

		internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in FieldsOf(from.GetType()))
				f.SetValue(to, Copy(f.GetValue(from), f.FieldType, map, 0));
		}

		private static object Copy(object value, Type type, Dictionary<Object, Object> map, int depth)
		{
			if (value == null)
				return null;
			Object o = value as Object;
			if (o != null)
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Type vt = value.GetType();
			if (vt.IsPrimitive || vt.IsEnum || value is string)
				return value;
			if (vt.IsArray)
			{
				Array src = (Array)value;
				Type et = vt.GetElementType();
				Array dst = Array.CreateInstance(et, src.Length);
				for (int i = 0; i < src.Length; i++)
					dst.SetValue(Copy(src.GetValue(i), et, map, depth + 1), i);
				return dst;
			}
			if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList src = (IList)value;
				IList dst = (IList)Activator.CreateInstance(vt);
				Type et = vt.GetGenericArguments()[0];
				foreach (object item in src)
					dst.Add(Copy(item, et, map, depth + 1));
				return dst;
			}
			if (vt.IsValueType && vt.Namespace == "UnityEngine")
				return value;
			if (depth > 5)
				return null;
			object copy = value;
			if (!vt.IsValueType)
			{
				try { copy = Activator.CreateInstance(vt, true); }
				catch (MissingMethodException) { copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(vt); }
			}
			foreach (FieldInfo f in FieldsOf(vt))
				f.SetValue(copy, Copy(f.GetValue(value), f.FieldType, map, depth + 1));
			return copy;
		}
	}
}
