/*
 * Switches the AR content between image-target tracking and ground-plane tracking. A UI toggle
 * drives ImagePlaneToogle, which plays a click sound, shows or hides the toggle's planeTrackBtn
 * image and calls groundPlane or imageTarget. Each of those reparents mainModel, turns the image
 * target and both finder objects on or off, zeroes the model's local pose and then passes the mode
 * to DeviceTrackModeUtil. imagePlaneToggleActive decides whether the toggle is visible at all.
 */
using UnityEngine;
using UnityEngine.UI;
using Vuforia;

public class CommonPlaneGroundScript : MonoBehaviour
{
    public GameObject planeFinder;
    public GameObject planePFinder;
    public Transform mainModel;
    public Transform imageTargetTransform;
    public Transform planeTransform;
	public Toggle imagePlaneToggle;

    private AudioClip groundPlaneBtnClickClip;
    private AudioSource clickAudioSource;

    // Use this for initialization
    void Start()
    {
		// The click source is optional: if no CommonAudioManager object exists, ImagePlaneToogle
		// plays no sound.
		GameObject audioManager = GameObject.Find("CommonAudioManager");
		if (audioManager != null) {
			clickAudioSource = audioManager.GetComponent<AudioSource>();
		}
		groundPlaneBtnClickClip = Resources.Load<AudioClip>("planeClickAudio");
    }

    public void groundPlane()
    {
		imageTargetTransform.gameObject.SetActive(false);
        mainModel.parent = planeTransform;
        planeFinder.SetActive(true);
        planePFinder.SetActive(true);

        // The reset has to come after reparenting. Setting Transform.parent keeps the world
        // position, so without it the model would carry its old offset into the new parent.
        resetModelVector();
		DeviceTrackModeUtil.planeGroundMode();
    }

    public void imageTarget()
    {
		imageTargetTransform.gameObject.SetActive(true);
        mainModel.parent = imageTargetTransform;
        planeFinder.SetActive(false);
        planePFinder.SetActive(false);

        resetModelVector();
		DeviceTrackModeUtil.imageTargetMode();
    }

    /// <summary>
    /// 重置模型小车各种偏移，旋转
    /// </summary>
    private void resetModelVector()
    {
        mainModel.localPosition = new Vector3(0, 0, 0);
        mainModel.localRotation = Quaternion.Euler(0, 0, 0);
    }

	public void ImagePlaneToogle()
    {
		if (clickAudioSource != null && groundPlaneBtnClickClip != null)
		{
			clickAudioSource.PlayOneShot(groundPlaneBtnClickClip);
		}

		// isOn selects ground-plane mode and hides the planeTrackBtn image; off selects
		// image-target mode and shows the image again.
		if (imagePlaneToggle.isOn)
		{
			imagePlaneToggle.transform.Find("planeTrackBtn").GetComponent<Image>().enabled = false;
			groundPlane();
		}
		else
        {
			imagePlaneToggle.transform.Find("planeTrackBtn").GetComponent<Image>().enabled = true;
			imageTarget();
        }
    }

    public void imagePlaneToggleActive(bool active)
    {
		if (active)
		{
			// Ground-plane support is checked only on Android. On other platforms the toggle is
			// shown whenever active is true.
			if (Application.platform == RuntimePlatform.Android)
            {
				if (!DeviceTrackModeUtil.deviceSupportGP())
                {
					imagePlaneToggle.gameObject.SetActive(false);
					return;
				}
            }
			imagePlaneToggle.gameObject.SetActive(true);
		}
		else
		{
			imagePlaneToggle.gameObject.SetActive(false);
		}
    }
}
