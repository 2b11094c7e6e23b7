/****
 * 初始化场景函数
 * 
 * 
 * */
using UnityEngine;
using Vuforia;
using DG.Tweening;
using UnityEngine.EventSystems;
/// <summary>
/// 主场景管理类
/// </summary>
public class BeStartManager : MonoBehaviour
{

    private bool istracked = false;//是否已经追踪到
    /// <summary>
    /// This static flag is shared with BeGesture and BeModeManager and stays true until
    /// checkAREnable sets it.
    /// </summary>
    public static bool inArMode = true;//是否进入Ar模式



    public GameObject chuchangCube;
    public Transform mainModel;//主模型
    public GameObject arCamera;//ar 摄像机
    public GameObject skyboxCamera;// 初始场景摄像机

    public Material plane;//阴影面


    private void inSkyBoxMode()//初始场景摄像机
    {
        // Tagging the skybox camera "MainCamera" makes Camera.main return it for the drag and
        // raycast code.
        skyboxCamera.tag = "MainCamera";

        //如果第一次识别到地面
        groundPlaneFirstUse();
    }

    /// <summary>
    /// 检查是否是Ar模式
    /// </summary>
    public void checkAREnable(bool isar, Camera arCamera1)
    {
        inArMode = isar;
        if (isar)
        {
            // The PhysicsRaycaster lets pointer events reach 3D colliders seen by the AR camera.
            // The mask ~(1 << UI layer) includes every layer except UI.
            var ph = arCamera1.gameObject.AddComponent<PhysicsRaycaster>();
            LayerMask _mask;
            _mask = ~(1 << LayerMask.NameToLayer("UI"));
            ph.eventMask = _mask;

            arCamera = arCamera1.gameObject;

        }
        else
        {
            inSkyBoxMode();
        }
    }
    void Awake()
    {
        plane.shader = Shader.Find("Custom/ARShadow");
        chuchangCube.GetComponent<MeshRenderer>().material.shader = Shader.Find("DepthMask");
    }


    void onfound()//当找到平面的时候触发
    {
        // istracked lets show and ModeStart run at most once per component; later calls do
        // nothing.
        if (!istracked)
        {
            istracked = true;

            BeMainUI.Instance.show();

            BeModeManager.Instance.ModeStart();
        }

    }

    public void groundPlaneFirstUse()
    {
        onfound();

    }
} 
