using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Camera of the non-AR view: it orbits targetPos when dragged with the mouse or one finger (a drag
/// begun on empty space, not on the UI or on a model the lesson drags) and zooms with the wheel or a
/// two-finger pinch, looking at the target.
/// </summary>
public class CameraRotateAround : MonoBehaviour
{
    public Transform targetPos;
    public float rotateSpeed = 5f;
    public float zoomSpeed = 2f;
    public float minDistance = 0.5f;
    public float maxDistance = 20f;
    public float minPitch = -10f;
    public float maxPitch = 80f;

    private float distance = 5f;
    private float yaw;
    private float pitch;
    private bool orbiting;

    /// <summary>
    /// Keeps the camera's present angle and distance to the target; a camera standing on the
    /// target is moved back to the default distance.
    /// </summary>
    public void InitCameraRotateAround()
    {
        if (targetPos == null)
        {
            return;
        }
        float d = Vector3.Distance(transform.position, targetPos.position);
        distance = Mathf.Clamp(d > 0.001f ? d : distance, minDistance, maxDistance);
        Vector3 angles = transform.eulerAngles;
        yaw = angles.y;
        pitch = angles.x > 180 ? angles.x - 360 : angles.x;
        applyOrbit();
    }

    void LateUpdate()
    {
        if (targetPos == null)
        {
            return;
        }
        float y = yaw, p = pitch, d = distance;
        if (Input.touchCount == 1)
        {
            Touch t = Input.GetTouch(0);
            if (t.phase == TouchPhase.Began)
            {
                orbiting = !onSomething(t.position);
            }
            else if (t.phase == TouchPhase.Moved && orbiting)
            {
                yaw += t.deltaPosition.x * rotateSpeed * 0.1f;
                pitch -= t.deltaPosition.y * rotateSpeed * 0.1f;
            }
        }
        else if (Input.touchCount == 2)
        {
            Touch t0 = Input.GetTouch(0);
            Touch t1 = Input.GetTouch(1);
            // The change of the finger spacing since the last frame zooms in or out.
            float now = (t0.position - t1.position).magnitude;
            float before = ((t0.position - t0.deltaPosition) - (t1.position - t1.deltaPosition)).magnitude;
            distance -= (now - before) * zoomSpeed * 0.01f;
        }
        else if (Input.GetMouseButtonDown(0))
        {
            orbiting = !onSomething(Input.mousePosition);
        }
        else if (Input.GetMouseButton(0) && orbiting)
        {
            yaw += Input.GetAxis("Mouse X") * rotateSpeed;
            pitch -= Input.GetAxis("Mouse Y") * rotateSpeed;
        }
        distance -= Input.GetAxis("Mouse ScrollWheel") * zoomSpeed;
        if (yaw != y || pitch != p || distance != d)
        {
            applyOrbit();
        }
    }

    // A press on the UI or on a collider belongs to the lesson, not to the view.
    private bool onSomething(Vector2 screen)
    {
        return (EventSystem.current != null && EventSystem.current.IsPointerOverGameObject())
            || Physics.Raycast(GetComponent<Camera>().ScreenPointToRay(screen));
    }

    private void applyOrbit()
    {
        pitch = Mathf.Clamp(pitch, minPitch, maxPitch);
        distance = Mathf.Clamp(distance, minDistance, maxDistance);
        Quaternion rotation = Quaternion.Euler(pitch, yaw, 0);
        transform.rotation = rotation;
        transform.position = targetPos.position - rotation * Vector3.forward * distance;
    }
}
