/*
 * Chooses between AR and skybox presentation and starts the scene once. In AR, checkAREnable gives
 * the AR camera a PhysicsRaycaster that ignores the UI layer, so pointer events reach 3D
 * colliders. Otherwise the skybox camera becomes MainCamera and the scene starts at once. The
 * static inArMode, true by default, is read by other classes.
 */
using UnityEngine;

public class SiStartManager : MonoBehaviour
{
    private bool istracked = false;

    public GameObject chuchangCube;


    public Transform mainModel;
    public GameObject arCamera;//AR情况下的实时相机
    public GameObject skyboxCamera;
    public Material plane;

    public static bool inArMode = true;



    void inSkyBoxMode()
    {
        skyboxCamera.tag = "MainCamera";
        groundPlaneFirstUse();
    }
    public void checkAREnable(bool isar, Camera arCamera1)
    {
        inArMode = isar;
        if (isar)
        {
           
           

            var ray = arCamera1.gameObject.AddComponent<UnityEngine.EventSystems.PhysicsRaycaster>();
            LayerMask m_EventMask = (LayerMask)~(1 << LayerMask.NameToLayer("UI"));
            ray.eventMask = m_EventMask;
            arCamera = arCamera1.gameObject;

        }
        else
        {
            inSkyBoxMode();
        }
    }

    void Awake()
    {
        plane.shader = Shader.Find("JaneRow/ARShadow");

        chuchangCube.GetComponent<MeshRenderer>().material.shader = Shader.Find("DepthMask");
    }

   

    void onfound()
    {
        // istracked makes the start run only the first time.
        if (istracked == false)
        {
            istracked = true;

            SiMainUI.Instance.show();
            SiModeManager.Instance.ModeStart();
        }
    }

    //(联动)每次场景重载时首次面对可用地面面板时调用
    public void groundPlaneFirstUse()
    {
        onfound();
    }
}
