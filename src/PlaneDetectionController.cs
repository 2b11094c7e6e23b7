/*
 * Flips the sibling ARPlaneManager on or off and shows or hides every currently tracked plane
 * GameObject to match.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.XR.ARFoundation;
using UnityEngine.XR.ARSubsystems;
using UnityEngine.UI;

[RequireComponent(typeof(ARPlaneManager))]
public class PlaneDetectionController : MonoBehaviour
{
    ARPlaneManager m_ARPlaneManager;

    public void TogglePlaneDetection()
    {
        // Each call inverts the current state, so two calls restore it; PlaceOnPlane calls this
        // once after placement.
        m_ARPlaneManager.enabled = !m_ARPlaneManager.enabled;
        if (m_ARPlaneManager.enabled)
        {
            SetAllPlanesActive(true);
        }
        else
        {
            SetAllPlanesActive(false);
        }
    }
    void SetAllPlanesActive(bool value)
    {
        foreach (var plane in m_ARPlaneManager.trackables)
        {
            plane.gameObject.SetActive(value);
        }
    }


    void Awake()
    {
        m_ARPlaneManager = GetComponent<ARPlaneManager>();
    }
}
