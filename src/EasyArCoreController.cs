using UnityEngine;
using System;
using GoogleARCore;
using GoogleARCore.Examples.Common;
using UnityEngine.Serialization;

/// <summary>
/// Places mainObj once, on the first tap that hits a detected plane, and anchors it there; after
/// that, taps are ignored and only the sleep timeout keeps updating.
/// </summary>
public class EasyArCoreController : MonoBehaviour
{

    public Camera FirstPersonCamera;
    public GameObject mainObj;

    private const float k_PrefabRotation = 180.0f;
    private bool m_IsPlaced = false;

    [FormerlySerializedAs("触发事件")]
    [SerializeField]
    private ClickEvent placedEvent = new ClickEvent();

    public ClickEvent onPlacedAction
    {
        get { return placedEvent; }
        set { placedEvent = value; }
    }

    public bool isPalced()
    {
        return m_IsPlaced;
    }

    public void Update()
    {
        _UpdateApplicationLifecycle();

        if (m_IsPlaced)
        {
            return;
        }

        // If the player has not touched the screen, we are done with this update.
        Touch touch;
        // Only the Began phase of the first touch counts, so a held finger does not raycast again
        // every frame.
        if (Input.touchCount < 1 || (touch = Input.GetTouch(0)).phase != TouchPhase.Began)
        {
            return;
        }

        TrackableHit hit;
        TrackableHitFlags raycastFilter = TrackableHitFlags.PlaneWithinPolygon |
            TrackableHitFlags.PlaneWithinBounds;

        if (Frame.Raycast(touch.position.x, touch.position.y, raycastFilter, out hit))
        {
            // Use hit pose and camera pose to check if hittest is from the
            // back of the plane, if it is, no need to create the anchor.
            if ((hit.Trackable is DetectedPlane) &&
                Vector3.Dot(FirstPersonCamera.transform.position - hit.Pose.position,
                    hit.Pose.rotation * Vector3.up) < 0)
            {
                Debug.Log("Hit at back of the current DetectedPlane");
            }
            else
            {
                mainObj.SetActive(true);
                mainObj.transform.position = hit.Pose.position;
                mainObj.transform.rotation = hit.Pose.rotation;

                // Create an anchor to allow ARCore to track the hitpoint as understanding of
                // the physical world evolves.
                var anchor = hit.Trackable.CreateAnchor(hit.Pose);

                // Make model parnete to anchor.
                mainObj.transform.parent = anchor.transform;
                // Set only on a front-side hit, so a miss or a back-of-plane hit leaves the
                // controller waiting for another tap.
                m_IsPlaced = true;
                if (onPlacedAction != null)
                {
                    onPlacedAction.Invoke();
                }
            }
        }
    }

    /// <summary>
    /// The screen stays awake only while ARCore is tracking; otherwise the system sleep setting
    /// applies again.
    /// </summary>
    private void _UpdateApplicationLifecycle()
    {
        if (Session.Status != SessionStatus.Tracking)
        {
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
        }
        else
        {
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }
    }

    [Serializable]
    public class ClickEvent : UnityEngine.Events.UnityEvent
    {
        public ClickEvent()
        {
        }
    }

    private void OnDestroy()
    {
        // mainObj sits under an ARCore anchor after placement; it is moved to this object's parent
        // and then destroyed along with this controller.
        if (this.mainObj != null)
        {
            this.mainObj.transform.parent = this.transform.parent;
            UnityEngine.Object.Destroy(this.mainObj);
        }
    }
}
