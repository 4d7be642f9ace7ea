/*
 * Base class for objects the player repairs by looking at them and pressing R.
 */
using UnityEngine;

public class RaycastableObject : MonoBehaviour
{
    protected bool m_isBroken = true;
    protected bool m_isBeingLookedAt;

    public virtual void IsLookingAt()
    {
        m_isBeingLookedAt = true;
        if (m_isBroken)
        {
            SpaceshipController.Instance.InteractionLabel.text = "Press R to repair";
        }
    }

    public virtual void OnRepair()
    {

    }

    protected void Update()
    {
        if (Input.GetKeyDown(KeyCode.R))
        {
            if (m_isBeingLookedAt)
            {
                if (m_isBroken)
                {
                    // Cleared before OnRepair, so later presses do nothing unless a subclass sets
                    // it again.
                    m_isBroken = false;
                    OnRepair();
                }
            }
        }
        // The look flag lasts one frame, so IsLookingAt must keep being called for R to register.
        m_isBeingLookedAt = false;
    }
}
