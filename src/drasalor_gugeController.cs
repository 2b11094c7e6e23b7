/*
 * Drives a single model scene in two modes. checkAREnable picks the AR or skybox camera and gives
 * it a physics raycaster; groundPlaneFirstUse then drops the model from chuachangY to its resting
 * height and, 2.5 s after the drop ends, enables interaction. In the show scene, a click on an
 * object named clickObj sets a target point, and Update turns the model toward it and plays a walk
 * or run clip until it is within 0.1 units. showDetailsTxts(true) switches to detail mode, where
 * nextZhishi and preZhishi cycle mCurIndex through six entries; each entry goes through
 * clickConstruct, which shows the matching tag, point and joint view and schedules endGuanjiePlay
 * and then endGuanjieAction. The fields mCurIndex, lastShowObj, isModelShowScene and running are
 * shared across these paths, and showDetailsTxts(false) cancels the pending timers when it
 * restores the show scene.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Lean.Touch;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;


public partial class drasalor_gugeController : MonoBehaviour
{
    /// <summary>
    /// Camera used outside AR: it gets a PhysicsRaycaster and is retagged MainCamera so the
    /// Camera.main lookups in Update can resolve to it.
    /// </summary>
    public GameObject skyboxCamera;
    /// <summary>
    /// Looked up by name in Awake and may be null, which is why changeDetailsShowState checks it
    /// before sending a message.
    /// </summary>
    private GameObject commonBtnAudio;
    public GameObject mainIntroduceObj;
    public GameObject itemZhishiIndtroduceObj;
    /// <summary>
    /// Guards onfound so the drop animation and the enableClick timer are scheduled only once.
    /// </summary>
    bool istracked = false;
    /// <summary>
    /// Six entries indexed by mCurIndex; clickConstruct indexes tagAudios with the same value, so
    /// tagAudios needs at least six clips.
    /// </summary>
    private string[] introduceTxts = new string[6]
    {
        "<color=#FFFFFF00>缩进</color>【最大的骨骼】位于大腿处的骨骼是人体中最大、最长的骨头，叫做股骨，也称大腿骨。",
        "<color=#FFFFFF00>缩进</color>【屈戌关节】就像一扇门只能朝一个方向打开一样，屈戌关节也只能朝一个方向做屈伸运动。动动胳膊，伸伸腿，膝关节、肘关节都是这样活动的。",
        "<color=#FFFFFF00>缩进</color>【车轴关节】就像轴承一样，能帮助骨骼旋转。我们颈部上段的关节就是车轴关节。",
        "<color=#FFFFFF00>缩进</color>【椭圆关节】一块骨骼的椭圆球状关节头嵌入另一块骨骼的椭圆状关节窝中，这种关节的活动范围很大。转一转你的手腕，看看是不是这样呢？",
        "<color=#FFFFFF00>缩进</color>【鞍状关节】拇指根部的关节是我们身体中的唯一一个鞍状关节，可以前后运动和旋转，它使拇指比其他手指更灵活。",
        "<color=#FFFFFF00>缩进</color>【球窝关节】球窝关节是球形关节头嵌入很浅的杯形关节窝中形成的。转一圈胳膊，再来个高抬腿，肩关节和髋关节的活动范围很大吧！",
    };

    public Button construBtn;
    public GameObject chuchangCube;
    public GameObject chuchangParticle;
    /// <summary>
    /// Local Y the model is placed at before it tweens down to its Awake height.
    /// </summary>
    public float chuachangY;
    public Transform guge;
    /// <summary>
    /// modelOrginalP is guge's local position captured in Awake; clickPosion is the last world
    /// point hit on clickObj.
    /// </summary>
    private Vector3 modelOrginalP, clickPosion;
    /// <summary>
    /// Current detail entry, kept in 0 to 5 by the wrapping in nextZhishi and preZhishi.
    /// </summary>
    private int mCurIndex = 0;
    public Text itemIntroduceText;
    public Text progressText;
    public GameObject[] Tags;
    public GameObject[] zhishidians;
    public Animator gugeAni;
    private GameObject gugeModel;
    /// <summary>
    /// True only while clicks may move the model: set by enableClick and showSceneAction, cleared
    /// when detail mode opens.
    /// </summary>
    private bool isModelShowScene = false;
    public GraphicRaycaster RaycastInCanvas;
    private EventSystem eventSystem;
    /// <summary>
    /// While true, Update steers the model toward clickPosion every frame.
    /// </summary>
    private bool running;
    public GameObject prefabRippleEffect;
    /// <summary>
    /// Selects pao over zou; set when the clicked point is more than 1.05 units from the model.
    /// </summary>
    private bool paobuAction;
    string text1 = "<color=#FFFFFF00>缩进</color>当我们人体发育时有些骨骼会长在一起,发育完全后,普遍的骨骼数量为206块。";
    string text2 = "<color=#FFFFFF00>缩进</color>你会好奇我们掰手指或者活动颈椎时,身体会发出一些响声吗?这是由于关节之间充满了润滑作用的关节液,它会溶解一些气体,当我们做某些动作时,气体被迅速释放,同时关节液又快速融入,于是就发出了响声。";
    string text3 = "<color=#FFFFFF00>缩进</color>我们刚出生时只有300多块骨头,其中大多数都是软骨.随着年龄的增长,骨骼逐渐变硬、变粗,慢慢长成成人的骨骼.在发育的黄金时期,为了长得高,保持体型优美,平时要多注意身体姿势哦。";
    string text4 = "<color=#FFFFFF00>缩进</color>现在出现的是我们身体的骨骼系统,我们很容易感觉的到骨骼的存在,它很坚固,但其实并不是很重,只占体重的20%左右.它可以支撑我们的身体,让我们自由移动,不仅决定着身体的结构和外形,保护内脏和大脑,而且每天能制造数十亿个细胞,还能储存矿物质。";

    /// <summary>
    /// Holds text1 to text3 and is cycled on each walk click; text4 is shown only when detail mode
    /// opens.
    /// </summary>
    private string[] texts;
    public Text mainIntroduceText;
    public GameObject zhishidain;
    private LeanTouchRotateX rotateScript;
    private LeanScale scaleScript;
    public Transform GuanjieCamera;
    public Vector3 anzhuangCameraPosition, anzhuangCameraRotate, chezhouCameraPosition, chezhouCameraRotate, qiuwoCameraPosition, qiuwoCameraRotate, qushuCameraPosition, qushuCameraRotate, tuoyuanCameraPosition, tuoyuanCameraRotate;
    public GameObject qushuObj;
    public GameObject chezhouObj;
    public GameObject qiuwoObj;
    public GameObject tuoyuanObj;
    public GameObject anzhuangObj;
    /// <summary>
    /// Joint object currently shown, hidden before another one is shown or when detail mode closes.
    /// </summary>
    private GameObject lastShowObj;
    public GameObject detailWindow;
    public InterfaceAnimManager kejiActionManage;
    public AudioClip[] tagAudios;
    public AudioClip firstAudio;
    private AudioSource audioPlayer;

    private bool inArMode = true;
    /// <summary>
    /// Seconds the drop tween in onfound takes.
    /// </summary>
    public float aniDuration = 3f;

    /// <summary>
    /// Counts walk clicks; Update uses texti % 3 to choose the entry from texts.
    /// </summary>
    private int texti = 0;
    public Material[] ParticleMs;
    public Material zhishidianM;
    public Material kejikuangSpriteM;

    /// <summary>
    /// Caches components and the model's resting position before any other method uses them; the
    /// counter starts at "1/6".
    /// </summary>
    void Awake()
    {
        audioPlayer = GetComponent<AudioSource>();
        texts = new[] {text1, text2, text3};
        DynamicGI.UpdateEnvironment();
        commonBtnAudio = GameObject.Find("CommonAudioManager");
        modelOrginalP = guge.localPosition;
        gugeModel = gugeAni.gameObject;
        rotateScript = gugeModel.GetComponent<LeanTouchRotateX>();
        scaleScript = gugeModel.GetComponent<LeanScale>();
        progressText.text = "1/" + introduceTxts.Length;
    }

    /// <summary>
    /// Adds a PhysicsRaycaster to whichever camera is active so 3D objects receive pointer events;
    /// in skybox mode it also starts the scene at once, while in AR mode nothing here starts it and
    /// groundPlaneFirstUse has to be called for that.
    /// </summary>
    public void checkAREnable(bool isar ,Camera arCamera1)
    {
        inArMode = isar;
        if (isar)
        {
            PhysicsRaycaster physicsRaycaster = arCamera1.gameObject.AddComponent<PhysicsRaycaster>();
            // Mask of every layer except UI; with UI on layer 5 this is ~(1 << 5), so colliders on
            // the UI layer are skipped by physics pointer raycasts.
            LayerMask layerMask = ~(1 << LayerMask.NameToLayer("UI"));
            physicsRaycaster.eventMask = layerMask;
        }
        else
        {
            PhysicsRaycaster physicsRaycaster = skyboxCamera.AddComponent<PhysicsRaycaster>();
            LayerMask layerMask = ~(1 << LayerMask.NameToLayer("UI"));
            physicsRaycaster.eventMask = layerMask;
            inSkyBoxMode();
        }
    }

    /// <summary>
    /// Assigning the clip and calling Play replaces whatever this source was already playing.
    /// </summary>
    private void playAuido(AudioClip a)
    {
        audioPlayer.clip = a;
        audioPlayer.Play();
    }


    void inSkyBoxMode()
    {
        skyboxCamera.tag = "MainCamera";
        groundPlaneFirstUse();
    }

    /// <summary>
    /// Plays the intro clip, shows the main panel and starts the drop; repeated calls replay the
    /// audio, but onfound acts only on the first.
    /// </summary>
    public void groundPlaneFirstUse()
    {
        playAuido(firstAudio);
        mainIntroduceObj.SetActive(true);

        onfound();
    }
    private void onfound()
    {
        if (!istracked)
        {
            istracked = true;
            // Lifts the model to chuachangY while keeping x and z, then tweens it linearly back to
            // the Awake height over aniDuration seconds.
            guge.localPosition = new Vector3(guge.localPosition.x, chuachangY, guge.localPosition.z);
            guge.DOLocalMoveY(modelOrginalP.y, aniDuration).SetEase(Ease.Linear).OnComplete(() =>
            {
                chuchangCube.SetActive(false);
                Destroy(chuchangParticle, 1.0f);
                // zhaoshou starts only if the base layer is still in defaultstate, so a clip that
                // is already playing is not cut off.
                if (gugeAni.GetCurrentAnimatorStateInfo(0).IsName("defaultstate"))
                {
                    gugeAni.Play("zhaoshou");
                }

                // Interaction starts 2.5 s after the drop ends, so with the default aniDuration of
                // 3 it starts 5.5 s after onfound.
                Invoke("enableClick", 2.5f);
            });
           
        }
    }

    /// <summary>
    /// Turns on the button, scaling and click-to-move; if an object named Emulator Ground Plane
    /// exists, its BoxCollider is disabled so it no longer intercepts physics raycasts.
    /// </summary>
    void enableClick()
    {
        construBtn.interactable = true;
        scaleScript.enabled = true;
        isModelShowScene = true;
        GameObject groundPlaneEditor = GameObject.Find("Emulator Ground Plane");
        if (groundPlaneEditor != null)
        {
            BoxCollider boxCollider = groundPlaneEditor.GetComponent<BoxCollider>();
            if (boxCollider != null)
            {
                boxCollider.enabled = false;
            }
        }
    }

    /// <summary>
    /// With true, enters detail mode: stops walking, hides the main panel, plays taishou and opens
    /// the current entry 0.333 s later. With false, hides the tags, points and joint view, cancels
    /// pending end timers, plays fangshou and restores the main panel 0.333 s later.
    /// </summary>
    public void showDetailsTxts(bool show)
    {
        if (show)
        {
            // Clearing running keeps Update from steering the model while detail mode is open.
            running = false;
            isModelShowScene = !show;
            mainIntroduceObj.SetActive(!show);
            mainIntroduceText.text = text4;
            gugeAni.Play("taishou");
            Invoke("guanjieSceneAction", 0.333f);
        }
        else
        {
            for (int i = 0; i < Tags.Length; i++)
            {
                Tags[i].SetActive(false);
            }

            for (int j = 0; j < zhishidians.Length; j++)
            {
                zhishidians[j].SetActive(false);
            }

            rotateScript.enabled = false;
            zhishidain.SetActive(false);
            gugeAni.Play("fangshou");
            itemZhishiIndtroduceObj.SetActive(false);
            Invoke("showSceneAction", 0.333f);
            // Pending end timers would otherwise fire after detail mode has closed and act on the
            // hidden window.
            CancelInvoke("endGuanjiePlay");
            CancelInvoke("endGuanjieAction");
            zhishidain.SetActive(false);
            detailWindow.SetActive(false);
            if (lastShowObj != null)
            {
                lastShowObj.SetActive(false);
            }

            kejiActionManage.gameObject.SetActive(false);
            kejiActionManage.startDisappear(true);
            audioPlayer.Stop();
        }
    }

    /// <summary>
    /// Enables drag rotation, opens the entry at mCurIndex through clickConstruct, then fades the
    /// entry panel in.
    /// </summary>
    void guanjieSceneAction()
    {
        rotateScript.enabled = true;
        clickConstruct(mCurIndex);
        zhishidain.SetActive(true);
        itemZhishiIndtroduceObj.SetActive(true);
        // Two passes: the first sets every Graphic to alpha 0 instantly, and the second starts a
        // 0.5 s fade to 1, so the panel always fades in from fully transparent.
        Component[] components = itemZhishiIndtroduceObj.GetComponentsInChildren<Component>();
        foreach (Component component in components)
        {
            if (component is Graphic)
            {
                (component as Graphic).CrossFadeAlpha(0, 0, true);
            }
        }

        foreach (Component component in components)
        {
            if (component is Graphic)
            {
                (component as Graphic).CrossFadeAlpha(1, 0.5f, true);
            }
        }
    }

    /// <summary>
    /// Allows click-to-move again and fades the main panel in with the same two-pass fade as
    /// guanjieSceneAction.
    /// </summary>
    void showSceneAction()
    {
        isModelShowScene = true;
        mainIntroduceObj.SetActive(true);
        Component[] components = mainIntroduceObj.GetComponentsInChildren<Component>();
        foreach (Component component in components)
        {
            if (component is Graphic)
            {
                (component as Graphic).CrossFadeAlpha(0, 0, true);
            }
        }

        foreach (Component component in components)
        {
            if (component is Graphic)
            {
                (component as Graphic).CrossFadeAlpha(1, 0.5f, true);
            }
        }
    }

    /// <summary>
    /// Wraps forward: at index 5 (more than 6 - 2 = 4) it is set to -1, so the increment gives 0;
    /// from 2 it simply becomes 3.
    /// </summary>
    public void nextZhishi()
    {
        if (mCurIndex > introduceTxts.Length - 2)
        {
            mCurIndex = -1;
        }

        mCurIndex++;

        changeDetailsShowState();
    }

    /// <summary>
    /// Wraps backward: at 0 it is set to 6, so the decrement gives 5.
    /// </summary>
    public void preZhishi()
    {
        if (mCurIndex < 1)
        {
            mCurIndex = introduceTxts.Length;
        }

        mCurIndex--;

        changeDetailsShowState();
    }

    /// <summary>
    /// Plays the shared click sound, updates the counter (index 2 shows "3/6") and the entry text,
    /// then opens that entry.
    /// </summary>
    void changeDetailsShowState()
    {
        if (commonBtnAudio != null)
        {
            // DontRequireReceiver keeps SendMessage from reporting an error when nothing on that
            // object handles Play.
            commonBtnAudio.SendMessage("Play", SendMessageOptions.DontRequireReceiver);
        }

        progressText.text = (mCurIndex + 1) + "/" + introduceTxts.Length;
        itemIntroduceText.text = introduceTxts[mCurIndex];
        clickConstruct(mCurIndex);
    }

    /// <summary>
    /// Plays the entry's clip and shows only the tag and point at index. It then dispatches by
    /// index: 0 returns the model to taishoustate and closes the detail window, while 1 to 5 each
    /// open one joint view.
    /// </summary>
    public void clickConstruct(int index)
    {
        playAuido(tagAudios[index]);
        // The loop runs over Tags.Length and reads zhishidians with the same index, so zhishidians
        // must be at least as long as Tags.
        for (int i = 0; i < Tags.Length; i++)
        {
            GameObject tagGObj = Tags[i];
            GameObject zhishidian = zhishidians[i];
            if (index != i)
            {
                tagGObj.SetActive(false);
                zhishidian.SetActive(false);
            }
            else
            {
                tagGObj.SetActive(true);
                zhishidian.SetActive(true);
            }
        }

        // A new selection cancels the previous joint's end timers so they can't close the view early.
        // lastShowObj is hidden before the new one is shown.
        CancelInvoke("endGuanjiePlay");
        CancelInvoke("endGuanjieAction");
        if (lastShowObj != null)
        {
            lastShowObj.SetActive(false);
        }

        if (index == 0)
        {
            gugeAni.Play("taishoustate");
            CancelInvoke("endGuanjieAction");
            detailWindow.SetActive(false);
            kejiActionManage.gameObject.SetActive(false);
            kejiActionManage.startDisappear(true);
           
        }
        else if (index == 1)
        {
            clickQushuPoint();
        }
        else if (index == 2)
        {
            clickChezhouPoint();
        }
        else if (index == 3)
        {
            clickTuoYuanPoint();
        }
        else if (index == 4)
        {
            clickAnzhuangPoint();
        }
        else if (index == 5)
        {
            clickQiuwoPoint();
        }
    }

    /// <summary>
    /// Click-to-move: a left click that is not over the canvas UI, made during the show scene, and
    /// that hits clickObj sets a target point; after that, every frame advances the walk until the
    /// model arrives.
    /// </summary>
    void Update()
    {
        #region 点击移动

        if (Input.GetMouseButtonDown(0))
        {
            // Clicks on UI or outside the show scene are ignored, so pressing a button does not
            // also move the model.
            if (CheckGuiRaycastObjects() || !isModelShowScene)
            {
                return;
            }

            RaycastHit raycastHit;
            // Casts up to 1000 units from the main camera, and only a collider named clickObj is
            // accepted as a destination.
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out raycastHit, 1000))
            {
                if (raycastHit.collider.gameObject.name == "clickObj")
                {
                    clickPosion = raycastHit.point;
                    // Clears the end flags that the arrival branch sets to 1.
                    gugeAni.SetInteger("zouend", 0);
                    gugeAni.SetInteger("paoend", 0);
                    running = true;
                    // Spawns the ripple 0.01 above the hit point and destroys it after half of its
                    // ClickEffect2 clip length.
                    GameObject obj = Instantiate(prefabRippleEffect,
                        new Vector3(clickPosion.x, clickPosion.y + 0.01f, clickPosion.z), Quaternion.Euler(0, 0, 0));
                    float tereffect = obj.GetComponentInChildren<Animation>()["ClickEffect2"].length;
                    Destroy(obj, tereffect / 2);
                    // The distance chooses the gait: a point 1.5 units away gives pao and one 0.8
                    // units away gives zou.
                    if (Vector3.Distance(clickPosion, gugeModel.transform.position) > 1.05f)
                    {
                        paobuAction = true;
                    }
                    else
                    {
                        paobuAction = false;
                    }
                   
                    mainIntroduceText.text = texts[texti % 3];
                    texti++;
                }
            }
        }

        if (running)
        {
            // 0.1 is the arrival radius; this branch only turns the model and plays zou or pao,
            // and does not change its position itself.
            if (Vector3.Distance(clickPosion, gugeModel.transform.position) > 0.1f)
            {
                gugeModel.transform.LookAt(clickPosion);
                if (!paobuAction)
                {
                    gugeAni.Play("zou");
                }
                else
                {
                    gugeAni.Play("pao");
                }
            }
            else
            {
                running = false;
                gugeAni.SetInteger("zouend", 1);
                gugeAni.SetInteger("paoend", 1);
                // The integer Random.Range excludes its upper bound, so endidle is 0 or 1.
                int temp = Random.Range(0, 2);
                gugeAni.SetInteger("endidle", temp);
            }
        }

        #endregion
    }

    /// <summary>
    /// Raycasts the mouse position against RaycastInCanvas, and any hit counts as the pointer being
    /// over UI.
    /// </summary>
    bool CheckGuiRaycastObjects()
    {
        PointerEventData eventData = new PointerEventData(eventSystem);
        eventData.pressPosition = Input.mousePosition;
        eventData.position = Input.mousePosition;
        List<RaycastResult> list = new List<RaycastResult>();
        RaycastInCanvas.Raycast(eventData, list);
        return list.Count > 0;
    }

    /// <summary>
    /// Opens the detail window, moves GuanjieCamera to this joint's configured pose, plays the
    /// chezhou clip and shows chezhouObj, recording it as lastShowObj. After 6 s, endGuanjiePlay
    /// starts closing the view, and endGuanjieAction hides it 3 s later, 9 s in total.
    /// </summary>
    public void clickChezhouPoint()
    {
        guanjieClick();
        GuanjieCamera.localPosition = chezhouCameraPosition;
        GuanjieCamera.localRotation = Quaternion.Euler(chezhouCameraRotate);
        gugeAni.Play("chezhou");
        chezhouObj.SetActive(true);
        lastShowObj = chezhouObj;
        float delay = 6;
        Invoke("endGuanjiePlay", delay);
    }

    /// <summary>
    /// Same sequence as clickChezhouPoint, using the tuoyuan pose, clip and object.
    /// </summary>
    public void clickTuoYuanPoint()
    {
        guanjieClick();
        GuanjieCamera.localPosition = tuoyuanCameraPosition;
        GuanjieCamera.localRotation = Quaternion.Euler(tuoyuanCameraRotate);
        gugeAni.Play("tuoyuan");
        tuoyuanObj.SetActive(true);
        lastShowObj = tuoyuanObj;
        float delay = 6;
        Invoke("endGuanjiePlay", delay);
    }

    /// <summary>
    /// Same sequence as clickChezhouPoint, using the qushu clip, pose and object.
    /// </summary>
    public void clickQushuPoint()
    {
        guanjieClick();
        gugeAni.Play("qushu");
        GuanjieCamera.localPosition = qushuCameraPosition;
        GuanjieCamera.localRotation = Quaternion.Euler(qushuCameraRotate);
        qushuObj.SetActive(true);
        lastShowObj = qushuObj;
        float delay = 6;
        Invoke("endGuanjiePlay", delay);
    }

    /// <summary>
    /// Same sequence as clickChezhouPoint, using the anzhuang pose, clip and object.
    /// </summary>
    public void clickAnzhuangPoint()
    {
        guanjieClick();
        GuanjieCamera.localPosition = anzhuangCameraPosition;
        GuanjieCamera.localRotation = Quaternion.Euler(anzhuangCameraRotate);
        gugeAni.Play("anzhuang");
        anzhuangObj.SetActive(true);
        lastShowObj = anzhuangObj;
        float delay = 6;
        Invoke("endGuanjiePlay", delay);
    }

    /// <summary>
    /// Same sequence as clickChezhouPoint, using the qiuwo pose, clip and object.
    /// </summary>
    public void clickQiuwoPoint()
    {
        guanjieClick();
        GuanjieCamera.localPosition = qiuwoCameraPosition;
        GuanjieCamera.localRotation = Quaternion.Euler(qiuwoCameraRotate);
        gugeAni.Play("qiuwo");
        qiuwoObj.SetActive(true);
        lastShowObj = qiuwoObj;
        float delay = 6;
        Invoke("endGuanjiePlay", delay);
    }

    /// <summary>
    /// Shared opener for the joint views; the window and the kejiActionManage object are activated
    /// before startAppear is called on it.
    /// </summary>
    private void guanjieClick()
    {
        detailWindow.SetActive(true);
        kejiActionManage.gameObject.SetActive(true);
        kejiActionManage.startAppear(false);
    }

    /// <summary>
    /// Last step of a joint view, run 3 s after endGuanjiePlay: returns the model to taishoustate
    /// and hides the window and the joint object.
    /// </summary>
    private void endGuanjieAction()
    {
        resetGuanjieModel();
        detailWindow.SetActive(false);
        lastShowObj.SetActive(false);
    }

    /// <summary>
    /// Starts the disappear animation and delays the actual hiding by 3 s.
    /// </summary>
    private void endGuanjiePlay()
    {
        kejiActionManage.startDisappear(false);
        Invoke("endGuanjieAction", 3.0f);
    }

    void resetGuanjieModel()
    {
        gugeAni.Play("taishoustate");
    }

    void Start()
    {
        foreach (var p in ParticleMs)
        {
        }
    }
}
