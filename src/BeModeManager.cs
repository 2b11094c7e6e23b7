/*
 * Singleton that holds the scene's models, materials and cameras. Awake refreshes environment
 * lighting and assigns shaders to the shadow and gem materials by name. ModeStart tweens MainMode
 * to its local origin at scale 8 and shows game_waike, while ModeFade swaps game_waike for
 * game_xiaoqiu. Every Update runs ARCameraDistance, which in AR mode on page 2 swaps MainMode and
 * Cudianzhi by how close the AR camera is.
 */
using UnityEngine;
using Vuforia;
using DG.Tweening;
/// <summary>
/// 主场景管理类
/// </summary>
public class BeModeManager : MonoBehaviour
{
    public static BeModeManager Instance;


    public ZENNOTIA.yuansu MainMode;//模型控制界面
    public GameObject Game_Atom;//原子模型
    public Material shadowM;//阴影面

    public Material lanse;//蓝宝石颜色拼接
    public Material[] baoshi;//宝石 shader
    public Camera MainCamera;//硬币正面状态下的场景摄像机


    public Camera ArCamera;//Ar识别的摄像机

    private void Awake()
    {
        DynamicGI.UpdateEnvironment();
        if (Instance == null)
        {
            Instance = this;

        }
        // The shaders are set on the material assets, so every renderer sharing these materials is
        // affected.
        ShaderInit();

    }


    public void checkAREnable(bool isar, Camera arCamera1)
    {
        if (isar)
        {
            // A false isar leaves any earlier ArCamera in place.
            ArCamera = arCamera1;
        }

    }


    void ShaderInit()//设置使用的Shader
    {
        shadowM.shader = Shader.Find("Custom/ARShadow");
        for (int i = 0; i < baoshi.Length; i++)
        {
            baoshi[i].shader = Shader.Find("Unlit/Test");
        }
    }

    /// <summary>
    /// 放原子模型time 表示从大转小
    /// </summary>
    public void ModeStart()
    {
        float endV = 0f;
        float time = 1.5f;
        MainMode.transform.DOLocalMove(new Vector3(endV, endV, endV), time);
        MainMode.transform.DOScale(8, time);

        MainMode.game_waike.SetActive(true);
        MainMode.game_xiaoqiu.SetActive(false);

    }

    public void ModeFade()
    {
        MainMode.game_waike.SetActive(false);
        MainMode.game_xiaoqiu.SetActive(true);
    }
    public BeGesture gesture;
    /// <summary>
    /// 底座！！
    /// </summary>
    public void ARCameraDistance()
    {
        // This runs only in AR mode, with an assigned, active AR camera, and while the gesture is
        // on page 2.
        if (BeStartManager.inArMode && ArCamera && ArCamera.gameObject.activeSelf && gesture.IndexPage == 2)
        {
            // Distance is measured to MainMode's parent, not to MainMode. At 0.5 units Cudianzhi
            // shows and the buttons lock; at 0.7 units MainMode returns. This repeats every frame.
            if (Vector3.Distance(ArCamera.transform.position, MainMode.transform.parent.position) <= 0.6f)
            {
                Cudianzhi.SetActive(true);
                MainMode.gameObject.SetActive(false);
                BeMainUI.Instance.nextBtn.interactable = false;
                BeMainUI.Instance.preBtn.interactable = false;
                BeMainUI.Instance.playSceneBtn.interactable = false;
            }
            else
            {
                Cudianzhi.SetActive(false);
                MainMode.gameObject.SetActive(true);
                BeMainUI.Instance.nextBtn.interactable = true;
                BeMainUI.Instance.preBtn.interactable = true;
                BeMainUI.Instance.playSceneBtn.interactable = true;
            }
        }
    }

    public GameObject shuijing;
    public void shuijingDown()//场景进入之后显示
    {
        // The crystal is lowered to local y -0.08 over 0.8 s, and BeMainUI.BackClick moves it back
        // to 1.
        shuijing.transform.DOLocalMoveY(-0.08f, 0.8f);//自动调整
    }
    public GameObject Cudianzhi;

    private void Update()
    {
        ARCameraDistance();
    }
}
