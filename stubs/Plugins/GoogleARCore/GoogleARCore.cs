// Stand-in for Google's ARCore SDK for Unity (namespace GoogleARCore): Session, Frame, the
// trackables, anchors and AsyncTask. This player has no ARCore: the APK check completes at once
// with the device's Availability (UnsupportedDeviceNotCapable unless a test sets another device), the session never tracks, no plane is found and no raycast hits.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleARCore
{
    /// <summary>
    /// These enums carry the SDK's status names, while Session, Frame and Trackable below return
    /// fixed results, so code that polls them never sees a running session.
    /// </summary>
    public enum ApkAvailabilityStatus
    {
        UnknownError,
        UnknownChecking,
        UnknownTimedOut,
        UnsupportedDeviceNotCapable,
        SupportedNotInstalled,
        SupportedApkTooOld,
        SupportedInstalled
    }

    public enum ApkInstallationStatus
    {
        Uninitialized,
        Requested,
        Success,
        Error,
        ErrorDeviceNotCompatible,
        ErrorUserDeclined
    }

    public enum SessionStatus
    {
        None,
        Initializing,
        Tracking,
        LostTracking,
        NotTracking,
        FatalError,
        ErrorApkNotAvailable,
        ErrorPermissionNotGranted,
        ErrorSessionConfigurationNotSupported,
        ErrorCameraNotAvailable,
        ErrorIllegalState
    }

    public enum LostTrackingReason
    {
        None,
        BadState,
        InsufficientLight,
        ExcessiveMotion,
        InsufficientFeatures
    }

    public enum TrackingState
    {
        Tracking,
        Paused,
        Stopped
    }

    public enum TrackableQueryFilter
    {
        All,
        New,
        Updated
    }

    [Flags]
    public enum TrackableHitFlags
    {
        Default = -1,
        None = 0,
        PlaneWithinPolygon = 1,
        PlaneWithinBounds = 2,
        PlaneWithinInfinity = 4,
        FeaturePoint = 8,
        FeaturePointWithSurfaceNormal = 16
    }

    public class AsyncTask<T>
    {
        public bool IsComplete { get; private set; }
        public T Result { get; private set; }

        public AsyncTask(T result)
        {
            Result = result;
            IsComplete = true;
        }

        public CustomYieldInstruction WaitForCompletion()
        {
            return new WaitUntil(() => IsComplete);
        }
    }

    public static class Session
    {
        public static SessionStatus Status
        {
            // This is always None, whereas the ARCore SDK reports the live session state, such as
            // Tracking.
            get { return SessionStatus.None; }
        }

        public static LostTrackingReason LostTrackingReason
        {
            get { return LostTrackingReason.None; }
        }

        public static ApkAvailabilityStatus Availability = ApkAvailabilityStatus.UnsupportedDeviceNotCapable;

        public static AsyncTask<ApkAvailabilityStatus> CheckApkAvailability()
        {
            return new AsyncTask<ApkAvailabilityStatus>(Availability);
        }

        public static AsyncTask<ApkInstallationStatus> RequestApkInstallation(bool userRequested)
        {
            // userRequested is ignored and the task is already complete with
            // ErrorDeviceNotCompatible, whereas the ARCore SDK starts an installation request.
            return new AsyncTask<ApkInstallationStatus>(ApkInstallationStatus.ErrorDeviceNotCompatible);
        }

        public static void GetTrackables<T>(List<T> trackables, TrackableQueryFilter filter = TrackableQueryFilter.All) where T : Trackable
        {
            trackables.Clear();
        }
    }

    public static class Frame
    {
        public static bool Raycast(float x, float y, TrackableHitFlags filter, out TrackableHit hitResult)
        {
            hitResult = new TrackableHit();
            return false;
        }
    }

    public abstract class Trackable
    {
        public virtual TrackingState TrackingState
        {
            // This is always Stopped, whereas the ARCore SDK reports whether the trackable is
            // currently tracked.
            get { return TrackingState.Stopped; }
        }

        public virtual Anchor CreateAnchor(Pose pose)
        {
            GameObject go = new GameObject("Anchor");
            go.transform.position = pose.position;
            go.transform.rotation = pose.rotation;
            Anchor anchor = go.AddComponent<Anchor>();
            anchor.Trackable = this;
            return anchor;
        }
    }

    public class DetectedPlane : Trackable
    {
    }

    public struct TrackableHit
    {
        public Pose Pose { get; set; }
        public float Distance { get; set; }
        public TrackableHitFlags Flags { get; set; }
        public Trackable Trackable { get; set; }
    }

    public class Anchor : MonoBehaviour
    {
        public Trackable Trackable { get; internal set; }
    }
}

// src names this namespace of the ARCore SDK's examples in a using; nothing from it is used.
namespace GoogleARCore.Examples.Common
{
    internal class NamespaceMarker
    {
    }
}
