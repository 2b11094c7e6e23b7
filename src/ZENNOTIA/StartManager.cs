/*
 * Sets up AR or non-AR mode and runs the first model start once. checkAREnable records the mode in
 * the static inArMode, which Gesture and ModeManager read. In AR it gives the AR camera a physics
 * raycaster that ignores the UI layer. Otherwise it tags the skybox and apple cameras as
 * MainCamera and starts at once.
 */
using UnityEngine;
using UnityEngine.EventSystems;
namespace ZENNOTIA
{
    public class StartManager : MonoBehaviour
    {
        /// <summary>
        /// Defaults to true until checkAREnable is called.
        /// </summary>
        public static bool inArMode = true;
        bool istracked;
        public GameObject chuchangCube;
        public Transform mainModel;
        public GameObject arCamera;
        public GameObject skyboxCamera;
        public GameObject AppleCamera;
        public Material plane;
        void inSkyBoxMode()
        {   
            skyboxCamera.tag = "MainCamera";
            AppleCamera.tag = "MainCamera";
          
            groundPlaneFirstUse();
        }
        public void checkAREnable(bool isar, Camera arCamera1)
        {
            inArMode = isar;
            if (isar)
            {
                PhysicsRaycaster phySicsRaycaster =arCamera1.gameObject.AddComponent<PhysicsRaycaster>();  //针对UI检测射线
                // The mask has every layer bit set except the UI layer's, so physics raycasts from
                // the AR camera skip UI objects.
                LayerMask ignoreLayer = ~(1 << LayerMask.NameToLayer("UI"));
                phySicsRaycaster.eventMask = ignoreLayer;
                arCamera = arCamera1.gameObject;
            }
            else
            {
                inSkyBoxMode();
            }
        }
        private void Awake()
        {
            //检测收跟随后设置阴影平面
            plane.shader = Shader.Find("SampleAuthor/ARShadow");
            //遮罩用的初厨面板
            chuchangCube.GetComponent<MeshRenderer>().material.shader = Shader.Find("DepthMask");
        }
        void onfound()
        {
            // istracked makes later calls do nothing, so show and ModeStart run only on the first
            // call.
            if (!istracked)
            {
                istracked = true;
                MainUI.Instance.show();
                ModeManager.Instance.ModeStart();
            }
        }
        public void groundPlaneFirstUse()
        {
            onfound();
        }
    }
}
