// Stand-in for the Vuforia Engine's trackable classes (TrackableBehaviour, ITrackableEventHandler,
// AnchorBehaviour, TurnOffBehaviour, ContentPositioningBehaviour, HitTestResult). Nothing is ever
// tracked: a status change happens only when a test calls OnTrackerUpdate, which tells the
// registered handlers as Vuforia's state manager would.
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
        protected string mTrackableName = "";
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
