/*
 * Drives a hot-air-balloon teaching scene in two phases: an intro in which the model drops into
 * view and its parts are shown one at a time, and a flight game. In the intro, a tracking or
 * sky-box entry calls onfound, which plays the drop animation and then unlocks the buttons. The
 * next/previous buttons cycle mCurIndex to pick the text, clip and tag shown. switchScene enters
 * the flight game. In flight, upPowerClick lazily adds a Rigidbody, and FixedUpdate steers it
 * through height bands until OnCollisionEnter ends the flight. UpDwonBackButton undoes
 * switchScene.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Vuforia;
using UnityEngine.Events;
using UnityEngine.XR.ARFoundation;
using UnityEngine.SpatialTracking;
using DoTweenModule = DG.Tweening.DOTweenModuleUI;

public partial class BallonController : MonoBehaviour
{

    /// <summary>
    /// Starts true so clickModel ignores clicks until Start clears it; onfound's drop animation
    /// sets it false again when it finishes.
    /// </summary>
    private bool inDetailState = true;
    /// <summary>
    /// Once set by onfound it is never cleared here, so the drop animation runs only on the first
    /// call.
    /// </summary>
    private bool istracked;

    /// <summary>
    /// Indexed by mCurIndex. Its length (4) sets the wrap-around in nextZhishi and the denominator
    /// of the progress text.
    /// </summary>
    private string[] introduceTxts = new string[] {
        "【球囊】球囊的皮大多是用强化尼龙或涤纶制成的，一般都很轻，但极为结实，并且不透气。",
        "【点火燃烧器】燃烧器是关乎热气球能否飞起来的最重要的装置，热气球上一般都会备有两个燃烧系统。点火燃烧器为主燃烧器提供火种，会一直保持点燃状态，即使被风吹也不会熄灭。",
        "【燃料】热气球主要使用的是一般家庭用煤气能量150倍的能量燃烧压缩器，吊篮中会放置热气球专用的液化气瓶。",
        "【吊篮】吊篮主要是由优质的藤条编织而成的，不仅能够载人和盛放工具，还可以在着路时起到减震的作用。吊篮内一般装有计量器、温度表、高度表、升降表等飞行所需的各种仪器仪表。"

    };
    /// <summary>
    /// Seconds the model takes to fall from chuachangY back to its starting height in onfound.
    /// </summary>
    public float aniDuration = 25f;
    private bool inArMode = true;
    private int mCurIndex = 0;
    /// <summary>
    /// Height the model is placed at before it falls in onfound.
    /// </summary>
    public float chuachangY = 3f;
    public GameObject mainIntroduceObj, itemZhishiIndtroduceObj;
    public Button nextBtn, preBtn, gameBtn, construBtn;
    public Text progressText, itemIntroduceText;

    public Transform arCamera; //AR模式使用的相机
    public GameObject skyboxCamera;
    public Transform ReQiQiu;
    /// <summary>
    /// Captured in Awake, before onfound moves ReQiQiu, so the drop animation lands back at the
    /// authored height.
    /// </summary>
    private Vector3 modelOrginalP;
    GameObject dialog;
    GameObject playImg;
    /// <summary>
    /// Vertical velocity forced in FixedUpdate once the balloon reaches maxTopLevel, so it sinks
    /// slowly instead of climbing further.
    /// </summary>
    private float arriveTopDownV = -0.03f;
    /// <summary>
    /// Vertical speed set by each up press (+) or down press (-).
    /// </summary>
    private float oncePower = 0.06f;
    [Tooltip("气球上升的最大高度")]
    public float maxTopLevel = 0.6f;
    /// <summary>
    /// Both band limits are derived in Start from maxTopLevel. With 0.6 they are 0.2 and 0.4.
    /// </summary>
    private float firstLevelTop;
    private float secondLevelTop;
    [Tooltip("气球右飘最大距离")]
    public float maxRightLevel = 0.4f;
    [Tooltip("气球左飘最大距离")]
    public float maxLeftLevel = -0.4f;
    /// <summary>
    /// The leading tag uses alpha 00, so its text takes up space but is invisible and acts as an
    /// indent. The same prefix is used in MainMessage, DownMessage and changeDetailsShowState.
    /// </summary>
    private string UPMessage = "<color=#FFFFFF00>缩进</color>驾驶员打开燃气阀，气流加大，火焰变旺，可以快速加热空气，提高垂直上升的速度。";
    private string DownMessage = "<color=#FFFFFF00>缩进</color>驾驶员拉下细绳，打开顶部的降落伞阀，球囊中排出一部分空气，降低球囊内部的温度，减缓热气球上升的速度。";
    private string MainMessage = "<color=#FFFFFF00>缩进</color>热气球是无法沿着确切的航线飞行，也很难返回起点的。因为不同高度，风速和风向也会不同，高度越高，风速也就越快，所以只能通过改变高度来控制水平速度。我们需要反复确认风速才能尽量保证安全地飞行与降落。";
    /// <summary>
    /// Set only in upPowerClick when it adds the component. After the component is destroyed,
    /// Unity's overloaded null check makes it compare equal to null, which stops FixedUpdate and
    /// downClick.
    /// </summary>
    private Rigidbody rb;

    #region 气球颜色部分
    private Image fadeImg;
    /// <summary>
    /// Loop flag for the two firework animations: set true on a successful landing and false in
    /// dismissDig.
    /// </summary>
    private bool yanhuaStop = false;
    private bool isactiving;
    private bool flagShow;
    //样式材质
    public Renderer[] ranliaoM;      //燃料
    public Renderer[] dianhuoM;      //点火燃烧器
    public Renderer[] qiunangM;      //球囊
    public Renderer[] diaolanM;      //吊篮
    #endregion

    #region 着陆部分
    public Image yanhua1;
    public Image yanhua2;
    public Image _Up_CircleImage;
    public Image _Down_CircleImage;
    public Sprite landSuccess;
    public Sprite landFaile;
    public Text constructbtn;
    public GameObject fireParticle;
    #endregion

    #region 活动预制品
    public GameObject groundPlane;
    public GameObject[] Tags;
    public GameObject biaoqians;
    public GameObject ControllerBtns;
    public GameObject reqiqiuMain;
    public GameObject ControllerResouce;
    public GameObject ControllerButtonParent;
    public GameObject ShengLiShiBaiParent;
    public GameObject fireBtn;
    #endregion


    #region 材质部分
    public Material skybox;                   //背景天空盒
    public Material indicaterM;               //对话框材质
    public Material shadowMaterial;
    public Material ParticleFlames;
    public Material ParticleGlow;
    public Material Grasspattern05;
    public Material Pulse04;
    public Material Pulse05;
    public Material glass;
    public Material glass1;
    public Material glass2;
    public Material glass3;
    public Material wind1;
    public Material wind2;
    public Material wind3;
    public Material Mesh_QuantumMetaCloud_1;
    public Material Mesh_QuantumMetaCloud_3;
    public Material Mesh_QuantumMetaCloud_4;
    public Material Mesh_QuantumMetaCloud_6;
    public Material Mesh_QuantumMetaCloud_8;
    public Material mask;
    #endregion


    #region 音频部分
    public AudioClip mainClip;
    public AudioClip[] stepClips;
    public AudioSource auidoPlayer;
    public AudioClip[] aniClips;
    #endregion
    public Text UPDownText;
    public Transform MainModelPosition;

    public GameObject shadowPlane; //热气球底部的阴影

    private void Awake()
    {
        // Must run before onfound moves ReQiQiu, so the original local position is captured in
        // Awake rather than Start.
        modelOrginalP = ReQiQiu.localPosition;

    }
    void Start()
    {

        auidoPlayer = GetComponent<AudioSource>();
        // Assigns shaders by name at runtime. Shader.Find returns null if the named shader is not
        // included in the build.
        shadowMaterial.shader = Shader.Find("ShadowKitSample/ARShadow");

        Grasspattern05.shader = Shader.Find("Legacy Shaders/Bumped Diffuse");

        glass.shader = Shader.Find("Legacy Shaders/Transparent/Diffuse");
        glass1.shader = Shader.Find("Legacy Shaders/Transparent/Diffuse");
        glass2.shader = Shader.Find("Legacy Shaders/Transparent/Diffuse");
        glass3.shader = Shader.Find("Legacy Shaders/Transparent/Diffuse");

        wind1.shader = Shader.Find("Sprites/Diffuse");
        wind2.shader = Shader.Find("Sprites/Diffuse");
        wind3.shader = Shader.Find("Sprites/Diffuse");

        Mesh_QuantumMetaCloud_1.shader = Shader.Find("QuantumTheory/QuantumMetaCloud-HardAlphaBlend");
        Mesh_QuantumMetaCloud_3.shader = Shader.Find("QuantumTheory/QuantumMetaCloud-HardAlphaBlend");
        Mesh_QuantumMetaCloud_4.shader = Shader.Find("QuantumTheory/QuantumMetaCloud-HardAlphaBlend");
        Mesh_QuantumMetaCloud_6.shader = Shader.Find("QuantumTheory/QuantumMetaCloud-HardAlphaBlend");
        Mesh_QuantumMetaCloud_8.shader = Shader.Find("QuantumTheory/QuantumMetaCloud-HardAlphaBlend");
        mask.shader = Shader.Find("Sprites/Mask");
        indicaterM.shader = Shader.Find("Transparent/BiaoQianTranslate");

        TagsInitialize();
        nextBtn.onClick.AddListener(nextZhishi);
        preBtn.onClick.AddListener(preZhishi);
        inDetailState = false;
        // Requires an active object named textCanvas with "dialog" and "playImg" children. The
        // landing dialog and the flight hint both depend on these references.
        GameObject textCanvas = GameObject.Find("textCanvas");
        fadeImg = textCanvas.GetComponent<Image>();
        dialog = textCanvas.transform.Find("dialog").gameObject;
        playImg = textCanvas.transform.Find("playImg").gameObject;
        // With maxTopLevel 0.6: firstLevelTop = 0.6 / 3 = 0.2, secondLevelTop = 0.4. Later
        // inspector changes to maxTopLevel do not update these.
        firstLevelTop = maxTopLevel / 3 * 1;
        secondLevelTop = firstLevelTop * 2;
    }

    /// <summary>
    /// Called from outside with the tracking mode. In AR it only stores the camera. Without AR it
    /// starts the intro straight away through inSkyBoxMode.
    /// </summary>
    public void checkAREnable(bool isar, Camera arCamera1)
    {

        inArMode = isar;
        if (isar)
        {
            arCamera = arCamera1.transform;
        }
        else
        {
            inSkyBoxMode();

            return;
        }

    }

    private void playClip(AudioClip ac)
    {
        auidoPlayer.clip = ac;
        auidoPlayer.Play();
    }



    /// <summary>
    /// Gives the sky-box camera the MainCamera tag, which makes it the camera Camera.main returns.
    /// It then starts the intro and hooks the game button.
    /// </summary>
    private void inSkyBoxMode()
    {
        skyboxCamera.tag = "MainCamera";
        groundPlaneFirstUse();
        gameBtn.GetComponent<Button>().onClick.AddListener(ClickSkyBoxButtonTakeOff);
    }

    /// <summary>
    /// Sets chuachangY to 5. onfound reads this value only on its first run.
    /// </summary>
    public void ClickSkyBoxButtonTakeOff()
    {
        TagsInitialize();
        chuachangY = 5f;
        shadowPlane.transform.SetParent(ReQiQiu);
        shadowPlane.transform.localPosition = new Vector3(0, 0.001f, 0);

    }

    /// <summary>
    /// While the detail view is open, clicks are ignored. Otherwise the click opens it on the
    /// current part.
    /// </summary>
    public void clickModel()
    {

        if (inDetailState)
        {
            return;
        }
        else
        {
            showDetailsTxts(true);
            clickConstruct(mCurIndex);
        }
    }

    public void showDetailsTxts(bool show)
    {
        inDetailState = show;
        // The main intro panel and the part-detail panel are toggled opposite each other, so only
        // one is visible.
        mainIntroduceObj.SetActive(!show);
        itemZhishiIndtroduceObj.SetActive(show);
        TagsInitialize();
    }

    public void nextZhishi()
    {
        // Forward wrap with 4 texts: at index 3 the test 3 > 2 sets -1, and the increment gives 0.
        // Any other index simply advances.
        if (mCurIndex > introduceTxts.Length - 2)
        {
            mCurIndex = -1;
        }
        mCurIndex++;
        preBtn.interactable = true;
        changeDetailsShowState();
    }

    public void preZhishi()
    {
        // Backward wrap: at index 0 it jumps to 4, and the decrement gives 3, the last of the four
        // texts.
        if (mCurIndex < 1)
        {
            mCurIndex = 4;
        }

        mCurIndex--;

        nextBtn.interactable = true;
        changeDetailsShowState();
    }
    /// <summary>
    /// Plays the part's step clip and activates only Tags[index]. stepClips must have an entry at
    /// every index the caller passes.
    /// </summary>
    public void clickConstruct(int index)
    {
        playClip(stepClips[index]);
        for (int i = 0; i < Tags.Length; i++)
        {
            GameObject obj = Tags[i];
            if (index != i)
            {
                obj.SetActive(false);
            }
            else
            {
                obj.SetActive(true);
            }
        }
    }
    void changeDetailsShowState()
    {
        // For mCurIndex 1 this shows "2/4".
        progressText.text = "" + (mCurIndex + 1) + "/" + introduceTxts.Length;
        itemIntroduceText.text = "<color=#FFFFFF00>缩进</color>" + introduceTxts[mCurIndex];
        clickConstruct(mCurIndex);
    }
    /// <summary>
    /// 隐藏所有说明标签
    /// </summary>
    public void TagsInitialize()
    {
        for (int i = 0; i < Tags.Length; i++)
        {
            Tags[i].SetActive(false);
        }
    }
    /// <summary>
    /// Plays the main clip, shows the intro panel and starts the drop animation.
    /// </summary>
    public void groundPlaneFirstUse()
    {
        playClip(mainClip);
        mainIntroduceObj.SetActive(true);
        onfound();
    }


    private void onfound()
    {
        if (istracked == false)
        {
            istracked = true;
            // The zero-scale tween lasting 0.1s acts as a short delay before the model is moved up
            // to chuachangY.
            reqiqiuMain.transform.localScale = Vector3.zero;
            reqiqiuMain.transform.DOScale(new Vector3(0, 0, 0), 0.1f).OnComplete(()=> {
                ReQiQiu.localPosition = new Vector3(ReQiQiu.localPosition.x, chuachangY, ReQiQiu.localPosition.z);
                // The scale-up (1.5s) and the bounce-eased fall (aniDuration) run together. The
                // buttons unlock only when the fall completes.
                reqiqiuMain.transform.DOScale(new Vector3(.5f, .5f, .5f), 1.5f);
                ReQiQiu.DOLocalMoveY(modelOrginalP.y, aniDuration, false).SetEase(Ease.OutBounce).OnComplete(() =>
                {
                    gameBtn.interactable = true;
                    construBtn.interactable = true;
                    inDetailState = false;
                });
            });
        }
    }

    public void resetBtnClick()
    {

    }

    /// <summary>
    /// Runs only while the flight Rigidbody exists. Height picks a sideways drift and the x limits
    /// push the balloon back inward; each branch keeps the other velocity components except the
    /// top-limit case.
    /// </summary>
    void FixedUpdate()
    {
        if (rb != null)
        {
            float nowPositionY = this.transform.localPosition.y;
            float nowPositionX = this.transform.localPosition.x;
            // At or above the ceiling, velocity is replaced by (0, -0.03, 0). The x checks that
            // follow can then overwrite only x.
            if (nowPositionY >= maxTopLevel)
            {
                rb.velocity = new Vector3(0, arriveTopDownV, 0);
            }
            // The outer x limits take priority over the height bands. For example, x = 0.45 gives
            // a leftward -0.02 whatever the height.
            if (nowPositionX >= maxRightLevel)
            {
                rb.velocity = new Vector3(-0.02f, rb.velocity.y, rb.velocity.z);
            }
            else if (nowPositionX <= maxLeftLevel)
            {
                rb.velocity = new Vector3(0.02f, rb.velocity.y, rb.velocity.z);
            }
            else
            {
                // Height bands with the default limits: y in [0, 0.2] drifts right at 0.04, (0.2,
                // 0.4] drifts left at 0.06, (0.4, 0.6] drifts right at about 0.093. Below 0, or
                // above 0.6, the x velocity is left as it was.
                if (nowPositionY <= firstLevelTop && nowPositionY >= 0)
                {
                    rb.velocity = new Vector3(0.04f, rb.velocity.y, rb.velocity.z);
                }
                else if (nowPositionY <= secondLevelTop && nowPositionY > firstLevelTop)
                {
                    rb.velocity = new Vector3(-0.06f, rb.velocity.y, rb.velocity.z);
                }
                else if (nowPositionY <= maxTopLevel && nowPositionY > secondLevelTop)
                {
                    rb.velocity = new Vector3(0.0933333373f, rb.velocity.y, rb.velocity.z);
                }
            }

        }
    }

    /// <summary>
    /// Landing outcome is chosen by the other object's name. The plane named groundPlane counts as
    /// a failed landing; CubeLandTarget counts as a success and starts the fireworks.
    /// </summary>
    void OnCollisionEnter(Collision other)
    {
        Debug.Log("pengpengpeng!!! other,name:" + other.gameObject.name);
        if (other.gameObject.name == "groundPlane")
        {
            if (GetComponent(typeof(Rigidbody)) != null)
            {
                // Destroy takes effect at the end of the frame, so rb can still be written on the
                // next line. Afterwards rb compares equal to null and the flight logic stops.
                Destroy(GetComponent(typeof(Rigidbody)));
            }
            rb.velocity = new Vector3(0, 0, 0);

            Image contentImage = dialog.GetComponent<Image>();
            Image contenImage = dialog.transform.Find("ContentImage").gameObject.GetComponent<Image>();
            contenImage.sprite = landFaile;
            dialog.SetActive(true);
            // The result dialog pops in from scale 0 to 1 over 0.5s.
            contentImage.rectTransform.localScale = new Vector3(0, 0, 0);
            contentImage.rectTransform.DOScale(new Vector3(1, 1, 1), 0.5f);
            fireParticle.SetActive(false);
        }
        else if (other.gameObject.name == "CubeLandTarget")
        {
            if (GetComponent(typeof(Rigidbody)) != null)
            {
                Destroy(GetComponent(typeof(Rigidbody)));
            }
            Image contentImage = dialog.GetComponent<Image>();
            Image contenImage = dialog.transform.Find("ContentImage").gameObject.GetComponent<Image>();
            contenImage.sprite = landSuccess;
            dialog.SetActive(true);
            contentImage.rectTransform.localScale = new Vector3(0, 0, 0);
            contentImage.rectTransform.DOScale(new Vector3(1, 1, 1), 0.5f);
            fireParticle.SetActive(false);
            // The flag must be set before the start calls, because each one returns at once when
            // it is false.
            yanhuaStop = true;
            yanhua2start();
            yanhua1start();
        }

    }
    /// <summary>
    /// Returns from flight to the intro view by undoing switchScene: scale back to 6, physics
    /// removed, touch scaling and rotation re-enabled, flight controls hidden.
    /// </summary>
    public void UpDwonBackButton(bool show)
    {

        auidoPlayer.Stop();
        this.transform.localScale = new Vector3(6, 6, 6);

        shadowPlane.transform.SetParent(reqiqiuMain.transform);
        shadowPlane.transform.localPosition = new Vector3(0, 0.001f, 0);
        shadowPlane.SetActive(true);
        if (GetComponent(typeof(Rigidbody)) != null)
        {
            Destroy(GetComponent(typeof(Rigidbody)));
        }
        ControllerResouce.SetActive(false);
        ControllerButtonParent.SetActive(false);
        inDetailState = show;
        mainIntroduceObj.SetActive(!show);
        itemZhishiIndtroduceObj.SetActive(show);
        gameBtn.gameObject.SetActive(true);
        gameBtn.enabled = true;
        reqiqiuMain.transform.localScale = new Vector3(.5f, .5f, .5f);
        groundPlane.SetActive(false);
        fireParticle.SetActive(false);
        this.GetComponent<Lean.Touch.LeanScale>().enabled = true;
        this.GetComponentInChildren<LeanTouchRotateX>().enabled = true;
        constructbtn.transform.parent.gameObject.SetActive(true);
        playImg.SetActive(false);
        // Cancels any pending delayed hidePlayImg queued by switchScene.
        this.CancelInvoke();
        this.transform.localPosition = new Vector3(0, 0, 0);
    }
    /// <summary>
    /// Self-repeating loop: rise from y 18 to 419 in 1s, grow to 1.2 in 0.7s, vanish, then restart,
    /// giving a 1.7s cycle until dismissDig clears yanhuaStop.
    /// </summary>
    private void yanhua2start()
    {
        if (!yanhuaStop) return;
        yanhua2.rectTransform.localScale = new Vector3(0.15f, 0.15f, 0.15f);
        yanhua2.rectTransform.anchoredPosition = new Vector2(189, 18);
        yanhua2.rectTransform.DOAnchorPosY(419, 1f, false).OnComplete(() =>
        {
            yanhua2.rectTransform.DOScale(1.2f, 0.7f).OnComplete(() =>
            {
                yanhua2.rectTransform.localScale = new Vector3(0, 0, 0);
                yanhua2start();
            });
        });

    }
    /// <summary>
    /// Same loop as yanhua2start with its own path, from y 74 to 366 in 0.8s then scale 1 in 0.5s,
    /// giving a 1.3s cycle.
    /// </summary>
    private void yanhua1start()
    {
        if (!yanhuaStop) return;
        yanhua1.rectTransform.localScale = new Vector3(0.15f, 0.15f, 0.15f);
        yanhua1.rectTransform.anchoredPosition = new Vector2(-282, 74);
        yanhua1.rectTransform.DOAnchorPosY(366, 0.8f, false).OnComplete(() =>
        {
            yanhua1.rectTransform.DOScale(1f, 0.5f).OnComplete(() =>
            {
                yanhua1.rectTransform.localScale = new Vector3(0, 0, 0);
                yanhua1start();
            });
        });
    }

    /// <summary>
    /// 结果反馈弹窗消失
    /// </summary>
    public void dismissDig()
    {
        dialog.SetActive(false);
        yanhuaStop = false;
        yanhua1.rectTransform.localScale = new Vector3(0, 0, 0);
        yanhua2.rectTransform.localScale = new Vector3(0, 0, 0);
    }
    /// <summary>
    /// 鼠标离开面板中部的Text
    /// </summary>
    public void UpPointerExit()
    {
        UPDownText.text = MainMessage;
    }
    /// <summary>
    /// Each press sets the upward velocity outright rather than adding to it. FixedUpdate reapplies
    /// the sideways drift on the next physics step.
    /// </summary>
    public void upPowerClick()
    {
        // The clip restarts only when a different clip is loaded, so repeated presses don't cut it
        // off.
        if (auidoPlayer.clip != aniClips[1])
        {
            playClip(aniClips[1]);
        }
        UPDownText.text = UPMessage;
        hidePlayImg();
        // Lifts the balloon to at least y 0.05 before it gains physics.
        if (this.transform.localPosition.y < 0.05)
        {
            this.transform.localPosition = new Vector3(transform.localPosition.x, 0.05f, transform.localPosition.z);
        }
        // Zero-duration tweens reset the ring to full size and opacity at once. Over the next
        // second it fades out while growing to 1.4, which gives a pulse on each press.
        _Up_CircleImage.rectTransform.DOScale(new Vector3(1, 1, 1), 0);
        _Up_CircleImage.DOFade(1, 0);
        _Up_CircleImage.DOFade(0, 1);
        _Up_CircleImage.rectTransform.DOScale(new Vector3(1.4f, 1.4f, 1), 1f);

        // The Rigidbody is created on the first press: no gravity, drag 1, rotation frozen, so
        // only the velocities set here and in FixedUpdate move it.
        if (GetComponent(typeof(Rigidbody)) == null)
        {
            rb = this.gameObject.AddComponent(typeof(Rigidbody)) as Rigidbody;
            rb.drag = 1;
            rb.mass = 1;
            rb.freezeRotation = true;
            rb.useGravity = false;
        }
        if (!fireParticle.activeSelf)
        {
            fireParticle.SetActive(true);
        }


        rb.velocity = new Vector3(0, oncePower, 0);
    }
    public void downClick()
    {
        if (auidoPlayer.clip != aniClips[2])
        {
            playClip(aniClips[2]);
        }
        UPDownText.text = DownMessage;
        hidePlayImg();
        _Down_CircleImage.rectTransform.DOScale(new Vector3(1, 1, 1), 0);
        _Down_CircleImage.DOFade(1, 0);
        _Down_CircleImage.DOFade(0, 1);
        _Down_CircleImage.rectTransform.DOScale(new Vector3(1.4f, 1.4f, 1), 1f);

        // Before the first up press, or after a landing removes the body, this only updates the
        // text, sound and ring.
        if (rb != null)
        {
            rb.velocity = new Vector3(0, -oncePower, 0);
        }
    }

    private void hidePlayImg()
    {
        playImg.SetActive(false);
    }

    /// <summary>
    /// Enters the flight game. The model is reset to y 0.05 at unit scale, and touch scaling and
    /// rotation are disabled. In AR only the fire button is shown; otherwise the full controls
    /// appear and the flight clip plays.
    /// </summary>
    public void switchScene(bool ar)
    {
        shadowPlane.transform.SetParent(ReQiQiu);
        shadowPlane.transform.localPosition = new Vector3(0, 0.001f, 0);
        // Kills any running scale tween from onfound so it cannot override the fixed 0.5 scale set
        // below.
        reqiqiuMain.transform.DOKill();
        UPDownText.text = MainMessage;
        TagsInitialize();
        this.transform.localPosition = new Vector3(0f, 0.05f, 0f);
        biaoqians.SetActive(false);
        constructbtn.transform.parent.gameObject.SetActive(false);
        this.GetComponent<Lean.Touch.LeanScale>().enabled = false;
        this.GetComponentInChildren<LeanTouchRotateX>().enabled = false;

        this.transform.localScale = new Vector3(1, 1, 1);
        reqiqiuMain.transform.localScale = new Vector3(0.5f, 0.5f, .5f);
        reqiqiuMain.transform.localRotation = Quaternion.Euler(0, 0, 0);
        groundPlane.SetActive(true);
        playImg.SetActive(true);
        // The hint image hides itself after 5s unless an up or down press hides it sooner.
        // UpDwonBackButton cancels this call.
        this.Invoke("hidePlayImg", 5f);
        mainIntroduceObj.SetActive(false);
        itemZhishiIndtroduceObj.SetActive(false);
        ControllerButtonParent.SetActive(true);
        ControllerBtns.SetActive(!ar);
        ControllerResouce.SetActive(!ar);
        fireBtn.SetActive(ar);
        shadowPlane.SetActive(false);
        if (!ar)
        {
            playClip(aniClips[0]);
        }
    }


    /// <summary>
    /// One-shot version of the firework motion: sets both start poses but animates only yanhua1,
    /// once, with no loop.
    /// </summary>
    private void yanhuaAniStart()
    {
        yanhua1.rectTransform.localScale = new Vector3(0.15f, 0.15f, 0.15f);
        yanhua2.rectTransform.localScale = new Vector3(0.15f, 0.15f, 0.15f);

        yanhua1.rectTransform.anchoredPosition = new Vector2(-282, 74);
        yanhua2.rectTransform.anchoredPosition = new Vector2(189, 18);

        yanhua1.rectTransform.DOAnchorPosY(366, 0.8f, false).OnComplete(() =>
        {
            yanhua1.rectTransform.DOScale(1f, 0.5f);
        });
    }
}
