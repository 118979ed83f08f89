// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvents with code listeners and persistent calls read from a view.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	[Serializable]
	internal sealed class PersistentCall
	{
		public GameObject target;
		public string find;
		public string method;
		public string arg;
	}

	[Serializable]
	public abstract class UnityEventBase
	{
		[SerializeField] internal List<PersistentCall> persistent = new List<PersistentCall>();
		[NonSerialized] List<Delegate> listeners;

		internal List<Delegate> calls { get { return listeners ?? (listeners = new List<Delegate>()); } }

		internal void InvokePersistent(object[] args)
		{
			foreach (PersistentCall p in persistent.ToArray())
			{
				GameObject g = p.target;
				if (!string.IsNullOrEmpty(p.find))
				{
					Type t = Loader.FindType(p.find);
					Object o = t == null ? null : Object.FindObjectOfType(t);
					g = o is Component c ? c.gameObject : o as GameObject;
				}
				if (g == null)
				{
					Debug.LogWarning("UnityEvent: no target for '" + p.method + "'");
					continue;
				}
				Call(g, p, args);
			}
		}

		static void Call(GameObject g, PersistentCall p, object[] args)
		{
			// The call goes to the first component on the target GameObject that has a public
			// method of that name, with a one-parameter overload preferred. Unity binds a
			// persistent call to one serialized component and method instead.
			foreach (Component c in g.comps.ToArray())
			{
				MethodInfo zero = null, one = null;
				foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
				{
					ParameterInfo[] ps = m.Name == p.method && !m.IsGenericMethodDefinition ? m.GetParameters() : null;
					if (ps != null && ps.Length == 0)
						zero = zero ?? m;
					else if (ps != null && ps.Length == 1 && (!string.IsNullOrEmpty(p.arg) || (args.Length == 1 && (args[0] == null || ps[0].ParameterType.IsInstanceOfType(args[0])))))
						one = one ?? m;
				}
				MethodInfo pick = one ?? zero;
				if (pick == null)
					continue;
				object[] values = null;
				if (pick == one)
				{
					values = new object[] { string.IsNullOrEmpty(p.arg) ? args[0] : Loader.ConvertText(p.arg, one.GetParameters()[0].ParameterType) };
				}
				try
				{
					pick.Invoke(c, values);
				}
				catch (TargetInvocationException e)
				{
					ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw();
				}
				return;
			}
			Debug.LogWarning("UnityEvent: no public method '" + p.method + "' on " + g.name);
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { calls.Add(call); }
		public void RemoveListener(UnityAction call) { calls.Remove(call); }

		public void Invoke()
		{
			InvokePersistent(new object[0]);
			foreach (UnityAction a in calls.ToArray())
				a();
		}
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { calls.Add(call); }
		public void RemoveListener(UnityAction<T0> call) { calls.Remove(call); }

		public void Invoke(T0 arg0)
		{
			InvokePersistent(new object[] { arg0 });
			foreach (UnityAction<T0> a in calls.ToArray())
				a(arg0);
		}
	}

	[Serializable]
	public class UnityEvent<T0, T1> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1> call) { calls.Add(call); }
		public void RemoveListener(UnityAction<T0, T1> call) { calls.Remove(call); }

		public void Invoke(T0 arg0, T1 arg1)
		{
			InvokePersistent(new object[] { arg0, arg1 });
			foreach (UnityAction<T0, T1> a in calls.ToArray())
				a(arg0, arg1);
		}
	}
}
