/*
 * Runs one interactive dinosaur scene that shows either through a Vuforia AR camera or through a
 * separate skybox camera. Awake picks the mode from the device's tracking support and from a
 * static mode flag that survives scene reloads. After a timed opening coroutine (walk, call,
 * idle), the model follows joystick-style input through MoveStart, move2 and MoveEnd, which pick
 * walk and turn animator clips from the gap between its current and requested heading. Update
 * finishes those clip chains, keeps the model on the ground and swaps the transform hierarchy
 * between animated and touch-controlled states. Taps and the eat button run short coroutines that
 * lock the UI, play a clip, then unlock it. A detail panel steps through four text entries, counts
 * a floating length label with DOTween and shows matching tag objects.
 */
using DG.Tweening;
using Lean.Touch;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Vuforia;
using Random = UnityEngine.Random;


/// <summary>
/// Awake stores each new instance in the static instance field, so with two copies in a scene only
/// the last one to wake is reachable through it.
/// </summary>
public class drasalor_jilongController : MonoBehaviour
{
    /// <summary>
    /// Detail entries shown one at a time by changeDetailsShowState. Index 0 is the length entry,
    /// which clickConstruct pairs with the length label animation. Each entry starts with a
    /// rich-text span whose colour has zero alpha, so the span takes up width as an indent but is
    /// not visible.
    /// </summary>
    private string[] introduceTxts = new string[]
    {
        "<color=#FFFFFF00>缩进</color>体型庞大的成年棘龙长度在12~18米。",
        "<color=#FFFFFF00>缩进</color>背帆-光滑的背帆是棘龙的一大标志，它们可能用背帆来求偶或散热。\n<color=#FFFFFF00>缩进</color>背帆也可能类似于骆驼的驼峰，用来储存能量。",
        "<color=#FFFFFF00>缩进</color>牙齿-棘龙大约有40颗牙齿，一般有七八厘米长。目前发现的最大的棘龙牙齿化石有12.5厘米长。",
        "<color=#FFFFFF00>缩进</color>前肢-棘龙一般用后肢行走，它们的手掌不能向下，但偶尔会用手掌侧边接触地面，依靠四足休息一下。"
    };

    /// <summary>
    /// Starts true, so clickModel and taps on the model do nothing until IE_Opening clears it.
    /// After that it is true only while the detail panel is open, as set by showDetailsTxts.
    /// </summary>
    private bool inDetailState = true;

    /// <summary>
    /// Index into introduceTxts and Tags for the current detail entry. nextZhishi and preZhishi
    /// keep it between 0 and 3 by wrapping.
    /// </summary>
    private int mCurIndex = 0;
    public GameObject mainIntroduceObj;
    public GameObject itemZhishiIndtroduceObj;
    public Text itemIntroduceText;
    public Text progressText;
    public Button nextBtn;
    public Button preBtn;
    /// <summary>
    /// Objects shown per detail entry. clickConstruct shows the one at the current index and hides
    /// the others, but it never hides element 0.
    /// </summary>
    public GameObject[] Tags;


    /// <summary>
    /// Found by name in Start and may be null, so every Play message is guarded by a null check and
    /// sent with DontRequireReceiver.
    /// </summary>
    private GameObject commonBtnAudio;


    public GameObject length3DText;
    public Button constructBtn;
    public Button Button_eat;

    public static drasalor_jilongController instance;

    /// <summary>
    /// Copied every frame in Update from the current local X scale of jilong_obj.
    /// </summary>
    [HideInInspector]
    public float modesize;

    /// <summary>
    /// One-shot guard: OpeningFound starts the opening coroutine only the first time it is called
    /// on this instance.
    /// </summary>
    private bool isfound = true;

    public Image image_zhixiang;
    /// <summary>
    /// Index 0 is shown on the joystick thumb while dragging (MoveStart), and index 1 after release
    /// (MoveEnd).
    /// </summary>
    public Sprite[] Thumbs_sprites;
    /// <summary>
    /// Turned off during non-idle clips and action coroutines, so the tap raycast in Update passes
    /// through it at those times.
    /// </summary>
    public Collider collider_jilong;


    public GameObject Panel_Common;

    /// <summary>
    /// Shared parent for the hierarchy swap. Either jilong_obj sits under p with this object under
    /// jilong_obj, or this object sits under p with jilong_obj under it.
    /// </summary>
    public GameObject p;
    /// <summary>
    /// Used only as the AudioSource pitch for the walk sound, so it sets the playback speed of that
    /// clip.
    /// </summary>
    public float movespeed_1;

    private float rotatespeed = 0.01f;

    /// <summary>
    /// All state checks read layer 0, so every clip name passed to Play must be a state in that
    /// layer.
    /// </summary>
    public Animator anim;

    private float MoveSpeed;
    private float SlerpRotateY;

    /// <summary>
    /// Cleared by MoveEnd and set by MoveStart. While it is false, Update plays the finishing clips
    /// that bring a walk or turn back to zoustop.
    /// </summary>
    private bool DragEnd = true;


    /// <summary>
    /// True until IE_Opening ends. While it is true, Update leaves the hierarchy, the collider and
    /// the touch components alone, so the coroutine's settings stand.
    /// </summary>
    private bool isOpening = true;
    /// <summary>
    /// False while IE_Eatfish, IE_Call or IE_rest runs. This stops Update from turning touch and
    /// the collider back on when the animator reaches idle mid-action.
    /// </summary>
    private bool IsWalk = true;

    public GameObject jilong_obj;
    public GameObject fish_obj;

    /// <summary>
    /// One AudioSource plays every sound here, so each coroutine overwrites the clip, pitch, volume
    /// and loop settings left by the previous one.
    /// </summary>
    private AudioSource otherAudio;
    private LeanTouch leantouch;
    private LeanTouchRotate leantouchX;
    public SkinnedMeshRenderer skinned;
    private bool isShowGroundPlane = true;


    public Image ImgLucency_Joystick;



    public Image ImgLucency_Thumb;
    /// <summary>
    /// While raycastTarget is on, this image catches UI pointer events. It is on during the opening
    /// and the action coroutines and off once they end.
    /// </summary>
    public Image ImgLucency_barmask;

    private bool ispintu;
    private bool isCurrentReality;


    public Material floorM;
    public Material lengthM;
    public Material jiaoyinM;
    public Material smokeM;
    public Material maskM;
    public Material jilongM;

    public AudioClip konglongwalk;
    public AudioClip jilong_call;
    public AudioClip jilong_call2;
    public AudioClip jilong_eat;

    public GameObject arCamera;
    public GameObject planeFinder;
    public GameObject planePatent;
    /// <summary>
    /// Holds the floor quad that inSkyBoxMode finds by name. In AR mode it is reparented under
    /// planePatent.
    /// </summary>
    public Transform mainModel;

    public GameObject skyboxCamera;
    /// <summary>
    /// Static, so the chosen AR or skybox mode survives the scene reload done by resetBtnClick and
    /// is read again when the scene wakes.
    /// </summary>
    private static bool inArMode = true;

    public Text MainIntroduceTipText;
    public RectTransform mianIntroduceTextRT;
    public RectTransform MainIntroduceTipTextRT;

    /// <summary>
    /// Index 0 is the normal refresh-button sprite in skybox mode, and index 1 the pressed one.
    /// </summary>
    public Sprite[] skyboxModeRefreshs;
    public Button refreshBtn;
    public Image refreshImg;

    /// <summary>
    /// Hidden on Android devices without ground-plane support, which leaves skybox as the only
    /// mode.
    /// </summary>
    public GameObject ToggleAr;
    public Toggle skyToggle;
    public Toggle arToggle;

    /// <summary>
    /// Only Android checks tracking support here. Other platforms go straight to inArModeFun, which
    /// still honours the static mode flag.
    /// </summary>
    private void Awake()
    {
        instance = this;

        if (Application.platform == RuntimePlatform.Android)
        {
            if (!deviceSupportGP())
            {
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
    }

    /// <summary>
    /// Runs the notch layout shift first. It then either parents the model under the plane parent
    /// or, when the static flag says skybox, switches to skybox mode.
    /// </summary>
    private void inArModeFun()
    {
        //刘海屏适配
        if (PublicFunction.isIOsLiuHaiPhone())
        {

            // Needs an object named EasyTouchControllerUI with showSceneBtns/mainPageBtn beneath
            // it in a loaded scene, because every Find in this chain is dereferenced directly.
            var ToggleAr_rtF = ToggleAr.GetComponent<RectTransform>();
            var refreshIconRt = refreshImg.gameObject.GetComponent<RectTransform>();
            var mainPageBtnRt = GameObject.Find("EasyTouchControllerUI").transform.Find("showSceneBtns").Find("mainPageBtn").GetComponent<RectTransform>();

            var ori_ToggleAr_rtF_x = ToggleAr_rtF.anchoredPosition3D.x;
            // A zero-duration DOAnchorPosX sets x to the original x plus AppSetting.liuhaiWid. For
            // example, an original x of 40 with a width of 60 gives 100.
            ToggleAr_rtF.DOAnchorPosX(AppSetting.liuhaiWid + ori_ToggleAr_rtF_x, 0f);

            var ori_refreshIconRt_x = refreshIconRt.anchoredPosition3D.x;
            refreshIconRt.DOAnchorPosX(AppSetting.liuhaiWid + ori_refreshIconRt_x, 0f);

            var ori_ReturnIconRt_x = mainPageBtnRt.anchoredPosition3D.x;
            mainPageBtnRt.DOAnchorPosX(AppSetting.liuhaiWid + ori_ReturnIconRt_x, 0f);
        }

        if (inArMode)
        {
            // In AR mode the model sits under planePatent, so it moves with that object.
            mainModel.parent = planePatent.transform;
        }
        else
        {
            // Sets the toggles to match the restored mode. If their change events call
            // ArSkyModeValueChanged, the early return there keeps this from starting another
            // reload.
            inSkyBoxMode();
            skyToggle.isOn = true;
            arToggle.isOn = false;
        }
    }

    /// <summary>
    /// Toggle handler. Repeats of the current mode are ignored. Otherwise the new mode goes into
    /// the static flag and resetBtnClick reloads the scene, so Awake rebuilds the setup for that
    /// mode.
    /// </summary>
    public void ArSkyModeValueChanged(bool isar)
    {
        if (inArMode == isar)
        {
            return;
        }

        inArMode = isar;

        resetBtnClick();

    }

    /// <summary>
    /// Turns off the AR camera, plane finder and plane parent. It tags the skybox camera MainCamera
    /// so that Camera.main, used by the tap raycast in Update, resolves to it.
    /// </summary>
    private void inSkyBoxMode()
    {
        // Scales the floor quad to 50 on every axis, so the floor reaches far beyond the model
        // under the skybox camera.
        mainModel.Find("Quad_floor").localScale = new Vector3(50f, 50f, 50f);
        arCamera.SetActive(false);
        planeFinder.SetActive(false);
        planePatent.SetActive(false);
        skyboxCamera.tag = "MainCamera";
        MainIntroduceTipText.text = "　　操作提示：点击结构、投食按钮（发现更多知识）";
        ImgLucency_Joystick.gameObject.SetActive(false);

        // Widens and moves the two intro text boxes for the skybox layout. Only the width changes;
        // the height is kept.
        mianIntroduceTextRT.sizeDelta = new Vector2(1440, mianIntroduceTextRT.sizeDelta.y);
        mianIntroduceTextRT.anchoredPosition = new Vector2(90, -20);

        MainIntroduceTipTextRT.sizeDelta = new Vector2(1800, MainIntroduceTipTextRT.sizeDelta.y);
        MainIntroduceTipTextRT.anchoredPosition = new Vector2(90, 20);

        // Swaps the refresh button to its skybox sprites: the normal sprite from index 0 and the
        // pressed sprite from index 1.
        var spriteState = new SpriteState();
        spriteState.pressedSprite = skyboxModeRefreshs[1];
        refreshImg.sprite = skyboxModeRefreshs[0];
        refreshBtn.spriteState = spriteState;
        // Starts the opening at once. Awake can reach this before Start runs, and the coroutine's
        // one-second wait gives Start time to assign otherAudio and the touch components the
        // coroutine uses.
        OpeningFound();
    }


    /// <summary>
    /// Caches components and locks interaction until IE_Opening unlocks it. The touch components
    /// are off, the eat and structure buttons are disabled, and the bar mask catches UI events.
    /// </summary>
    void Start()
    {
        commonBtnAudio = GameObject.Find("CommonAudioManager");
        isShowGroundPlane = DeviceTrackModeUtil.deviceSupportGP();

        otherAudio = gameObject.GetComponent<AudioSource>();
        leantouch = transform.GetComponent<LeanTouch>();
        leantouchX = transform.GetComponent<LeanTouchRotate>();
        leantouch.enabled = false;
        leantouchX.enabled = false;
        Button_eat.interactable = false;
        constructBtn.interactable = false;
        ImgLucency_barmask.raycastTarget = true;

        // Shaders are set by name on the shared material assets, so every renderer using these
        // materials changes with them.
        floorM.shader = Shader.Find("ArTools/ARShadow");
        lengthM.shader = Shader.Find("Unlit/Transparent");
        jiaoyinM.shader = Shader.Find("Unlit/Transparent");
        jilongM.shader = Shader.Find("Mobile/Bumped Diffuse");
        maskM.shader = Shader.Find("DepthMask");
    }



    //点击知识科普按钮
    public void clickModel()
    {
        // Returns early while the panel is already open, and before the opening ends, because
        // inDetailState starts true.
        if (inDetailState)
        {
            return;
        }

        // Opens the panel and re-shows the tag and length label for the entry last viewed. The
        // panel texts themselves are refreshed only by changeDetailsShowState.
        showDetailsTxts(true);
        clickConstruct(mCurIndex);

        //控制Item点击声音
        if (commonBtnAudio != null)
        {
            commonBtnAudio.SendMessage("Play", SendMessageOptions.DontRequireReceiver);
        }
    }

    //控制介绍页面的隐藏与显示
    public void showDetailsTxts(bool show)
    {
        // One flag drives both panels: true hides the main intro and shows the detail panel, and
        // false does the reverse.
        inDetailState = show;
        mainIntroduceObj.SetActive(!show);
        itemZhishiIndtroduceObj.SetActive(show);


        if (show)
        {
            // Opening freezes the animator at its current pose with speed 0 and lets the touch
            // components rotate the model. Closing resumes the animator at speed 1.
            anim.speed = 0;
            leantouch.enabled = true;
            leantouchX.enabled = true;
        }
        else
        {
            anim.speed = 1;
            // Only one length tween runs at a time. The previous tween is killed before a new one
            // replaces it in length3dTween.
            if (length3dTween != null)
            {
                length3dTween.Kill();
            }

            length3dAni.Play("scalemin");

            // Counts the label down from 18 to 0 over half a second, showing whole metres through
            // Mathf.Floor (12.7 shows as 12米). The label is hidden when the count completes.
            length3dTween = DOTween.To((pNewValue) =>
            {
                var showFloat = Mathf.Floor(pNewValue);
                Text3d.text = showFloat + "米";
            }, 18, 0, 0.5f).OnComplete(() =>
            {
                length3DText.SetActive(false);
            });
        }
    }

    //下一个科普
    public void nextZhishi()
    {
        // With four entries the bound is 2, so index 3 becomes -1 and the increment wraps it to 0.
        // Indices 0 to 2 simply step up.
        if (mCurIndex > introduceTxts.Length - 2)
        {
            mCurIndex = -1;
        }
        mCurIndex++;

        // Re-enables the previous button. Neither navigation method disables a button itself.
        preBtn.interactable = true;

        changeDetailsShowState();
    }

    public void preZhishi()
    {
        // Index 0 is set to 4 and then decremented to 3, the last of the four entries. Indices 1
        // to 3 simply step down.
        if (mCurIndex < 1)
        {
            mCurIndex = 4;
        }
        mCurIndex--;

        nextBtn.interactable = true;
        changeDetailsShowState();
    }
    /// <summary>
    /// The common step after any index change: play the click sound, show progress text such as 2/4
    /// for index 1, show the entry text, then update the tags and the length label through
    /// clickConstruct.
    /// </summary>
    private void changeDetailsShowState()
    {
        //控制Item点击声音
        if (commonBtnAudio != null)
        {
            commonBtnAudio.SendMessage("Play", SendMessageOptions.DontRequireReceiver);
        }
        progressText.text = (mCurIndex + 1) + "/" + introduceTxts.Length;
        itemIntroduceText.text = introduceTxts[mCurIndex];

        clickConstruct(mCurIndex);
    }

    /// <summary>
    /// Index 0 grows the length label and counts it up; any other index shrinks and hides the
    /// label. Afterwards the Tags objects are switched to match the index.
    /// </summary>
    public void clickConstruct(int index)
    {
        if (index == 0)
        {
            if (length3dTween != null)
            {
                length3dTween.Kill();
            }

            length3dAni.Play("jilonglength3d");

            // Counts from 0 to 18 over one second, showing floored values. On completion the fixed
            // range text replaces the final 18米.
            length3dTween = DOTween.To((pNewValue) =>
            {
                var showFloat = Mathf.Floor(pNewValue);
                Text3d.text = showFloat + "米";
            }, 0, 18, 1f).OnComplete(() =>
            {
                Text3d.text = "12~18米";
            });

            // The label is activated right after its tween starts. The shrink path deactivates it
            // only when its own tween completes, so the label stays visible while counting down.
            length3DText.SetActive(true);
        }
        else
        {
            if (length3dTween != null)
            {
                length3dTween.Kill();
            }
            length3dAni.Play("scalemin");

            length3dTween = DOTween.To((pNewValue) =>
            {
                var showFloat = Mathf.Floor(pNewValue);
                Text3d.text = showFloat + "米";
            }, 18, 0, 0.5f).OnComplete(() =>
            {
                length3DText.SetActive(false);
            });
        }

        // For index 2, Tags[2] is shown, Tags[1] and Tags[3] are hidden, and Tags[0] is left as it
        // was. An index past the end of Tags shows nothing new.
        for (int i = 0; i < Tags.Length; i++)
        {
            GameObject go = Tags[i];
            if (index != i)
            {
                if (i != 0)
                {
                    go.SetActive(false);
                }
            }
            else
            {
                go.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Hides every tag except element 0, the same rule clickConstruct uses. No materials are
    /// touched here.
    /// </summary>
    public void initMaterialShader()
    {
        for (int i = 0; i < Tags.Length; i++)
        {
            if (i != 0)
            {
                Tags[i].SetActive(false);
            }
        }
    }

    //全屏拓展按钮
    public void resetBtnClick()
    {
        //控制Item点击声音
        if (commonBtnAudio != null)
        {
            commonBtnAudio.SendMessage("Play", SendMessageOptions.DontRequireReceiver);
        }

        // Collects the scenes to unload: the last scene in the loaded list, plus the one before it
        // when the last is ResourceCommonUIScene. For example, with Home, Dino and
        // ResourceCommonUIScene loaded, Dino and ResourceCommonUIScene are unloaded and Dino is
        // loaded again.
        List<Scene> newscene = new List<Scene>();
        Scene scene = SceneManager.GetSceneAt(SceneManager.sceneCount - 1);   //获取当前Active Scene        
        string sceneName = scene.name;
        newscene.Add(scene);

        if (scene.name == "ResourceCommonUIScene")
        {
            Scene scene1 = SceneManager.GetSceneAt(SceneManager.sceneCount - 2);
            sceneName = scene1.name;
            newscene.Add(scene1);
        }

        // All unloads are requested before the reload. The static inArMode is untouched, so the
        // reloaded scene's Awake sees the latest mode.
        foreach (var temp in newscene)
        {
            SceneManager.UnloadScene(temp);
        }

        // The additive load keeps the other loaded scenes and brings back only the chosen one.
        Application.LoadLevelAdditive(sceneName);

    }




    /// <summary>
    /// Shows the main intro and starts the opening coroutine by name, guarded so the opening runs
    /// once.
    /// </summary>
    public void OpeningFound()
    {
        if (isfound == true)
        {
            isfound = false;
            mainIntroduceObj.SetActive(true);
            StartCoroutine("IE_Opening");
        }
    }
    /// <summary>
    /// Takes about 10.3 seconds in all (1 + 6 + 2.33 + 1): walk, call, second call and idle. Then
    /// it unlocks every form of interaction.
    /// </summary>
    IEnumerator IE_Opening()
    {
        yield return new WaitForSeconds(1f);
        // While animated, the model is the parent and this object follows it. The swap is undone
        // at the end, so touch rotation on this object turns the model.
        jilong_obj.transform.parent = p.transform;
        transform.parent = jilong_obj.transform;
        otherAudio.clip = konglongwalk;
        otherAudio.Play();
        otherAudio.volume = 0.1f;
        otherAudio.pitch = movespeed_1;
        anim.Play("zou");
        yield return new WaitForSeconds(6f);
        otherAudio.Stop();
        otherAudio.clip = jilong_call;
        anim.Play("call");
        otherAudio.pitch = 1f;
        otherAudio.Play();
        yield return new WaitForSeconds(2.33f);
        otherAudio.clip = jilong_call2;
        otherAudio.Play();
        // The second call plays once. Looping is restored afterwards, so later clips such as the
        // walk sound started in MoveStart repeat.
        otherAudio.loop = false;
        yield return new WaitForSeconds(1f);
        otherAudio.Stop();
        otherAudio.loop = true;
        anim.Play("idle");
        transform.parent = p.transform;
        jilong_obj.transform.parent = transform;

        leantouch.enabled = true;
        leantouchX.enabled = true;
        Button_eat.interactable = true;
        constructBtn.interactable = true;
        ImgLucency_barmask.raycastTarget = false;
        // Clearing isOpening hands hierarchy and touch handling to Update. Clearing inDetailState
        // lets taps and the detail button work.
        isOpening = false;

        inDetailState = false;
    }

    /// <summary>
    /// Disables both buttons before starting, so a second eat or detail action can't begin while
    /// this one runs. The coroutine re-enables them at its end.
    /// </summary>
    public void OnEatBtnClick()
    {

        Button_eat.interactable = false;
        constructBtn.interactable = false;
        StartCoroutine("IE_Eatfish");
    }

    /// <summary>
    /// Lasts 4.25 seconds (2.5 + 1.25 + 0.5) and follows the same lock pattern as IE_Call and
    /// IE_rest. It turns IsWalk off and the UI mask on, fades the joystick images to 0.2 at once,
    /// and turns off the collider and touch. All of this is then restored, with a half-second fade
    /// back.
    /// </summary>
    IEnumerator IE_Eatfish()
    {
        IsWalk = false;
        otherAudio.clip = jilong_eat;
        otherAudio.Play();
        ImgLucency_barmask.raycastTarget = true;
        ImgLucency_Joystick.DOFade(0.2f, 0);
        ImgLucency_Thumb.DOFade(0.2f, 0);
        collider_jilong.enabled = false;
        leantouch.enabled = false;
        leantouchX.enabled = false;
        anim.Play("eat");
        // The fish is visible only for the first 2.5 seconds of the eat clip.
        fish_obj.SetActive(true);
        yield return new WaitForSeconds(2.5f);
        fish_obj.SetActive(false);
        yield return new WaitForSeconds(1.25f);
        anim.Play("idle");
        yield return new WaitForSeconds(0.5f);
        ImgLucency_barmask.raycastTarget = false;
        ImgLucency_Joystick.DOFade(1, 0.5f);
        ImgLucency_Thumb.DOFade(1, 0.5f);
        IsWalk = true;
        collider_jilong.enabled = true;
        otherAudio.Stop();


        Button_eat.interactable = true;
        constructBtn.interactable = true;
    }


    /// <summary>
    /// Pointer position at button down. It is compared with the position at release, so that only
    /// short taps count.
    /// </summary>
    Vector2 Begin_drag_pos;
    Vector2 End_drag_pos;
    /// <summary>
    /// Each frame handles tap detection, keeps the model pinned to the ground, and switches
    /// hierarchy and input from the animator state. After a drag ends, it also finishes the walk
    /// and turn clip chains.
    /// </summary>
    private void Update()
    {

        if (Input.GetMouseButtonDown(0))
        {
            Begin_drag_pos = Input.mousePosition;
        }
        if (Input.GetMouseButtonUp(0))
        {
            End_drag_pos = Input.mousePosition;
            // A release within 20 pixels of the press counts as a tap. Longer moves are treated as
            // drags and ignored here.
            if (Vector2.Distance(Begin_drag_pos, End_drag_pos) <= 20f)
            {

                RaycastHit hit;
                // Raycasts through Camera.main, which in skybox mode is the skybox camera because
                // inSkyBoxMode retags it.
                if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
                {

                    if (hit.collider.gameObject.CompareTag("touch_jilong") && !inDetailState)
                    {
                        // Integer Random.Range excludes its maximum, so touchIndex is 0 or 1 with
                        // equal chance, giving call or rest.
                        int touchIndex = Random.Range(0, 2);
                        if (touchIndex == 0)
                        {
                            OnCallBtnClick();
                        }
                        else if (touchIndex == 1)
                        {
                            OnRestBtnClick();
                        }
                    }
                }
            }
        }

        modesize = jilong_obj.transform.localScale.x;

        // Starts a zero-duration tween every frame that resets local Y to 0, keeping the model at
        // its parent's height whatever the clips do.
        jilong_obj.transform.DOLocalMoveY(0, 0);

        // Skipped during the opening and while the detail panel is open, so those states keep
        // their own hierarchy and touch settings.
        if (!isOpening)
        {
            if (!inDetailState)
            {
                AnimatorStateInfo asi = anim.GetCurrentAnimatorStateInfo(0);
                // Any non-idle clip makes the model the parent and turns touch off, because touch
                // rotation acts on this object.
                if (!asi.IsName("idle"))
                {
                    jilong_obj.transform.parent = p.transform;
                    transform.parent = jilong_obj.transform;
                    leantouch.enabled = false;
                    leantouchX.enabled = false;
                }

                // Runs only when no action coroutine is active. On idle it makes this object the
                // parent again so touch turns the model, then re-enables touch and, unless ispintu
                // is set, the collider.
                if (IsWalk == true)
                {
                    if (asi.IsName("idle"))
                    {
                        transform.parent = p.transform;
                        jilong_obj.transform.parent = transform;
                        if (ispintu == false)
                        {
                            collider_jilong.enabled = true;
                        }

                        leantouch.enabled = true;
                        leantouchX.enabled = true;
                    }


                    // Outside idle the collider stays off, so a tap can't start a call or rest
                    // mid-walk.
                    if (!asi.IsName("idle"))
                    {
                        collider_jilong.enabled = false;
                    }

                }
            }

        }

        // After MoveEnd, each walk or turn clip that has played through (normalizedTime at or
        // above 1) is sent onward. Turns go to their ending clip, and straight, start and end
        // clips go to zoustop. For example, zhuanzheng leads to zouend1 and then to zoustop.
        if (DragEnd == false)
        {
            if (anim.GetCurrentAnimatorStateInfo(0).IsName("zouend1") && anim.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f)
            {
                anim.Play("zoustop");
            }
            if (anim.GetCurrentAnimatorStateInfo(0).IsName("zuoend") && anim.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f)
            {
                anim.Play("zoustop");
            }
            if (anim.GetCurrentAnimatorStateInfo(0).IsName("zhuanzheng") && anim.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f)
            {
                anim.Play("zouend1");
            }
            if (anim.GetCurrentAnimatorStateInfo(0).IsName("zhuanfan") && anim.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f)
            {
                anim.Play("zuoend");
            }
            if (anim.GetCurrentAnimatorStateInfo(0).IsName("zoustart") && anim.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f)
            {
                anim.Play("zuoend");
            }
            if (anim.GetCurrentAnimatorStateInfo(0).IsName("zoustart1") && anim.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f)
            {
                anim.Play("zouend1");
            }

            if (anim.GetCurrentAnimatorStateInfo(0).IsName("zou") && anim.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f)
            {
                anim.Play("zoustop");
            }

            if (anim.GetCurrentAnimatorStateInfo(0).IsName("beginzou") && anim.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f)
            {
                anim.Play("zoustop");
            }
            if (anim.GetCurrentAnimatorStateInfo(0).IsName("bigzhuanfan") && anim.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f)
            {
                anim.Play("zoustop");
            }
            if (anim.GetCurrentAnimatorStateInfo(0).IsName("bigzhuanzheng") && anim.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f)
            {
                anim.Play("zoustop");
            }

            // Once idle with no action running, stops the walk sound and resets volume and pitch.
            // This repeats every frame while idle until MoveStart sets DragEnd again.
            if (IsWalk == true)
            {
                if (anim.GetCurrentAnimatorStateInfo(0).IsName("idle"))
                {
                    otherAudio.Stop();
                    otherAudio.volume = 0.5f;
                    otherAudio.pitch = 1f;
                }
            }
        }

    }

    public void OnCallBtnClick()
    {
        StartCoroutine("IE_Call");
    }
    /// <summary>
    /// Takes about 3.83 seconds (2.33 + 1 + 0.5). The second call sound plays once, and looping and
    /// pitch are reset at the end for the walk sound.
    /// </summary>
    IEnumerator IE_Call()
    {
        IsWalk = false;
        Button_eat.interactable = false;
        constructBtn.interactable = false;
        otherAudio.clip = jilong_call;
        otherAudio.Play();
        ImgLucency_barmask.raycastTarget = true;
        ImgLucency_Joystick.DOFade(0.2f, 0);
        ImgLucency_Thumb.DOFade(0.2f, 0);
        collider_jilong.enabled = false;
        leantouch.enabled = false;
        leantouchX.enabled = false;
        anim.Play("call");
        yield return new WaitForSeconds(2.33f);
        otherAudio.clip = jilong_call2;
        otherAudio.Play();
        otherAudio.loop = false;
        yield return new WaitForSeconds(1f);
        anim.Play("idle");
        yield return new WaitForSeconds(0.5f);
        ImgLucency_barmask.raycastTarget = false;
        ImgLucency_Joystick.DOFade(1, 0.5f);
        ImgLucency_Thumb.DOFade(1, 0.5f);
        IsWalk = true;
        collider_jilong.enabled = true;

        Button_eat.interactable = true;
        constructBtn.interactable = true;
        otherAudio.Stop();
        otherAudio.loop = true;
        otherAudio.pitch = 1f;
    }


    public void OnRestBtnClick()
    {
        StartCoroutine("IE_rest");
    }
    /// <summary>
    /// Takes about 3.83 seconds (3.333 + 0.5) and plays no sound. The collider comes back as soon
    /// as the rest clip ends, half a second before the buttons and the joystick do.
    /// </summary>
    IEnumerator IE_rest()
    {
        IsWalk = false;
        Button_eat.interactable = false;
        constructBtn.interactable = false;
        ImgLucency_barmask.raycastTarget = true;
        ImgLucency_Joystick.DOFade(0.2f, 0);
        ImgLucency_Thumb.DOFade(0.2f, 0);
        collider_jilong.enabled = false;
        leantouch.enabled = false;
        leantouchX.enabled = false;
        anim.Play("rest");
        yield return new WaitForSeconds(3.333f);
        collider_jilong.enabled = true;
        anim.Play("idle");
        yield return new WaitForSeconds(0.5f);
        ImgLucency_barmask.raycastTarget = false;
        Button_eat.interactable = true;
        constructBtn.interactable = true;
        ImgLucency_Joystick.DOFade(1, 0.5f);
        ImgLucency_Thumb.DOFade(1, 0.5f);
        collider_jilong.enabled = true;
        IsWalk = true;
    }

    /// <summary>
    /// Start of a drag. It blocks Update's finishing chain, starts the walk sound, and makes the
    /// model the parent so this object follows it while it moves.
    /// </summary>
    public void MoveStart()
    {
        DragEnd = true;
        otherAudio.clip = konglongwalk;
        otherAudio.Play();
        otherAudio.volume = 0.1f;
        otherAudio.pitch = movespeed_1;

        jilong_obj.transform.parent = p.transform;
        transform.parent = jilong_obj.transform;

        ImgLucency_Thumb.sprite = Thumbs_sprites[0];
    }

    /// <summary>
    /// End of a drag. It lets Update run the finishing clip chain and hides the direction arrow.
    /// </summary>
    public void MoveEnd()
    {
        DragEnd = false;
        ImgLucency_Thumb.sprite = Thumbs_sprites[1];
        image_zhixiang.enabled = false;
    }

    /// <summary>
    /// Takes the joystick vector and only sets the arrow and chooses animator clips; it never
    /// rotates jilong_obj directly. The turn size is the absolute difference between the current
    /// and requested Y angles, each from 0 to 360.
    /// </summary>
    public void move2(Vector2 v)
    {
        float angle = CalculaAngle(v.x, v.y);
        // CalculaAngle returns 90 for straight down (x 0, y below 0), the same as for straight up,
        // so that case is set to 180 here instead.
        if (v.x == 0 && v.y < 0)
        {
            image_zhixiang.rectTransform.localRotation = Quaternion.Euler(0, 0, 180);
        }
        else
        {
            // The arrow is turned by 90 minus the angle. For example, up gives 90 and an arrow at
            // 0 degrees, and right gives 180 and an arrow at -90 degrees.
            image_zhixiang.rectTransform.localRotation = Quaternion.Euler(0, 0, -(angle - 90));
        }

        image_zhixiang.enabled = true;

        // The requested heading comes from the vector laid in the XZ plane: (0,1) faces +Z at 0
        // degrees and (1,0) faces +X at 90.
        Quaternion iquaternion = Quaternion.LookRotation(new Vector3(v.x, 0, v.y), Vector3.up);
        float oldy = jilong_obj.transform.localRotation.eulerAngles.y;
        float newy = iquaternion.eulerAngles.y;

        //角色朝向，0-为Z轴正方向   90-为X轴正方向  180-Z轴负方向  270-X轴负方向

        AnimatorStateInfo asi = anim.GetCurrentAnimatorStateInfo(0);

        // Up to 30 degrees apart: keep walking. Idle starts beginzou, and each finished start or
        // turn clip leads into zou, either directly or through zouend1 or zuoend.
        if (Mathf.Abs(oldy - newy) <= 30)
        {
            if (asi.IsName("idle"))
            {
                anim.Play("beginzou");
            }

            if (asi.IsName("beginzou") && asi.normalizedTime >= 1f)
            {
                anim.Play("zou");
            }

            if (asi.IsName("zhuanzheng") && asi.normalizedTime >= 1f)
            {
                anim.Play("zouend1");
            }

            if (asi.IsName("zhuanfan") && asi.normalizedTime >= 1f)
            {
                anim.Play("zuoend");
            }


            if (asi.IsName("zoustart") && asi.normalizedTime >= 1f)
            {
                anim.Play("zuoend");
            }


            if (asi.IsName("zoustart1") && asi.normalizedTime >= 1f)
            {
                anim.Play("zouend1");
            }

            if (asi.IsName("zuoend") && asi.normalizedTime >= 1f)
            {
                anim.Play("zou");
            }

            if (asi.IsName("zouend1") && asi.normalizedTime >= 1f)
            {
                anim.Play("zou");
            }


            if (asi.IsName("bigzhuanfan") && asi.normalizedTime >= 1f)
            {
                anim.Play("zou");
            }

            if (asi.IsName("bigzhuanzheng") && asi.normalizedTime >= 1f)
            {
                anim.Play("zou");
            }

        }
        else if (Mathf.Abs(oldy - newy) <= 180)
        {
            // Between 30 and 150 degrees is a normal turn. When newy is larger, the zoustart1 then
            // zhuanzheng side is used; otherwise the zoustart then zhuanfan side. Clips from the
            // other side first finish through zouend1 or zuoend.
            if (Mathf.Abs(oldy - newy) <= 150)
            {
                if (oldy < newy)
                {
                    if (asi.IsName("zou"))
                    {
                        if (asi.normalizedTime >= 1f)
                        {
                            anim.Play("zoustart1");
                        }
                    }
                    else if (asi.IsName("beginzou"))
                    {
                        if (asi.normalizedTime >= 1f)
                        {
                            anim.Play("zoustart1");
                        }
                    }
                    else if (asi.IsName("bigzhuanzheng"))
                    {
                        if (asi.normalizedTime >= 1f)
                        {
                            anim.Play("zoustart1");
                        }
                    }
                    else if (asi.IsName("bigzhuanfan"))
                    {
                        if (asi.normalizedTime >= 1f)
                        {
                            anim.Play("zoustart1");
                        }
                    }
                    else if (asi.IsName("zoustart1"))
                    {
                        if (asi.normalizedTime >= 1f)
                        {
                            anim.Play("zhuanzheng");
                        }
                    }
                    else if (asi.IsName("zouend1"))
                    {
                        if (asi.normalizedTime >= 1f)
                        {
                            anim.Play("zoustart1");
                        }
                    }
                    else if (asi.IsName("idle"))
                    {
                        anim.Play("beginzou");
                    }
                    else if (asi.IsName("zuoend"))
                    {
                        if (asi.normalizedTime >= 1f)
                        {
                            anim.Play("zoustart1");
                        }
                    }
                    else if (asi.IsName("zhuanfan"))
                    {
                        if (asi.normalizedTime >= 1f)
                        {
                            anim.Play("zuoend");
                        }
                    }

                    else if (asi.IsName("zoustart"))
                    {
                        if (asi.normalizedTime >= 1f)
                        {
                            anim.Play("zuoend");
                        }
                    }
                }
                else if (oldy > newy)
                {

                    if (asi.IsName("zou"))
                    {
                        if (asi.normalizedTime >= 1f)
                        {
                            anim.Play("zoustart");
                        }
                    }
                    else if (asi.IsName("beginzou"))
                    {
                        if (asi.normalizedTime >= 1f)
                        {
                            anim.Play("zoustart");
                        }
                    }
                    else if (asi.IsName("bigzhuanfan"))
                    {
                        if (asi.normalizedTime >= 1f)
                        {
                            anim.Play("zoustart");
                        }
                    }
                    else if (asi.IsName("bigzhuanzheng"))
                    {
                        if (asi.normalizedTime >= 1f)
                        {
                            anim.Play("zoustart");
                        }
                    }
                    else if (asi.IsName("zoustart"))
                    {
                        if (asi.normalizedTime >= 1f)
                        {
                            anim.Play("zhuanfan");
                        }
                    }
                    else if (asi.IsName("zuoend"))
                    {
                        if (asi.normalizedTime >= 1f)
                        {
                            anim.Play("zoustart");
                        }
                    }
                    else if (asi.IsName("idle"))
                    {
                        anim.Play("beginzou");
                    }
                    else
                    {
                        if (asi.IsName("zouend1"))
                        {
                            if (asi.normalizedTime >= 1f)
                            {
                                anim.Play("zoustart");
                            }
                        }
                        else if (asi.IsName("zhuanzheng"))
                        {
                            if (asi.normalizedTime >= 1f)
                            {
                                anim.Play("zouend1");
                            }
                        }
                        else if (asi.IsName("zoustart1"))
                        {
                            if (asi.normalizedTime >= 1f)
                            {
                                anim.Play("zouend1");
                            }
                        }

                    }
                }
            }
            else
            {
                // Between 150 and 180 degrees is a big turn: bigzhuanzheng when newy is larger and
                // bigzhuanfan when it is smaller. The big-turn clip is replayed while the gap
                // stays in this band.
                if (oldy < newy)
                {
                    if (asi.IsName("zou"))
                    {
                        if (asi.normalizedTime >= 1f)
                        {
                            anim.Play("bigzhuanzheng");
                        }
                    }
                    else if (asi.IsName("idle"))
                    {
                        anim.Play("beginzou");
                    }
                    else if (asi.IsName("beginzou"))
                    {
                        if (asi.normalizedTime >= 1f)
                        {
                            anim.Play("bigzhuanzheng");
                        }
                    }
                    else if (asi.IsName("bigzhuanzheng"))
                    {
                        if (asi.normalizedTime >= 1f)
                        {
                            anim.Play("bigzhuanzheng");
                        }
                    }
                    else if (asi.IsName("bigzhuanfan"))
                    {
                        if (asi.normalizedTime >= 1f)
                        {
                            anim.Play("bigzhuanzheng");
                        }
                    }
                    else if (asi.IsName("zuoend"))
                    {
                        if (asi.normalizedTime >= 1f)
                        {
                            anim.Play("bigzhuanzheng");
                        }
                    }

                    else if (asi.IsName("zoustart"))
                    {
                        if (asi.normalizedTime >= 1f)
                        {
                            anim.Play("zuoend");
                        }
                    }
                    else if (asi.IsName("zhuanfan"))
                    {
                        if (asi.normalizedTime >= 1f)
                        {
                            anim.Play("zuoend");
                        }
                    }
                    else if (asi.IsName("zoustart1"))
                    {
                        if (asi.normalizedTime >= 1f)
                        {
                            anim.Play("zouend1");
                        }
                    }
                    else if (asi.IsName("zhuanzheng"))
                    {
                        if (asi.normalizedTime >= 1f)
                        {
                            anim.Play("zouend1");
                        }
                    }

                    else if (asi.IsName("zouend1"))
                    {
                        if (asi.normalizedTime >= 1f)
                        {
                            anim.Play("bigzhuanzheng");
                        }
                    }
                }
                else if (oldy > newy)
                {

                    if (asi.IsName("zou"))
                    {
                        if (asi.normalizedTime >= 1f)
                        {
                            anim.Play("bigzhuanfan");
                        }
                    }
                    else if (asi.IsName("beginzou"))
                    {
                        if (asi.normalizedTime >= 1f)
                        {
                            anim.Play("bigzhuanfan");
                        }
                    }
                    else if (asi.IsName("bigzhuanfan"))
                    {
                        if (asi.normalizedTime >= 1f)
                        {
                            anim.Play("bigzhuanfan");
                        }
                    }
                    else if (asi.IsName("bigzhuanzheng"))
                    {
                        if (asi.normalizedTime >= 1f)
                        {
                            anim.Play("bigzhuanfan");
                        }
                    }
                    else if (asi.IsName("idle"))
                    {
                        anim.Play("beginzou");
                    }
                    else
                    {
                        if (asi.IsName("zouend1"))
                        {
                            if (asi.normalizedTime >= 1f)
                            {
                                anim.Play("bigzhuanfan");
                            }
                        }
                        else if (asi.IsName("zhuanzheng"))
                        {
                            if (asi.normalizedTime >= 1f)
                            {
                                anim.Play("zouend1");
                            }
                        }
                        else if (asi.IsName("zoustart1"))
                        {
                            if (asi.normalizedTime >= 1f)
                            {
                                anim.Play("zouend1");
                            }
                        }
                        else if (asi.IsName("zoustart"))
                        {
                            if (asi.normalizedTime >= 1f)
                            {
                                anim.Play("zuoend");
                            }
                        }
                        else if (asi.IsName("zhuanfan"))
                        {
                            if (asi.normalizedTime >= 1f)
                            {
                                anim.Play("zuoend");
                            }
                        }
                        else if (asi.IsName("zuoend"))
                        {
                            if (asi.normalizedTime >= 1f)
                            {
                                anim.Play("bigzhuanfan");
                            }
                        }
                    }
                }
            }
        }
        else if (Mathf.Abs(oldy - newy) <= 210)
        {
            // Between 180 and 210 degrees the shorter turn crosses 0/360, so the big-turn clips
            // are swapped. With oldy 10 and newy 200, going up is 190 degrees but going down is
            // 170, so bigzhuanfan is used.
            if (oldy < newy)
            {
                if (asi.IsName("zou"))
                {
                    if (asi.normalizedTime >= 1f)
                    {
                        anim.Play("bigzhuanfan");
                    }
                }
                else if (asi.IsName("beginzou"))
                {
                    if (asi.normalizedTime >= 1f)
                    {
                        anim.Play("bigzhuanfan");
                    }
                }
                else if (asi.IsName("bigzhuanfan"))
                {
                    if (asi.normalizedTime >= 1f)
                    {
                        anim.Play("bigzhuanfan");
                    }
                }
                else if (asi.IsName("bigzhuanzheng"))
                {
                    if (asi.normalizedTime >= 1f)
                    {
                        anim.Play("bigzhuanfan");
                    }
                }
                else if (asi.IsName("idle")) { anim.Play("beginzou"); }
                else
                {
                    if (asi.IsName("zouend1"))
                    {
                        if (asi.normalizedTime >= 1f)
                        {
                            anim.Play("bigzhuanfan");
                        }
                    }
                    else if (asi.IsName("zhuanzheng"))
                    {
                        if (asi.normalizedTime >= 1f)
                        {
                            anim.Play("zouend1");
                        }
                    }
                    else if (asi.IsName("zoustart1"))
                    {
                        if (asi.normalizedTime >= 1f)
                        {
                            anim.Play("zouend1");
                        }
                    }
                    else if (asi.IsName("zoustart"))
                    {
                        if (asi.normalizedTime >= 1f)
                        {
                            anim.Play("zuoend");
                        }
                    }
                    else if (asi.IsName("zhuanfan"))
                    {
                        if (asi.normalizedTime >= 1f)
                        {
                            anim.Play("zuoend");
                        }
                    }
                    else if (asi.IsName("zuoend"))
                    {
                        if (asi.normalizedTime >= 1f)
                        {
                            anim.Play("bigzhuanfan");
                        }
                    }
                }
            }
            else if (oldy > newy)
            {

                if (asi.IsName("zou"))
                {
                    if (asi.normalizedTime >= 1f)
                    {
                        anim.Play("bigzhuanzheng");
                    }
                }
                else if (asi.IsName("idle")) { anim.Play("beginzou"); }
                else if (asi.IsName("beginzou"))
                {
                    if (asi.normalizedTime >= 1f)
                    {
                        anim.Play("bigzhuanzheng");
                    }
                }
                else if (asi.IsName("bigzhuanzheng"))
                {
                    if (asi.normalizedTime >= 1f)
                    {
                        anim.Play("bigzhuanzheng");
                    }
                }
                else if (asi.IsName("bigzhuanfan"))
                {
                    if (asi.normalizedTime >= 1f)
                    {
                        anim.Play("bigzhuanzheng");
                    }
                }
                else if (asi.IsName("zuoend"))
                {
                    if (asi.normalizedTime >= 1f)
                    {
                        anim.Play("bigzhuanzheng");
                    }
                }

                else if (asi.IsName("zoustart"))
                {
                    if (asi.normalizedTime >= 1f)
                    {
                        anim.Play("zuoend");
                    }
                }
                else if (asi.IsName("zhuanfan"))
                {
                    if (asi.normalizedTime >= 1f)
                    {
                        anim.Play("zuoend");
                    }
                }
                else if (asi.IsName("zoustart1"))
                {
                    if (asi.normalizedTime >= 1f)
                    {
                        anim.Play("zouend1");
                    }
                }
                else if (asi.IsName("zhuanzheng"))
                {
                    if (asi.normalizedTime >= 1f)
                    {
                        anim.Play("zouend1");
                    }
                }
                else if (asi.IsName("zouend1"))
                {
                    if (asi.normalizedTime >= 1f)
                    {
                        anim.Play("bigzhuanzheng");
                    }
                }
            }
        }
        else
        {
            // Above 210 degrees the normal-turn clips are swapped for the same wrap reason. Oldy
            // 10 and newy 300 differ by 290, but the turn the other way is only 70, so the
            // zoustart side is chosen, as when newy is smaller.
            if (oldy < newy)
            {
                if (asi.IsName("zou"))
                {
                    if (asi.normalizedTime >= 1f)
                    {
                        anim.Play("zoustart");
                    }
                }
                else if (asi.IsName("beginzou"))
                {
                    if (asi.normalizedTime >= 1f)
                    {
                        anim.Play("zoustart");
                    }
                }
                else if (asi.IsName("bigzhuanfan"))
                {
                    if (asi.normalizedTime >= 1f)
                    {
                        anim.Play("zoustart");
                    }
                }
                else if (asi.IsName("bigzhuanzheng"))
                {
                    if (asi.normalizedTime >= 1f)
                    {
                        anim.Play("zoustart");
                    }
                }
                else if (asi.IsName("zoustart"))
                {
                    if (asi.normalizedTime >= 1f)
                    {
                        anim.Play("zhuanfan");
                    }
                }
                else if (asi.IsName("zuoend"))
                {
                    if (asi.normalizedTime >= 1f)
                    {
                        anim.Play("zoustart");
                    }
                }
                else if (asi.IsName("idle"))
                {
                    anim.Play("beginzou");
                }
                else
                {
                    if (asi.IsName("zouend1"))
                    {
                        if (asi.normalizedTime >= 1f)
                        {
                            anim.Play("zoustart");
                        }
                    }
                    else if (asi.IsName("zhuanzheng"))
                    {
                        if (asi.normalizedTime >= 1f)
                        {
                            anim.Play("zouend1");
                        }
                    }

                    else if (asi.IsName("zoustart1"))
                    {
                        if (asi.normalizedTime >= 1f)
                        {
                            anim.Play("zouend1");
                        }
                    }
                }
            }
            else if (oldy > newy)
            {

                if (asi.IsName("zou"))
                {
                    if (asi.normalizedTime >= 1f)
                    {
                        anim.Play("zoustart1");
                    }
                }
                else if (asi.IsName("beginzou"))
                {
                    if (asi.normalizedTime >= 1f)
                    {
                        anim.Play("zoustart1");
                    }
                }
                else if (asi.IsName("bigzhuanzheng"))
                {
                    if (asi.normalizedTime >= 1f)
                    {
                        anim.Play("zoustart1");
                    }
                }
                else if (asi.IsName("bigzhuanfan"))
                {
                    if (asi.normalizedTime >= 1f)
                    {
                        anim.Play("zoustart1");
                    }
                }
                else if (asi.IsName("zoustart1"))
                {
                    if (asi.normalizedTime >= 1f)
                    {
                        anim.Play("zhuanzheng");
                    }
                }
                else if (asi.IsName("zouend1"))
                {
                    if (asi.normalizedTime >= 1f)
                    {
                        anim.Play("zoustart1");
                    }
                }
                else if (asi.IsName("idle"))
                {
                    anim.Play("beginzou");
                }
                else
                {
                    if (asi.IsName("zuoend"))
                    {
                        if (asi.normalizedTime >= 1f)
                        {
                            anim.Play("zoustart1");
                        }
                    }
                    else if (asi.IsName("zhuanfan"))
                    {
                        if (asi.normalizedTime >= 1f)
                        {
                            anim.Play("zuoend");
                        }
                    }

                    else if (asi.IsName("zoustart"))
                    {
                        if (asi.normalizedTime >= 1f)
                        {
                            anim.Play("zuoend");
                        }
                    }
                }
            }
        }




    }




    /// <summary>
    /// Turns a joystick vector into an angle for the arrow, mapping each component by x*90+90, so
    /// -1 to 1 becomes 0 to 180. Examples: (1,0) returns 180, (-1,0) returns 0, (0.5,-0.5) gives
    /// add_e 135 and add_n 45 and returns 225, and (-0.5,-0.5) returns 315.
    /// </summary>
    float CalculaAngle(float _joyPositionX, float _joyPositionY)
    {
        float add_e = (_joyPositionX * 90) + 90;
        float add_n = (_joyPositionY * 90) + 90;

        if (add_n < 90)
        {

            if (add_e < 90)//西北
            {
                return 270 + add_n;
            }
            else if (add_e > 90)//东北
            {
                return 180 + (90 - add_n);
            }

        }
        // In the upper half (add_n of 90 or more) the result is add_e alone. A vector exactly on
        // the vertical axis in the lower half also falls through here, returning 90.
        return add_e;
    }



    /// <summary>
    /// False only when Vuforia's active fusion provider is vision-only. Any other provider type
    /// counts as ground-plane support.
    /// </summary>
    public static bool deviceSupportGP()
    {
        if (VuforiaRuntimeUtilities.GetActiveFusionProvider() == FusionProviderType.VUFORIA_VISION_ONLY)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Holds the running length-label tween, so clickConstruct and showDetailsTxts can kill it
    /// before starting another.
    /// </summary>
    private Tweener length3dTween;
    /// <summary>
    /// Animator on the length label. Its states jilonglength3d and scalemin are started by name.
    /// </summary>
    public Animator length3dAni;
    /// <summary>
    /// Shows the counting metre value during the tweens and the fixed range text after the
    /// count-up.
    /// </summary>
    public TextMesh Text3d;
}
