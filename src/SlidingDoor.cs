/*
 * A two-leaf door animated in Update. Open slides the left leaf toward x -130 and the right toward
 * 130 at 100 units per second; Close slides them back to -60 and 60. ForceClose latches closing,
 * and later Opens are overridden. Opening removes child ParticleSystem components and plays the
 * door sound only the first time.
 */
using UnityEngine;

public class SlidingDoor : MonoBehaviour
{
    public Transform LeftDoor;
    public Transform RightDoor;

    private bool m_isOpening;
    private bool m_isClosing;
    private bool m_forceClose;
    private bool m_playedOpenSound;

    public void Open()
    {
        m_isClosing = false;
        m_isOpening = true;

        foreach (var c in GetComponentsInChildren<ParticleSystem>())
        {
            Destroy(c);
        }

        if (!m_playedOpenSound)
        {
            SoundManager.Instance.PlaySound("DoorOpen", 1f);
            m_playedOpenSound = true;
        }
    }

    public void Close()
    {
        m_isOpening = false;
        m_isClosing = true;
    }

    public void ForceClose()
    {
        m_forceClose = true;
    }

    private void Update()
    {
        if (m_isOpening && !m_forceClose)
        {
            // Each leaf stops once past its bound, so it can overshoot by one frame's movement,
            // about 3.3 units at 30 fps.
            if (LeftDoor.localPosition.x > -130)
            {
                LeftDoor.localPosition += new Vector3(-Time.deltaTime * 100f, 0f, 0f);
            }
            if (RightDoor.localPosition.x < 130)
            {
                RightDoor.localPosition += new Vector3(Time.deltaTime * 100f, 0f, 0f);
            }
        }

        if (m_isClosing || m_forceClose)
        {
            if (LeftDoor.localPosition.x < -60)
            {
                LeftDoor.localPosition -= new Vector3(-Time.deltaTime * 100f, 0f, 0f);
            }
            if (RightDoor.localPosition.x > 60)
            {
                RightDoor.localPosition -= new Vector3(Time.deltaTime * 100f, 0f, 0f);
            }
        }
    }
}
