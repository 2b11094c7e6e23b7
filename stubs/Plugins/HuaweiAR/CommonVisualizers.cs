// Stand-in for the Huawei AR Engine SDK's example scripts (namespace Common): the plane and logo
// visualizers. Nothing is drawn; the logo follows its anchor's pose while the anchor is attached.
using HuaweiARUnitySDK;
using UnityEngine;

namespace Common
{
    public class TrackedPlaneVisualizer : MonoBehaviour
    {
        ARPlane plane;

        public void Initialize(ARPlane plane)
        {
            this.plane = plane;
        }
    }

    public class ARDiscoveryLogoVisualizer : MonoBehaviour
    {
        ARAnchor anchor;

        public void Initialize(ARAnchor anchor)
        {
            this.anchor = anchor;
            Update();
        }

        void Update()
        {
            if (anchor == null || anchor.Detached)
            {
                return;
            }
            Pose pose = anchor.GetPose();
            transform.position = pose.position;
            transform.rotation = pose.rotation;
        }
    }
}
