// The stand-in engine's own host API and frame loop: messages, Start/Update, coroutines, deferred destroys, scenes, pointer input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Collider2D> colliders = new List<Collider2D>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<string> sceneNames = new List<string>();
		internal static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
		static List<Object> destroyQueue = new List<Object>();
		static List<KeyValuePair<Object, float>> delayed = new List<KeyValuePair<Object, float>>();
		static List<KeyValuePair<int, Func<bool>>> later = new List<KeyValuePair<int, Func<bool>>>();
		static Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
		static GameObject mouseTarget;
		static bool quitSent;

		public static bool Quitting { get; internal set; }

		public static IEnumerable<GameObject> AllObjects { get { return objects.FindAll(g => !g.destroyed); } }

		public static void RegisterScene(string name, Action build)
		{
			if (!scenes.ContainsKey(name))
				sceneNames.Add(name);
			scenes[name] = build;
		}

		public static void Run(float seconds)
		{
			int n = Math.Max(1, (int)Math.Round(seconds * 30f));
			for (int i = 0; i < n && !Quitting; i++)
				Step(1f / 30f);
		}

		/// <summary>
		/// Each step calls only Update and LateUpdate, never FixedUpdate. Queued destroys run after
		/// the WaitForEndOfFrame coroutines. Unity instead destroys objects after the Update loop,
		/// before rendering and before end-of-frame coroutines.
		/// </summary>
		public static void Step(float dt)
		{
			Time.Advance(dt);
			Input.BeginFrame();
			List<KeyValuePair<int, Func<bool>>> due = later.FindAll(e => e.Key <= Time.frameCount);
			later.RemoveAll(e => e.Key <= Time.frameCount);
			foreach (KeyValuePair<int, Func<bool>> e in due)
			{
				if (!e.Value())
					later.Add(new KeyValuePair<int, Func<bool>>(Time.frameCount + 1, e.Value));
			}
			RunStarts();
			CallAll("Update");
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (!c.stopped && !c.done && Ready(c))
					Advance(c);
			}
			CallAll("LateUpdate");
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (!c.stopped && c.wait is WaitForEndOfFrame)
					Advance(c);
			}
			List<KeyValuePair<Object, float>> expired = delayed.FindAll(d => d.Value <= Time.time);
			delayed.RemoveAll(d => d.Value <= Time.time);
			foreach (KeyValuePair<Object, float> d in expired)
				Destroy(d.Key, 0f);
			while (destroyQueue.Count > 0)
			{
				Object[] batch = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object o in batch)
					DestroyNow(o);
			}
			Input.EndFrame();
			objects.RemoveAll(g => g.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
			colliders.RemoveAll(c => c.destroyed);
		}

		/// <summary>
		/// The screen position is tested directly as a world point with Physics2D.OverlapPoint,
		/// with no camera conversion, unlike Unity, which casts a ray through the camera to pick
		/// the OnMouseDown target.
		/// </summary>
		public static void PointerDown(Vector3 screenPos)
		{
			Input.Press(screenPos, true);
			Collider2D hit = Physics2D.OverlapPoint(new Vector2(screenPos.x, screenPos.y));
			mouseTarget = hit == null ? null : hit.gameObject;
			SendAll(mouseTarget, "OnMouseDown");
		}

		/// <summary>
		/// OnMouseDrag is sent only when the pointer moves while held, whereas Unity sends it on
		/// every frame the button stays down.
		/// </summary>
		public static void PointerMove(Vector3 screenPos)
		{
			Input.mouse = screenPos;
			if (Input.held)
				SendAll(mouseTarget, "OnMouseDrag");
		}

		/// <summary>
		/// Release sends OnMouseUp to the pressed object. If that object is still under the
		/// pointer, it then calls IPointerClickHandler.OnPointerClick directly, with no EventSystem
		/// or raycaster involved. Unity routes such clicks through the EventSystem and sends
		/// OnMouseUpAsButton here, which this stub never sends.
		/// </summary>
		public static void PointerUp(Vector3 screenPos)
		{
			Input.Press(screenPos, false);
			GameObject target = mouseTarget;
			mouseTarget = null;
			SendAll(target, "OnMouseUp");
			Collider2D hit = Physics2D.OverlapPoint(new Vector2(screenPos.x, screenPos.y));
			if (target != null && hit != null && hit.gameObject == target)
				foreach (UnityEngine.EventSystems.IPointerClickHandler h in target.GetComponents<UnityEngine.EventSystems.IPointerClickHandler>())
					h.OnPointerClick(new UnityEngine.EventSystems.PointerEventData(null) { position = screenPos });
		}

		public static void PressKey(KeyCode key) { Input.keysNext.Add(key); }

		public static void Pause(bool paused) { Broadcast("OnApplicationPause", paused); }

		public static void Quit()
		{
			if (!quitSent)
				Broadcast("OnApplicationQuit");
			quitSent = Quitting = true;
		}

		static void Broadcast(string name, params object[] args)
		{
			foreach (GameObject g in objects.ToArray())
			{
				if (g.activeInHierarchy)
					SendAll(g, name, args);
			}
		}

		public static void Reset()
		{
			foreach (GameObject g in objects.ToArray())
			{
				if (!g.destroyed && g.tr.parentT == null)
					DestroyNow(g);
			}
			foreach (GameObject g in objects)
				g.destroyed = true;
			foreach (Coroutine c in coroutines)
				c.stopped = true;
			Assets.Clear();
			objects.Clear();
			behaviours.Clear();
			colliders.Clear();
			coroutines.Clear();
			startQueue.Clear();
			destroyQueue.Clear();
			delayed.Clear();
			later.Clear();
			scenes.Clear();
			sceneNames.Clear();
			SceneManager.Clear();
			Time.Clear();
			Input.Clear();
			mouseTarget = null;
			quitSent = false;
			Quitting = false;
			RunInitializers();
		}

		// A new start's statics: runs the [RuntimeInitializeOnLoadMethod] methods of the engine and of the assemblies built on it.
		static void RunInitializers()
		{
			string engine = typeof(Engine).Assembly.GetName().Name;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (a.GetName().Name != engine && !Array.Exists(a.GetReferencedAssemblies(), n => n.Name == engine))
					continue;
				foreach (Type t in a.GetTypes())
				{
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						// Every marked static method runs again on each Reset, whatever
						// RuntimeInitializeLoadType its attribute names, whereas Unity runs each
						// one once per start, at the phase its load type selects.
						if (m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute), false))
							m.Invoke(null, null);
					}
				}
			}
		}

		internal static void Later(Func<bool> action)
		{
			later.Add(new KeyValuePair<int, Func<bool>>(Time.frameCount + 1, action));
		}

		internal static void Track(Component c)
		{
			if (c is MonoBehaviour b)
				behaviours.Add(b);
			else if (c is Collider2D col)
				colliders.Add(col);
		}

		internal static MethodInfo Message(Type type, string name)
		{
			MethodInfo found;
			if (messages.TryGetValue((type, name), out found))
				return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(Object); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1)
					{
						found = m;
						break;
					}
				}
			}
			messages[(type, name)] = found;
			return found;
		}

		internal static object Send(Object target, string name, params object[] args)
		{
			MethodInfo m = Message(target.GetType(), name);
			return m == null ? null : Call(target, m, args);
		}

		static object Call(Object target, MethodInfo m, object[] args)
		{
			try
			{
				return m.Invoke(target, m.GetParameters().Length == 0 ? null : args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			return null;
		}

		static void SendAll(GameObject g, string name, params object[] args)
		{
			if (Object.IsNull(g))
				return;
			foreach (Component c in g.comps.ToArray())
			{
				if (c is MonoBehaviour b && !b.destroyed)
					Send(b, name, args);
			}
		}

		static void CallAll(string name)
		{
			int n = behaviours.Count;
			for (int i = 0; i < n; i++)
			{
				MonoBehaviour b = behaviours[i];
				if (b.started && b.live && !b.destroyed)
				{
					MethodInfo m = Message(b.GetType(), name);
					if (m != null && !Pending(b))
						Call(b, m, null);
				}
			}
		}

		static void RunStarts()
		{
			while (startQueue.Count > 0)
			{
				MonoBehaviour[] batch = startQueue.ToArray();
				startQueue.Clear();
				foreach (MonoBehaviour b in batch)
				{
					b.queued = false;
					if (b.destroyed || b.started || !b.live || Pending(b))
						continue;
					b.started = true;
					Send(b, "OnApplicationPause", false);
					if (Send(b, "Start") is IEnumerator e)
						b.StartCoroutine(e);
				}
			}
		}

		static bool Pending(Component c)
		{
			if (c.pending)
				return true;
			for (Transform t = c.go.tr; t != null; t = t.parentT)
			{
				if (t.go.pending)
					return true;
			}
			return false;
		}

		static List<GameObject> Subtree(GameObject g, List<GameObject> list)
		{
			list.Add(g);
			foreach (Transform c in g.tr.children.ToArray())
				Subtree(c.go, list);
			return list;
		}

		internal static void Sync(GameObject g)
		{
			if (g.asset || g.destroyed)
				return;
			foreach (GameObject x in Subtree(g, new List<GameObject>()))
			{
				foreach (Component c in x.comps.ToArray())
				{
					if (c is MonoBehaviour b)
						SyncBehaviour(b);
				}
			}
		}

		internal static void SyncBehaviour(MonoBehaviour b)
		{
			if (b.destroyed || b.go.asset)
				return;
			if (!b.awoken && b.go.activeInHierarchy)
			{
				b.awoken = true;
				Send(b, "Awake");
			}
			bool want = b.awoken && b.on && !b.destroyed && b.go.activeInHierarchy;
			if (want && !b.live)
			{
				b.live = true;
				Send(b, "OnEnable");
				if (!b.started && !b.queued)
				{
					b.queued = true;
					startQueue.Add(b);
				}
			}
			else if (!want && b.live)
			{
				b.live = false;
				Send(b, "OnDisable");
			}
			if (!b.go.activeInHierarchy)
				StopAll(b);
		}

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { routine = routine, owner = owner };
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			bool more;
			try
			{
				more = c.routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				StopRoutine(c);
				return;
			}
			if (c.stopped)
				return;
			if (!more)
			{
				c.done = true;
				coroutines.Remove(c);
				foreach (Coroutine w in c.waiters.ToArray())
				{
					if (!w.stopped && ReferenceEquals(w.wait, c))
						Advance(w);
				}
				return;
			}
			object y = c.routine.Current;
			c.wait = y;
			c.readyFrame = Time.frameCount + 1;
			if (y is WaitForSeconds ws)
				c.until = Time.time + ws.seconds;
			else if (y is IEnumerator e && !(y is CustomYieldInstruction))
				c.wait = y = c.child = StartRoutine(c.owner, e);
			if (y is Coroutine k && !k.done)
				k.waiters.Add(c);
		}

		static bool Ready(Coroutine c)
		{
			if (Time.frameCount < c.readyFrame)
				return false;
			try
			{
				switch (c.wait)
				{
					case WaitForSeconds _: return Time.time >= c.until;
					case WaitForEndOfFrame _: return false;
					case Coroutine k: return k.done;
					case AsyncOperation op: return op.isDone;
					case CustomYieldInstruction cy: return !cy.keepWaiting;
					default: return true;
				}
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				StopRoutine(c);
				return false;
			}
		}

		internal static void StopRoutine(Coroutine c)
		{
			if (!c.stopped && !c.done)
			{
				c.stopped = true;
				coroutines.Remove(c);
				if (c.child != null)
					StopRoutine(c.child);
			}
		}

		internal static void StopAll(MonoBehaviour b)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (ReferenceEquals(c.owner, b))
					StopRoutine(c);
			}
		}

		internal static void Destroy(Object o, float t)
		{
			if (Object.IsNull(o) || o.pending)
				return;
			if (o is GameObject ? ((GameObject)o).asset : o is Component && ((Component)o).go.asset)
			{
				Debug.LogError("Destroying assets is not permitted to avoid data loss.");
				return;
			}
			if (t > 0f)
			{
				delayed.Add(new KeyValuePair<Object, float>(o, Time.time + t));
				return;
			}
			o.pending = true;
			destroyQueue.Add(o);
		}

		internal static void DestroyNow(Object o)
		{
			if (o.destroyed)
				return;
			if (o is Transform)
			{
				Debug.LogError("Can't destroy Transform component of '" + o.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
				o.pending = false;
				return;
			}
			GameObject g = o as GameObject;
			List<Component> comps = new List<Component>();
			List<GameObject> tree = g == null ? new List<GameObject>() : Subtree(g, new List<GameObject>());
			foreach (GameObject x in tree)
				comps.AddRange(x.comps);
			if (o is Component)
				comps.Add((Component)o);
			foreach (MonoBehaviour b in comps.FindAll(c => c is MonoBehaviour))
			{
				if (b.live)
					Send(b, "OnDisable");
				b.live = false;
				StopAll(b);
			}
			foreach (MonoBehaviour b in comps.FindAll(c => c is MonoBehaviour && ((MonoBehaviour)c).awoken && !c.destroyed))
				Send(b, "OnDestroy");
			if (g != null)
				g.tr.Attach(null);
			foreach (Component c in comps)
			{
				if (g == null)
					c.go.comps.RemoveAll(x => ReferenceEquals(x, c));
				else
					c.go.destroyed = true;
				c.destroyed = true;
			}
			foreach (GameObject x in tree)
				x.destroyed = true;
			o.destroyed = true;
		}

		internal static void LoadScene(string name)
		{
			foreach (GameObject g in objects.ToArray())
			{
				if (!g.destroyed && g.tr.parentT == null && !g.keep)
					DestroyNow(g);
			}
			SceneManager.active = new Scene(name);
			try
			{
				scenes[name]();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}
	}
}
