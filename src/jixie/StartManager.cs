/*
 * Sets up the starting mode: checkAREnable records the choice in the static inArMode, then either
 * switches to the sky box camera or equips the given AR camera with CameraSetting and a physics
 * raycaster. Sky box mode goes through groundPlaneFirstUse to onfound, which calls
 * startApp.OnStart once, guarded by istracked. Awake assigns shaders by name to the shadow plane
 * material and to the cube's material.
 */
using UnityEngine;
using TagLineItem;
using UnityEngine.EventSystems;
namespace jixie
{
    public class StartManager : MonoBehaviour
    {
        private bool istracked;//是否开始过
        public GameObject chuchangCube;//初场景由小变大的立方体
        public Transform mainModel;//模型
        public static bool inArMode = true;
        public GameObject arCamera;//AR摄像机对象
        public GameObject skyboxCamera;//天空盒摄像机对象
        public Material plane;//渲染阴影平面的材质
        public StartApp startApp;//AROverlay脚本控制器
        /// <summary>
        /// 如果为AR模式，检测手机是否支持AR(AR模式)或者直接进入天空盒模式(Ray+天空盒)
        /// </summary>
        public void checkAREnable(bool isar, Camera arCamera1)
        {
            inArMode = isar;
            if (isar == false)
            {
                inSkyBoxMode();
            }
            else
            {
                arCamera = arCamera1.gameObject;
                arCamera.AddComponent<CameraSetting>();
                PhysicsRaycaster ray = arCamera1.gameObject.AddComponent<PhysicsRaycaster>();
                // The mask keeps every layer except UI, so physics raycasts from this camera skip
                // objects on that layer.
                LayerMask mask = -1 & ~(1 << LayerMask.NameToLayer("UI"));//射线不检测UI层
                ray.eventMask = mask;
            }
        }
        /// <summary>
        /// 初始化天空盒模式
        /// </summary>
        private void inSkyBoxMode()
        {
            // Camera.main finds cameras by this tag, so this also decides which camera TagItem
            // caches when it is enabled.
            skyboxCamera.tag = "MainCamera";//设置摄像机为主摄像机(用于第一人称控制脚本判断)
            groundPlaneFirstUse();//设置地面特征点为关联物，进而模拟AR效果
        }
        /// <summary>
        /// 脚本类初始化
        /// </summary>
        void Awake()
        {
            plane.shader = Shader.Find("NorraVik/ARShadow");
            chuchangCube.GetComponent<MeshRenderer>().material.shader=Shader.Find("DepthMask");

        }
        /// <summary>
        /// 地面特征点关联物开始关联
        /// </summary>
        void onfound()
        {
            // Later calls do nothing, so OnStart runs at most once per instance.
            if (istracked == false)
            {
                istracked = true;
                startApp.OnStart();
            }
        }
        /// <summary>
        /// 地面特征点第一次被使用
        /// </summary>
        public void groundPlaneFirstUse()
        {
            onfound();
        }

    }
}
