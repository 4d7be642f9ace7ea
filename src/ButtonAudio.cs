/*
 * Plays a click clip through the shared SoundManager each time the Button on the same GameObject
 * is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonAudio : MonoBehaviour
{
	public AudioClip AudioButtonClick;

	private Button _button;

	private void Awake()
	{
		if(_button == null)
		{
			_button = GetComponent<Button>();
		}
	}

	/// <summary>
	/// Awake has already cached the Button, and the listener is removed again in OnDisable, so
	/// re-enabling does not stack a second subscription.
	/// </summary>
	private void OnEnable()
	{
		if (_button != null)
		{
			_button.onClick.AddListener(PlayButtonSound);
		}
	}

	private void OnDisable()
	{
		if (_button != null)
		{
			_button.onClick.RemoveListener(PlayButtonSound);
		}
	}

	public void PlayButtonSound()
	{
		SoundManager.Instance.PlaySound(AudioButtonClick);
	}
}
