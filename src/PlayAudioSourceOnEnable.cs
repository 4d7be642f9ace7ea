/*
 * Restarts the required AudioSource each time this component is enabled.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class PlayAudioSourceOnEnable : MonoBehaviour
{
    void OnEnable()
    {
        GetComponent<AudioSource>().Play();
    }
}
