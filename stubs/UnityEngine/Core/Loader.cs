// Stand-in for Unity's deserializer: builds views (Prefabs/*.json) and fills data (Data/*.json) by field name, resolving references.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;
using UnityEngine.Events;

namespace UnityEngine
{
	internal static class Loader
	{
		class Ctx
		{
			public GameObject root;
			public string file;
			public List<KeyValuePair<Object, JsonElement>> fills = new List<KeyValuePair<Object, JsonElement>>();
		}

		static JsonDocumentOptions options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
		static Dictionary<string, Type> types = new Dictionary<string, Type>();
		static HashSet<Assembly> scanned = new HashSet<Assembly>();
		static Dictionary<(Type, string), MemberInfo> members = new Dictionary<(Type, string), MemberInfo>();
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static JsonDocument Parse(string file)
		{
			try
			{
				return JsonDocument.Parse(File.ReadAllText(file), options);
			}
			catch (Exception e)
			{
				Debug.LogError(file + ": " + e.Message);
				return null;
			}
		}

		internal static GameObject View(string file, Action<GameObject> register)
		{
			using (JsonDocument doc = Parse(file))
			{
				if (doc == null)
					return null;
				Ctx ctx = new Ctx { file = file };
				ctx.root = Build(doc.RootElement, null, ctx);
				register(ctx.root);
				foreach (KeyValuePair<Object, JsonElement> e in ctx.fills)
				{
					Fill(e.Key, e.Value, ctx);
					Serial.InitNulls(e.Key);
				}
				return ctx.root;
			}
		}

		internal static ScriptableObject Data(string file, Type type, string name, Action<ScriptableObject> register)
		{
			using (JsonDocument doc = Parse(file))
			{
				if (doc == null || type.IsAbstract)
					return null;
				ScriptableObject so = (ScriptableObject)Serial.New(type);
				so.name = name;
				register(so);
				Fill(so, doc.RootElement, new Ctx { file = file });
				Serial.InitNulls(so);
				Engine.Send(so, "Awake");
				Engine.Send(so, "OnEnable");
				return so;
			}
		}

		internal static object ConvertText(string json, Type type)
		{
			using (JsonDocument doc = JsonDocument.Parse(json, options))
			{
				return Convert(doc.RootElement, type, new Ctx { file = "event argument" });
			}
		}

		static string Str(JsonElement e, string key)
		{
			JsonElement v;
			return e.ValueKind == JsonValueKind.Object && e.TryGetProperty(key, out v) && v.ValueKind == JsonValueKind.String ? v.GetString() : null;
		}

		static GameObject Build(JsonElement e, Transform parent, Ctx ctx)
		{
			GameObject g = new GameObject(Str(e, "name") ?? "GameObject", true);
			g.tag = string.IsNullOrEmpty(Str(e, "tag")) ? "Untagged" : Str(e, "tag");
			JsonElement v;
			g.self = !e.TryGetProperty("active", out v) || v.ValueKind != JsonValueKind.False;
			List<KeyValuePair<Type, JsonElement>> comps = new List<KeyValuePair<Type, JsonElement>>();
			bool rect = parent is RectTransform;
			if (e.TryGetProperty("components", out v))
			{
				foreach (JsonElement c in v.EnumerateArray())
				{
					Type t = FindType(Str(c, "type") ?? "");
					if (t == null || !typeof(Component).IsAssignableFrom(t))
					{
						Debug.LogError(ctx.file + ": unknown component type '" + Str(c, "type") + "'");
						continue;
					}
					rect |= t == typeof(RectTransform) || t.Namespace == "UnityEngine.UI" || typeof(Canvas).IsAssignableFrom(t);
					comps.Add(new KeyValuePair<Type, JsonElement>(t, c));
				}
			}
			if (rect)
				g.MakeRect();
			g.tr.Attach(parent);
			if (e.TryGetProperty("position", out v))
				g.tr.lp = (Vector3)Convert(v, typeof(Vector3), ctx);
			if (e.TryGetProperty("scale", out v))
				g.tr.ls = (Vector3)Convert(v, typeof(Vector3), ctx);
			foreach (KeyValuePair<Type, JsonElement> c in comps)
				ctx.fills.Add(new KeyValuePair<Object, JsonElement>(typeof(Transform).IsAssignableFrom(c.Key) ? g.tr : g.AddComponent(c.Key), c.Value));
			if (e.TryGetProperty("children", out v))
			{
				foreach (JsonElement c in v.EnumerateArray())
					Build(c, g.tr, ctx);
			}
			return g;
		}

		static void Fill(object target, JsonElement obj, Ctx ctx)
		{
			foreach (JsonProperty p in obj.EnumerateObject())
			{
				if (p.Name == "type" && target is Component)
					continue;
				MemberInfo m = Member(target.GetType(), p.Name);
				FieldInfo f = m as FieldInfo;
				PropertyInfo pr = m as PropertyInfo;
				if (m == null)
				{
					Debug.LogWarning(ctx.file + ": " + target.GetType().Name + " has no field '" + p.Name + "'");
					continue;
				}
				Type t = f != null ? f.FieldType : pr.PropertyType;
				try
				{
					object value;
					if (typeof(UnityEventBase).IsAssignableFrom(t))
					{
						value = (f != null ? f.GetValue(target) : pr.GetValue(target)) ?? Serial.New(t);
						foreach (JsonElement c in p.Value.EnumerateArray())
							((UnityEventBase)value).persistent.Add(Call(c, ctx));
					}
					else
						value = Convert(p.Value, t, ctx);
					if (f != null)
						f.SetValue(target, value);
					else
						pr.SetValue(target, value);
				}
				catch (Exception e)
				{
					Debug.LogError(ctx.file + ": " + target.GetType().Name + "." + p.Name + ": " + (e.InnerException ?? e).Message);
				}
			}
		}

		static PersistentCall Call(JsonElement c, Ctx ctx)
		{
			PersistentCall call = new PersistentCall { method = Str(c, "method") };
			string target = Str(c, "target") ?? "@";
			JsonElement arg;
			if (target.StartsWith("find:"))
				call.find = target.Substring(5);
			else
				call.target = (GameObject)Ref(target, typeof(GameObject), ctx);
			if (c.TryGetProperty("arg", out arg))
				call.arg = arg.GetRawText();
			return call;
		}

		static MemberInfo Member(Type type, string key)
		{
			MemberInfo found;
			if (members.TryGetValue((type, key), out found))
				return found;
			string alt = "m_" + char.ToUpperInvariant(key[0]) + key.Substring(1);
			for (Type t = type; found == null && t != null && !Serial.Core(t); t = t.BaseType)
			{
				foreach (string n in new[] { key, alt })
				{
					FieldInfo f = t.GetField(n, Declared);
					// A field matches by its own name or by the m_-prefixed, capitalized form. A
					// public field is taken even if it carries [NonSerialized], which Unity's
					// serializer skips.
					if (found == null && f != null && !f.IsInitOnly && (f.IsPublic || Serial.IsEngine(t) || f.IsDefined(typeof(SerializeField), false)))
						found = f;
				}
			}
			// When no field matches, a writable public property without indexers is filled
			// instead, whereas Unity's serializer never writes properties.
			for (Type t = type; found == null && t != null; t = t.BaseType)
			{
				PropertyInfo p = t.GetProperty(key, BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
				if (p != null && p.CanWrite && p.GetIndexParameters().Length == 0)
					found = p;
			}
			return members[(type, key)] = found;
		}

		static object Convert(JsonElement v, Type t, Ctx ctx)
		{
			JsonValueKind k = v.ValueKind;
			if (k == JsonValueKind.Null)
				return t.IsValueType ? Activator.CreateInstance(t) : null;
			if (t == typeof(string))
				return k == JsonValueKind.String ? v.GetString() : v.GetRawText();
			if (t == typeof(object))
				return k == JsonValueKind.String ? v.GetString() : k == JsonValueKind.Number ? v.GetDouble() : k == JsonValueKind.True || k == JsonValueKind.False ? (object)v.GetBoolean() : v.GetRawText();
			if (t.IsEnum)
				return k == JsonValueKind.String ? Enum.Parse(t, v.GetString(), true) : Enum.ToObject(t, v.GetInt64());
			if (t == typeof(bool))
				return k == JsonValueKind.String ? bool.Parse(v.GetString()) : v.GetBoolean();
			if (t.IsPrimitive)
				return System.Convert.ChangeType(k == JsonValueKind.String ? double.Parse(v.GetString(), CultureInfo.InvariantCulture) : v.GetDouble(), t, CultureInfo.InvariantCulture);
			if (typeof(Object).IsAssignableFrom(t))
				return Ref(v.GetString(), t, ctx);
			if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
			{
				Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
				IList list = t.IsArray ? Array.CreateInstance(et, v.GetArrayLength()) : (IList)Serial.New(t);
				int i = 0;
				foreach (JsonElement e in v.EnumerateArray())
				{
					if (t.IsArray)
						list[i++] = Convert(e, et, ctx);
					else
						list.Add(Convert(e, et, ctx));
				}
				return list;
			}
			if (k == JsonValueKind.Array)
			{
				List<float> n = new List<float>();
				foreach (JsonElement e in v.EnumerateArray())
					n.Add((float)e.GetDouble());
				while (n.Count < 4)
					n.Add(t == typeof(Color) && n.Count == 3 ? 1f : 0f);
				if (t == typeof(Quaternion) && v.GetArrayLength() < 4)
					return Quaternion.Euler(n[0], n[1], n[2]);
				object s = Activator.CreateInstance(t);
				FieldInfo[] fs = t.GetFields(BindingFlags.Instance | BindingFlags.Public);
				for (int i = 0; i < fs.Length && i < n.Count; i++)
					fs[i].SetValue(s, System.Convert.ChangeType(n[i], fs[i].FieldType, CultureInfo.InvariantCulture));
				return s;
			}
			if (k == JsonValueKind.Object)
			{
				object o = Serial.New(t);
				Fill(o, v, ctx);
				if (!t.IsValueType)
					Serial.InitNulls(o);
				return o;
			}
			throw new FormatException("cannot read " + v.GetRawText() + " as " + t.Name);
		}

		static Object Ref(string s, Type t, Ctx ctx)
		{
			GameObject g = null;
			int colon = s == null ? -1 : s.IndexOf(':');
			if (s != null && s.StartsWith("@"))
			{
				Transform found = ctx.root == null ? null : s == "@" ? ctx.root.tr : ctx.root.tr.Find(s.Substring(1));
				g = (object)found == null ? null : found.go;
			}
			else if (colon > 0 && s.Substring(0, colon) == "prefab")
				g = Assets.Prefab(s.Substring(colon + 1));
			else if (colon > 0 && s.Substring(0, colon) == "asset")
			{
				Object so = typeof(ScriptableObject).IsAssignableFrom(t) ? Assets.Data(s.Substring(colon + 1), t) : null;
				if ((object)so == null)
					Debug.LogError(ctx.file + ": no asset " + s + " of type " + t.Name);
				return so;
			}
			else if (colon > 0)
				return Assets.Blank(t, s.Substring(colon + 1), true);
			Object picked = (object)g == null ? null : t == typeof(GameObject) || t == typeof(Object) ? g : t.IsInstanceOfType(g.tr) ? g.tr : typeof(Transform).IsAssignableFrom(t) ? null : g.GetComponent(t);
			if ((object)picked == null)
				Debug.LogError(ctx.file + ": reference '" + s + "' finds no " + t.Name);
			return picked;
		}

		internal static Type FindType(string name)
		{
			Type t;
			if (!types.TryGetValue(name, out t))
			{
				Scan();
				types.TryGetValue(name, out t);
			}
			return t;
		}

		static bool Skip(string assembly)
		{
			return Array.Exists(new[] { "System", "Microsoft", "mscorlib", "netstandard", "xunit", "testhost" }, p => assembly.StartsWith(p));
		}

		static void Scan()
		{
			bool added = true;
			while (added)
			{
				added = false;
				foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				{
					if (a.IsDynamic || Skip(a.GetName().Name) || !scanned.Add(a))
						continue;
					added = true;
					foreach (AssemblyName r in a.GetReferencedAssemblies())
					{
						try
						{
							if (!Skip(r.Name))
								Assembly.Load(r);
						}
						catch (Exception) { }
					}
					Type[] all;
					try
					{
						all = a.GetTypes();
					}
					catch (ReflectionTypeLoadException e)
					{
						all = e.Types;
					}
					foreach (Type x in all)
					{
						if (x != null && typeof(Object).IsAssignableFrom(x))
						{
							foreach (string key in new[] { x.FullName, x.Name })
							{
								Type old;
								if (!types.TryGetValue(key, out old) || Serial.IsEngine(old))
									types[key] = x;
							}
						}
					}
				}
			}
		}
	}
}
