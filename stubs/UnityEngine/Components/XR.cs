// Stand-in for AR Foundation, AR Subsystems and Spatial Tracking (engine stand-in), plus UnityEngine.Pose, U2D and
// the UnityEngine.Playables/Animations namespaces: this player has no AR support. CheckAvailability ends in
// ARSessionState.Unsupported, Install changes nothing, raycasts hit nothing, there are no trackables, and
// planesChanged is never raised by the stand-in (a test may raise it).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.XR.ARSubsystems;

namespace UnityEngine
{
    public struct Pose
    {
        public Vector3 position;
        public Quaternion rotation;

        public Pose(Vector3 position, Quaternion rotation)
        {
            this.position = position;
            this.rotation = rotation;
        }

        public static Pose identity => new Pose(Vector3.zero, Quaternion.identity);
    }
}

namespace UnityEngine.Playables
{
    public enum PlayState
    {
        Paused,
        Playing
    }
}

namespace UnityEngine.Animations
{
    [Flags]
    public enum Axis
    {
        None = 0,
        X = 1,
        Y = 2,
        Z = 4
    }
}

namespace UnityEngine.SpatialTracking
{
    public class TrackedPoseDriver : MonoBehaviour
    {
    }
}

namespace UnityEngine.XR.ARSubsystems
{
    [Flags]
    public enum TrackableType
    {
        None = 0,
        PlaneWithinPolygon = 1,
        PlaneWithinBounds = 2,
        PlaneWithinInfinity = 4,
        PlaneEstimated = 8,
        Planes = 15,
        FeaturePoint = 16,
        Image = 32,
        Face = 64,
        All = 127
    }
}

namespace UnityEngine.XR.ARFoundation
{
    public enum ARSessionState
    {
        None,
        Unsupported,
        CheckingAvailability,
        NeedsInstall,
        Installing,
        Ready,
        SessionInitializing,
        SessionTracking
    }

    public class ARSession : MonoBehaviour
    {
        public static ARSessionState state { get; private set; } = ARSessionState.None;

        public static IEnumerator CheckAvailability()
        {
            // Only a state of None starts a check, so once Unsupported is reached, later calls
            // wait one frame and change nothing, unlike AR Foundation, where the result depends on
            // the device.
            if (state == ARSessionState.None)
                state = ARSessionState.CheckingAvailability;
            yield return null;
            if (state == ARSessionState.CheckingAvailability)
                state = ARSessionState.Unsupported;
        }

        public static IEnumerator Install()
        {
            yield return null;
        }
    }

    public class ARTrackable : MonoBehaviour
    {
    }

    public class ARPlane : ARTrackable
    {
    }

    public class ARAnchor : ARTrackable
    {
    }

    public struct TrackableCollection<TTrackable> : IEnumerable<TTrackable>
    {
        readonly List<TTrackable> m_Items;

        internal TrackableCollection(List<TTrackable> items) { m_Items = items; }

        public int count => m_Items?.Count ?? 0;

        public IEnumerator<TTrackable> GetEnumerator() => (m_Items ?? new List<TTrackable>()).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public struct ARPlanesChangedEventArgs
    {
        public ARPlanesChangedEventArgs(List<ARPlane> added, List<ARPlane> updated, List<ARPlane> removed)
        {
            this.added = added;
            this.updated = updated;
            this.removed = removed;
        }

        public List<ARPlane> added { get; private set; }
        public List<ARPlane> updated { get; private set; }
        public List<ARPlane> removed { get; private set; }
    }

    public class ARPlaneManager : MonoBehaviour
    {
        readonly List<ARPlane> m_Planes = new List<ARPlane>();

        public GameObject planePrefab;

        public event Action<ARPlanesChangedEventArgs> planesChanged;

        public TrackableCollection<ARPlane> trackables => new TrackableCollection<ARPlane>(m_Planes);
    }

    public struct ARRaycastHit
    {
        public Pose pose { get; private set; }
        public float distance { get; private set; }
        public TrackableType hitType { get; private set; }
    }

    public class ARRaycastManager : MonoBehaviour
    {
        public bool Raycast(Vector2 screenPoint, List<ARRaycastHit> hitResults, TrackableType trackableTypes = TrackableType.All)
        {
            hitResults?.Clear();
            return false;
        }
    }
}

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
    }
}
