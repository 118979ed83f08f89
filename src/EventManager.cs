/*
 * Keeps listeners per event type, each stored with a wrapper that casts the GameEvent back to the
 * listener's type. Dispatch matches the event's exact runtime type, so listeners registered for a
 * base type do not receive subclass events. One-time listeners are dropped just before they are
 * called.
 */
using System;
using System.Collections.Generic;
using Inutil;

/// <summary>
/// Delivers game events to the listeners of each event type; kept across scenes.
/// </summary>
public class EventManager : Singleton<EventManager>
{
	public delegate void EventDelegate<T>(T e) where T : GameEvent;

	private Dictionary<Type, List<Delegate>> listeners = new Dictionary<Type, List<Delegate>>();
	private Dictionary<Delegate, Action<GameEvent>> calls = new Dictionary<Delegate, Action<GameEvent>>();
	private HashSet<Delegate> once = new HashSet<Delegate>();

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	public void AddListener<T>(EventDelegate<T> listener) where T : GameEvent
	{
		List<Delegate> list;
		if (!listeners.TryGetValue(typeof(T), out list))
		{
			list = new List<Delegate>();
			listeners[typeof(T)] = list;
		}
		if (!list.Contains(listener))
		{
			list.Add(listener);
			// The wrapper lets TriggerEvent call typed listeners through a single GameEvent
			// signature.
			calls[listener] = e => listener((T)e);
		}
	}

	public void AddListenerOnce<T>(EventDelegate<T> listener) where T : GameEvent
	{
		List<Delegate> list;
		if (listeners.TryGetValue(typeof(T), out list) && list.Contains(listener))
		{
			return;
		}
		AddListener(listener);
		once.Add(listener);
	}

	public void RemoveListener<T>(EventDelegate<T> listener) where T : GameEvent
	{
		List<Delegate> list;
		if (listeners.TryGetValue(typeof(T), out list))
		{
			list.Remove(listener);
		}
		calls.Remove(listener);
		once.Remove(listener);
	}

	public void TriggerEvent(GameEvent e)
	{
		List<Delegate> list;
		if (!listeners.TryGetValue(e.GetType(), out list))
		{
			return;
		}
		// Iterating a snapshot lets handlers add or remove listeners mid-dispatch; the Contains
		// check skips any removed during this loop.
		foreach (Delegate listener in list.ToArray())
		{
			Action<GameEvent> call;
			if (!list.Contains(listener) || !calls.TryGetValue(listener, out call))
			{
				continue;
			}
			// A one-time listener is removed before it runs, so an event raised from inside its
			// handler does not call it again.
			if (once.Remove(listener))
			{
				list.Remove(listener);
				calls.Remove(listener);
			}
			call(e);
		}
	}
}
