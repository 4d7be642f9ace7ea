/*
 * A target that turns green while something collides with it and white otherwise. It exposes the
 * contact as IsReach and stops the touching arm's return stroke.
 */
using UnityEngine;

public class ArmTarget : MonoBehaviour
{
    public bool IsReach { get; set; }

    void Start()
    {
        GetComponent<Renderer>().material.SetColor("_Color", Color.white);
    }

    void OnCollisionEnter(Collision other)
    {
        Debug.Log("Enter");
        GetComponent<Renderer>().material.SetColor("_Color", Color.green);
        // Climbs three parents up from the colliding transform to reach the ArmMove that owns it.
        other.transform.parent.parent.parent.GetComponent<ArmMove>().DontLerpBackward();
        IsReach = true;
    }

    void OnCollisionExit(Collision other)
    {
        GetComponent<Renderer>().material.SetColor("_Color", Color.white);
        IsReach = false;
    }
}
