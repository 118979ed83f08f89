// Stand-in for UnityEngine.GameObject: a named node holding a Transform and components; activation drives the messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal Transform tr;
		internal List<Component> comps = new List<Component>();
		internal bool self = true;
		internal bool asset;
		internal bool keep;
		string tagName = "Untagged";

		public GameObject(string name) : this(name, false) { }

		public GameObject(string name, params Type[] components) : this(name, false)
		{
			foreach (Type t in components)
				AddComponent(t);
		}

		internal GameObject(string name, bool asset)
		{
			this.name = name;
			this.asset = asset;
			tr = new Transform();
			Attach(tr);
			if (!asset)
				Engine.objects.Add(this);
		}

		public Transform transform { get { return tr; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any string is accepted as a tag here, while Unity throws when a tag is not defined in
		/// its tag list.
		/// </summary>
		public string tag { get { return tagName; } set { tagName = value; } }
		public bool activeSelf { get { return self; } }
		public bool activeInHierarchy { get { return !asset && !destroyed && ActiveChain; } }

		internal bool ActiveChain
		{
			get
			{
				for (Transform t = tr; t != null; t = t.parentT)
				{
					if (!t.go.self)
						return false;
				}
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (self != value && !destroyed)
			{
				self = value;
				Engine.Sync(this);
			}
		}

		internal void Attach(Component c)
		{
			c.go = this;
			comps.Add(c);
			if (!asset)
				Engine.Track(c);
		}

		internal void MakeRect()
		{
			if (tr is RectTransform)
				return;
			RectTransform r = new RectTransform();
			r.go = this;
			r.lp = tr.lp;
			r.lr = tr.lr;
			r.ls = tr.ls;
			r.parentT = tr.parentT;
			r.children = tr.children;
			foreach (Transform c in r.children)
				c.parentT = r;
			if (r.parentT != null)
				r.parentT.children[r.parentT.children.IndexOf(tr)] = r;
			comps[comps.IndexOf(tr)] = r;
			tr.destroyed = true;
			tr = r;
		}

		public Component AddComponent(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type))
			{
				if (type == typeof(RectTransform))
					MakeRect();
				return tr;
			}
			if (type.Namespace == "UnityEngine.UI" || typeof(Canvas).IsAssignableFrom(type))
				MakeRect();
			Component c = (Component)Serial.New(type);
			Attach(c);
			Serial.InitNulls(c);
			if (c is MonoBehaviour b)
				Engine.SyncBehaviour(b);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in comps)
			{
				if (!c.destroyed && type.IsInstanceOfType(c))
					return c;
			}
			return null;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			Collect(list, false, false);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> list = new List<T>();
			Collect(list, includeInactive, true);
			return list.ToArray();
		}

		void Collect<T>(List<T> list, bool includeInactive, bool deep)
		{
			if (!includeInactive && !ActiveChain)
				return;
			foreach (Component c in comps)
			{
				if (!c.destroyed && c is T t)
					list.Add(t);
			}
			if (deep)
			{
				foreach (Transform child in tr.children)
					child.go.Collect(list, includeInactive, true);
			}
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = tr; t != null; t = t.parentT)
			{
				if (t.go.ActiveChain && t.go.GetComponent(typeof(T)) is T found)
					return found;
			}
			return default(T);
		}

		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject g in Engine.objects.ToArray())
			{
				if (!g.destroyed && g.tagName == tag && g.activeInHierarchy)
					return g;
			}
			return null;
		}
	}
}
