// Stand-in for Unity's runtime services (Time, Input, KeyCode, Debug, Application, SceneManager) and the
// inspector attributes: plain, only what the game calls. Host sets their values each frame.
using System;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get { return deltaTime; } }
		public static float time { get; internal set; }
		public static float unscaledTime { get { return time; } }
		public static float fixedUnscaledDeltaTime { get { return 0.02f; } }
	}

	public enum KeyCode
	{
		None, Return, Escape, Tab, Space, Backspace, A, D, R, S, W,
		F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12
	}

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key)
		{
			return Host.KeysDown.Contains(key);
		}

		public static bool GetKey(KeyCode key)
		{
			return Host.KeysDown.Contains(key) || Host.KeysHeld.Contains(key);
		}

		/// <summary>Horizontal and Vertical come from A/D and S/W unless set; the mouse axes from Host.</summary>
		public static float GetAxis(string axisName)
		{
			if (Host.Axes.TryGetValue(axisName, out float value))
			{
				return value;
			}
			switch (axisName)
			{
				case "Horizontal":
					return (GetKey(KeyCode.D) ? 1 : 0) - (GetKey(KeyCode.A) ? 1 : 0);
				case "Vertical":
					return (GetKey(KeyCode.W) ? 1 : 0) - (GetKey(KeyCode.S) ? 1 : 0);
				default:
					// An axis name that is not set gives 0 here; Unity throws an ArgumentException
					// for an axis missing from its input settings.
					return 0;
			}
		}

		public static Vector3 mousePosition
		{
			get { return Host.MousePosition; }
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Host.Output(message?.ToString());
		}

		public static void LogWarning(object message)
		{
			Host.Output("[warning] " + message);
		}

		public static void LogError(object message)
		{
			Host.Output("[error] " + message);
		}
	}

	public static class Application
	{
		public static bool isPlaying { get { return true; } }
		public static int targetFrameRate { get; set; } = -1;

		public static void Quit()
		{
			Host.Output("[application] Quit");
			Host.QuitRequested = true;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class TooltipAttribute : Attribute
	{
		public TooltipAttribute(string tooltip)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type m_Type;

		public RequireComponent(Type type)
		{
			m_Type = type;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single,
		Additive
	}

	public static class SceneManager
	{
		/// <summary>Runs the builder registered with Host.RegisterScene at the start of the next frame.</summary>
		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
		{
			// The mode is not passed on, so Additive loads are queued like Single ones; in Unity,
			// Additive keeps the scenes already loaded.
			Host.QueueScene(sceneBuildIndex);
		}
	}
}
