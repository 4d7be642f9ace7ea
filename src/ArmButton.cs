/*
 * A clickable switch that, when pressed, lowers its parent's Y scale by 0.1 from the scale
 * captured in Start, then restores it. On the same click it asks the ArmMove on the GameObject
 * named TargetName to extend its arm, but only if that arm reports CanAction.
 */
using UnityEngine;

public class ArmButton : MonoBehaviour
{
    public float BigArmScaleY = 6.84f;

    private bool _state;
    private Vector3 _initScale;
    private float _initArmScaleY;

    public string TargetName;

    // Start is called before the first frame update
    void Start()
    {
        _initScale = transform.parent.transform.localScale;
    }

    void OnMouseDown()
    {
        // Activation and deactivation run back to back within one click; the arm movement started
        // by ActivateSwitch carries on in ArmMove.Update.
        ActivateSwitch();
        DeactivateSwitch();
    }

    public void ActivateSwitch()
    {
        transform.parent.transform.localScale = new Vector3(transform.parent.transform.localScale.x, _initScale.y - 0.1f, transform.parent.transform.localScale.z);
        _state = true;

        var target = GameObject.Find(TargetName);
        if (target.GetComponent<ArmMove>().CanAction())
        {
            target.GetComponent<ArmMove>().MoveArm();
        }
    }

    public void DeactivateSwitch()
    {
        transform.parent.transform.localScale = _initScale;
        _state = false;
    }
}
