/*
 * Drives one arm through a stroke. Rotate sets the arm's two Euler angles from whole degrees and
 * records the telescopic part's current local Y as its rest height. MoveArm starts an extension,
 * and Update eases the telescopic transform toward TargetTelescopicY and then back to that rest
 * height. DontLerpBackward, called on contact with a target, stops the return stroke and sets
 * IsArmSuccess. The three booleans form the stroke state that CanAction reads.
 */
using UnityEngine;
using NORSAREL.Utils;

public class ArmMove : MonoBehaviour
{
    public int[] BoundsX = new int[2];

    public int[] BoundsY = new int[2];

    public Transform TransformRotatedX;

    bool _isLerpingToTarget = false;
    bool _isLerpingBackward = true;

    bool _canLerpBackward = false;

    public Transform TelescopicArm;
    public float TargetTelescopicY = 2.85f;

    float _initTargetY;

    public bool IsArmSuccess { get; set; } = false;

    public void Rotate(float X, float Y)
    {
        // Casting truncates toward zero, so 45.9 becomes 45 and -10.7 becomes -10.
        X = (int)X;
        Y = (int)Y;

        // Rotation around Y
        transform.localEulerAngles = new Vector3(Y, 0, 0);

        // Rotation around X
        TransformRotatedX.localEulerAngles = new Vector3(0, 0, X);

        // Taken after each rotation; the return stroke aims at this height, so rotating
        // mid-extension moves the rest point to wherever the arm is.
        _initTargetY = TelescopicArm.localPosition.y;
    }

    // Update is called once per frame
    void Update()
    {
        if (_isLerpingToTarget)
        {
            Vector3 pos = new Vector3(0, TargetTelescopicY, 0);
            // Covers 4*deltaTime of the remaining gap each frame, about 6.7% at 60 fps, so it only
            // approaches the target; the 0.2 tolerance below ends the stroke.
            TelescopicArm.localPosition = Vector3.Lerp(TelescopicArm.localPosition, pos, 4 * Time.deltaTime);
            if (TelescopicArm.localPosition.y >= TargetTelescopicY - 0.2f)
            {
                _isLerpingToTarget = false;
                _canLerpBackward = true;
            }
        }

        // Runs only after the forward stroke has finished and while DontLerpBackward has not been
        // called; getting within 0.01 of the rest height ends the cycle.
        if (_canLerpBackward && _isLerpingBackward)
        {
            Vector3 pos = new Vector3(0, _initTargetY, 0);
            TelescopicArm.localPosition = Vector3.Lerp(TelescopicArm.localPosition, pos, 4 * Time.deltaTime);
            if (TelescopicArm.localPosition.y <= _initTargetY + 0.01f)
            {
                _isLerpingToTarget = false;
                _isLerpingBackward = true;
                _canLerpBackward = false;
            }
        }
    }

    public void MoveArm()
    {
        _isLerpingToTarget = true;
    }

    public void DontLerpBackward()
    {
        _isLerpingBackward = false;
        IsArmSuccess = true;
    }

    public bool CanAction()
    {
        // True when no forward stroke is running and no return stroke is pending, for example when
        // idle or after a target stopped the return.
        return !_isLerpingToTarget && (!_isLerpingBackward || !_canLerpBackward);
    }
}
