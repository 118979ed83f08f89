// Stand-in for UnityEngine.Resources, TextAsset and AssetBundle: files under Resources/ in the output folder, blank placeholders for art.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		string content = "";

		public TextAsset() { }

		public TextAsset(string text)
		{
			content = text;
		}

		public string text { get { return content; } }
	}

	public static class Resources
	{
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		public static Object Load(string path, Type systemTypeInstance) { return Assets.Load(path, systemTypeInstance); }

		public static ResourceRequest LoadAsync<T>(string path) where T : Object
		{
			ResourceRequest request = new ResourceRequest { asset = Load(path, typeof(T)) };
			request.DoneNextFrame();
			return request;
		}
	}

	public class AssetBundle : Object
	{
		Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static AssetBundleCreateRequest LoadFromFileAsync(string path)
		{
			// The file is never read, so even a missing path yields a bundle, where Unity gives a
			// null assetBundle.
			AssetBundleCreateRequest request = new AssetBundleCreateRequest { assetBundle = new AssetBundle { name = Path.GetFileName(path) } };
			request.DoneNextFrame();
			return request;
		}

		public Object LoadAsset(string name, Type type)
		{
			Object o;
			string key = type.FullName + ":" + name;
			// Any name yields a blank placeholder, where Unity returns null for an asset the
			// bundle lacks.
			if (!loaded.TryGetValue(key, out o) || o == null)
				loaded[key] = o = Assets.Blank(type, name, false);
			return o;
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
			// Loaded assets are dropped, never destroyed, even when unloadAllLoadedObjects asks
			// Unity to destroy them.
			loaded.Clear();
			destroyed = true;
		}
	}

	internal static class Assets
	{
		static Dictionary<string, Object> cache = new Dictionary<string, Object>();

		internal static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		internal static string File(string path, string folder)
		{
			foreach (string f in new[] { Path.Combine(Root, path + ".json"), Path.Combine(Root, path + ".txt"), Path.Combine(Root, path), Path.Combine(Root, folder, Path.GetFileName(path) + ".json") })
			{
				if (System.IO.File.Exists(f))
					return Path.GetFullPath(f);
			}
			return null;
		}

		/// <summary>
		/// Types other than TextAsset, GameObject, components and ScriptableObjects get a shared
		/// blank even with no file, where Unity returns null.
		/// </summary>
		internal static Object Load(string path, Type type)
		{
			string key = type.FullName + ":" + path;
			Object o;
			if (cache.TryGetValue(key, out o) && o != null)
				return o;
			string name = Path.GetFileName(path);
			if (type == typeof(TextAsset))
			{
				string file = File(path, ".");
				o = file == null ? null : new TextAsset(System.IO.File.ReadAllText(file)) { name = name };
			}
			else if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				GameObject g = Prefab(path);
				o = g == null || type == typeof(GameObject) ? g : g.GetComponent(type);
			}
			else if (typeof(ScriptableObject).IsAssignableFrom(type))
				o = Data(path, type);
			else
				o = Blank(type, name, true);
			if (o != null)
				cache[key] = o;
			return o;
		}

		internal static GameObject Prefab(string path)
		{
			string file = File(path, "Prefabs");
			Object o;
			if (file == null)
				return null;
			if (!cache.TryGetValue(file, out o))
				o = Loader.View(file, g => cache[file] = g);
			return o as GameObject;
		}

		internal static ScriptableObject Data(string path, Type type)
		{
			string file = File(path, "Data");
			Object o;
			if (file == null)
				return null;
			if (!cache.TryGetValue(file, out o))
				o = Loader.Data(file, type, Path.GetFileName(path), so => cache[file] = so);
			if (!type.IsInstanceOfType(o))
			{
				Debug.LogError(file + " is loaded as " + o.GetType().Name + ", not " + type.Name);
				return null;
			}
			return (ScriptableObject)o;
		}

		internal static Object Blank(Type type, string name, bool shared)
		{
			string key = "blank:" + type.FullName + ":" + name;
			Object o;
			if (shared && cache.TryGetValue(key, out o) && o != null)
				return o;
			if (type.IsAbstract)
			{
				Debug.LogError("No placeholder for abstract type " + type.Name + " (" + name + ")");
				return null;
			}
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				GameObject g = new GameObject(name, true);
				o = type == typeof(GameObject) ? g : g.AddComponent(type);
			}
			else
			{
				o = (Object)Serial.New(type);
				Serial.InitNulls(o);
			}
			o.name = name;
			if (shared)
				cache[key] = o;
			return o;
		}

		internal static void Clear()
		{
			foreach (Object o in cache.Values)
			{
				o.destroyed = true;
				if (o is GameObject g)
				{
					foreach (Component c in g.GetComponentsInChildren<Component>(true))
						c.destroyed = c.go.destroyed = true;
				}
			}
			cache.Clear();
		}
	}
}
