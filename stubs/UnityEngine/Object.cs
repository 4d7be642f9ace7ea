// Stand-in for Unity's object model (Object, GameObject, Component, Behaviour, MonoBehaviour): plain, only what the game calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		private string _name = "";

		public virtual string name
		{
			get { return _name; }
			set { _name = value; }
		}

		private static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b))
			{
				return IsNull(a) && IsNull(b);
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public override bool Equals(object other)
		{
			return other is Object o ? this == o : other == null && IsNull(this);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public static void Destroy(Object obj)
		{
			if (!IsNull(obj))
			{
				Host.QueueDestroy(obj);
			}
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return Host.Clone(original, null);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return Host.Clone(original, parent);
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Host.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().Where(c => !IsNull(c)).ToArray();
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return FindObjectsOfType<T>().FirstOrDefault();
		}

		public override string ToString()
		{
			// Gives the bare name; Unity's Object.ToString adds the type in parentheses after it.
			return name;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;

		public Transform transform { get; private set; }
		public string tag { get; set; } = "Untagged";

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
			Attach(transform);
			Host.Objects.Add(this);
			foreach (var type in components.Where(t => t != typeof(RectTransform)))
			{
				AddComponent(type);
			}
		}

		internal void Attach(Component component)
		{
			component.gameObject = this;
			components.Add(component);
		}

		public bool activeSelf
		{
			get { return active; }
		}

		public bool activeInHierarchy
		{
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (active == value)
			{
				return;
			}
			var wasActive = Host.Subtree(this).Where(g => g.activeInHierarchy).ToList();
			active = value;
			Host.ActivationChanged(Host.Subtree(this), wasActive);
		}

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent(require.m_Type) == null)
				{
					AddComponent(require.m_Type);
				}
			}
			var component = (Component)Activator.CreateInstance(type);
			Attach(component);
			Host.Added(component);
			return component;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
		}

		public T GetComponent<T>()
		{
			return components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return Host.Subtree(this).Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components.Where(c => !c.destroyed).OfType<T>()).ToArray();
		}

		public static GameObject Find(string name)
		{
			// Matches the whole name only, so a name with '/' finds nothing; Unity's
			// GameObject.Find treats '/' as a path through the hierarchy.
			return Host.Objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// A tag that no object has gives an empty array here; Unity throws when the tag is not
			// defined in its tag manager.
			return Host.Objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
		}
	}

	public class Component : Object
	{
		internal bool awoken;

		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public string tag
		{
			get { return gameObject.tag; }
			set { gameObject.tag = value; }
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			return gameObject.GetComponentInChildren<T>(includeInactive);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return gameObject.GetComponentsInChildren<T>(includeInactive);
		}
	}

	public class Behaviour : Component
	{
		private bool _enabled = true;

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value)
				{
					return;
				}
				_enabled = value;
				if (awoken && gameObject.activeInHierarchy)
				{
					Host.Send(this, value ? "OnEnable" : "OnDisable");
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Host.StartCoroutine(this, routine);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal double resumeAt;
		internal int frame;
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class WaitForEndOfFrame
	{
	}
}
