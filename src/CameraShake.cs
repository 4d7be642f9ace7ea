/*
 * Shakes the object about its starting local position for a set time after Shake is called. Each
 * frame it scales a random offset within ±Amplitude per axis by the multiplier and by
 * ProgressCurve, sampled at the fraction of the duration that has passed.
 */
using System;
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    public AnimationCurve ProgressCurve;

    public Vector3 Amplitude = Vector3.one;

    private bool _isShaking;
    private float _timer;
    private float _duration;
    private float _amplitudeMultiplier;
    private Vector3 _defaultPosition;

    void Awake()
    {
        _defaultPosition = transform.localPosition;
    }

    public void Shake(float duration = 0.5f, float amplitudeMultiplier = 1)
    {
        _timer = 0;
        _isShaking = true;
        _duration = duration;
        _amplitudeMultiplier = amplitudeMultiplier;
    }

    void Update()
    {
        if (!_isShaking)
        {
            return;
        }

        _timer += Time.unscaledDeltaTime;
        // Unscaled time keeps the shake running even when timeScale is zero. With a duration of
        // 0.5 and 0.25 seconds elapsed, the curve is read at 0.5.
        var progress = ProgressCurve.Evaluate(Mathf.Clamp(_timer / _duration, 0, 1));

        var shake = new Vector3
        {
            x = UnityEngine.Random.Range(-Amplitude.x, Amplitude.x),
            y = UnityEngine.Random.Range(-Amplitude.y, Amplitude.y),
            z = UnityEngine.Random.Range(-Amplitude.z, Amplitude.z),
        } * _amplitudeMultiplier * progress;

        transform.localPosition = _defaultPosition + shake;
        // The final frame's offset stays applied, so the object returns to rest only if the curve
        // is zero at 1.
        if (_timer > _duration)
        {
            _isShaking = false;
        }
    }
}
