// Stand-in for Unity's events: runtime listeners, and persistent listeners (a target and a method name, as a
// scene stores them) that Instantiate points at the clone's objects.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEventBase
	{
		internal List<(Object target, string method)> persistent = new List<(Object, string)>();

		/// <summary>Adds a listener as a scene would store it: it is kept when the object is cloned.</summary>
		public void AddPersistentListener(Object target, string method)
		{
			persistent.Add((target, method));
		}

		internal UnityEventBase CloneFor(Dictionary<Object, Object> map)
		{
			var copy = (UnityEventBase)Activator.CreateInstance(GetType());
			copy.persistent = persistent.Select(p => (map.TryGetValue(p.target, out var mapped) ? mapped : p.target, p.method)).ToList();
			return copy;
		}

		protected void InvokePersistent(object[] args)
		{
			foreach (var (target, name) in persistent.ToList())
			{
				var method = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
					.Where(m => m.Name == name && m.GetParameters().Length <= args.Length)
					.OrderByDescending(m => m.GetParameters().Length).First();
				try
				{
					method.Invoke(target, args.Take(method.GetParameters().Length).ToArray());
				}
				catch (TargetInvocationException e)
				{
					Host.PrintException(e.InnerException);
				}
			}
		}
	}

	public class UnityEvent : UnityEventBase
	{
		private readonly List<UnityAction> _listeners = new List<UnityAction>();

		public void AddListener(UnityAction call)
		{
			_listeners.Add(call);
		}

		public void RemoveListener(UnityAction call)
		{
			_listeners.Remove(call);
		}

		public void Invoke()
		{
			InvokePersistent(new object[0]);
			foreach (var listener in _listeners.ToList())
			{
				listener();
			}
		}
	}

	public class UnityEvent<T0> : UnityEventBase
	{
		private readonly List<UnityAction<T0>> _listeners = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call)
		{
			_listeners.Add(call);
		}

		public void Invoke(T0 arg0)
		{
			InvokePersistent(new object[] { arg0 });
			foreach (var listener in _listeners.ToList())
			{
				listener(arg0);
			}
		}
	}
}
