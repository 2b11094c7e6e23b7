// Stand-in for the Vuforia Engine's trackable classes (TrackableBehaviour, ITrackableEventHandler,
// AnchorBehaviour, TurnOffBehaviour, PlaneFinderBehaviour, ContentPositioningBehaviour,
// HitTestResult). Nothing is ever tracked: a status change happens only when a test calls
// OnTrackerUpdate, which tells the registered handlers as Vuforia's state manager would. The plane
// finder finds the floor (the plane y = 0) only on a device with ground plane (a test sets
// VuforiaRuntimeUtilities.FusionProvider).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Vuforia
{
    public interface ITrackableEventHandler
    {
        void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
    }

    public class TrackableBehaviour : MonoBehaviour
    {
        public enum Status
        {
            NO_POSE,
            LIMITED,
            DETECTED,
            TRACKED,
            EXTENDED_TRACKED
        }

        [SerializeField]
        protected internal string mTrackableName = "";
        readonly List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();

        public string TrackableName
        {
            get { return mTrackableName; }
        }

        public Status CurrentStatus { get; private set; } = Status.NO_POSE;

        public void RegisterTrackableEventHandler(ITrackableEventHandler handler)
        {
            handlers.Add(handler);
        }

        public bool UnregisterTrackableEventHandler(ITrackableEventHandler handler)
        {
            return handlers.Remove(handler);
        }

        public void OnTrackerUpdate(Status newStatus)
        {
            Status previous = CurrentStatus;
            CurrentStatus = newStatus;
            if (previous == newStatus)
            {
                return;
            }
            foreach (ITrackableEventHandler handler in handlers.ToArray())
            {
                handler.OnTrackableStateChanged(previous, newStatus);
            }
        }
    }

    public class AnchorBehaviour : TrackableBehaviour
    {
    }

    // Hides a target's editor mesh while Vuforia runs; Vuforia never runs here, so it does nothing.
    public class TurnOffBehaviour : MonoBehaviour
    {
    }

    public class HitTestResult
    {
        public Vector3 Position { get; private set; }
        public Quaternion Rotation { get; private set; }

        public HitTestResult(Vector3 position, Quaternion rotation)
        {
            Position = position;
            Rotation = rotation;
        }
    }

    // The plane finder, with Vuforia's input listener (AnchorInputListenerBehaviour) in it: a tap (a
    // touch beginning, or the mouse button pressed) makes an interactive hit test at its screen point,
    // which hits the floor where the ray from Vuforia's AR camera through it meets the plane y = 0.
    public class PlaneFinderBehaviour : MonoBehaviour
    {
        [Serializable]
        public class HitTestEvent : UnityEvent<HitTestResult>
        {
        }

        public HitTestEvent OnInteractiveHitTest = new HitTestEvent();

        void Update()
        {
            if (Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Began)
                PerformHitTest(Input.GetTouch(0).position);
            else if (Input.touchCount == 0 && Input.GetMouseButtonDown(0))
                PerformHitTest(Input.mousePosition);
        }

        public void PerformHitTest(Vector2 screenPosition)
        {
            Camera camera = VuforiaBehaviour.Instance.GetComponent<Camera>();
            if (camera == null || VuforiaRuntimeUtilities.GetActiveFusionProvider() == FusionProviderType.VUFORIA_VISION_ONLY)
                return;
            Ray ray = camera.ScreenPointToRay(screenPosition);
            if (ray.origin.y > 0 && ray.direction.y < 0)
                OnInteractiveHitTest.Invoke(new HitTestResult(ray.GetPoint(-ray.origin.y / ray.direction.y), Quaternion.identity));
        }
    }

    public class ContentPositioningBehaviour : MonoBehaviour
    {
        [Serializable]
        public class ContentPlacedEvent : UnityEvent<GameObject>
        {
        }

        public AnchorBehaviour AnchorStage;
        public ContentPlacedEvent OnContentPlaced = new ContentPlacedEvent();

        // Moves the anchor stage (and the content under it) to the hit, shows it and raises
        // OnContentPlaced with the stage.
        public void PositionContentAtPlaneAnchor(HitTestResult hitTestResult)
        {
            if (hitTestResult == null || AnchorStage == null)
            {
                return;
            }
            AnchorStage.transform.position = hitTestResult.Position;
            AnchorStage.transform.rotation = hitTestResult.Rotation;
            AnchorStage.gameObject.SetActive(true);
            OnContentPlaced.Invoke(AnchorStage.gameObject);
        }
    }
}
