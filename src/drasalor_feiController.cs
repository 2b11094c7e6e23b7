/*
 * Runs a respiration teaching scene with three interactions: a fade-in of the model, a seven-step
 * text walkthrough, and a running mode. checkAREnable picks the camera used for distance checks;
 * in non-AR mode it starts the intro at once through inSkyBoxMode, groundPlaneFirstUse and
 * onfound. mCurIndex is the shared position in introduceTxts, tagAudios and Tags. The flags
 * istracked, insecondScene and isJianyin decide what Update does each frame. The int speed (4, 7
 * or 10) sets the animation speeds, the audio clip and the visible km objects.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class drasalor_feiController : MonoBehaviour
{
    public GameObject skyboxCamera;
    public Transform arCamera;
    private GameObject commonBtnAudio;

    public GameObject mainIntroduceObj;
    public GameObject itemZhishiIndtroduceObj;

    /// <summary>
    /// Becomes true only when onfound's 3-second fade-in completes; until then Update copies
    /// changevalue into chuchangMaterial's alpha every frame.
    /// </summary>
    bool istracked = false;
    public Button construBtn;
    public Button gameBtn;
    /// <summary>
    /// Kept in 0..6 by nextZhishi and preZhishi, which wrap around at both ends.
    /// </summary>
    int mCurIndex = 0;
    public Text itemIntroduceText;
    public Text progressText;

    public GameObject chuchanglizi;
    public GameObject feiMeshMain;
    public Material chuchangMaterial;
    public Material normalMaterial;
    /// <summary>
    /// Tweened from 0 to 1 over 3 seconds by onfound and read by Update as the fade-in alpha.
    /// </summary>
    float changevalue = 0;
    public Animation feiAni;

    string[] introduceTxts = {
        "<color=#FFFFFF00>缩进</color>【喉部】空气到达喉部，喉部的上端是会厌软骨，可以防止食物误入气管。",
        "<color=#FFFFFF00>缩进</color>【气管】空气到达气管，气管由大量环状软骨构成，是气体入肺的通道。",
        "<color=#FFFFFF00>缩进</color>【支气管】空气在胸腔中通过支气管。",
        "<color=#FFFFFF00>缩进</color>【细支气管】空气在胸腔中再通过细支气管到达气体交换场所-肺泡。",
        "<color=#FFFFFF00>缩进</color>【肺泡】在肺泡中气体完成交换，氧气进入血液，二氧化碳进入肺泡。",
        "<color=#FFFFFF00>缩进</color>【肺】支气管、细支气管、肺泡是肺的组成部分。",
       "<color=#FFFFFF00>缩进</color>【膈肌】膈肌是重要的呼吸肌，吸气时膈肌收缩，胸腔变大，气体进入体内。呼气时膈肌松弛，胸腔变小，气体被排出体外。"};

    /// <summary>
    /// True only between intoHuxiMode(true) and intoHuxiMode(false); it enables the camera-distance
    /// check in Update.
    /// </summary>
    bool insecondScene = false;
    public GameObject[] Tags;

    public MeshRenderer rightFei;
    public MeshRenderer leftFei;
    public Material alphaMaterial;

    public GameObject feiObj;
    MeshRenderer[] feipaoshuzu;
    MeshRenderer[] jiegoushuzu;
    public GameObject jiegouParent;
    public GameObject feipao;
    /// <summary>
    /// Records whether the camera was within 1.5 units on the last check, so the fade tween and
    /// material swap run once per crossing rather than every frame.
    /// </summary>
    bool isJianyin = false;

    bool inArMode = true;
    bool inDetailState = true;
    public RectTransform shuomingtu;

    public GameObject huxiModeUIs;
    public Text speedtext;

    public Image upImg;
    public Image downImg;
    public GameObject km_4;
    public GameObject km_7;
    public GameObject km_10;

    public Animator paobuAnitor;

    string text4 = "<color=#FFFFFF00>缩进</color>运动是有益于身心健康的事情，我们在跑步的同时会增强肺部功能，提高自身的免疫力。";
    string text7 = "<color=#FFFFFF00>缩进</color>运动量越大，我们呼吸就会越快，气体主要会在肺部深处的肺泡部位进行气体交换。";
    string text10 = "<color=#FFFFFF00>缩进</color>运动量再次加快，我们的肺部也会加快进行气体交换，肺泡表面布满了毛细血管，血液流经肺泡时会释放二氧化碳，吸收氧气。此后，二氧化碳随着其他气体被呼出，氧气则通过红细胞被运送到全身各处。";
    /// <summary>
    /// Alpha written to alphaMaterial each frame while insecondScene is set; it is tweened between
    /// 0.8 (far) and 0.5 (near).
    /// </summary>
    float alpha = 1f;
    public Material[] ParticleMs = null;

    /// <summary>
    /// In AR mode this only adopts the given camera's transform for Update's distance test;
    /// otherwise the skybox camera is used and the intro starts immediately.
    /// </summary>
    public void checkAREnable(bool isar,Camera arCamera1)
    {
        inArMode = isar;
        if (isar)
        {
            arCamera = arCamera1.transform;
        }
        else
        {
            arCamera = skyboxCamera.transform;
            inSkyBoxMode();
        }
    }

    private void inSkyBoxMode()
    {
        // Tagging it MainCamera makes Camera.main resolve to the skybox camera.
        skyboxCamera.tag = "MainCamera";
        groundPlaneFirstUse();     
    }

    private void Awake()
    {

        // playAuido and every Stop call depend on this cached AudioSource.
        audioPlayer = GetComponent<AudioSource>();
        DynamicGI.UpdateEnvironment();

        commonBtnAudio = GameObject.Find("CommonAudioManager");
        // With seven texts the counter starts as "1/7".
        progressText.text = "1/" + introduceTxts.Length;
        mainIntroduceObj.transform.Find("mianIntroduceText").GetComponent<Text>().text = "<color=#FFFFFF00>缩进</color>并没有人教过我们如何呼吸，我们生来就会。人类的生存离不开氧气，一呼一吸，正是这个平常到我们经常忽略的动作维持着我们的生命。";
    }

    public void groundPlaneFirstUse()
    {
        playAuido(firstAudio);
        mainIntroduceObj.SetActive(true);
        // onfound does nothing once istracked is true, so later calls only replay the clip and
        // show the panel.
        onfound();
    }

    void onfound()
    {

        if (!istracked)
        {
            // The array is captured by the completion callback so the same renderers get
            // normalMaterial back after the fade.
            MeshRenderer[] mrs = feiMeshMain.GetComponentsInChildren<MeshRenderer>();
            for (int i = 0; i < mrs.Length; i++)
            {
                MeshRenderer mr = mrs[i];
                mr.material = chuchangMaterial;
            }
            // Starting at alpha 0 means the model begins invisible, and Update then raises the
            // alpha as changevalue grows.
            chuchangMaterial.SetColor("_Color", new Color(1, 1, 1, 0));
            DOTween.To(() => changevalue, x => changevalue = x, 1, 3).OnComplete(()=>
            {
                istracked = true;
                Destroy(chuchanglizi);
                construBtn.interactable = true;
                gameBtn.interactable = true;
                inDetailState = false;

                for (int i = 0; i < mrs.Length; i++)
                {
                    MeshRenderer mr = mrs[i];
                    mr.material = normalMaterial;
                }
            });
        }
    }

    /// <summary>
    /// show=true swaps the main panel for the detail panel and replays the current item; show=false
    /// stops audio and clears the tags and lung materials.
    /// </summary>
    public void showDetailsTxts(bool show)
    {
        inDetailState = show;
        mainIntroduceObj.SetActive(!show);
        itemZhishiIndtroduceObj.SetActive(show);

        if (show)
        {

            // Every component is collected, and only Graphic ones are faded: first snapped to
            // alpha 0 instantly, then faded to 1 over 0.5 s, so the panel fades in from invisible
            // each time.
            Component[] texts = itemZhishiIndtroduceObj.GetComponentsInChildren<Component>();
            foreach (var text in texts)
            {
                if (text is Graphic)
                {
                    (text as Graphic).CrossFadeAlpha(0, 0, true);
                }
            }
            foreach (var text in texts)
            {
                if (text is Graphic)
                {
                    (text as Graphic).CrossFadeAlpha(1, 0.5f, true);
                }
            }
            // Reopening the details restores the tag and audio of the item last viewed rather than
            // resetting to the first.
            clickConstruct(mCurIndex);
        }
        else
        {
            audioPlayer.Stop();
            Component[] texts = mainIntroduceObj.GetComponentsInChildren<Component>();
            foreach (var text in texts)
            {
                if (text is Graphic)
                {
                    (text as Graphic).CrossFadeAlpha(0, 0, true);
                }
            }

            foreach (var text in texts)
            {
                if (text is Graphic)
                {
                    (text as Graphic).CrossFadeAlpha(1, 0.5f, true);
                }
            }
            back2MainInit();
        }
    }

    void back2MainInit()
    {
        for (int i = 0; i < Tags.Length; i++)
        {
            Tags[i].SetActive(false);
        }
        rightFei.material = normalMaterial;
        leftFei.material = normalMaterial;
    }

    /// <summary>
    /// Wraps forward: with seven texts, index 6 is greater than 5, so it becomes -1 and then 0; any
    /// other index just increments.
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
    /// Wraps backward: index 0 becomes 7 and then 6, the last item.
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

    void changeDetailsShowState()
    {
        // The shared button sound is optional; DontRequireReceiver keeps SendMessage quiet if
        // nothing handles Play.
        if (commonBtnAudio != null)
        {
            commonBtnAudio.SendMessage("Play", SendMessageOptions.DontRequireReceiver);
        }

        // Shown as one-based, for example index 2 displays "3/7".
        progressText.text = (mCurIndex + 1) + "/" + introduceTxts.Length;
        itemIntroduceText.text = introduceTxts[mCurIndex];

        clickConstruct(mCurIndex);
    }

    public AudioClip[]  tagAudios = null;
    public AudioClip firstAudio = null;
    public AudioClip[] aniAudios = null;
    AudioSource audioPlayer;

    void playAuido(AudioClip l)
    {
        audioPlayer.clip = l;
        audioPlayer.Play();
    }
    /// <summary>
    /// Plays tagAudios[index] and activates only Tags[index]; tagAudios must have an entry at the
    /// index, while a shorter Tags array just leaves no tag active.
    /// </summary>
    public void clickConstruct(int index)
    {
        playAuido(tagAudios[index]);
        for (int i = 0; i < Tags.Length; i++)
        {
            GameObject tag = Tags[i];
            if (index != i)
            {
                tag.SetActive(false);
            }
            else
            {
                tag.SetActive(true);
            }
        }

        // Indexes 2 to 5 are the bronchus, bronchiole, alveolus and lung texts; there both
        // renderers go semi-transparent, while the larynx, trachea and diaphragm entries keep
        // normalMaterial.
        if (index > 1 && index < 6)
        {
            rightFei.material = alphaMaterial;
            leftFei.material = alphaMaterial;
        }
        else
        {
            rightFei.material = normalMaterial;
            leftFei.material = normalMaterial;
        }
    }

    // Use this for initialization
    void Start()
    {

        foreach (var m in ParticleMs)
        {

        }

            // These match the starting speed of 4.
            km_4.SetActive(true);
        km_7.SetActive(false);
        km_10.SetActive(false);
        // 0.5 is the base speed that intoHuxiMode's formula gives for speed 4.
        feiAni["ani"].speed = 0.5f;

        // These arrays are filled only here, and intoHuxiMode and Update both loop over them.
        jiegoushuzu = jiegouParent.GetComponentsInChildren<MeshRenderer>();
        feipaoshuzu = feipao.GetComponentsInChildren<MeshRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!istracked)
        {
            chuchangMaterial.SetColor("_Color", new Color(1, 1, 1, changevalue));
        }


        if (insecondScene)
        {
            // Moving within 1.5 units of feiObj switches to the see-through view; moving away
            // switches back.
            if (Vector3.Distance(arCamera.position, feiObj.transform.position) <= 1.5f)
            {
                // Written every frame so the running alpha tween actually shows on the material.
                alphaMaterial.SetColor("_Color", new Color(1, 1, 1, alpha));
                if (!isJianyin)
                {
                    isJianyin = true;

                    // On entering, alpha jumps to 0.8 and then fades to 0.5 over one second.
                    alpha = 0.8f;
                    DOTween.To(() => alpha, x => alpha = x, 0.5f, 1f);

                    for (int i = 0; i < jiegoushuzu.Length; i++)
                    {
                        MeshRenderer mr = jiegoushuzu[i];
                        mr.material = alphaMaterial;
                    }

                    for (int i = 0; i < feipaoshuzu.Length; i++)
                    {
                        MeshRenderer mr = feipaoshuzu[i];
                        mr.material = alphaMaterial;
                    }

                    shuomingtu.gameObject.SetActive(true);
                }

            }
            else
            {




                alphaMaterial.SetColor("_Color", new Color(1, 1, 1, alpha));
                if (isJianyin)
                {
                    isJianyin = false;

                    // On leaving, alpha tweens back from 0.5 to 0.8 and the explanation image is
                    // hidden; the renderers keep alphaMaterial until intoHuxiMode(false).
                    alpha = 0.5f;
                    DOTween.To(() => alpha, x => alpha = x, 0.8f, 1f);


                    shuomingtu.gameObject.SetActive(false);
                }

            }
        }
    }
    /// <summary>
    /// Entering makes the structure and alveolus renderers semi-transparent, sets animation speed
    /// and audio from the current speed, and fades in the mode UI; leaving stops everything and
    /// restores normalMaterial and the main panel.
    /// </summary>
    public void intoHuxiMode(bool into)
    {

        huxiModeUIs.SetActive(into);
        mainIntroduceObj.SetActive(!into);
        if (into)
        {
            insecondScene = true;

            for (int i = 0; i < jiegoushuzu.Length; i++)
            {
                MeshRenderer mr = jiegoushuzu[i];
                mr.material = alphaMaterial;
            }

            for (int i = 0; i < feipaoshuzu.Length; i++)
            {
                MeshRenderer mr = feipaoshuzu[i];
                mr.material = alphaMaterial;
            }

            alphaMaterial.SetColor("_Color", new Color(1, 1, 1, 0.8f));

            // Speed 4 gives 0.5, 7 gives 1.0 and 10 gives 1.5; (speed - 4) / 3 is integer
            // division, which is exact for these three values.
            feiAni["ani"].speed = 0.5f + (((speed - 4) / 3) * 0.5f);
            feiAni.Play("ani");

            if (speed == 10)
            {
                playAuido(aniAudios[2]);
            }

            if (speed == 7)
            {
                playAuido(aniAudios[1]);
            }
            if (speed == 4)
            {
                playAuido(aniAudios[0]);
            }


            Component[] texts = huxiModeUIs.GetComponentsInChildren<Component>();
            foreach (var text in texts)
            {
                if (text is Graphic)
                {
                    (text as Graphic).CrossFadeAlpha(0, 0, true);
                }
            }

            foreach (var text in texts)
            {
                if (text is Graphic)
                {
                    (text as Graphic).CrossFadeAlpha(1, 0.5f, true);
                }
            }
        }
        else
        {
            audioPlayer.Stop();
            feiAni.Stop();
            // Clearing isJianyin means the next entry starts from the far state.
            isJianyin = false;
            insecondScene = false;
            alphaMaterial.SetColor("_Color", new Color(1, 1, 1, 0.5f));

            for (int i = 0; i < jiegoushuzu.Length; i++)
            {
                MeshRenderer mr = jiegoushuzu[i];
                mr.material = normalMaterial;
            }

            for (int i = 0; i < feipaoshuzu.Length; i++)
            {
                MeshRenderer mr = feipaoshuzu[i];
                mr.material = normalMaterial;
            }

            Component[] texts = mainIntroduceObj.GetComponentsInChildren<Component>();
            foreach (var text in texts)
            {
                if (text is Graphic)
                {
                    (text as Graphic).CrossFadeAlpha(0, 0, true);
                }
            }

            foreach (var text in texts)
            {
                if (text is Graphic)
                {
                    (text as Graphic).CrossFadeAlpha(1, 0.5f, true);
                }
            }
        }
    }

    /// <summary>
    /// Stepped by 3 by upSpeed and downSpeed, so it only takes the values 4, 7 and 10.
    /// </summary>
    int speed = 4;

    /// <summary>
    /// Each step up adds 1.5 to the runner Animator and 0.5 to the lung animation, keeping the same
    /// values as intoHuxiMode's formula; at 10 it has no effect.
    /// </summary>
    public void upSpeed()
    {
        if (speed < 10)
        {
            speed += 3;
            if (speed == 10)
            {
                playAuido(aniAudios[2]);
                // Only the top speed marks upImg red; downSpeed turns it white again.
                upImg.color = Color.red;
                km_4.SetActive(false);
                km_7.SetActive(false);
                km_10.SetActive(true);
                speedtext.text = text10;
            }

            if (speed == 7)
            {
                playAuido(aniAudios[1]);
                km_4.SetActive(false);
                km_7.SetActive(true);
                km_10.SetActive(false);
                speedtext.text = text7;
            }

            // This pairs with the -1.5 in downSpeed, so the Animator speed stays in step with the
            // speed value.
            paobuAnitor.speed += 1.5f;
            feiAni["ani"].speed += 0.5f;
            feiAni.Play("ani");
        }
    }

    public void downSpeed()
    {
        if (speed > 4)
        {
            // Any step down leaves speed 10, so the red highlight is cleared unconditionally.
            upImg.color = Color.white;
            speed -= 3;

            if (speed == 7)
            {
                playAuido(aniAudios[1]);
                km_4.SetActive(false);
                km_7.SetActive(true);
                km_10.SetActive(false);
                speedtext.text = text7;
            }
            if (speed == 4)
            {
                playAuido(aniAudios[0]);
                km_4.SetActive(true);
                km_7.SetActive(false);
                km_10.SetActive(false);
                speedtext.text = text4;
            }

            paobuAnitor.speed -= 1.5f;
            feiAni["ani"].speed -= 0.5f;
            feiAni.Play("ani");
        }
    }
}
