/*
 * A draggable fuse. Pressing lifts it 0.1 on z and records the cursor offset, so dragging keeps
 * the grab point under the cursor; releasing lowers it and flags it for FusibleInput to snap into
 * a socket. Once snapped, it is flipped and cannot be dragged until it is pressed again, which
 * detaches it from its socket.
 */
using UnityEngine;

public class Fusible : MonoBehaviour
{

    Vector3 screenPoint;
    Vector3 offset;
    private bool _mouseUp;
    private bool _isRotated;
    private FusibleInput _fusibleInput;

    private float _startZ;


    // Start is called before the first frame update
    void Start()
    {
        _startZ = transform.position.z;
    }



    void OnMouseDown()
    {
        // The fuse's screen depth is reused as the depth for converting the cursor back to world
        // space while dragging.
        screenPoint = Camera.main.WorldToScreenPoint(transform.position);
        transform.position += new Vector3(0f,0f,0.1f);
        _mouseUp = false;
        if (_isRotated && _fusibleInput != null) //detach 
        {
            _fusibleInput.EnableCollider();
            transform.localEulerAngles = new Vector3(0f, 0f, 0f);
            _isRotated = false;
            // This replaces the lift above, so the detached fuse sits 0.1 above its starting z
            // instead of relative to the socket depth; the following release lowers it back to the
            // starting z.
            transform.position = new Vector3(transform.position.x, transform.position.y, _startZ + 0.1f);
        }
        offset = transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));
    }

    void OnMouseDrag()
    {
        if (!_isRotated)
        {
            Vector3 curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);
            Vector3 curPosition = Camera.main.ScreenToWorldPoint(curScreenPoint) + offset;
            transform.position = curPosition;
        }
    }

    private void OnMouseUp()
    {
        if (!_isRotated)
        {
            transform.position = transform.position - new Vector3(0f, 0f, 0.1f);
            _mouseUp = true;
        }
    }

    public bool isMouseUp()
    {
        return _mouseUp;
    }

    public void SnapTo(Vector3 position)
    {
        transform.localEulerAngles = new Vector3(-180f, 0f, 0f);
        _isRotated = true;
        transform.position = position;
    }

    public void PlugFusible(FusibleInput fusibleInput)
    {
        _fusibleInput = fusibleInput;
    }

}
