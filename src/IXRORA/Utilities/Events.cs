using System;
using System.Collections.Generic;

namespace IXRORA.Utilities
{
	/// <summary>
	/// Event bus: handlers are added per event type and called for every event of exactly that
	/// runtime type.
	/// </summary>
	public class Events
	{
		public delegate void EventDelegate<T>(T e) where T : GameEvent;

		public static readonly Events instance = new Events();

		private Dictionary<Type, List<KeyValuePair<Delegate, Action<GameEvent>>>> handlers = new Dictionary<Type, List<KeyValuePair<Delegate, Action<GameEvent>>>>();

		public void AddListener<T>(EventDelegate<T> del) where T : GameEvent
		{
			List<KeyValuePair<Delegate, Action<GameEvent>>> list;
			if (!handlers.TryGetValue(typeof(T), out list))
			{
				list = new List<KeyValuePair<Delegate, Action<GameEvent>>>();
				handlers[typeof(T)] = list;
			}
			if (list.Exists(p => p.Key.Equals(del)))
				return;
			list.Add(new KeyValuePair<Delegate, Action<GameEvent>>(del, e => del((T)e)));
		}

		public void RemoveListener<T>(EventDelegate<T> del) where T : GameEvent
		{
			List<KeyValuePair<Delegate, Action<GameEvent>>> list;
			if (handlers.TryGetValue(typeof(T), out list))
				list.RemoveAll(p => p.Key.Equals(del));
		}

		/// <summary>
		/// Handlers may add, remove or raise while this runs; one removed meanwhile is not called.
		/// </summary>
		public void Raise(GameEvent e)
		{
			List<KeyValuePair<Delegate, Action<GameEvent>>> list;
			if (!handlers.TryGetValue(e.GetType(), out list))
				return;
			foreach (var pair in list.ToArray())
			{
				if (list.Contains(pair))
					pair.Value(e);
			}
		}
	}
}
