/*
 * Controls a layered body model whose eight systems can be peeled away with a slider or picked one
 * at a time with toggles. Start gives each system's material array a transparent shader and
 * gathers the materials into lists. It then stores those lists and the matching system objects in
 * two ArrayLists with the same index order, which both the slider code and the toggle code rely
 * on. A slider value such as 2.3 hides systems 0 and 1, fades system 2 to alpha 0.7 and keeps the
 * rest opaque. Awake registers a Vuforia callback that resets and stops the positional tracker
 * once Vuforia is initialized, and groundPlaneFirstUse plays the model's entry tween once.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Vuforia;

public class xitongController : MonoBehaviour
{
    /// <summary>
    /// Index i in both lists is the same system: 0 renti, 1 jirou, 2 guge, 3 huxi, 4 xiaohua, 5
    /// xueye, 6 mianyi, 7 danao, filled in that order in Start.
    /// </summary>
    private ArrayList xitongOrderList = new ArrayList();
    private ArrayList xitongObjList = new ArrayList();



    private ArrayList rentiMaterialList;
    private ArrayList gugeMaterialList;
    private ArrayList mianyiMaterialList;
    private ArrayList jirouMaterialList;
    private ArrayList xueyeMaterialList;
    private ArrayList huxiMaterialList;
    private ArrayList xiaohuaMaterialList;
    private ArrayList danaoMaterialList;
    public Text sliderText;
    public GameObject planeTips;
    public GameObject planeFinder;
    public GameObject planePFinder;
    public Transform rentiModel;
    public Transform renti;
    public Transform planeTransform;
    public GameObject toggleGroup;
    public GameObject sliderBar;
    public Toggle[] rentiToggle;
    public Slider bottomSlider;
    public GameObject rentiObj;
    public GameObject gugeObj;
    public GameObject mianyiObj;
    public GameObject jirouObj;
    public GameObject xueyeObj;
    public GameObject huxiObj;
    public GameObject xiaohuaObj;
    public GameObject danaoObj;

    public float chuachangY;
    public float aniDuration = 2f;
    private bool istracked = false;

    public GameObject chuchangCube;


    public GameObject flagEffect;

    private Toggle[] toggles;
    public GameObject toggleParent;

    public RectTransform jiaohuUIParent1;

    public Material[] rentiMs;
    public Material[] gugeMs;
    public Material[] mianyiMs;
    public Material[] jirouMs;
    public Material[] xueyeMs;
    public Material[] huxiMs;
    public Material[] xiaohuaMs;
    public Material[] danaoMs;
    public Material[] ParticleMs;

    public GameObject chuchangParticle;

    public AudioSource peiyinAudio;
    public AudioSource commonAudio;

    // Start is called before the first frame update
    void Start()
    {
        // Collects the Toggles under toggleParent once, for checkToggleState;
        // GetComponentsInChildren without arguments skips inactive ones.
        toggles = toggleParent.GetComponentsInChildren<Toggle>();
        rentiMaterialList = new ArrayList();
        gugeMaterialList = new ArrayList();
        mianyiMaterialList = new ArrayList();
        jirouMaterialList = new ArrayList();
        xueyeMaterialList = new ArrayList();
        huxiMaterialList = new ArrayList();
        xiaohuaMaterialList = new ArrayList();
        danaoMaterialList = new ArrayList();
        // These assignments change the shared Material assets referenced by the arrays, so every
        // renderer using them gets the new shader and any later _Color changes.
        foreach (var item in rentiMs)
        {
            item.shader = Shader.Find("Transparent/BiaoQianTranslate");
            rentiMaterialList.Add(item);
        }
        
        foreach (var item in jirouMs)
        {
            item.shader = Shader.Find("Transparent/BiaoQianTranslate");
            jirouMaterialList.Add(item);
        }

        foreach (var item in gugeMs)
        {
            item.shader = Shader.Find("Transparent/BiaoQianTranslate");
            gugeMaterialList.Add(item);
        }

        foreach (var item in huxiMs)
        {
            item.shader = Shader.Find("Transparent/BiaoQianTranslate");
            huxiMaterialList.Add(item);
        }

        foreach (var item in xiaohuaMs)
        {
            item.shader = Shader.Find("Transparent/BiaoQianTranslate");
            xiaohuaMaterialList.Add(item);
        }

        foreach (var item in xueyeMs)
        {
            item.shader = Shader.Find("Transparent/BiaoQianTranslate");
            xueyeMaterialList.Add(item);
        }

        foreach (var item in mianyiMs)
        {
            item.shader = Shader.Find("Transparent/BiaoQianTranslate");
            mianyiMaterialList.Add(item);
        }

        foreach (var item in danaoMs)
        {
            item.shader = Shader.Find("Transparent/BiaoQianTranslate");
            danaoMaterialList.Add(item);
        }


        // Particle materials only get the additive shader and are not put in any list, so the
        // slider and reset code never touch their colour.
        foreach (var item in ParticleMs)
        {
            item.shader = Shader.Find("Particles/Additive");
        }
        // Renderer.material gives this renderer its own material copy, so the two shader changes
        // here do not reach other users of the asset; Find returns null if the named child is
        // missing.
        var planeDepthCube = planeTransform.Find("depthCube");
        planeDepthCube.GetComponent<MeshRenderer>().material.shader = Shader.Find("DepthMask");

        

        // The add order here must match the object list below and the slider labels in
        // changeSliderTipText.
        xitongOrderList.Add(rentiMaterialList);
        xitongOrderList.Add(jirouMaterialList);
        xitongOrderList.Add(gugeMaterialList);
        xitongOrderList.Add(huxiMaterialList);
        xitongOrderList.Add(xiaohuaMaterialList);
        xitongOrderList.Add(xueyeMaterialList);
        xitongOrderList.Add(mianyiMaterialList);
        xitongOrderList.Add(danaoMaterialList);

        xitongObjList.Add(rentiObj);
        xitongObjList.Add(jirouObj);
        xitongObjList.Add(gugeObj);
        xitongObjList.Add(huxiObj);
        xitongObjList.Add(xiaohuaObj);
        xitongObjList.Add(xueyeObj);
        xitongObjList.Add(mianyiObj);
        xitongObjList.Add(danaoObj);

        // Every system starts at opaque white.
        resetMaterialColor();

        
        var planeDepthCubePlane = planeTransform.Find("Plane");
        planeDepthCubePlane.GetComponent<MeshRenderer>().material.shader = Shader.Find("ShadowKit/ARShadow");
    }

    private void Awake()
    {
        // Registered in Awake so the callback is in place before Start runs; once Vuforia is
        // initialized, it resets and stops the positional device tracker.
        VuforiaARController.Instance.RegisterVuforiaInitializedCallback(OnVuforiaInitialized);
    }

    private void OnVuforiaInitialized()
    {
        DeviceTrackModeUtil.imageTargetMode();
    }

    /// <summary>
    /// 控制renti的透明度
    /// </summary>
    /// <param name="value"></param>
    public void changeRenti(float value)
    {
        // Alpha is |value - 1|, so a value of 0 is opaque, 0.25 gives 0.75, and 1 is invisible;
        // RGB is forced to white.
        foreach (Material item in rentiMaterialList)
        {
            item.SetColor("_Color", new Color(1, 1, 1, Mathf.Abs(value - 1)));
        }
    }

    private void changeShaderAddList(GameObject obj, ArrayList list)
    {
        // Renderer.materials returns this renderer's own material copies; each one is switched to
        // premultiplied transparent blending and added to the list.
        foreach (var item in obj.GetComponentsInChildren<MeshRenderer>())
        {
            var materials = item.materials;
            foreach (var mat in materials)
            {
                SetMaterialRenderingMode(mat, true);
                list.Add(mat);
            }
        }


    }

    private void enableRotateScript()
    {
    }

    public void mainSlideChangeListener(float value)
    {
        // Cancelling before Invoke restarts the 0.5 second timer on every change, so the call runs
        // once, half a second after the slider stops moving.
        CancelInvoke("enableRotateScript");
        Invoke("enableRotateScript", 0.5f);
        changeSliderTipText(value);
        // The end position 8 hides every system and the slider label and shows the flag effect
        // instead.
        if (value==8)
        {
            // Passing the list count puts every index below it, so each system is deactivated with
            // alpha 0.
            setXiTongStateAtValue(xitongOrderList.Count, 0f);
            danaoObj.SetActive(false);
            flagEffect.SetActive(true);
            sliderText.transform.parent.gameObject.SetActive(false);
            return;
        }
        flagEffect.SetActive(false);
        sliderText.transform.parent.gameObject.SetActive(true);
        // The cast truncates: 2.3 selects system 2 with a fraction of 0.3, and 7.9 fades system 7
        // to alpha 0.1.
        int valueint = (int) value;
        setXiTongStateAtValue(valueint, value - valueint);
    }

    /// <summary>
    /// 根据value改变滑动条显示文字
    /// </summary>
    /// <param name="value"></param>
    private void changeSliderTipText(float value)
    {
        // Ranges are half-open, from k up to but not including k+1; a value of 8, or any value
        // outside 0 to 8, matches none and leaves the previous label, which a value of 8 then
        // hides.
        if (value < 1f&&value>=0f)
        {
            sliderText.text = "我们的身体";
        }
        if (value < 2f && value >= 1f)
        {
            sliderText.text = "肌肉系统";
        }
        if (value < 3f && value >= 2f)
        {
            sliderText.text = "骨骼系统";
        }
        if (value < 4f && value >= 3f)
        {
            sliderText.text = "呼吸系统";
        }
        if (value < 5f && value >= 4f)
        {
            sliderText.text = "消化系统";
        }
        if (value < 6f && value >= 5f)
        {
            sliderText.text = "血液循环系统";
        }
        if (value < 7f && value >= 6f)
        {
            sliderText.text = "免疫系统";
        }
        if (value < 8f && value >= 7f)
        {
            sliderText.text = "大脑";
        }
    }

    /// <summary>
    /// 根据滑动条value显示隐藏系统
    /// </summary>
    /// <param name="value"></param>
    /// <param name="sliderValue"></param>
    private void setXiTongStateAtValue(int value, float sliderValue)
    {
        // Three cases for each system index i: above value, the system is active and opaque; below
        // value, it is hidden with alpha 0; equal to value, it is active with alpha |sliderValue -
        // 1|. With value 0 and sliderValue 0, every system is active and opaque.
        for (int i = 0; i < xitongOrderList.Count; i++)
        {
            ArrayList materialList = (ArrayList)xitongOrderList[i];
            GameObject xitong = (GameObject)xitongObjList[i];
            if (i > value)
            {
                xitong.SetActive(true);
                foreach (Material item in materialList)
                {
                    item.SetColor("_Color", new Color(1, 1, 1, 1));
                }
            }
            else if (i < value)
            {
                xitong.SetActive(false);
                foreach (Material item in materialList)
                {
                    item.SetColor("_Color", new Color(1, 1, 1, 0));
                }
            }
            else if (i == value)
            {
                xitong.SetActive(true);
                foreach (Material item in materialList)
                {
                    item.SetColor("_Color", new Color(1, 1, 1, Mathf.Abs(sliderValue - 1)));
                }
            }
        }
    }
    
    private void resetModelVector()
    {
        // Puts rentiModel back at its parent's origin with no rotation.
        rentiModel.localPosition = new Vector3(0, 0, 0);
        rentiModel.localRotation = Quaternion.Euler(0, 0, 0);

    }

    /// <summary>
    /// 点击 修改交互UI 一层二层
    /// </summary>
    public void changeBottomjiaohu()
    {
        //显示上面的部分
        if (sliderBar.activeSelf)
        {
            // Switching from the slider to the toggles hides the slider, and initCellModelShow
            // returns the model to system 0 alone with colours reset.
            toggleGroup.SetActive(true);
            sliderBar.SetActive(false);

            initCellModelShow();
        }
        else
        {
            toggleGroup.SetActive(false);
            sliderBar.SetActive(true);
            // Switching from the toggles to the slider applies the current slider value again,
            // because toggle mode changed the active states and colours.
            mainSlideChangeListener(bottomSlider.value);
        }
    }

    /// <summary>
    /// 返回到单独显示的状态
    /// </summary>
    private void initCellModelShow()
    {
        // Colours are made opaque first; then the first toggle is turned on and only the first
        // system object stays active.
        resetMaterialColor();
        for (int i = 0; i < rentiToggle.Length; i++)
        {
            if (i==0)
            {
                rentiToggle[i].isOn = true;
            }
            else
            {
                rentiToggle[i].isOn = false;
            }

        }
        for (int i = 0; i < xitongObjList.Count; i++)
        {
            GameObject xitong = (GameObject)xitongObjList[i];
            if (i == 0)
            {
                xitong.SetActive(true);
            }
            else
            {
                xitong.SetActive(false);
            }

        }
    }

    public void resetMaterialColor()
    {
        // Every system list is set to opaque white, which replaces any tint as well as the alpha.
        foreach (Material item in rentiMaterialList)
        {
            item.SetColor("_Color", new Color(1, 1, 1, 1));
        }

        foreach (Material item in jirouMaterialList)
        {
            item.SetColor("_Color", new Color(1, 1, 1, 1));
        }
        foreach (Material item in gugeMaterialList)
        {
            item.SetColor("_Color", new Color(1, 1, 1, 1));
        }
        foreach (Material item in xueyeMaterialList)
        {
            item.SetColor("_Color", new Color(1, 1, 1, 1));
        }
        foreach (Material item in xiaohuaMaterialList)
        {
            item.SetColor("_Color", new Color(1, 1, 1, 1));
        }
        foreach (Material item in huxiMaterialList)
        {
            item.SetColor("_Color", new Color(1, 1, 1, 1));
        }
        foreach (Material item in mianyiMaterialList)
        {
            item.SetColor("_Color", new Color(1, 1, 1, 1));
        }
        foreach (Material item in danaoMaterialList)
        {
            item.SetColor("_Color", new Color(1, 1, 1, 1));
        }
    }

    public void checkToggleState()
    {
        // flagEffect shows only when no collected toggle is on, which includes the case where
        // there are no toggles at all.
        bool hasOn = false;
        foreach (Toggle t in toggles)
        {
            if (t.isOn)
            {
                hasOn = true;
                break;
            }
        }
        flagEffect.SetActive(!hasOn);
    }

    /// <summary>
    /// When false: opaque blending One/Zero with depth writing on and renderQueue -1, which uses
    /// the shader's own queue. When true: premultiplied alpha blending One/OneMinusSrcAlpha, no
    /// depth writing, and queue 3000, the transparent queue.
    /// </summary>
    public static void SetMaterialRenderingMode(Material material, bool isTranslate)
    {
        if (!isTranslate)
        {
            material.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.One);
            material.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.Zero);
            material.SetInt("_ZWrite", 1);

            material.DisableKeyword("_ALPHATEST_ON");
            material.DisableKeyword("_ALPHABLEND_ON");
            material.DisableKeyword("_ALPHAPREMULTIPLY_ON");
            material.renderQueue = -1;
        }
        else
        {
            material.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.One);
            material.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
            material.SetInt("_ZWrite", 0);

            material.DisableKeyword("_ALPHATEST_ON");
            material.DisableKeyword("_ALPHABLEND_ON");
            material.EnableKeyword("_ALPHAPREMULTIPLY_ON");
            material.renderQueue = 3000;
        }
    }

    /// <summary>
    /// 点击切换平面检测方式
    /// </summary>
    public void ImagePlaneToogle()
    {
    }

    public void groundPlaneFirstUse()
    {
        // Only the first call shows the narration object and lifts renti from chuachangY to 0;
        // istracked is set before the tween starts, so a second call during the tween does not
        // restart it.
        if (!istracked)
        {
            peiyinAudio.gameObject.SetActive(true);
            DeviceTrackModeUtil.planeGroundMode();
        }
        if (!istracked)
        {
            renti.localPosition = new Vector3(renti.localPosition.x, chuachangY, renti.localPosition.z);
            istracked = true;
            peiyinAudio.gameObject.SetActive(true);
            {
                renti.DOLocalMoveY(0, aniDuration).SetEase(Ease.Linear).OnComplete(() =>
                {
                    chuchangCube.SetActive(false);
                    Destroy(chuchangParticle, 1);
                });
            }
        }
        // Runs on every call, sliding the interaction panel's anchored Y to 150 over half a
        // second.
        jiaohuUIParent1.DOAnchorPosY(150f, 0.5f);
    }

    public void toggleItemSelect(int index)
    {
        commonAudio.Play();
        // Exclusive selection: turning a toggle on turns all the others off, while turning one off
        // leaves the rest alone, so it is possible for none to be on; the click sound plays either
        // way.
        if (rentiToggle[index].isOn)
        {
            for (int i = 0; i < rentiToggle.Length; i++)
            {
                if (i != index)
                {
                    rentiToggle[i].isOn = false;
                }
            }
        }
    }

}
