// Stand-in for the Unity player's host side, which Unity has no API for: scenes, the frame loop, input,
// messages, coroutines, cloning and destruction. The start (player/) and the tests drive the game through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		public static Action<string> Output = Console.WriteLine;
		public static bool QuitRequested { get; internal set; }

		internal static readonly List<GameObject> Objects = new List<GameObject>();
		private static readonly Dictionary<int, Action> Scenes = new Dictionary<int, Action>();
		private static readonly List<int> PendingScenes = new List<int>();
		private static readonly List<Coroutine> Coroutines = new List<Coroutine>();
		private static readonly List<Object> DestroyQueue = new List<Object>();
		private static readonly Dictionary<(Type, string), MethodInfo> Methods = new Dictionary<(Type, string), MethodInfo>();
		private static bool _loading;
		private static int _frame;
		internal static double Clock;

		internal static readonly HashSet<KeyCode> KeysDown = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> KeysHeld = new HashSet<KeyCode>();
		internal static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();
		internal static Vector3 MousePosition;

		public static void RegisterScene(int index, Action build)
		{
			Scenes[index] = build;
		}

		public static void LoadFirstScene()
		{
			LoadScene(0);
		}

		internal static void QueueScene(int index)
		{
			PendingScenes.Add(index);
		}

		private static void LoadScene(int index)
		{
			int first = Objects.Count;
			_loading = true;
			try
			{
				Scenes[index]();
			}
			finally
			{
				_loading = false;
			}
			var built = Objects.Skip(first).ToList();
			ActivationChanged(built, new List<GameObject>());
		}

		public static void Frame(float deltaTime)
		{
			var scenes = PendingScenes.ToList();
			PendingScenes.Clear();
			scenes.ForEach(LoadScene);
			_frame++;
			Time.deltaTime = deltaTime;
			Clock += deltaTime;
			Time.time = (float)Clock;
			// Physics is stepped once per frame and no FixedUpdate message is sent, unlike Unity,
			// which runs its fixed-step loop zero or more times in a frame.
			Physics.Step();
			var behaviours = ActiveBehaviours();
			foreach (var b in behaviours.Where(b => !b.started))
			{
				b.started = true;
				Send(b, "Start");
			}
			foreach (var b in behaviours.Where(b => b.started))
			{
				if (IsRunning(b))
				{
					Send(b, "Update");
				}
			}
			ResumeCoroutines(false);
			foreach (var b in ActiveBehaviours().Where(b => b.started))
			{
				Send(b, "LateUpdate");
			}
			ResumeCoroutines(true);
			var destroyed = DestroyQueue.ToList();
			DestroyQueue.Clear();
			destroyed.ForEach(DestroyNow);
			KeysDown.Clear();
			Axes.Remove("Mouse X");
			Axes.Remove("Mouse Y");
		}

		private static bool IsRunning(MonoBehaviour b)
		{
			return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
		}

		private static List<MonoBehaviour> ActiveBehaviours()
		{
			return Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().Where(IsRunning).ToList();
		}

		#region Input

		public static void PressKey(KeyCode key)
		{
			KeysDown.Add(key);
		}

		public static void HoldKey(KeyCode key, bool held)
		{
			if (held)
			{
				KeysHeld.Add(key);
			}
			else
			{
				KeysHeld.Remove(key);
			}
		}

		/// <summary>Sets an axis; Mouse X and Mouse Y last one frame.</summary>
		public static void SetAxis(string axis, float value)
		{
			Axes[axis] = value;
		}

		public static void SetMousePosition(Vector3 position)
		{
			MousePosition = position;
		}

		public static void MouseDown(GameObject target)
		{
			SendAll(target, "OnMouseDown");
		}

		public static void MouseDrag(GameObject target)
		{
			SendAll(target, "OnMouseDrag");
		}

		public static void MouseUp(GameObject target)
		{
			SendAll(target, "OnMouseUp");
		}

		/// <summary>Clicks a button as the UI would: only a visible, enabled and interactable one.</summary>
		public static bool Click(UI.Button button)
		{
			if (!IsVisible(button.gameObject) || !button.enabled || !button.interactable)
			{
				return false;
			}
			button.onClick.Invoke();
			return true;
		}

		/// <summary>Types text into a field as a user would, then ends the edit.</summary>
		public static bool Type(TMPro.TMP_InputField field, string text)
		{
			if (!IsVisible(field.gameObject) || field.readOnly)
			{
				return false;
			}
			field.Type(text);
			return true;
		}

		#endregion

		public static bool IsVisible(GameObject g)
		{
			if (!g.activeInHierarchy)
			{
				return false;
			}
			for (var t = g.transform; t != null; t = t.parent)
			{
				if (t.localScale.x == 0 || t.localScale.y == 0 || t.localScale.z == 0)
				{
					return false;
				}
			}
			return true;
		}

		public static List<GameObject> Roots()
		{
			return Objects.Where(g => g.transform.parent == null).ToList();
		}

		/// <summary>Destroys everything and makes the game's static fields fresh, for the next test.</summary>
		public static void Reset()
		{
			foreach (var g in Roots())
			{
				DestroyNow(g);
			}
			Objects.Clear();
			Scenes.Clear();
			PendingScenes.Clear();
			Coroutines.Clear();
			DestroyQueue.Clear();
			KeysDown.Clear();
			KeysHeld.Clear();
			Axes.Clear();
			Physics.Contacts.Clear();
			Clock = 0;
			_frame = 0;
			Time.time = 0;
			QuitRequested = false;
			foreach (var type in AppDomain.CurrentDomain.GetAssemblies().Where(a => a != typeof(Host).Assembly).SelectMany(SafeTypes))
			{
				for (var t = type; t != null && typeof(Object).IsAssignableFrom(t) && t.Assembly != typeof(Host).Assembly; t = t.BaseType)
				{
					foreach (var field in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (!field.IsInitOnly && !field.IsLiteral && !t.ContainsGenericParameters)
						{
							field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
						}
					}
				}
			}
		}

		private static IEnumerable<Type> SafeTypes(Assembly assembly)
		{
			try
			{
				return assembly.GetTypes();
			}
			catch (ReflectionTypeLoadException e)
			{
				return e.Types.Where(t => t != null);
			}
		}

		#region Lifecycle and messages

		internal static IEnumerable<GameObject> Subtree(GameObject root)
		{
			yield return root;
			foreach (var child in root.transform.children.ToList())
			{
				foreach (var g in Subtree(child.gameObject))
				{
					yield return g;
				}
			}
		}

		internal static void Added(Component component)
		{
			if (!_loading && component.gameObject.activeInHierarchy)
			{
				Wake(component);
			}
		}

		internal static void ActivationChanged(IEnumerable<GameObject> objects, List<GameObject> wasActive)
		{
			foreach (var g in objects.ToList())
			{
				bool isActive = g.activeInHierarchy;
				if (isActive == wasActive.Contains(g))
				{
					continue;
				}
				foreach (var c in g.components.ToList())
				{
					if (isActive)
					{
						Wake(c);
					}
					else if (c.awoken && (!(c is Behaviour b) || b.enabled))
					{
						Send(c, "OnDisable");
					}
				}
			}
		}

		private static void Wake(Component c)
		{
			if (_loading || c.destroyed || !c.gameObject.activeInHierarchy)
			{
				return;
			}
			if (!c.awoken)
			{
				c.awoken = true;
				Send(c, "Awake");
			}
			if (!(c is Behaviour b) || b.enabled)
			{
				Send(c, "OnEnable");
			}
		}

		private static MethodInfo FindMethod(Type type, string name, int parameters)
		{
			if (!Methods.TryGetValue((type, name), out var method))
			{
				for (var t = type; t != null && method == null; t = t.BaseType)
				{
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
				}
				Methods[(type, name)] = method;
			}
			return method;
		}

		internal static void Send(Component target, string name, params object[] args)
		{
			var method = FindMethod(target.GetType(), name, args.Length);
			if (method == null || target.destroyed)
			{
				return;
			}
			try
			{
				var result = method.Invoke(target, args);
				if (result is IEnumerator routine && target is MonoBehaviour behaviour)
				{
					StartCoroutine(behaviour, routine);
				}
			}
			catch (TargetInvocationException e)
			{
				PrintException(e.InnerException);
			}
		}

		internal static void SendAll(GameObject target, string name, params object[] args)
		{
			foreach (var c in target.components.ToList())
			{
				Send(c, name, args);
			}
		}

		internal static void PrintException(Exception e)
		{
			Output("[exception] " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n').FirstOrDefault()?.Trim());
		}

		#endregion

		#region Coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var coroutine = new Coroutine { owner = owner, routine = routine };
			if (Step(coroutine))
			{
				Coroutines.Add(coroutine);
			}
			return coroutine;
		}

		private static bool Step(Coroutine c)
		{
			try
			{
				if (!c.routine.MoveNext())
				{
					return false;
				}
			}
			catch (Exception e)
			{
				PrintException(e);
				return false;
			}
			c.wait = c.routine.Current;
			c.frame = _frame;
			if (c.wait is WaitForSeconds w)
			{
				c.resumeAt = Clock + w.seconds - 1e-6;
			}
			return true;
		}

		private static void ResumeCoroutines(bool endOfFrame)
		{
			foreach (var c in Coroutines.ToList())
			{
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
				{
					Coroutines.Remove(c);
					continue;
				}
				// A yielded value that is neither WaitForSeconds nor WaitForEndOfFrame, including
				// a nested coroutine, resumes on the next frame, unlike Unity, which waits until a
				// yielded coroutine finishes.
				bool ready = endOfFrame ? c.wait is WaitForEndOfFrame
					: !(c.wait is WaitForEndOfFrame) && c.frame < _frame && (!(c.wait is WaitForSeconds) || Clock >= c.resumeAt);
				if (ready && !Step(c))
				{
					Coroutines.Remove(c);
				}
			}
		}

		#endregion

		#region Destroy

		internal static void QueueDestroy(Object obj)
		{
			DestroyQueue.Add(obj);
		}

		private static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
			{
				return;
			}
			if (obj is GameObject g)
			{
				foreach (var child in g.transform.children.ToList())
				{
					DestroyNow(child.gameObject);
				}
				bool wasActive = g.activeInHierarchy;
				foreach (var c in g.components.ToList())
				{
					DestroyComponent(c, wasActive);
				}
				g.transform.parent?.children.Remove(g.transform);
				g.destroyed = true;
				Objects.Remove(g);
			}
			else if (obj is Component c)
			{
				DestroyComponent(c, c.gameObject.activeInHierarchy);
				c.gameObject.components.Remove(c);
			}
			else
			{
				obj.destroyed = true;
			}
		}

		private static void DestroyComponent(Component c, bool wasActive)
		{
			if (c.destroyed)
			{
				return;
			}
			if (c.awoken && wasActive && (!(c is Behaviour b) || b.enabled))
			{
				Send(c, "OnDisable");
			}
			if (c.awoken)
			{
				Send(c, "OnDestroy");
			}
			c.destroyed = true;
		}

		#endregion

		#region Instantiate

		internal static T Clone<T>(T original, Transform parent) where T : Object
		{
			GameObject source = original is Component component ? component.gameObject : (GameObject)(Object)original;
			var map = new Dictionary<Object, Object>();
			bool loading = _loading;
			_loading = true;
			GameObject copy;
			try
			{
				copy = CloneTree(source, map);
				foreach (var pair in map.ToList())
				{
					if (pair.Key is Component from && !(from is Transform))
					{
						CopyFields(from, (Component)pair.Value, map);
					}
				}
			}
			finally
			{
				_loading = loading;
			}
			copy.name = source.name + "(Clone)";
			if (parent != null)
			{
				copy.transform.SetParent(parent, false);
			}
			else
			{
				copy.transform.position = source.transform.position;
				copy.transform.rotation = source.transform.rotation;
			}
			ActivationChanged(Subtree(copy), new List<GameObject>());
			return (T)map[original];
		}

		private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
			copy.active = source.active;
			copy.tag = source.tag;
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			if (source.transform is RectTransform rect)
			{
				((RectTransform)copy.transform).sizeDelta = rect.sizeDelta;
			}
			foreach (var c in source.components.Where(c => !(c is Transform) && !c.destroyed))
			{
				var clone = (Component)Activator.CreateInstance(c.GetType());
				copy.Attach(clone);
				map[c] = clone;
			}
			foreach (var child in source.transform.children)
			{
				CloneTree(child.gameObject, map).transform.SetParent(copy.transform, false);
			}
			return copy;
		}

		private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			bool engineType = from.GetType().Assembly == typeof(Host).Assembly;
			for (var t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (engineType || field.IsPublic || field.IsDefined(typeof(SerializeField), false))
					{
						field.SetValue(to, Remap(field.GetValue(from), map));
					}
				}
			}
			if (from is Behaviour b)
			{
				((Behaviour)to).enabled = b.enabled;
			}
		}

		private static object Remap(object value, Dictionary<Object, Object> map)
		{
			switch (value)
			{
				case Object o:
					return map.TryGetValue(o, out var mapped) ? mapped : o;
				case Events.UnityEventBase e:
					return e.CloneFor(map);
				case Array array:
					var arrayCopy = (Array)array.Clone();
					for (int i = 0; i < arrayCopy.Length; i++)
					{
						arrayCopy.SetValue(Remap(arrayCopy.GetValue(i), map), i);
					}
					return arrayCopy;
				case IList list when value.GetType().IsGenericType:
					var listCopy = (IList)Activator.CreateInstance(value.GetType());
					foreach (var item in list)
					{
						listCopy.Add(Remap(item, map));
					}
					return listCopy;
				default:
					// A value of any other reference type, such as a plain class instance, ends up
					// shared by original and clone, unlike Unity, which gives the clone its own
					// copy of a serializable class.
					return value;
			}
		}

		#endregion
	}
}
