// Stand-in for the EasyAR Sense plugin (namespace easyar): ARSession, ImageTrackerFrameFilter and
// ImageTargetController with its image file source. No device support, so nothing is tracked.
// The app's copy of ImageTargetController adds the static onfoundEvent(target name) and
// onlostEvent; they are raised only through OnTracking, which a test can call.
using System;
using UnityEngine;

namespace easyar
{
    public enum PathType
    {
        Absolute,
        StreamingAssets,
        None
    }

    public class ARSession : MonoBehaviour
    {
    }

    public class ImageTrackerFrameFilter : MonoBehaviour
    {
    }

    public class ImageTargetController : MonoBehaviour
    {
        [Serializable]
        public class ImageFileSourceData
        {
            public PathType PathType = PathType.StreamingAssets;
            public string Path = "";
            public string Name = "";
            public float Scale = 0.1f;
        }

        public static event Action<string> onfoundEvent;
        public static event Action onlostEvent;

        public ImageFileSourceData ImageFileSource = new ImageFileSourceData();
        public ImageTrackerFrameFilter Tracker;

        public bool IsTracked { get; private set; }

        public void OnTracking(bool status)
        {
            if (status == IsTracked)
            {
                return;
            }
            IsTracked = status;
            if (status)
            {
                onfoundEvent?.Invoke(string.IsNullOrEmpty(ImageFileSource.Name) ? name : ImageFileSource.Name);
            }
            else
            {
                onlostEvent?.Invoke();
            }
        }
    }
}
