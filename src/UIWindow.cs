/*
 * Defines three animation events, which set a target active, play a clip, or invoke a UnityEvent,
 * plus a window base class. UIWindow treats its first child as content. Showing registers the
 * window with UIManager, calls OnShow, activates the content and plays the in-transition. Hiding
 * unregisters it, calls OnHide and plays the out-transition. The content stays on until that
 * animation ends, when LateUpdate turns it off and calls OnHidden.
 */
using UnityEngine;
using UnityEngine.Events;
using Norvatra.UIAnimations;
using AnimationEvent = Norvatra.UIAnimations.AnimationEvent;

/// <summary>
/// Toggle flips the target's own active state, so it works under an inactive parent too.
/// </summary>
public class AnimationEventSetActive : AnimationEvent
{
	public enum SetActiveAction { Active, Deactivate, Toggle }
	[HideInInspector]
	public SetActiveAction ActionSetActive;

	public override void ExecuteEvent()
	{
		GameObject obj = GetTarget<Transform>().gameObject;
		if (ActionSetActive == SetActiveAction.Active)
		{
			obj.SetActive(true);
		}
		else if (ActionSetActive == SetActiveAction.Deactivate)
		{
			obj.SetActive(false);
		}
		else if (ActionSetActive == SetActiveAction.Toggle)
		{
			obj.SetActive(!obj.activeSelf);
		}
	}
}

public class AnimationEventSound : AnimationEvent
{
	[HideInInspector]
	public AudioClip AudioClip;

	public override void ExecuteEvent()
	{
		SoundManager.Instance.PlaySound(AudioClip);
	}
}

public class AnimationEventTrigger : AnimationEvent
{
	public UnityEvent Event;

	public override void ExecuteEvent()
	{
		Event.Invoke();
	}
}

public class UIWindow : MonoBehaviour
{
	[Header("UI Window")]
	[Tooltip("Set the same group for UI screens among which only one screen can be shown a time (ie tabs)")]
	public UIWindowGroup UIWindowGroup;
	[Tooltip("Animation to be played when the window becomes visible (in transition) and when it becomes not visible (out transition)")]
	public AnimationUnit TransitionAnimation;

	private bool _isVisible;
	private bool _inited;

	protected GameObject _content;
	protected bool _contentIsSet;

	public bool IsAnimating
	{
		get
		{
			return TransitionAnimation != null && TransitionAnimation.IsPlaying();
		}
	}

	protected virtual GameObject Content
	{
		get
		{
			if (!_contentIsSet)
			{
				_contentIsSet = true;
				// The first child is cached on the first read, so the window must have at least
				// one child by then.
				_content = transform.GetChild(0).gameObject;
			}
			return _content;
		}
	}

	protected virtual void LateUpdate()
	{
		bool oldActive = Content.activeInHierarchy;
		// Content stays on while the out-transition plays; OnHidden fires on the frame the content
		// goes from active to inactive.
		Content.SetActive(_isVisible || IsAnimating);
		if (oldActive && !Content.activeInHierarchy)
		{
			OnHidden();
		}
	}

	public bool IsVisible
	{
		get
		{
			return _isVisible;
		}
		set
		{
			// The first assignment always runs, even for false, so an initial Hide still
			// unregisters and plays the out-transition; later repeats of the same value are
			// ignored.
			if (value == IsVisible && _inited)
			{
				return;
			}
			_inited = true;
			_isVisible = value;
			if (value)
			{
				UIManager.Instance.RegisterActiveWindow(this);
				OnShow();
				Content.SetActive(true);
				if (TransitionAnimation != null)
				{
					TransitionAnimation.Play(true);
				}
			}
			else
			{
				UIManager.Instance.UnregisterActiveWindow(this);
				OnHide();
				if (TransitionAnimation != null)
				{
					TransitionAnimation.Play(false);
				}
			}
		}
	}

	public virtual void Show()
	{
		IsVisible = true;
	}

	public virtual void Hide()
	{
		IsVisible = false;
	}

	public virtual void Toggle()
	{
		IsVisible = !IsVisible;
	}

	

	public virtual void Back()
	{

	}

	protected virtual void OnShow()
	{
	}

	protected virtual void OnHide()
	{
	}

	protected virtual void OnHidden()
	{
	}
}
