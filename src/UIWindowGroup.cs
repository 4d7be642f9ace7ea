/*
 * Collects, once, the child windows that name this group, then returns the first visible one or
 * hides them all.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIWindowGroup : MonoBehaviour
{
	private bool _isWindowsInGroupSet;
	private UIWindow[] _windowsInGroup;
	public UIWindow[] WindowsInGroup
	{
		get
		{
			if (!_isWindowsInGroupSet)
			{
				List<UIWindow> list = new List<UIWindow>();
				// Inactive children are included, and the result is cached, so windows added later
				// are not picked up.
				list.AddRange(GetComponentsInChildren<UIWindow>(true));
				for (int i = 0; i < list.Count; i++)
				{
					if (list[i].UIWindowGroup != this)
					{
						list.RemoveAt(i);
						// Stepping back after a removal makes sure the element that shifted into
						// this index is still checked.
						i--;
					}
				}
				_windowsInGroup = list.ToArray();
				_isWindowsInGroupSet = true;
			}
			return _windowsInGroup;
		}
	}

	public UIWindow CurrentOpenedWindow()
	{
		// Returns the first visible window in child order, or null if none is visible.
		foreach (var wIG in WindowsInGroup)
		{
			if (wIG.IsVisible)
			{
				return wIG;
			}
		}
		return null;
	}

	public void CloseAllWindows()
	{
		foreach (var wIG in WindowsInGroup)
		{
			wIG.Hide();
		}
	}
}
