// Stand-in for the Huawei AR Engine Unity SDK (namespaces HuaweiARUnitySDK and HuaweiARInternal):
// the AR Engine APK is not ready on this player unless a test sets Ready, the frame never tracks, no trackable is found
// and hit tests return nothing. ARSession is not declared: src names only ARFoundation's ARSession.
using System.Collections.Generic;
using UnityEngine;

namespace HuaweiARUnitySDK
{
    public class AREnginesApk
    {
        public static AREnginesApk Instance { get; } = new AREnginesApk();

        public static bool Ready;

        public bool IsAREngineApkReady()
        {
            return Ready;
        }
    }

    public enum ARTrackableQueryFilter
    {
        NEW,
        ALL,
        UPDATED
    }

    public abstract class ARTrackable
    {
        public enum TrackingState
        {
            TRACKING,
            PAUSED,
            STOPPED
        }

        public virtual TrackingState GetTrackingState()
        {
            return TrackingState.STOPPED;
        }
    }

    public class ARPlane : ARTrackable
    {
        /// <summary>
        /// This stub always gives false, whereas the SDK checks whether the pose lies inside the
        /// plane's detected polygon.
        /// </summary>
        public bool IsPoseInPolygon(Pose pose)
        {
            return false;
        }
    }

    public class ARPoint : ARTrackable
    {
    }

    public class ARAnchor
    {
        readonly Pose pose;

        public ARAnchor(Pose pose)
        {
            this.pose = pose;
        }

        public bool Detached { get; private set; }

        /// <summary>
        /// The pose is fixed when the anchor is made and never changes, unlike the SDK, whose
        /// anchor pose follows tracking updates.
        /// </summary>
        public Pose GetPose()
        {
            return pose;
        }

        public void Detach()
        {
            Detached = true;
        }
    }

    public class ARHitResult
    {
        readonly ARTrackable trackable;

        public ARHitResult(ARTrackable trackable, Pose hitPose)
        {
            this.trackable = trackable;
            HitPose = hitPose;
        }

        public Pose HitPose { get; private set; }

        public ARTrackable GetTrackable()
        {
            return trackable;
        }

        public ARAnchor CreateAnchor()
        {
            return new ARAnchor(HitPose);
        }
    }

    public static class ARFrame
    {
        public static ARTrackable.TrackingState GetTrackingState()
        {
            return ARTrackable.TrackingState.STOPPED;
        }

        public static void GetTrackables<T>(List<T> trackables, ARTrackableQueryFilter filter) where T : ARTrackable
        {
            trackables.Clear();
        }

        public static List<ARHitResult> HitTest(Touch touch)
        {
            return new List<ARHitResult>();
        }
    }
}

namespace HuaweiARInternal
{
    public static class ARDebug
    {
        public static void LogInfo(string format, params object[] args)
        {
            Debug.Log(string.Format(format, args));
        }
    }
}
