using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the open windows in the order they were shown. A window that is shown hides the other visible
/// windows of its UIWindowGroup; Escape calls Back() on the last window opened.
/// </summary>
public class UIManager : MonoBehaviour
{
	private readonly List<UIWindow> _openWindows = new List<UIWindow>();

	public static UIManager Instance { get; private set; }

	private void Awake()
	{
		Instance = this;
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && _openWindows.Count > 0)
		{
			_openWindows[_openWindows.Count - 1].Back();
		}
	}

	public void RegisterActiveWindow(UIWindow window)
	{
		if (window.UIWindowGroup != null)
		{
			foreach (var other in window.UIWindowGroup.WindowsInGroup)
			{
				if (other != window && other.IsVisible)
				{
					other.Hide();
				}
			}
		}
		_openWindows.Remove(window);
		_openWindows.Add(window);
	}

	public void UnregisterActiveWindow(UIWindow window)
	{
		_openWindows.Remove(window);
	}
}
