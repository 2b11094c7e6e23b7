/*
 * Drives a water channel model. One water material's shader properties, the main animation's speed
 * and the water surface height are set together as presets. ModelInitialize takes the first water
 * object's material and applies the starting preset. WaterOperation and WaterOperationStep switch
 * to calmer or livelier presets. Other methods toggle a structure view with camera moves, pick
 * which of two objects takes touch rotation, and count left and right clicks to reveal parts.
 * StartAppShuiDui calls ModelInitialize at startup, so the preset methods rely on Mate_Model
 * having been set by it.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using ZENNOTIA;
namespace ShuiDui
{
public class ModelManagerShuiDui : MonoBehaviour
{
    /// <summary>
    /// 实例化
    /// </summary>
    public static ModelManagerShuiDui Instance;
    /// <summary>
    /// Replaced in ModelInitialize by the renderer's own material instance, so preset changes
    /// affect only that water object.
    /// </summary>
    public Material Mate_Model;//模型
    public GameObject[] Game_Hedao_Water;//物体
    public Animation Anim_Model;//主动画
    public Animation Anim_Model2;//旋转的小动画
    public GameObject[] Game_Rotation;//动画正反方面
    /// <summary>
    /// Counts left clicks; Game_Mi[0] appears when the count is exactly 2.
    /// </summary>
    public int index;//点击次数
    /// <summary>
    /// Counts right clicks; Game_Mi[1] appears when the count is exactly 2.
    /// </summary>
    public int index1;//左边点击次数
    public GameObject[] Game_Mi;//拉伸两个线
    public GameObject[] Zhuzhi;//支柱
    public GameObject Game_Two;//里面的最大物体

    public GameObject MainCame;//摄像机
    public EngineTagsManager Tags;//tag管理器
    /// <summary>
    /// Flipped on each left click to swap between Zhuzhi[0] and Zhuzhi[2].
    /// </summary>
    public bool isYunxing;
    public Material[] Mate_01;
    private void Awake()
    {
        if (Instance==null)
        {
            Instance = this;
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        // Requires a scene object named uiTags that has an EngineTagsManager component; otherwise
        // Find or GetComponent returns null and this line throws.
        Tags = GameObject.Find("uiTags").GetComponent<EngineTagsManager>();
        Tags.HideTags();

        // Shader.Find only locates shaders included in the build; when a shader is absent, it
        // returns null.
        Mate_01[0].shader = Shader.Find("ChuckLee/ARShadow");
        Mate_01[1].shader = Shader.Find("AUXShader/River");
    }

    /// <summary>
    /// 模型初始化
    /// </summary>
    public void ModelInitialize()
    {
        // Renderer.material returns a per-renderer copy, and every later SetVector or SetFloat
        // writes to that copy.
        Mate_Model = Game_Hedao_Water[0].GetComponent<MeshRenderer>().material;
       

        // Starting preset: flow speed 4, amplitude 0.03, distortion 0.3 and 0.03, with all five G
        // vectors set to zero.
        Mate_Model.SetVector("_FlowSpeed", new Vector4 (4,4,4,30));
        Mate_Model.SetVector("_GAmplitude", new Vector4(0.03f, 0.03f, 0.03f, 0.03f));
        Mate_Model.SetFloat("_Distortion1",0.3f);
        Mate_Model.SetFloat("_Distortion2",0.03f);

        Mate_Model.SetVector("_GFrequency", new Vector4(0, 0, 0, 0));
        Mate_Model.SetVector("_GSteepness", new Vector4(0, 0, 0, 0));
        Mate_Model.SetVector("_GSpeed", new Vector4(0, 0, 0, 0));
        Mate_Model.SetVector("_GDirectionAB", new Vector4(0, 0, 0, 0));
        Mate_Model.SetVector("_GDirectionCD", new Vector4(0, 0, 0, 0));

        Anim_Model["运行动画"].speed = 1;
        Anim_Model.Play("运行动画");
        // Sets the surface to local Y -0.15 over 0.5 s and gives touch rotation to
        // Game_Rotation[1] only.
        Game_Hedao_Water[0].transform.DOLocalMoveY(-0.15f, 0.5f);
        RotationJudge(false);
    }
    /// <summary>
    /// 航道结构展开
    /// </summary>
    /// <param name="IsPlay"></param>
    public void Jiegou(bool IsPlay)
    {
        if (IsPlay)
        {
            // The structure view hides all water objects, stops the main animation and moves the
            // camera in 1 s. Leaving the view shows them again, moves the camera back and turns
            // Game_Rotation[0] to -90° on Y; the animation is not restarted here.
            for (int i = 0; i < Game_Hedao_Water.Length; i++)
            {
                Game_Hedao_Water[i].SetActive(false);
            }
            Anim_Model.Stop();
            MainCame.transform.DOLocalMove(new Vector3(0.04f, 1.14f, -2.5f), 1);
        }
        else
        {
            for (int i = 0; i < Game_Hedao_Water.Length; i++)
            {
                Game_Hedao_Water[i].SetActive(true);
            }
            MainCame.transform.DOLocalMove(new Vector3(0.03f, 0.85f, -1.82f), 1);
            Game_Rotation[0].transform.DOLocalRotate(new Vector3(0, -90, 0), 0.5f);
        }
    }
    public void RotationJudge(bool IsPlay)
    {
        // Exactly one of the two objects gets an enabled rotation component: true selects
        // Game_Rotation[0] and false selects Game_Rotation[1].
        if (IsPlay)
        {
            Game_Rotation[0].GetComponent<LeanTouchRotateX>().enabled = true;
            Game_Rotation[1].GetComponent<LeanTouchRotateX>().enabled = false;
        }
        else
        {
            Game_Rotation[0].GetComponent<LeanTouchRotateX>().enabled = false;
            Game_Rotation[1].GetComponent<LeanTouchRotateX>().enabled = true;
        }
    }
    public void WaterOperation()
    {

        // The calmest preset: flow 2, amplitude 0.01, surface at -0.21, and the animation frozen
        // by speed 0.
        Mate_Model.SetVector("_FlowSpeed", new Vector4(2, 2, 2, 30));
        Mate_Model.SetVector("_GAmplitude", new Vector4(0.01f, 0.01f, 0.01f, 0.01f));
        Game_Hedao_Water[0].transform.DOLocalMoveY(-0.21f, 0.5f);
        Mate_Model.SetFloat("_Distortion1", 0.2f);
        Mate_Model.SetFloat("_Distortion2", 0.02f);

        Mate_Model.SetVector("_GFrequency", new Vector4(0, 0, 0, 0));
        Mate_Model.SetVector("_GSteepness", new Vector4(0, 0, 0, 0));
        Mate_Model.SetVector("_GSpeed", new Vector4(0, 0, 0, 0));
        Mate_Model.SetVector("_GDirectionAB", new Vector4(0, 0, 0, 0));
        Mate_Model.SetVector("_GDirectionCD", new Vector4(0, 0, 0, 0));


        Anim_Model["运行动画"].speed = 0;
        Anim_Model.Play("运行动画");
    }
    public void WaterOperationStep(int Index)
    {
        // Values 1 to 4 select increasingly lively presets, and any other value changes nothing.
        // From 2 to 4 the flow speed goes 5, 7, 10, the surface rises -0.20, -0.18, -0.15, and the
        // animation speed goes 1, 1.8, 2.5.
        if (Index==1)
        {
            WaterOperation();
        }
        if (Index == 2)
        {
            Mate_Model.SetVector("_FlowSpeed", new Vector4(5, 5, 5, 30));
            Mate_Model.SetVector("_GAmplitude", new Vector4(0.01f, 0.01f, 0.01f, 0.005f));
            Game_Hedao_Water[0].transform.DOLocalMoveY(-0.20f, 0.5f);
            Mate_Model.SetFloat("_Distortion1", 0.3f);
            Mate_Model.SetFloat("_Distortion2", 0.03f);

            Mate_Model.SetVector("_GFrequency", new Vector4(0.001f, 0.001f, 0.001f, 1));
            Mate_Model.SetVector("_GSteepness", new Vector4(0.005f, 0.005f, 0.005f, 0.005f));
            Mate_Model.SetVector("_GSpeed", new Vector4(0.001f, 0.001f, 0.001f, 1));
            Mate_Model.SetVector("_GDirectionAB", new Vector4(0.002f, 0.002f, 0.002f, 0.002f));
            Mate_Model.SetVector("_GDirectionCD", new Vector4(0.002f, 0.002f, 0.002f, 0.002f));

            Anim_Model["运行动画"].speed = 1;
        }
        if (Index == 3)
        {
            Mate_Model.SetVector("_FlowSpeed", new Vector4(7, 7, 7, 30));
            Mate_Model.SetVector("_GAmplitude", new Vector4(0.003f, 0.003f, 0.003f, 0.003f));
            Game_Hedao_Water[0].transform.DOLocalMoveY(-0.18f, 0.5f);
            Mate_Model.SetFloat("_Distortion1", 0.5f);
            Mate_Model.SetFloat("_Distortion2", 0.05f);

            Mate_Model.SetVector("_GFrequency", new Vector4(0.01f, 0.01f, 0.01f, 3));
            Mate_Model.SetVector("_GSteepness", new Vector4(1,1, 1,1));
            Mate_Model.SetVector("_GSpeed", new Vector4(0.01f, 0.01f, 0.01f, 3));
            Mate_Model.SetVector("_GDirectionAB", new Vector4(0.02f, 0.02f, 0.02f, 0.02f));
            Mate_Model.SetVector("_GDirectionCD", new Vector4(0.02f, 0.02f, 0.02f, 0.02f));

            Anim_Model["运行动画"].speed = 1.8f;
        }
        if (Index == 4)
        {
            Mate_Model.SetVector("_FlowSpeed", new Vector4(10, 10, 10, 30));
            Mate_Model.SetVector("_GAmplitude", new Vector4(0.004f, 0.004f, 0.004f, 0.004f));
            Game_Hedao_Water[0].transform.DOLocalMoveY(-0.15f, 0.5f);
            Mate_Model.SetFloat("_Distortion1", 0.7f);
            Mate_Model.SetFloat("_Distortion2", 0.07f);

            Mate_Model.SetVector("_GFrequency", new Vector4(5, 5, 5, 8));
            Mate_Model.SetVector("_GSteepness", new Vector4(0.1f, 0.1f, 0.1f, 0.1f));
            Mate_Model.SetVector("_GSpeed", new Vector4(5, 5, 5, 8));
            Mate_Model.SetVector("_GDirectionAB", new Vector4(0.1f, 0.1f, 0.1f, 0.1f));
            Mate_Model.SetVector("_GDirectionCD", new Vector4(0.1f, 0.1f, 0.1f, 0.1f));

            Anim_Model["运行动画"].speed = 2.5f;
        }
    }
    /// <summary>
    /// 左右点击初始化动画
    /// </summary>
    /// <param name="isPlay"></param>
    public void Anim_Play(bool isPlay)
    {
        if (isPlay)
        {
            // Example: the first left click hides Zhuzhi[0], shows Zhuzhi[2] and sets isYunxing.
            // The second reverses this and shows Game_Mi[0] because index is 2. The third swaps
            // back without changing Game_Mi.
            index++;
            if (isYunxing)
            {
                Zhuzhi[0].SetActive(true);
                Zhuzhi[2].SetActive(false);
                isYunxing = false;
            }
            else
            {
                Zhuzhi[0].SetActive(false);
                Zhuzhi[2].SetActive(true);
                isYunxing = true;
            }
            if (index==2)
            {
                Game_Mi[0].SetActive(true);
            }
        }
        else
        {
            // Each right click plays the named clip of the small animation and shows Zhuzhi[1];
            // the second click also shows Game_Mi[1].
            Anim_Model2.Play("右边");
            index1++;
            if (index1==2)
            {
                Game_Mi[1].SetActive(true);
                Zhuzhi[1].SetActive(true);
            }
            else
            {
                Zhuzhi[1].SetActive(true);
            }
        }
    }
    /// <summary>
    /// 运作初始化
    /// </summary>
    /// <param name="isPlay"></param>
    public void YunzuoInitial(bool isPlay)
    {
        if (isPlay)
        {
            // Hides the inner object, both lines and every pillar; the click counters and
            // isYunxing are kept, so later clicks continue from the earlier counts.
            Game_Two.SetActive(false);
            Game_Mi[0].SetActive(false);
            Game_Mi[1].SetActive(false);
            for (int i = 0; i < Zhuzhi.Length; i++)
            {
                Zhuzhi[i].SetActive(false);
            }
        }
        else
        {
            Game_Two.SetActive(true);
        }
    }
    /// <summary>
    /// 里面物体放大缩小
    /// </summary>
    /// <param name="isPlay"></param>
    public void GameRotation(bool isPlay)
    {
        // Zoom and rotation on Game_Rotation[1] are switched together.
        Game_Rotation[1].GetComponent<EngineModelZoom>().enabled = isPlay;
        Game_Rotation[1].GetComponent<LeanTouchRotateX>().enabled = isPlay;
    }
}
}
