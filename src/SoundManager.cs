using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the game's sounds as one shots, by clip or by name, and returns the clip's length so that callers
/// can space repeats.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class SoundManager : MonoBehaviour
{
	public List<AudioClip> Clips = new List<AudioClip>();

	private AudioSource _audioSource;

	public static SoundManager Instance { get; private set; }

	private void Awake()
	{
		Instance = this;
		_audioSource = GetComponent<AudioSource>();
	}

	public float PlaySound(string name, float volume = 1f)
	{
		AudioClip clip = Clips.Find(c => c.name == name);
		if (clip == null)
		{
			Debug.LogWarning("Sound not found: " + name);
			return 0f;
		}
		return PlaySound(clip, volume);
	}

	public float PlaySound(AudioClip clip, float volume = 1f)
	{
		_audioSource.PlayOneShot(clip, volume);
		return clip.length;
	}
}
