/*
 * A fuse socket. When a released Fusible touches it, the socket snaps the fuse to its own x and y
 * at z 0.3, disables its collider, adds FusibleValue to the panel sum, and registers itself on the
 * fuse. EnableCollider reverses this when the fuse is detached.
 */
using UnityEngine;

public class FusibleInput : MonoBehaviour
{
    public float FusibleValue = 3f;
    private bool _activated;

    void OnCollisionStay(Collision other)
    {
        if(other.gameObject.GetComponent<Fusible>() != null)
        { 
            if (other.gameObject.GetComponent<Fusible>().isMouseUp())
            {
                if (!_activated)
                {
                    Fusible fusible = other.gameObject.GetComponent<Fusible>();
                    Vector3 newPosition = new Vector3(transform.position.x, transform.position.y, 0.3f);

                    fusible.SnapTo(newPosition);
                    _activated = true;
                    GetComponent<BoxCollider>().enabled = false;
                    FusiblePanel.Instance.AddValue(FusibleValue);
                    fusible.PlugFusible(this);
                }
            }

        }
    }


    public void EnableCollider()
    {
        GetComponent<BoxCollider>().enabled = true;
        _activated = false;
        FusiblePanel.Instance.RemoveValue(FusibleValue);
    }
}
