/*
 * Runs a lesson on the equator, the ecliptic and the 24 solar terms, using either an AR ground
 * plane or an image target, depending on the static inArMode flag and the Vuforia fusion provider.
 * Awake picks the mode. OnFound or groundPlaneFirstUse then starts the first scene, which
 * nextZhishi and preZhishi move through in steps 1 to 6 (curFirstSceneStep). Step 6 switches to
 * the second scene, where each roundUIClick advances chunfenCurStep through the 24 terms with
 * animation clips and DOTween tweens. Switching mode stores the choice in the static flag and
 * reloads the scene, so the new instance's Awake reads it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using DG.Tweening;
using UnityEngine.SceneManagement;

public partial class drasalor_chunfen : MonoBehaviour
{
    /// <summary>
    /// 是否在AR模式
    /// </summary>
    private static bool inArMode = true;
    //刷新按钮
    public GameObject ToggleAr;
    public Toggle skyToggle;
    public Toggle arToggle;
    public Button refreshBtn;
    public Image refreshImg;
    //模型
    public Transform mainModel;
    //PlanePatent
    public GameObject planePatent;
    //PlaneFinder
    public GameObject planeFinder;
    public GameObject skyboxCamera;
    public Sprite[] skyboxModeRefreshs;
    public Transform arCamera;
    //开关音效
    private GameObject commonBtnAudio;
    /// <summary>
    /// Set by the first onfound call so the first-scene setup and intro panel run once per scene
    /// load, however often tracking is found.
    /// </summary>
    private bool istracked;
    //封面介绍
    public GameObject mainIntroduceObj;
    //旋转脚本
    public LeanTouchRotateX rotateScript;
    //item介绍文字
    private int mCurIndex;
    public Text itemIntroduceText;
    //球模型
    public GameObject diqiuModel;
    private Vector3 orginalP;
    //标志模型
    public GameObject chunfunModel;

    //surface
    public Transform diqiuofqiufen;
    public Material huangdaoM, chidaoM;
    public Color lineChangeColor;
    public Color lineColor;
    //二级界面
    public GameObject seconeSceneUI;
    //下边的文字
    public Text firstContentText;
    //右边的文字
    public Text firstTitleText;
    public Text SecondContentText;
    public Image rightArrow;
    public Image leftArrow;
    public Bezier jiajiao;
    public Animation chunfenAni;
    /// <summary>
    /// Index into jieqi24Text, kept in 0..23. click2 raises it first and wraps 24 back to 0.
    /// </summary>
    private int chunfenCurStep;
    /// <summary>
    /// Six texts that line up with firstTitles; entry n-1 is shown at first-scene step n. The fully
    /// transparent rich-text prefix takes up space like an indent without being visible.
    /// </summary>
    private string[] firstContents = {"<color=#FFFFFF00>缩进</color>地球表面的点会随着地球自转会产生一个个圆形轨迹，其中周长最长的轨迹就是赤道。太阳直射赤道时，南北半球获得的太阳热量相等。",
                                "<color=#FFFFFF00>缩进</color>我们都知道地球绕太阳公转，但从地球上看则是太阳绕着地球转的，太阳视运动一周年的轨迹就称为黄道，它和地球绕太阳的轨道共面。",
                                "<color=#FFFFFF00>缩进</color>由于地球的自转轴是倾斜的，所以地球赤道所在的赤道面和地球绕太阳公转的轨道平面黄道面始终有一个23°26′的夹角，被称为黄赤交角。它的存在使地球上有了四季变化及热带、温带和寒带的划分。",
                                "<color=#FFFFFF00>缩进</color>由于地轴倾角和地球公转，所以一年四季地球的不同位置获得的太阳能量也不同，南回归线是太阳直射点回归运动时移到最南时所在的位置，其纬度数值等于黄赤交角，大约在南纬23°26′。",
                                "<color=#FFFFFF00>缩进</color>北回归线是太阳直射点回归运动时移到最北时所在的位置，纬度数值也等于黄赤交角，大约在北纬23°26′。南北回归线之间的一年可以得到两次太阳直射，更南更北的位置则得不到太阳直射。",
                                "<color=#FFFFFF00>缩进</color>黄经即太阳经度，用来确定太阳在天球上的位置。二十四节气的时刻就是按照太阳在黄道的位置来确定的。整个黄道共360°，人们把春分时的太阳黄经定为0°，每过一个节气，太阳黄经加15°，以此类推，24 个节气就都有了确定的太阳位置。"};
    private string[] firstTitles = { "赤道","黄道", "黄赤交角", "南回归线", "北回归线", "黄经" };
    /// <summary>
    /// First-scene step, 1 to 6. Each step method sets it to its own number, and the caller reads
    /// it afterwards to pick text at index step-1.
    /// </summary>
    private int curFirstSceneStep = 1;
    public RectTransform zhenImg;
    public GameObject tag;
    public Text tagText;
    public Material chidaoLineM, nanhuiguiLineM, beihuiguiLineM, sunParticleM, chunfen_huangdaoM, zizhuanzhouM,shadowM;
    public Text jijieText;
    public GameObject[] sijiRound;
    public Transform imageTarget;
    /// <summary>
    /// Caches the earth's start position for back2First before any tween moves it, then picks the
    /// tracking mode.
    /// </summary>
    private void Awake()
    {
        commonBtnAudio = GameObject.Find("CommonAudioManager");
        orginalP = diqiuModel.transform.position;
        if (Application.platform == RuntimePlatform.Android)
        {
            // On Android a vision-only fusion provider means no ground plane, so image-target mode
            // is forced and the mode toggle is hidden. The static flag is left unchanged.
            if (!deviceSupportGP())
            {
                //不允许用AR
                inSkyBoxMode();
                ToggleAr.SetActive(false);
            }
            else
            {
                inArModeFun();
            }
        }
        else
        {
            inArModeFun();
        }
        initShader();
     
    }
    //检查小方格
    private void checkJiJie(int i)
    {
        // Turns on only sijiRound[i] among the first five entries, so the array needs at least
        // five elements. An i outside 0..4 hides all of them.
        for (int a = 0; a < 5; a++)
        {
            if (i == a)
            {
                sijiRound[a].SetActive(true);
            }
            else
            {
                sijiRound[a].SetActive(false);
            }
        }
    }
    //初始化shader
    private void initShader()
    {
    }
    /// <summary>
    /// The single looping line-pulse sequence. Each step kills it before starting another, so only
    /// one line pulses at a time.
    /// </summary>
    DG.Tweening.Sequence lineAni;
    private void OnDestroy()
    {
        if (lineAni != null)
        {
            lineAni.Kill(true);
        }
        // Puts the shared line materials back to lineColor after the pulse is killed mid-colour.
        restLineM();
        // Removing a handler that was never added (AR mode) is a no-op for C# events, so
        // unsubscribing here is unconditional.
        DefaultTrackableEventHandler.onfoundEvent -= OnFound;
        DefaultTrackableEventHandler.onlostEvent -= OnLost;
    }
    /// <summary>
    /// The event's string argument is ignored; any found event starts the lesson.
    /// </summary>
    private void OnFound(string s)
    {
        groundPlaneFirstUse();
    }
    //识别丢失时自动引导，ios手机中会有很多报错
    private void OnLost()
    {
    }
    /// <summary>
    /// 判断设备能不能用AR
    /// </summary>
    public static bool deviceSupportGP()
    {
        //老版本的权宜之计
        if (Vuforia.VuforiaRuntimeUtilities.GetActiveFusionProvider() == Vuforia.FusionProviderType.VUFORIA_VISION_ONLY)
        {
            // Only the vision-only provider counts as unsupported; every other provider returns
            // true.
            return false;
        }
        return true;
    }

    private void inArModeFun()
    {
        //调整位置
        if (PublicFunction.isIOsLiuHaiPhone())
        {
            RectTransform qiehuanImgT = ToggleAr.GetComponent<RectTransform>();
            RectTransform refreshImgT = refreshImg.gameObject.GetComponent<RectTransform>();
            RectTransform mainPageT = GameObject.Find("showSceneBtns").transform.Find("mainPageBtn").GetComponent<RectTransform>();
            // Zero-duration tweens move the three buttons right by AppSetting.liuhaiWid at once,
            // added to their current x.
            qiehuanImgT.DOAnchorPosX(AppSetting.liuhaiWid + qiehuanImgT.anchoredPosition3D.x, 0);
            refreshImgT.DOAnchorPosX(AppSetting.liuhaiWid + refreshImgT.anchoredPosition3D.x, 0);
            mainPageT.DOAnchorPosX(AppSetting.liuhaiWid + mainPageT.anchoredPosition3D.x, 0);
        }

        // When inArMode is true, the model sits under the plane finder's parent. Otherwise the
        // image-target setup is used.
        if (inArMode)
        {
            planeFinder.SetActive(true);
            planePatent.SetActive(true);
            mainModel.parent = planePatent.transform;
        }
        else
        {
            inSkyBoxMode();
        }
    }
    /// <summary>
    /// 模式切换的方法
    /// </summary>
    public void ArSkyModeValueChanged(bool isar)
    {
        Debug.Log("toggle:" + isar);
        // Ignoring an unchanged value stops the scene from reloading when the toggle is set to its
        // current state.
        if (inArMode == isar)
        {
            return;
        }
        Debug.Log("inArMode: " + isar);
        // The flag is static, so it survives the reload below and the next Awake builds the chosen
        // mode.
        inArMode = isar;

        resetBtnClick();
    }
    /// <summary>
    /// Image-target mode: the model is parented to imageTarget, and the lesson starts from the
    /// tracking found event instead of the plane finder.
    /// </summary>
    private void inSkyBoxMode()
    {
        DefaultTrackableEventHandler.onfoundEvent += OnFound;
        DefaultTrackableEventHandler.onlostEvent += OnLost;
        mainModel.parent = imageTarget.transform;
        planeFinder.SetActive(false);
        planePatent.SetActive(false);
        // Swaps the refresh button to the sky-box sprites: element 0 as its normal image, element
        // 1 as its pressed image.
        SpriteState refreshSt = new SpriteState();
        refreshSt.pressedSprite = skyboxModeRefreshs[1];
        refreshImg.sprite = skyboxModeRefreshs[0];
        refreshBtn.spriteState = refreshSt;
    }
    /// <summary>
    /// 复位按钮的点击事件,就相当于刷新
    /// </summary>
    public void resetBtnClick()
    {
        if (commonBtnAudio != null)
        {
            commonBtnAudio.SendMessage("Play", SendMessageOptions.DontRequireReceiver);
        }
        // Unloading and additively loading the same scene rebuilds this component, which is how
        // mode switching takes effect.
        Application.UnloadLevel("drasalor_chunfen");
        Application.LoadLevelAdditive("drasalor_chunfen");
    }
    public void groundPlaneFirstUse()
    {
        // The intro panel is only opened on the first detection; onfound repeats the same guard,
        // so later calls do nothing.
        if (!istracked)
        {
            mainIntroduceObj.SetActive(true);
        }
        onfound();

    }
    private void onfound()
    {
        if (!istracked)
        {
            istracked = true;
            Debug.Log("onfoundonfound");
            chunfunModel.SetActive(false);
            // Zero-duration tweens set both tropic lines to the base colour before step 1 starts.
            beihuiguiLineM.DOColor(lineColor, "_Color", 0);
            nanhuiguiLineM.DOColor(lineColor, "_Color", 0);

            chidaoAni1();
        }
    }
    private void chidaoAni1()
    {
        huangdaoTag.SetActive(false);
        chidaoTag.SetActive(false);
        if (lineAni != null)
        {
            lineAni.Kill(true);
        }
        restLineM();
        rightArrow.DOFade(0, 0f);
        leftArrow.DOFade(0, 0f);
        curFirstSceneStep = 1;
        // Captures the plane colours that every later step reuses. Only their RGB is used and
        // alpha is always replaced, so capturing after a fade-out (as back2First does) gives the
        // same result.
        orginalM1 = chidaoM.GetColor("_Color");
        chidaoM.SetColor("_Color", new Color(orginalM1.r, orginalM1.g, orginalM1.b,0));
        chidaomianT.gameObject.SetActive(false);
        orginalM2 = huangdaoM.GetColor("_Color");
        huangdaoM.SetColor("_Color", new Color(orginalM2.r, orginalM2.g, orginalM2.b, 0));
        huangdaomianT.gameObject.SetActive(false);
        lineAni = setLineAni(chidaoLineM);
        chidaomianT.DOScale(new Vector3(0, 0, 0), 0);
        chidaomianT.gameObject.SetActive(true);
        // Fades the equator plane to alpha 183/255 (about 0.72) while scaling it from 0 to 1. Only
        // the right arrow comes back, because step 1 has no previous step.
        chidaoM.DOColor(new Color(orginalM1.r,orginalM1.g,orginalM1.b,183.0f/255.0f), "_Color", 0.5f);
        chidaomianT.DOScale(new Vector3(1, 1, 1), 1).OnComplete(() =>
        {
            chidaoTag.SetActive(true);
            rightArrow.DOFade(1, 0.5f);
        });

    }
    /// <summary>
    /// RGB sources for the equator (M1) and ecliptic (M2) plane materials, filled by chidaoAni1.
    /// Steps 2 to 6 depend on it having run first.
    /// </summary>
    private Color orginalM1, orginalM2;
    public GameObject huangdaoTag;
    public GameObject chidaoTag;
    public Material maskM;
    //黄道
    private void huangdaoAni2()
    {
        chidaoTag.SetActive(false);
        if (lineAni != null)
        {
            lineAni.Kill(true);
        }
        restLineM();
        jiajiao.reset();
        curFirstSceneStep = 2;

        //太阳的自转
        sun.gameObject.SetActive(true);
        huangdaomianT.gameObject.SetActive(false);
        // The equator plane is only deactivated once its fade finishes, so the fade stays visible.
        huangdaoM.DOColor(new Color(orginalM2.r, orginalM2.g, orginalM2.b, 0), "_Color", 0.5f);
        chidaoM.DOColor(new Color(orginalM1.r, orginalM1.g, orginalM1.b, 0), "_Color", 0.5f).OnComplete(() =>
        {
            chidaomianT.gameObject.SetActive(false);
        });

        // Spins the sun 380° on top of its current rotation over 2 s. Only when that finishes does
        // it hide the sun and grow the ecliptic plane the same way step 1 grows the equator.
        sun.DOLocalRotate(new Vector3(0, 380, 0), 2, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).OnComplete(() =>
         {
             sun.gameObject.SetActive(false);
             huangdaomianT.DOScale(new Vector3(0, 0, 0), 0);
             huangdaomianT.gameObject.SetActive(true);
             huangdaoM.DOColor(new Color(orginalM2.r, orginalM2.g, orginalM2.b, 183.0f/255.0f), "_Color", 0.5f);
             huangdaomianT.DOScale(new Vector3(1, 1, 1), 1).OnComplete(() =>
             {
                 huangdaoTag.SetActive(true);
                 rightArrow.DOFade(1, 0.5f);
                 leftArrow.DOFade(1, 0.5f);
             });
         });
    }
    public Transform chidaomianT, huangdaomianT;
    //太阳直射点
    public Transform sun;
    //缓动动画
    private void jiaojiaoAni3()
    {
        // Step 3 shows both planes at once at the same alpha and hands the angle drawing to
        // jiajiao, which steps 2 and 4 reset.
        huangdaoTag.SetActive(false);
        chidaoTag.SetActive(false);
        if (lineAni != null)
        {
            lineAni.Kill(true);
        }
        restLineM();
        curFirstSceneStep = 3;
        chidaomianT.gameObject.SetActive(true);
        huangdaomianT.gameObject.SetActive(true);
        chidaoM.DOColor(new Color(orginalM1.r, orginalM1.g, orginalM1.b, 183.0f / 255.0f), "_Color", 0.5f);
        huangdaoM.DOColor(new Color(orginalM2.r, orginalM2.g, orginalM2.b, 183.0f / 255.0f), "_Color", 0.5f);
        rightArrow.DOFade(1, 0.5f);
        leftArrow.DOFade(1, 0.5f);
        jiajiao.drawAngle();
    }
    /// <summary>
    /// 恢复线条颜色
    /// </summary>
    private void restLineM()
    {
        // Sets all three line materials straight to lineColor, whatever colour the killed pulse
        // stopped at.
        nanhuiguiLineM.SetColor("_Color", lineColor);
        beihuiguiLineM.SetColor("_Color", lineColor);
        chidaoLineM.SetColor("_Color", lineColor);
    }
    //南回归线
    private void nanHuiguixian4()
    {
        huangdaoTag.SetActive(false);
        chidaoTag.SetActive(false);
        if (lineAni != null)
        {
            lineAni.Kill(true);
        }
        restLineM();
        jiajiao.reset();
        curFirstSceneStep = 4;
        // Both planes fade to transparent. The arrows return only when the ecliptic fade
        // completes, so the next click can't interrupt it.
        chidaoM.DOColor(new Color(orginalM1.r, orginalM1.g, orginalM1.b, 0), "_Color", 0.5f).OnComplete(() =>
        {
            chidaomianT.gameObject.SetActive(false);
            huangdaomianT.gameObject.SetActive(false);
        });
        huangdaoM.DOColor(new Color(orginalM2.r, orginalM2.g, orginalM2.b, 0), "_Color", 0.5f).OnComplete(() =>
        {
            rightArrow.DOFade(1, 0.5f);
            leftArrow.DOFade(1, 0.5f);
        });
        // Step 4 pulses the southern tropic. Step 5 reuses the same pattern for the northern one.
        lineAni = setLineAni(nanhuiguiLineM);

    }
    //北回归线
    private void beihuiguixian5()
    {
        huangdaoTag.SetActive(false);
        chidaoTag.SetActive(false);
        if (lineAni != null)
        {
            lineAni.Kill(true);
        }
        restLineM();
        curFirstSceneStep = 5;
        lineAni = setLineAni(beihuiguiLineM);
        rightArrow.DOFade(1, 0.5f);
        leftArrow.DOFade(1, 0.5f);
    }
    //黄经
    private void huangjing6()
    {
        // Step 6 ends the first scene: both planes and tags stay visible, and the solar-term UI
        // opens at spring with the dial reset.
        if (lineAni != null)
        {
            lineAni.Kill(true);
        }
        restLineM();

        tag.SetActive(false);
        curFirstSceneStep = 6;

        chidaomianT.gameObject.SetActive(true);
        huangdaomianT.gameObject.SetActive(true);
        chidaoM.DOColor(new Color(orginalM1.r, orginalM1.g, orginalM1.b, 183.0f / 255.0f), "_Color", 0.5f);
        huangdaoM.DOColor(new Color(orginalM2.r, orginalM2.g, orginalM2.b, 183.0f / 255.0f), "_Color", 0.5f);
        huangdaoTag.SetActive(true);
        chidaoTag.SetActive(true);

        mainIntroduceObj.SetActive(false);
        seconeSceneUI.SetActive(true);
        checkJiJie(0);
        jijieText.text = "春";
        zhenImg.localRotation = Quaternion.Euler(0, 0, 0);
        curAngle = 0;
        // chunfenCurStep is not reset here, so the text matches whatever term the second scene
        // last reached.
        SecondContentText.text = "<color=#FFFFFF00>缩进</color>" + jieqi24Text[chunfenCurStep];
        // Every Graphic under the second-scene UI is set to alpha 0 instantly, then faded to 1
        // over 0.5 s, so the panel fades in as a whole.
        Component[] texts = seconeSceneUI.GetComponentsInChildren<Component>();
        foreach (Component t in texts)
        {
            if (t is Graphic)
            {
                (t as Graphic).CrossFadeAlpha(0, 0f, true);
            }
        }
        foreach (Component t in texts)
        {
            if (t is Graphic)
            {
                (t as Graphic).CrossFadeAlpha(1, 0.5f, true);
            }
        }
    }
    /// <summary>
    /// 创建无限移动的线条
    /// </summary>
    private Sequence setLineAni(Material m)
    {
        // Builds a 1 s pulse (0.5 s to lineChangeColor, 0.5 s back) that loops forever, so the
        // caller must store it in lineAni and kill it later.
        DG.Tweening.Sequence changeColorLine = DOTween.Sequence();

        changeColorLine.Append(m.DOColor(lineChangeColor, "_Color", 0.5f));
        changeColorLine.Append(m.DOColor(lineColor, "_Color", 0.5f));
        changeColorLine.SetLoops(-1, LoopType.Restart);

        return changeColorLine;
    }
    public void back2First()
    {
        jiajiao.reset();
        tag.SetActive(false);
        // Going back restarts the term sequence, so a later toSecond or roundUIClick starts again
        // from spring.
        chunfenCurStep = 0;
        diqiuModel.SetActive(true);

        seconeSceneUI.SetActive(false);
        // If the term model is showing, the hidden earth is first snapped to the term model's
        // position, so it appears to grow out from there.
        if (chunfunModel.activeSelf)
        {
            diqiuModel.transform.DOMove(diqiuofqiufen.position, 0);
        }
        chunfunModel.SetActive(false);

        // Over 1 s the earth returns to its cached size and position, and only then is the first
        // scene rebuilt at step 1.
        diqiuModel.transform.DOScale(new Vector3(0.07f, 0.07f, 0.07f), 1);
        diqiuModel.transform.DOMove(orginalP, 1).OnComplete(() =>
        {
            mainIntroduceObj.SetActive(true);
            firstContentText.text = firstContents[0];
            firstTitleText.text = firstTitles[0];
            chidaoAni1();
        });
    }
    public void toSecond()
    {
        huangdaoTag.SetActive(false);
        chidaoTag.SetActive(false);
        if (lineAni != null)
        {
            lineAni.Kill(true);
        }
        restLineM();
        // Rewinds every clip on chunfenAni to time 0 and samples it once, posing the term model at
        // frame 0 of each clip before it is shown.
        foreach (AnimationState state in chunfenAni)
        {
            chunfenAni.Play(state.name);
            state.time = 0;
            state.enabled = true;
            chunfenAni.Sample();
            state.enabled = false;
        }
        mainModel.transform.localRotation = Quaternion.Euler(0, 0, 0);
        mainIntroduceObj.SetActive(false);
        chidaoM.DOColor(new Color(orginalM1.r, orginalM1.g, orginalM1.b, 0), "_Color", 0.5f).OnComplete(() =>
        {
            chidaomianT.gameObject.SetActive(false);
            huangdaomianT.gameObject.SetActive(false);
        });
        huangdaoM.DOColor(new Color(orginalM2.r, orginalM2.g, orginalM2.b, 0), "_Color", 0.5f);

        tagText.text = "春分";
        // Shows spring's text while the earth moves. The model swap and dial reset wait for the 1
        // s move to finish.
        SecondContentText.text = "<color=#FFFFFF00>缩进</color>" + jieqi24Text[chunfenCurStep];
        jijieText.text = "春";
        checkJiJie(0);

        diqiuModel.transform.DOScale(new Vector3(0.03f, 0.03f, 0.03f), 1);
        diqiuModel.transform.DOMove(diqiuofqiufen.position, 1).OnComplete(() =>
        {
            seconeSceneUI.SetActive(true);
            diqiuModel.SetActive(false);
            chunfunModel.SetActive(true);
            tag.SetActive(true);
            zhenImg.localRotation = Quaternion.Euler(0, 0, 0);
            curAngle = 0;
        });
    }
    public void nextZhishi()
    {
        // Arrows are hidden at once and brought back by the step method's own tweens, which limits
        // clicks during transitions.
        rightArrow.DOFade(0, 0f);
        leftArrow.DOFade(0, 0f);
        // Each branch calls the method for the next step, which raises curFirstSceneStep. At step
        // 6 no branch runs and the texts stay at index 5.
        if (curFirstSceneStep == 1)
        {
            huangdaoAni2();
        }
        else if (curFirstSceneStep == 2)
        {
            jiaojiaoAni3();
        }
        else if (curFirstSceneStep == 3)
        {
            nanHuiguixian4();
        }
        else if (curFirstSceneStep == 4)
        {
            beihuiguixian5();
        }
        else if (curFirstSceneStep == 5)
        {
            huangjing6();
        }
        // Reads the step the method above just set. For example, step 2 becomes 3 and the texts
        // come from index 2.
        firstContentText.text = firstContents[curFirstSceneStep - 1];
        firstTitleText.text = firstTitles[curFirstSceneStep - 1];
    }
    public void preZhishi()
    {
        rightArrow.DOFade(0, 0f);
        leftArrow.DOFade(0, 0f);
        // At step 1 there is no previous step, so only the texts are rewritten, still from index
        // 0.
        if (curFirstSceneStep != 1)
        {
            if (curFirstSceneStep == 2)
            {
                chidaoAni1();
            }
            else if (curFirstSceneStep == 3)
            {
                huangdaoAni2();
            }
            else if (curFirstSceneStep == 4)
            {
                jiaojiaoAni3();
            }
            else if (curFirstSceneStep == 5)
            {
                nanHuiguixian4();
            }
            else if (curFirstSceneStep == 6)
            {
                beihuiguixian5();
            }
        }
        firstContentText.text = firstContents[curFirstSceneStep - 1];
        firstTitleText.text = firstTitles[curFirstSceneStep - 1];
    }
    private float[] angles = {270, 285, 300, 315, 330, 345, 360, 375, 30, 45,
                                    60, 75, 90, 105, 120, 135, 150, 165, 180, 195,
                                    210, 225, 240, 255 };
    public void roundUIClick()
    {
        huangdaoTag.SetActive(false);
        chidaoTag.SetActive(false);
        // Clicks are ignored while the previous term's timing tween runs, so steps can't overlap.
        if (ani != null)
        {
            if (ani.IsPlaying())
            {
                return;
            }
        }
        // On the first click after step 6 the earth is still showing. It is shrunk and moved onto
        // the term model's spot over 1 s, swapped for the term model, and only then is the first
        // term played.
        if (chunfenCurStep == 0)
        {
            if (diqiuModel.activeSelf)
            {
                chidaoM.DOColor(new Color(orginalM1.r, orginalM1.g, orginalM1.b, 0), "_Color", 0.5f).OnComplete(() =>
                {
                    chidaomianT.gameObject.SetActive(false);
                    huangdaomianT.gameObject.SetActive(false);
                });
                huangdaoM.DOColor(new Color(orginalM2.r, orginalM2.g, orginalM2.b, 0), "_Color", 0.5f);
                diqiuModel.transform.DOScale(new Vector3(0.03f, 0.03f, 0.03f), 1);
                diqiuModel.transform.DOMove(diqiuofqiufen.position, 1).OnComplete(() =>
                {
                    diqiuModel.SetActive(false);
                    chunfunModel.SetActive(true);
                    mainModel.transform.localRotation = Quaternion.Euler(0, 0, 0);
                    tag.SetActive(true);
                    click2();
                });
            }
            else
            {
                click2();
            }
        }
        else
        {
            click2();
        }
    }
    private void click2()
    {
        // Raises the step before picking the clip. From 0 this plays "ani1", so the clips are
        // numbered 1 to 24 and each must exist on chunfenAni.
        chunfenCurStep++;
        AnimationState state = chunfenAni["ani" + chunfenCurStep];
        float clipTime = state.length;

        chunfenAni.Play("ani" + chunfenCurStep);
        // After "ani24" starts, the step wraps to 0, so the texts below show the first term again.
        if (chunfenCurStep == 24)
        {
            chunfenCurStep = 0;
        }
        //模型转动
        if (curAngle == 360)
        {
            curAngle = 0;
        }
        // Target longitude is 15° past the current one, with 0 written as 360. For example, 345
        // gives 360 rather than 0, and on the next click 360 is reset to 0 first, giving 15.
        int s = (curAngle + 15) % 360;
        if (s == 0)
        {
            s = 360;
        }
        // Counts curAngle up linearly over the clip's length; Update shows the value while the
        // step runs.
        DG.Tweening.DOTween.To(() => curAngle, x => curAngle = x, s, clipTime).SetEase(Ease.Linear);
        // The first two characters of each term text are the term's name. That name drives the
        // indent choice, the season label and which marker is lit.
        string str = jieqi24Text[chunfenCurStep].Substring(0, 2);
        if (str != "小满" && str != "大雪")
        {
            SecondContentText.text = "<color=#FFFFFF00>缩进</color>" + jieqi24Text[chunfenCurStep];
        }
        else
        {
            SecondContentText.text = jieqi24Text[chunfenCurStep];
        }
        if (str == "立春")
        {
            jijieText.text = "春";

        }
        if (str == "立夏")
        {
            jijieText.text = "夏";

        }
        if (str == "立秋")
        {
            jijieText.text = "秋";

        }
        if (str == "立冬")
        {
            jijieText.text = "冬";
        }
        if (str == "春分")
        {
            // Only the two equinoxes and two solstices have their own marker (0 to 3); every other
            // term lights marker 4.
            checkJiJie(0);
        }
        else if (str == "夏至")
        {
            checkJiJie(1);
        }
        else if (str == "秋分")
        {
            checkJiJie(2);
        }
        else if (str == "冬至")
        {
            checkJiJie(3);
        }
        else
        {
            checkJiJie(4);
        }
        // Starts a full-turn dial spin lasting 24 clips, then pauses it when this clip ends. With
        // equal-length clips each click turns the dial about 15°.
        DG.Tweening.Tween tt = zhenImg.DOLocalRotate(new Vector3(0, 0, 360), clipTime * 24, RotateMode.LocalAxisAdd).SetEase(Ease.Linear);

        // Scaling X to 1 acts as a timer of clipTime. When it ends, the live longitude readout is
        // replaced by the term name and the dial stops.
        ani = zhenImg.DOScaleX(1, clipTime).SetEase(Ease.Linear).OnComplete(() =>
        {
            tagText.text = jieqi24Text[chunfenCurStep].Substring(0, 2);
            tt.Pause();
        });

    }
    /// <summary>
    /// Integer longitude shown during a step, 0 to 360, moved by the tween in click2.
    /// </summary>
    private int curAngle = 0;
    /// <summary>
    /// The current step's timing tween. Its IsPlaying state blocks new clicks and drives the
    /// readout in Update.
    /// </summary>
    Tweener ani;
    public Material trailM;
    void Update()
    {
        // While a step runs, the tag shows the live longitude each frame. Afterwards the
        // completion callback's term name stays.
        if (ani != null)
        {
            if (ani.IsPlaying())
            {
                tagText.text = "黄经" + curAngle + "°";
            }
        }
    }
    //24节气
    private string[] jieqi24Text = {
                                    "春分节气太阳正好直射赤道，此时黄经度数为0°，全球都昼夜平分。",
                                    "清明节气太阳直射点来到北半球，黄经度数为15°，此时北半球昼长夜短。",
                                    "谷雨是春天最后一个节气，黄经度数为30°，此时北半球昼长夜短。",
                                    "立夏节气代表着夏天到来，黄经度数为45°，此时北半球白天会越来越长。",
                                    "小满节气是最适合农业生长的季节，此时的黄经度数为60°。",
                                    "芒种节气的黄经度数为75°，此时天气已经很热了，要注意防暑降温哦。",
                                    "夏至节气太阳直射点在北回归线，此时黄经度数为90°，此时北半球昼最长夜最短。",
                                    "小暑节气黄经度数为105°，北半球的白天正在慢慢变短。",
                                    "大暑节气几乎是一年中北半球最热的时候，此时的黄经度数为120°。",
                                    "立秋节气的黄经度数为135°，秋天就要来了。",
                                    "处暑节气暑气终止，天气开始变得凉爽，此时的黄经度数为150°。",
                                    "白露节气天气转凉，开始有露水形成了。此时黄经度数为165°。",
                                    "秋分节气太阳正好直射赤道，此时黄经度数为180°，全球都昼夜平分。",
                                    "寒露节气的太阳直射点来到南半球，黄经度数为195°，此时北半球昼短夜长.",
                                    "霜降节气的黄经度数为210°，天气更冷了，露水都凝结成霜了。",
                                    "立冬节气代表着冬天要来了，此时的黄经度数为225°。",
                                    "小雪节气的雪花边下边化，很难形成积雪，此时的黄经度数为240°。",
                                    "大雪节气的黄经度数为255°，此时雪越下越多，越来越大。",
                                    "冬至节气太阳直射点在南回归线，此时黄经度数为270°，此时北半球昼最短夜最长。",
                                    "小寒节气的黄经度数为285°，一年中最冷的时候要到了。",
                                    "大寒节气过后又是新的一年了，此时的黄经度数为300°。",
                                    "立春节气标志着春天的到来，此时的黄经度数为315°。",
                                    "雨水节气太阳直射点在南半球，黄经度数为330°，此时北半球昼短夜长。",
                                    "惊蛰节气大地复苏，此时的黄经度数为345°。" };

}
