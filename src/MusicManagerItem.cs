/*
 * Fades one AudioSource toward full or zero volume as Play and Stop set the target. The source
 * starts when its volume rises above zero and stops once the volume reaches zero.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class MusicManagerItem : MonoBehaviour
{

	private AudioSource _audioSource;
	private float _maxVolume;
	private bool _isPlaying;
	private float _lastSettingsVolume = -1f;

	private void Awake()
	{
		_audioSource = GetComponent<AudioSource>();
		// The inspector volume becomes the fade-in ceiling, and the source starts silent.
		_maxVolume = _audioSource.volume;
		_audioSource.volume = 0;
	}

	public void Play()
	{
		_isPlaying = true;
	}

	public void Stop()	
	{
		_isPlaying = false;
	}
	
	public bool IsPlaying {
		get {
			return _isPlaying;
		}
		set {
			_isPlaying = value;
		}
	}

	private void Update()
	{
		float currentModifier = 1f;
		float wantedVolume = _isPlaying ? _maxVolume * currentModifier : 0f;
		// On the first frame _lastSettingsVolume is -1, so a speed of 1000 snaps straight to the
		// target. After that, fading in runs at 0.5 per second and fading out at 4: a clip with a
		// ceiling of 1 takes 2 s to fade in and 0.25 s to fade out.
		float speed = currentModifier == _lastSettingsVolume ? (_isPlaying ? 0.5f : 4f) : 1000f;
		_audioSource.volume = Mathf.MoveTowards(_audioSource.volume, wantedVolume, Time.unscaledDeltaTime * speed);
		if (_audioSource.isPlaying && _audioSource.volume == 0)
		{
			_audioSource.Stop();
		}
		else if (!_audioSource.isPlaying && _audioSource.volume > 0)
		{
			_audioSource.Play();
		}	
		_lastSettingsVolume = currentModifier;
	}
}
