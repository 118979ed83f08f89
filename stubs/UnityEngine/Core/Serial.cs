// Stand-in for Unity's serialization rules: which fields are serialized, null-free defaults, and Instantiate's deep copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Serial
	{
		static Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();

		internal static object New(Type t)
		{
			try
			{
				return Activator.CreateInstance(t, true);
			}
			catch (MissingMethodException)
			{
				return RuntimeHelpers.GetUninitializedObject(t);
			}
		}

		internal static bool Core(Type t)
		{
			return t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject) || typeof(Transform).IsAssignableFrom(t);
		}

		internal static bool IsEngine(Type t) { return t.Assembly == typeof(Object).Assembly; }

		internal static FieldInfo[] Fields(Type type)
		{
			FieldInfo[] result;
			if (fields.TryGetValue(type, out result))
				return result;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && !Core(t); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || IsEngine(t) || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType, true))
						list.Add(f);
				}
			}
			return fields[type] = list.ToArray();
		}

		internal static bool Serializable(Type t, bool allowList)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
				return true;
			if (t.IsArray)
				return allowList && t.GetArrayRank() == 1 && Serializable(t.GetElementType(), false);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return allowList && Serializable(t.GetGenericArguments()[0], false);
			return !t.IsInterface && !t.IsAbstract && !t.IsPointer && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t)
				&& (t.Namespace == null || !t.Namespace.StartsWith("System"));
		}

		internal static void InitNulls(object o) { InitNulls(o, new HashSet<Type>()); }

		static void InitNulls(object o, HashSet<Type> path)
		{
			path.Add(o.GetType());
			foreach (FieldInfo f in Fields(o.GetType()))
			{
				Type t = f.FieldType;
				if (t.IsValueType || typeof(Object).IsAssignableFrom(t) || f.GetValue(o) != null)
					continue;
				if (t == typeof(string))
					f.SetValue(o, "");
				else if (t.IsArray)
					f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
					f.SetValue(o, New(t));
				else if (!path.Contains(t))
				{
					object n = New(t);
					InitNulls(n, path);
					f.SetValue(o, n);
				}
			}
			path.Remove(o.GetType());
		}

		internal static object Copy(object v, Dictionary<object, object> map, int depth)
		{
			if (v == null)
				return null;
			object mapped;
			if (v is Object)
				return map.TryGetValue(v, out mapped) ? mapped : v;
			Type t = v.GetType();
			if (t.IsValueType || v is string)
				return v;
			if (v is Array a)
			{
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
					n.SetValue(Copy(a.GetValue(i), map, depth), i);
				return n;
			}
			if (depth > 10)
				return null;
			object copy = New(t);
			if (v is IList list)
			{
				IList dest = (IList)copy;
				foreach (object e in list)
					dest.Add(Copy(e, map, depth + 1));
				return dest;
			}
			CopyFields(v, copy, map, depth + 1);
			return copy;
		}

		internal static void CopyFields(object from, object to, Dictionary<object, object> map, int depth)
		{
			foreach (FieldInfo f in Fields(from.GetType()))
				f.SetValue(to, Copy(f.GetValue(from), map, depth));
		}
	}

	internal static class Cloner
	{
		internal static Object Instantiate(Object original, Action<Transform> place)
		{
			if (Object.IsNull(original))
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original is Component oc ? oc.gameObject : null);
			if (source == null)
			{
				// The shallow copy also keeps non-serialized field values and shares their
				// references; Unity's clone gets only serialized data, with other fields taken
				// from their initializers.
				Object shallow = original.CloneShallow();
				Serial.CopyFields(original, shallow, new Dictionary<object, object>(), 0);
				shallow.name = original.name + "(Clone)";
				return shallow;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> made = new List<KeyValuePair<Component, Component>>();
			GameObject root = Copy(source, null, map, made);
			foreach (KeyValuePair<Component, Component> pair in made)
			{
				Serial.CopyFields(pair.Key, pair.Value, map, 0);
				Serial.InitNulls(pair.Value);
			}
			root.name = source.name + "(Clone)";
			if (place != null)
				place(root.tr);
			Engine.Sync(root);
			return (Object)map[original];
		}

		static GameObject Copy(GameObject src, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> made)
		{
			GameObject g = new GameObject(src.name, false);
			g.tag = src.tag;
			g.self = src.self;
			if (src.tr is RectTransform sr)
			{
				g.MakeRect();
				RectTransform r = (RectTransform)g.tr;
				r.pv = sr.pv;
				r.sd = sr.sd;
			}
			g.tr.lp = src.tr.lp;
			g.tr.lr = src.tr.lr;
			g.tr.ls = src.tr.ls;
			g.tr.Attach(parent);
			map[src] = g;
			map[src.tr] = g.tr;
			foreach (Component c in src.comps)
			{
				if (c is Transform || c.destroyed)
					continue;
				Component n = (Component)Serial.New(c.GetType());
				if (n is Behaviour b)
					b.on = ((Behaviour)c).on;
				g.Attach(n);
				map[c] = n;
				made.Add(new KeyValuePair<Component, Component>(c, n));
			}
			foreach (Transform child in src.tr.children)
			{
				if (!child.destroyed)
					Copy(child.go, g.tr, map, made);
			}
			return g;
		}
	}
}
