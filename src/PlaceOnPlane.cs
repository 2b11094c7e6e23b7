/*
 * Puts the assigned object on an AR plane at the first touch whose raycast hits inside a plane
 * polygon, and does this only once. Update returns immediately after placement. Otherwise it reads
 * the first touch in any phase, raycasts through the sibling ARRaycastManager, and moves
 * placedPrefab itself to the first hit's pose. It then flips plane detection through mpc and
 * invokes onPlacedAction. DeviceSupportCheck assigns the scene's main model as placedPrefab before
 * enabling this object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.XR.ARFoundation;
using UnityEngine.XR.ARSubsystems;
using UnityEngine.UI;

[RequireComponent(typeof(ARRaycastManager))]
public class PlaceOnPlane : MonoBehaviour
{
    /// <summary>
    /// Lets data saved under the other serialized field name load into this event.
    /// </summary>
    [SerializeField]
    [FormerlySerializedAs("触发事件")]
    private ClickEvent placedEvent = new ClickEvent();

    public ClickEvent onPlacedAction
    {
        get { return placedEvent; }
        set { placedEvent = value; }
    }

    public PlaneDetectionController mpc;

    bool isPlaced = false;

    [Tooltip("Instantiates this prefab on a plane at the touch location.")]
    [SerializeField]
    GameObject m_PlacedPrefab;

    ARRaycastManager m_RaycastManager;

    /// <summary>
    /// The prefab to instantiate on touch.
    /// </summary>
    public GameObject placedPrefab
    {
        get { return m_PlacedPrefab; }
        set { m_PlacedPrefab = value; }
    }
    /// <summary>
    /// The object instantiated as a result of a successful raycast intersection with a plane.
    /// </summary>
    public GameObject spawnedObject { get; private set; }

    void Awake()
    {
        m_RaycastManager = GetComponent<ARRaycastManager>();
    }

    bool TryGetTouchPosition(out Vector2 touchPosition)
    {
        if (Input.touchCount > 0)
        {
            // Any touch phase counts, so a held or moving finger also triggers placement once it
            // lands on a plane.
            touchPosition = Input.GetTouch(0).position;
            return true;
        }
        touchPosition = default;
        return false;
    }

    void Update()
    {
        if (isPlaced)
        {
            return;
        }


        if (!TryGetTouchPosition(out Vector2 touchPosition))
            return;

        if (m_RaycastManager.Raycast(touchPosition, s_Hits, TrackableType.PlaneWithinPolygon))
        {
            // ARRaycastManager sorts hits by distance, so index 0 is the nearest plane hit.
            var hitPose = s_Hits[0].pose;

            isPlaced = true;
            // Set before the null check, isPlaced stops later frames, so this assignment happens
            // at most once per component.
            if (spawnedObject == null)
            {
                spawnedObject = m_PlacedPrefab;
                spawnedObject.transform.position = hitPose.position;
                spawnedObject.transform.rotation = hitPose.rotation;
            }
            // Turns detection off only if it was on at this moment; the planes are hidden along
            // with it.
            mpc.TogglePlaneDetection();
            if (onPlacedAction != null)
            {
                onPlacedAction.Invoke();
            }
        }
    }

    /// <summary>
    /// A single static list that every instance reuses as the raycast result buffer instead of
    /// allocating one per frame.
    /// </summary>
    static List<ARRaycastHit> s_Hits = new List<ARRaycastHit>();

    [Serializable]
    public class ClickEvent : UnityEngine.Events.UnityEvent
    {

    }
}
