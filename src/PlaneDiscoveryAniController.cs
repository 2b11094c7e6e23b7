using GoogleARCore;
using System.Collections.Generic;
using UnityEngine;




/// <summary>
/// Controls the indicator in the examples scene.
/// </summary>
public class PlaneDiscoveryAniController : MonoBehaviour
{

    [Tooltip("The time to delay, after ARCore loses tracking of any planes, showing the plane discovery guide.")]
    /// <summary>
    /// The time to delay, after ARCore loses tracking of any planes, showing the plane
    /// discovery guide.
    /// </summary>
    public float DisplayGuideDelay = 3f;

    [Tooltip("The time to delay, after displaying the plane discovery guide, offering more detailed instructions on " + "how to find a plane.")]

    /// <summary>
    /// The time to delay, after displaying the plane discovery guide, offering more detailed instructions on
    /// how to find a plane.
    /// </summary>
    public float OfferDetailedInstructionsDelay = 8f;

    [SerializeField]
    private GameObject m_HandAnimation;

    public GameObject clickAni;

    private const float k_OnStartDelay = 1f;
    private const float k_HideGuideDelay = 0.75f;
    private const float k_AnimationFadeDuration = 0.15f;
    private List<DetectedPlane> m_DetectedPlanes = new List<DetectedPlane>();
    private float m_DetectedPlaneElapsed;
    private float m_NotDetectedPlaneElapsed;
    private bool m_IsLostTrackingDisplayed;

    /// <summary>
    /// The Unity Start() method.
    /// </summary>
    public void Start()
    {
        m_IsLostTrackingDisplayed = false;
        // With the defaults the timer starts at 3 - 1 = 2 s, so the hand animation (which needs
        // more than 8 s) appears about 6 s of tracking time after start.
        m_NotDetectedPlaneElapsed = DisplayGuideDelay - k_OnStartDelay;
    }

    /// <summary>
    /// The Unity Update() method.
    /// </summary>
    public void Update()
    {
        _UpdateDetectedPlaneTrackingState();
        _UpdateUI();
    }

    /// <summary>
    /// Updates trackable-related members of the controller.
    /// </summary>
    private void _UpdateDetectedPlaneTrackingState()
    {
        // While the session is not tracking, both timers keep their last values.
        if (Session.Status != SessionStatus.Tracking)
        {
            return;
        }

        // All is used, so planes that are no longer tracked are also returned; each one's state is
        // checked below.
        Session.GetTrackables<DetectedPlane>(m_DetectedPlanes, TrackableQueryFilter.All);
        foreach (var plane in m_DetectedPlanes)
        {
            if (plane.TrackingState == TrackingState.Tracking)
            {
                m_DetectedPlaneElapsed += Time.deltaTime;
                m_NotDetectedPlaneElapsed = 0f;
                // One tracked plane is enough, and the early return keeps the not-detected timer
                // at zero.
                return;
            }
        }

        m_DetectedPlaneElapsed = 0f;
        m_NotDetectedPlaneElapsed += Time.deltaTime;
    }

    /// <summary>
    /// Updates UI based on the controller's trackable state.
    /// </summary>
    private void _UpdateUI()
    {
        // Tracking is lost after detecting planes. Error messages are displayed to guide the user
        // toward recovery. Note that ARCore will have removed the planes that were tracking before
        // tracking became lost.
        if (Session.Status == SessionStatus.LostTracking &&
            Session.LostTrackingReason != LostTrackingReason.None)
        {
            // Hides the plane discovery guide, if it's currently visible.
            m_HandAnimation.SetActive(false);

            // Any other reason shows no toast, but it still hides the hand and sets the flag.
            if (!m_IsLostTrackingDisplayed)
            switch (Session.LostTrackingReason)
            {
                case LostTrackingReason.InsufficientLight:
                    _ShowAndroidToastMessage("当前环境较暗，请移动至光线充足的地方。");
                    break;
                case LostTrackingReason.InsufficientFeatures:
                    _ShowAndroidToastMessage("请选择有纹理或多种颜色的平面，缓慢移动您的设备。");
                    break;
                case LostTrackingReason.ExcessiveMotion:
                    _ShowAndroidToastMessage("请缓慢移动您的设备");
                    break;
            }
            m_IsLostTrackingDisplayed = true;
        }
        else
        {
            // Clears the lost-tracking flag when tracking is re-established.
            if (m_IsLostTrackingDisplayed)
            {
                m_IsLostTrackingDisplayed = false;
            }

            // Displays the plane discovery guide if ARCore is not currently tracking any planes.
            if (m_NotDetectedPlaneElapsed > DisplayGuideDelay)
            {
                // Displays detailed instructions if planes do not appear quickly enough.
                if (m_NotDetectedPlaneElapsed > OfferDetailedInstructionsDelay)
                {
                    // The hand only appears once OfferDetailedInstructionsDelay is passed; between
                    // the two delays nothing here changes.
                    m_HandAnimation.SetActive(true);
                    clickAni.SetActive(false);
                }
            }
            else if (m_NotDetectedPlaneElapsed > 0f || m_DetectedPlaneElapsed > k_HideGuideDelay)
            {
                // Hides the hand once planes have been tracked for more than 0.75 s, or while the
                // not-detected time is above 0 but not past DisplayGuideDelay.
                m_HandAnimation.SetActive(false);
            }
            
        }
    }
    /// <summary>
    /// 安卓下弹出Toast
    /// </summary>
    private void _ShowAndroidToastMessage(string message)
    {
        // Android only. The toast is built inside runOnUiThread because Android creates Toasts on
        // its UI thread; duration 0 is the short toast length.
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject unityActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        if (unityActivity != null)
        {
            AndroidJavaClass toastClass = new AndroidJavaClass("android.widget.Toast");
            unityActivity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
            {
                AndroidJavaObject toastObject = toastClass.CallStatic<AndroidJavaObject>("makeText", unityActivity, message, 0);
                toastObject.Call("show");
            }));
        }
    }
}
