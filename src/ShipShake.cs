/*
 * Jitters the object every frame around its Start-time local position by a random offset within
 * ±Amplitude on each axis.
 */
using System;
using UnityEngine;

public class ShipShake : MonoBehaviour
{
    public Vector3 Amplitude = Vector3.one;
    private Vector3 _defaultPosition;

    private void Start()
    {
        _defaultPosition = transform.localPosition;
    }

    void Update()
    {
        var shake = new Vector3
        {
            x = UnityEngine.Random.Range(-Amplitude.x, Amplitude.x),
            y = UnityEngine.Random.Range(-Amplitude.y, Amplitude.y),
            z = UnityEngine.Random.Range(-Amplitude.z, Amplitude.z),
        };

        // Each offset replaces the last one, so the object never drifts.
        transform.localPosition = _defaultPosition + shake;
    }
}
