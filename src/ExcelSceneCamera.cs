/*
 * Each frame, sets the field of view to 60 once the cutscene is done and to 25 before that. It
 * also copies SinglePlayerCameraPositionAndRotation's local position and world rotation onto this
 * camera.
 */
using UnityEngine;

public class ExcelSceneCamera : MonoBehaviour
{
    public Transform SinglePlayerCameraPositionAndRotation;

    private Vector3 _multiPlayerCameraPosition;
    private Quaternion _multiPlayerCameraRotation;
    private Camera _camera;

    void Start()
    {
        _camera = GetComponent<Camera>();
        _multiPlayerCameraPosition = transform.localPosition;
        _multiPlayerCameraRotation = transform.rotation;
    }

    void Update()
    {
        _camera.fieldOfView = ContextManager.Instance.IsCutsceneDone ? 60 : 25;

        transform.localPosition = SinglePlayerCameraPositionAndRotation.localPosition;
        transform.rotation = SinglePlayerCameraPositionAndRotation.rotation;
    }
}
