/*
 * Drives an airship exhibit through three stages: an opening rise animation, a walkthrough of four
 * structural parts, and a play mode for steering and changing altitude. Once tracking or skybox
 * mode begins, `onfound` raises the model from `chuachangY` back to the height recorded in
 * `Awake`, then unlocks the buttons. In the walkthrough, `mCurIndex` cycles over the part texts
 * and selects the matching tag and narration clip. In play mode, `Update` spins the propellers and
 * reads the joystick, while `goUp`/`goDown` step `currentHeight` between `minHeight` and `maxTop`,
 * swapping text, clips and balloon images. `currentHeight`, `isPlay` and the pose saved in `Start`
 * are shared by the enter, leave and reset methods.
 */
using DG.Tweening;
using Lean.Touch;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;

public partial class LaunchController : MonoBehaviour
{
    /// <summary>
    /// Guards `onfound` so the rise animation and control unlocking run only once.
    /// </summary>
    private bool istracked = false; //判断跟踪到设备没有
     /// <summary>
     /// Local Y the model is placed at before it bounces up to its recorded height.
     /// </summary>
     public float chuachangY;
     private Vector3 modelOrginalP, originalPosition, originalRotate;
    /// <summary>
    /// Runs before `onfound` moves the model, so `modelOrginalP` holds the authored position that
    /// the rise animation ends at.
    /// </summary>
    void Awake(){
        modelOrginalP = FeiTing.localPosition;
    }

    /// <summary>
    /// In AR only the camera transform is stored; otherwise skybox mode starts the intro at once.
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
        }
    }

    public float aniDuration = 2f;
    /// <summary>
    /// Shared index into `introduceTxts`, `Tags` and `stepClips`; `nextZhishi`/`preZhishi` keep it
    /// within 0..3.
    /// </summary>
    private int mCurIndex = 0;
    public GameObject mainIntroduceObj;
    public GameObject itemZhishiIndtroduceObj;
    public Button nextBtn;
    public Button preBtn;
    public Text progressText;
    public Text itemIntroduceText;
    /// <summary>
    /// While true, `clickModel` does nothing; `Start` and the end of the rise animation clear it.
    /// </summary>
    private bool inDetailState = true;
    //[-------图文介绍--------]
    public Button gameBtn;
    public Button construBtn;
    /// <summary>
    /// Four entries whose positions line up with `Tags` and `stepClips` in `clickConstruct`.
    /// </summary>
    private string[] introduceTxts = new[]
    {
        "【艇体】飞艇艇体一般做成流线型以减少空气阻力。半硬式和非硬式飞艇的艇体需要充入气体以保持其形状。在飞艇的内部，都会有辅助气囊。飞行过程中，通过对辅助气囊进行充气和放气，就可以保持和控制飞艇的形状和浮力大小了。",
        "【吊舱】吊舱一般位于飞艇的下方，保持飞艇稳定，通常采用骨架蒙皮式结构，包括驾驶舱、发动机和人员舱等。",
        "【推进装置】推进装置一般由发动机驱动带有减速器的螺旋桨系统构成，为飞艇的起飞、降落和空中悬停提供动力。",
        "【尾翼】飞艇通常使用十字形尾翼，可以用来控制和保持飞艇的航向、俯仰和稳定。"
    };

    private bool inArMode = true;
    public Transform arCamera;
    public GameObject skyboxCamera;
    public Transform FeiTing;

    /// <summary>
    /// Tagging the skybox camera "MainCamera" lets `Camera.main` lookups resolve to it.
    /// </summary>
    private void inSkyBoxMode()
    {
        skyboxCamera.tag = "MainCamera";
        groundPlaneFirstUse();
        skyboxCamera.SetActive(true);
        gameBtn.GetComponent<Button>().onClick.AddListener(ClickSkyBoxButtonTakeOff);
    }

    /// <summary>
    /// A larger divisor lowers every altitude level: level 3 sits at local Y 0.6 with the default
    /// 5, but at 0.15 with 20.
    /// </summary>
    public void ClickSkyBoxButtonTakeOff()
    {
        TagsInitialize();
        UpOrDownSpeedValue = 20f;
    }


    public GameObject[] Tags;
    private Image fadeImage;
    private float fadeDuration = 0.5f;
    //UI
    public GameObject backBtn;
    public GameObject playBtn;
    public GameObject playObjects;
    public GameObject showObject;
    public GameObject rotateJoystick;

    private bool isPlay;
    private ETCJoystick rotateControl;

    //飞艇上升下降UI
    [Header("飞艇最低点")] public int minHeight = 0; //飞艇下降的最低点
    [Header("飞艇上升的最大高度")] public int maxTop = 6; //飞艇上升的最大高度
    public Image qinangImg;
    /// <summary>
    /// Altitude level; the model's local Y is this divided by `UpOrDownSpeedValue`.
    /// </summary>
    private int currentHeight = 0; //当前高度
    public Button upBtn;
    public Button downBtn;
    public Image upImage;
    public Image downImage;
    public Sprite[] upImages;
    public Sprite[] downImages;

    /// <summary>
    /// Indexed by the height reached after going up; entry 0 is never shown because the height is
    /// at least 1 after the increment.
    /// </summary>
    private string[] ChongQiStr = new[]
    {
        "",
        "飞艇中一般充入氢气或者氦气，都是比空气轻的气体。辅助气囊中充入空气控制浮力大小，放出辅助气囊中一定量的空气，飞艇就可以飞起来了。",
        "飞艇向上飞到一定高度，空气的浮力等于飞艇的重力，就会在一定的高度内进行飞行，我们可以再次放气，减小飞艇重力，再次上升一定高度。",
        "飞艇再次向上飞到一定高度，空气的浮力等于飞艇的重力，就会在一定的高度内不再上升，我们可以再次放气，减小飞艇重力，飞艇就会再次上升了。",
        "最开始人们会使用世界上最轻的气体——氢气，它升高的性能好、滞空时间长，但是氢气有易燃易爆的缺点。后来使用氦气充气，氦气是惰性气体，是所有元素中最不活泼的，安全性大大增强。",
        "飞艇逐渐升高，高处的压强不断减小，飞艇中的气囊会逐渐变大，严重的话可能会导致气囊撑破。所以，我们需要充入空气增加重量，使飞艇下降。"
    };

    /// <summary>
    /// Indexed by the height after going down; reaching level 5 has no entry, so the previous text
    /// stays.
    /// </summary>
    private string[] FangQiStr = new[]
    {
        "空气将气囊充满，飞艇的浮力小于重力，飞艇回到地面。",
        "再次充入空气，飞艇受到的重量继续增加，飞艇再次下降，重力与空气浮力相等后，停止在此高度。",
        "再次充入空气，飞艇的重量将继续增加，飞艇下降，重力与空气浮力相等后，飞艇停留在此高度。",
        "充入空气后，辅助气囊中的空气增多，飞艇下降，重力与空气浮力相等后，飞艇停留在此高度。",
        "飞艇上升到一定的高度后，就要开始充入空气，使辅助气囊中的空气增多，飞艇开始下降，与外面的压强保持一致后停止。"
    };

    //飞艇上下
    public Sprite[] fangqiLevelImages;
    /// <summary>
    /// `chongqiLevelImages` is shown after going down and on reset (entry 0 is the resting image);
    /// `fangqiLevelImages` is shown after going up.
    /// </summary>
    public Sprite[] chongqiLevelImages;
    public GameObject feiting;
    public GameObject jiangLF;
    public GameObject jiangRF;
    public GameObject jiangLB;
    public GameObject jiangRB;
    public Renderer[] diaocangM;
    public Renderer[] duoM;
    public Renderer[] jiantiM;
    public Renderer[] tuijinzhuangzhiM;
    public Renderer[] weiyiM;
    private bool isactiving = false;
    private bool flagShow = false;
    /// <summary>
    /// Its parent is the bottom UI bar, hidden in play mode and restored in show mode.
    /// </summary>
    public Text constructbtn;

    /// <summary>
    /// Wraps forward: at index 3 the check (3 &gt; 2) sets -1, and the increment gives 0.
    /// </summary>
    public void nextZhishi()
    {
        if (mCurIndex > introduceTxts.Length - 2)
        {
            mCurIndex = -1;
        }

        mCurIndex++;

        preBtn.interactable = true;
        changeDetailsShowState();
    }

    /// <summary>
    /// Wraps backward: at index 0 it sets 4, and the decrement gives 3, the last of the four parts.
    /// </summary>
    public void preZhishi()
    {
        if (mCurIndex < 1)
        {
            mCurIndex = 4;
        }

        mCurIndex--;

        nextBtn.interactable = true;
        changeDetailsShowState();
    }

    /// <summary>
    /// Runs after `Awake`; the pose captured here is what every reset restores, and the down button
    /// starts disabled because the height starts at 0.
    /// </summary>
    void Start()
    {
        TagsInitialize();
        nextBtn.onClick.AddListener(nextZhishi);
        preBtn.onClick.AddListener(preZhishi);
        inDetailState = false;
        var fade = GameObject.Find("textCanvas");
        fadeImage = fade.GetComponent<Image>();
        rotateControl = ETCInput.GetControlJoystick("rotateJoystick");
        rotateJoystick.SetActive(false);

        originalPosition = feiting.transform.localPosition;
        originalRotate = feiting.transform.localRotation.eulerAngles;

        enableDownBtn(false);

        shadowM.shader = Shader.Find("NorraVik/ARShadow");
        maskM.shader = Shader.Find("DepthMask");
    }


    public Transform duoTransform;
    public Text PlayGameText;
    /// <summary>
    /// The zero-alpha color tag renders its text invisibly but keeps its width, acting as a
    /// first-line indent.
    /// </summary>
    private string MoveStr = "<color=#FFFFFF00>缩进</color>左右移动可调整控制飞艇的前进方向。";
    private string GoForward = "<color=#FFFFFF00>缩进</color>飞艇最初前进是由7个人一同划桨为飞艇提供动力前进的，后来慢慢发展开始用发动机控制螺旋桨来提供飞艇的前进动力。";
    private string StartStr = "<color=#FFFFFF00>缩进</color>这种轻于空气的大飞行器拥有其它飞行器无可比拟的优点，但同时也有着不能回避的短板。操作一下，亲自去了解。";

    /// <summary>
    /// Rotation amounts are per frame, so propeller and steering speed follow the frame rate.
    /// </summary>
    void Update()
    {
        if (!isPlay)
        {
            return;
        }

        jiangLF.transform.Rotate(new Vector3(0, 0, 10));
        jiangRF.transform.Rotate(new Vector3(0, 0, 10));
        jiangLB.transform.Rotate(new Vector3(0, 0, 10));
        jiangRB.transform.Rotate(new Vector3(0, 0, 10));
        float x = rotateControl.axisX.axisValue;

        if (x != 0)
        {
            PlayGameText.text = MoveStr;
        }

        if (x > 0) //向右滑动
        {
            moveObj.transform.Rotate(new Vector3(0, 0.6f, 0));

            // Each steering direction snaps the rudder to a fixed pose; no input recenters it.
            duoTransform.transform.localRotation = Quaternion.Euler(-5.385f, -44.865f, 5.336f);
        }
        else if (x < 0) //向左滑动
        {
            moveObj.transform.Rotate(new Vector3(0, -0.6f, 0));
            duoTransform.transform.localRotation = Quaternion.Euler(-5.352f, 45.214f, -5.369f);
        }
        else if (x == 0)
        {
            duoTransform.transform.localRotation = Quaternion.Euler(-7.575f, 0, 0);
        }


        if (ETCInput.GetButton("goaheadBtn"))
        {
            // Comparing clips keeps the narration from restarting every frame the button is held.
            if (auidoPlayer.clip != ani1Clips[1])
            {
                playClip(ani1Clips[1]);
            }

            // `Translate` defaults to local space, so forward means the steered object's own right
            // axis, at 0.1 units per second.
            moveObj.Translate(Vector3.right * Time.deltaTime * 0.1f);
            PlayGameText.text = GoForward;
        }
    }


    public void OnPinterExitListen()
    {
        PlayGameText.text = StartStr;
    }

    public void showDetailsTxts(bool show)
    {
        inDetailState = show;
        mainIntroduceObj.SetActive(!show);
        itemZhishiIndtroduceObj.SetActive(show);
        TagsInitialize();
    }

    /// <summary>
    /// For example, index 2 shows "3/4", then highlights part 3 and plays its clip.
    /// </summary>
    private void changeDetailsShowState()
    {
        progressText.text = (mCurIndex + 1) + "/" + introduceTxts.Length;
        itemIntroduceText.text = "<color=#FFFFFF00>缩进</color>" + introduceTxts[mCurIndex];
        clickConstruct(mCurIndex);
    }

    private void TagsInitialize()
    {
        for (int i = 0; i < Tags.Length; i++)
        {
            Tags[i].SetActive(false);
        }
    }

    /// <summary>
    /// With the default 5 and `maxTop` 6, the highest level sits at local Y 1.2.
    /// </summary>
    private float UpOrDownSpeedValue = 5;
    public Material shadowM, maskM;
    public GameObject maskCube;

    /// <summary>
    /// Only `Tags[index]` stays active, and `index` must be valid for `stepClips`.
    /// </summary>
    public void clickConstruct(int index)
    {
        playClip(stepClips[index]);
        for (int i = 0; i < Tags.Length; i++)
        {
            var c = Tags[i];
            if (index != i)
            {
                c.SetActive(false);
            }
            else
            {
                c.SetActive(true);
            }
        }
    }

    public void clickModel()
    {
        if (inDetailState)
        {
            return;
        }

        showDetailsTxts(true);
        clickConstruct(mCurIndex);
    }


    //事件
    void playClip(AudioClip ac)
    {
        auidoPlayer.clip = ac;
        auidoPlayer.Play();
    }

    /// <summary>
    /// The play objects take the show object's scale so the model keeps its on-screen size when the
    /// scenes swap.
    /// </summary>
    public void toPlayScene()
    {
        playClip(ani1Clips[0]);
        playObjects.transform.localScale = showObject.transform.localScale;
        TagsInitialize();
        mainIntroduceObj.SetActive(false);
        showObject.SetActive(false);
        GameObject.Find("EasyTouchControlsCanvas").GetComponent<Canvas>().enabled = true;
        playBtn.SetActive(false);
        isactiving = false;
        flagShow = false;
        showObject.SetActive(false);
        playObjects.SetActive(true);
        isPlay = true;
        backBtn.SetActive(true);
        rotateJoystick.SetActive(true);
        constructbtn.transform.parent.gameObject.SetActive(false); //隐藏下方UI
        // A zero-duration tween snaps to the current level's height without animating.
        feiting.transform.DOLocalMoveY(currentHeight / UpOrDownSpeedValue, 0);
        // Steering and forward moves accumulate on this object, so zeroing it recenters play.
        moveObj.localPosition = new Vector3(0f, 0f, 0f);
        PlayGameText.text = StartStr;
    }

    /// <summary>
    /// The scene swap happens while the fade image is fully opaque; the pose and altitude reset
    /// only after it fades back out.
    /// </summary>
    public void toShowScene()
    {
        backBtn.SetActive(false);
        rotateJoystick.SetActive(false);
        fadeImage.DOFade(1, fadeDuration).OnComplete(() =>
        {
            isPlay = false;
            showObject.SetActive(true);
            playObjects.SetActive(false);
            playBtn.SetActive(true);
            constructbtn.transform.parent.gameObject.SetActive(true);
            fadeImage.DOFade(0, fadeDuration).OnComplete(() =>
            {
                resetPlayScene();
            });
        });
    }

    public void groundPlaneFirstUse()
    {
        playClip(mainClip);
        mainIntroduceObj.SetActive(true);
        onfound();
    }

    /// <summary>
    /// Starts at `chuachangY` and bounces to the `Awake` height over `aniDuration` seconds;
    /// buttons, scaling and camera follow are enabled only when the bounce completes.
    /// </summary>
    void onfound()
    {
        if (!istracked)
        {
            istracked = true; //已经跟踪到设备
            // 飞艇从床上往上
            FeiTing.localPosition = new Vector3(FeiTing.localPosition.x, chuachangY, FeiTing.localPosition.z);
            FeiTing.DOLocalMoveY(modelOrginalP.y, aniDuration) // 第二个参数是动画的持续时间
                .SetEase(Ease.OutBounce)
                .OnComplete(() =>
            {
                maskCube.SetActive(false);
                gameBtn.interactable = true;
                construBtn.interactable = true;
                inDetailState = false;
                scaleScript.enabled = true;
                cameraFallow.enabled = true;
            });
        }
    }

    /// <summary>
    /// Leaves play mode at once without the fade, also hiding the touch-control canvas and
    /// recentering `moveObj`.
    /// </summary>
    public void FeiTingBackButton()
    {
        construBtn.gameObject.SetActive(true);
        mainIntroduceObj.SetActive(true);
        GameObject.Find("EasyTouchControlsCanvas").GetComponent<Canvas>().enabled = false;
        backBtn.SetActive(false);
        rotateJoystick.SetActive(false);
        isPlay = false;
        showObject.SetActive(true);
        playObjects.SetActive(false);
        playBtn.SetActive(true);
        feiting.transform.localPosition = originalPosition;
        feiting.transform.localRotation = Quaternion.Euler(originalRotate);
        currentHeight = 0;
        enableDownBtn(false);
        enableUpBtn(true);
        // With `currentHeight` just set to 0, this places the model at local Y 0.
        feiting.transform.DOLocalMoveY(currentHeight / UpOrDownSpeedValue, 0);
        moveObj.localPosition = new Vector3(0f, 0f, 0f);
        qinangImg.sprite = chongqiLevelImages[0];
    }

    /// <summary>
    /// Leaves `moveObj` alone; `toPlayScene` recenters it on the next entry.
    /// </summary>
    private void resetPlayScene()
    {
        feiting.transform.localPosition = originalPosition;
        feiting.transform.localRotation = Quaternion.Euler(originalRotate);
        currentHeight = 0;
        enableDownBtn(false);
        enableUpBtn(true);
        qinangImg.sprite = chongqiLevelImages[0];
    }

    /// <summary>
    /// Down is enabled only on reaching `maxTop`, so from the ground six presses (0→6) must happen
    /// before descending is possible.
    /// </summary>
    public void goUp()
    {
        if (currentHeight == maxTop)
        {
            enableDownBtn(true);
        }

        if (currentHeight < maxTop)
        {
            currentHeight++;

            // The loop body doesn't depend on j, so it has the effect of one pass. The check below
            // skips the text and narration once the height reaches 6; the move and image fade
            // still run for the last step up to maxTop = 6.
            for (int j = 0; j < ChongQiStr.Length; j++)
            {
                if (currentHeight >= 6)
                {
                    break;
                }

                PlayGameText.text = "<color=#FFFFFF00>缩进</color>" + ChongQiStr[currentHeight];

                // Skips restarting when this level's clip is already loaded.
                if (auidoPlayer.clip != ani2Clips[currentHeight])
                {
                    playClip(ani2Clips[currentHeight]);
                }
            }

            // Level 3 with the default divisor moves to local Y 0.6 over 1.5 seconds.
            feiting.transform.DOLocalMoveY(currentHeight / UpOrDownSpeedValue, 1.5f);

            qinangImg.DOFade(0, 0.5f).OnComplete(() =>
            {
                // Reads the field when the fade finishes, 0.5 s later, so rapid presses show the
                // latest level's image.
                qinangImg.sprite = fangqiLevelImages[currentHeight];
                qinangImg.DOFade(1, 0.5f);
            });

            if (currentHeight == maxTop)
            {
                enableUpBtn(false);
                enableDownBtn(true);
            }
        }
    }

    /// <summary>
    /// Up is re-enabled only when descending from `maxTop`; from then on it stays enabled until the
    /// top is reached again.
    /// </summary>
    public void goDown()
    {
        if (currentHeight == maxTop)
        {
            enableUpBtn(true);
        }

        if (currentHeight > minHeight)
        {
            currentHeight--;
            for (int i = 0; i < FangQiStr.Length; i++)
            {
                if (currentHeight < FangQiStr.Length)
                {
                    PlayGameText.text = "<color=#FFFFFF00>缩进</color>" + FangQiStr[currentHeight];
                }

                // Reads `ani3Clips` at the new height, so it needs entries 0 through `maxTop - 1`.
                if (auidoPlayer.clip != ani3Clips[currentHeight])
                {
                    playClip(ani3Clips[currentHeight]);
                }
            }

            feiting.transform.DOLocalMoveY(currentHeight / UpOrDownSpeedValue, 1.5f);

            qinangImg.DOFade(0, 0.5f).OnComplete(() =>
            {
                qinangImg.sprite = chongqiLevelImages[currentHeight];
                qinangImg.DOFade(1, 0.5f);
            });
            // At `minHeight` the model is on the ground, so descending is blocked again.
            if (currentHeight == minHeight)
            {
                enableDownBtn(false);
            }
        }
    }

    /// <summary>
    /// Sprite 0 is the enabled look and sprite 1 the disabled look; `enableDownBtn` uses the same
    /// layout.
    /// </summary>
    private void enableUpBtn(bool enable)
    {
        upBtn.interactable = enable;
        if (enable)
        {
            upImage.sprite = upImages[0];
        }
        else
        {
            upImage.sprite = upImages[1];
        }
    }

    private void enableDownBtn(bool enable)
    {
        downBtn.interactable = enable;
        if (enable)
        {
            downImage.sprite = downImages[0];
        }
        else
        {
            downImage.sprite = downImages[1];
        }
    }

    public AudioClip mainClip;
    public AudioClip[] stepClips;

    /// <summary>
    /// Only during play, this restores the model to the pose saved in `Start`.
    /// </summary>
    public void groundPlaneChangeInitLocalPosition()
    {
        if (isPlay)
        {
            feiting.transform.localPosition = originalPosition;
            feiting.transform.localRotation = Quaternion.Euler(originalRotate);
        }
    }

    //场景控制的
    public LookatTarget cameraFallow;

    public LeanScale scaleScript;
    public Transform moveObj;
    public AudioSource auidoPlayer;
    /// <summary>
    /// `ani1Clips[0]` plays on entering play and `ani1Clips[1]` while moving forward; `ani2Clips`
    /// and `ani3Clips` are indexed by the height after going up or down.
    /// </summary>
    public AudioClip[] ani1Clips;
    public AudioClip[] ani2Clips;
    public AudioClip[] ani3Clips;

    /// <summary>
    /// Performs the same unlocking steps as the end of the rise animation in `onfound`.
    /// </summary>
    void ayf()
    {
        maskCube.SetActive(false);
        gameBtn.interactable = true;
        construBtn.interactable = true;
        inDetailState = false;
        scaleScript.enabled = true;
        cameraFallow.enabled = true;
    }

    public GameObject goFowardButton;
}
