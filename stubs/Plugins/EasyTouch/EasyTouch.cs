// Stand-in for the EasyTouch asset's HedgehogTeam.EasyTouch.EasyTouch (plugin stand-in): the scene
// singleton that keeps the touch cameras and the 3D pickable layers. Gestures are not detected from
// input; a test raises them on the Quick* components.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class EasyTouch : MonoBehaviour
    {
        static EasyTouch _instance;

        public List<ECamera> touchCameras = new List<ECamera>();
        public LayerMask pickableLayers3D = 1;

        public static EasyTouch instance
        {
            get
            {
                if (!_instance)
                {
                    _instance = FindObjectOfType<EasyTouch>();
                    if (!_instance)
                    {
                        _instance = new GameObject("EasyTouch").AddComponent<EasyTouch>();
                    }
                }
                return _instance;
            }
        }

        void Awake()
        {
            if (!_instance)
            {
                _instance = this;
            }
        }

        public static void AddCamera(Camera cam, bool guiCam = false)
        {
            if (instance.touchCameras.Exists(c => c.camera == cam))
            {
                return;
            }
            instance.touchCameras.Add(new ECamera(cam, guiCam));
        }

        public static void Set3DPickableLayer(LayerMask mask)
        {
            instance.pickableLayers3D = mask;
        }
    }

    [Serializable]
    public class ECamera
    {
        public Camera camera;
        public bool guiCamera;

        public ECamera(Camera cam, bool gui)
        {
            camera = cam;
            guiCamera = gui;
        }
    }
}
