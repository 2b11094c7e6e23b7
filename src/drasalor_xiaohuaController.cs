/*
 * Drives a digestive-system model viewer. The model first drops in from a height. After that the
 * user can page through organ descriptions, each with a highlight tag and audio, or enter a
 * feeding mode. In feeding mode, a fruit reaching the mouth plays a seven-step digestion sequence.
 * Control enters through checkAREnable and the public button handlers, and trackedApple starts the
 * sequence. The sequence is a chain of DOTween timers, each built in the previous one's OnComplete
 * and kept in pageFlagTween so that leaving feeding mode can kill it; isAnimating blocks a second
 * fruit until the chain ends.
 */
using DG.Tweening;
using Lean.Touch;
using System;
using UnityEngine;
using UnityEngine.UI;

public partial class drasalor_xiaohuaController : MonoBehaviour
{
    public GameObject skyboxCamera;
    public Transform arCamera;
    /// <summary>
    /// Looked up by name in Awake and may be null, which is why changeDetailsShowState checks it
    /// before sending Play.
    /// </summary>
    private GameObject commonBtnAudio; //通用按钮声音
    public GameObject mainIntroduceObj; //相机进入后的介绍内容 包含页面切换需显示隐藏的
    public GameObject itemZhishiIndtroduceObj;
    /// <summary>
    /// Guards onfound so the drop-in animation runs only once, even if groundPlaneFirstUse is
    /// called again.
    /// </summary>
    bool istracked = false;
    //展示相关
    //------------从天而降
    public Button construBtn;
    public Button quweiBtn;
    public GameObject chuchangCube;
    public GameObject chuchangParticle;
    /// <summary>
    /// Local Y the model starts from before onfound tweens it down to its Awake position.
    /// </summary>
    public float chuachangY;
    //--------------从天而降  完

    string[] introduceTxts = new string[] {
            "<color=#FFFFFF00>缩进</color>【口腔】牙齿和舌头将食物切碎、混合，唾液开始分解食物中的淀粉。",
            "<color=#FFFFFF00>缩进</color>【咽部】咽部的会厌软骨会在人体吞噬食物时关闭，防止食物进入气管。",
            "<color=#FFFFFF00>缩进</color>【食道】通过肌肉的挤压，食道将食物从咽部送到胃部。",
            "<color=#FFFFFF00>缩进</color>【肝脏】肝脏加工、储藏和制造多种物质，血液中的营养成分和和其他物质都是由肝脏加工的。",
            "<color=#FFFFFF00>缩进</color>【胆囊】肝脏分泌的胆汁储存在胆囊中，胆汁进入小肠，能将脂肪转化成小微粒。",
            "<color=#FFFFFF00>缩进</color>【胃部】胃部分泌的多种胃酸和酶与食物加工成糊状，并持续将其缓慢地释放到小肠中。",
            "<color=#FFFFFF00>缩进</color>【胰腺】胰腺会分泌消化酶，含消化酶的胰液进入小肠后会加速碳水化合物、蛋白质和脂肪的分解。",
            "<color=#FFFFFF00>缩进</color>【大肠】大肠接收含水量很大的食物残渣，在吸收水、无机盐和维生素后将粪便排出体外。",
            "<color=#FFFFFF00>缩进</color>【小肠】小肠分为三部分，在胰液和胆汁的帮助下，吸收食物中的营养物质。",
            "<color=#FFFFFF00>缩进</color>【阑尾】阑尾曾被认为没有功能，但近年来的研究显示，阑尾可能是免疫系统的一部分。"

    };
    /// <summary>
    /// Set by checkAREnable; intoQuwei reads it to choose between turning the model toward the AR
    /// camera and tweening it to a fixed angle.
    /// </summary>
    bool inArMode = true;
    bool inDetailState = true;
    public float aniDuration = 3;//动画时长
    public Transform moveModel;
    /// <summary>
    /// Resting local position captured in Awake, used as the target of the drop-in tween.
    /// </summary>
    private Vector3 modelOrginalP;
    /*放大缩小相关 */
    private int mCurIndex = 0;
    public Text itemIntroduceText;
    public Text progressText;
    public GameObject[] Tags;
    public LeanScale scaleScript;
    public LeanTouchRotateX rotateScript;
    /// <summary>
    /// One text per step of the feeding chain in trackedApple, read as xiaohuatxts[0]..[6];
    /// aniAudios must hold at least seven clips in the same order.
    /// </summary>
    string[] xiaohuatxts = new string[]{
        "<color=#FFFFFF00>缩进</color>食物进入口腔，在牙齿、舌头和唾液的共同作用下被咬碎、浸润。",
        "<color=#FFFFFF00>缩进</color>10秒后，经过咀嚼，食物变得破碎、湿润，再经过吞咽进入食道，到达胃部。",
        "<color=#FFFFFF00>缩进</color>食物在胃部要经过近3个小时的消化，被挤压、分解成乳脂状物质，然后离开胃部。",
        "<color=#FFFFFF00>缩进</color>食物到达小肠中部需要6个小时的时间，大部分营养物质都会在这里被吸收。",
        "<color=#FFFFFF00>缩进</color>小肠几乎不吸收水分，食物中的水分和不能分解的食物残渣会在8小时后一同离开小肠。",
        "<color=#FFFFFF00>缩进</color>肠道内剩余的物质会在大肠内停留12-18小时，让大肠慢慢吸收其中的水分。",
        "<color=#FFFFFF00>缩进</color>进食后20-44小时内，逐渐由液态转为半固态的食物残渣将进入直肠，最终被排出体外。",
    };
    string xiaohuaOrginalTxt = "<color=#FFFFFF00>缩进</color>请将水果拖动到口腔位置，查看完整消化过程.";
    public GameObject panziObj;
    /// <summary>
    /// Starting local positions of the plate children, by child index, used by jianceLeftFood to
    /// place refilled fruit.
    /// </summary>
    private Vector3[] shuiguoPosition;
    public GameObject panziobjHongchaObj;
    /// <summary>
    /// Set when a fruit is accepted and cleared when the chain ends or the user leaves feeding
    /// mode; trackedApple ignores fruit while it is set.
    /// </summary>
    bool isAnimating = false;

    /// <summary>
    /// Records moveModel's resting position and the fruit positions before onfound or a refill can
    /// move them.
    /// </summary>
    private void Awake()
    {
        commonBtnAudio = GameObject.Find("CommonAudioManager");
        audioPlayer = GetComponent<AudioSource>();
        modelOrginalP = moveModel.localPosition;
        // Page counter starts on the first of the ten descriptions, e.g. "1/10".
        progressText.text = "1/" + introduceTxts.Length;
        shuiguoPosition = new Vector3[panziObj.transform.childCount];
        for (int i = 0; i < panziObj.transform.childCount; i++)
        {
            shuiguoPosition[i] = panziObj.transform.GetChild(i).localPosition;
        }

    }
    /// <summary>
    /// In AR mode this only keeps the camera for later orientation; otherwise it goes straight to
    /// the skybox setup and the drop-in animation.
    /// </summary>
    public void checkAREnable(bool isar, Camera arCamera1)
    {

        inArMode = isar;
        if (isar)
        {
            arCamera = arCamera1.transform.transform;
        }
        else
        {
            inSkyBoxMode();
        }
    }
    public GameObject caozuoTips;
    public Material normalM;
    public Material alphaM;
    public GameObject heloObj;
    public SkinnedMeshRenderer xiaohuaMR;
    public Animation eatAni;
    public GameObject PingguoOfAni;
    public GameObject juziOfAni;
    void Start()
    {
        foreach (Material item in ParticleMs)
        {
        }
    }
    /// <summary>
    /// Current timer of the feeding chain; each step replaces it, and killing it stops the chain
    /// because DOTween's Kill does not fire OnComplete by default.
    /// </summary>
    Tweener pageFlagTween;
    private void inSkyBoxMode()
    {
        skyboxCamera.tag = "MainCamera";
        groundPlaneFirstUse();
    }
    public GameObject shouUI;
    /// <summary>
    /// Shows the main panel, plays the opening clip and starts the one-time drop-in.
    /// </summary>
    public void groundPlaneFirstUse()
    {
        mainIntroduceObj.SetActive(true);
        playAuido(firstAudio);
        onfound();
    }

    private AudioSource audioPlayer;
    private void playAuido(AudioClip a)
    {
        audioPlayer.clip = a;
        audioPlayer.Play();
    }
    private void onfound()
    {
        if (!istracked)
        {
            istracked = true;
            // Lifts the model to chuachangY first, keeping X and Z, so the tween has a height to
            // fall from.
            moveModel.localPosition = new Vector3(moveModel.localPosition.x, chuachangY, moveModel.localPosition.z);
            // Linear fall over aniDuration (3 s by default); scaling, rotation and both buttons
            // are unlocked only in the completion callback, so nothing can be used mid-fall.
            moveModel.DOLocalMoveY(modelOrginalP.y, this.aniDuration).SetEase(Ease.Linear).OnComplete(() =>
            {
                chuchangCube.SetActive(false);
                // The particle object is destroyed rather than hidden half a second after landing;
                // onfound never runs twice, so it is not needed again.
                GameObject.Destroy(chuchangParticle, 0.5f);
                scaleScript.enabled = true;
                rotateScript.enabled = true;
                construBtn.interactable = true;
                quweiBtn.interactable = true;
                inDetailState = false;
            });
        }
    }
    public Text quweiStepText;
    public GameObject quweiIntroduce;
    /// <summary>
    /// Switches between the main panel and feeding mode; true enters, false leaves and cancels any
    /// running digestion chain.
    /// </summary>
    public void intoQuwei(bool into)
    {
        mainIntroduceObj.SetActive(!into);
        quweiIntroduce.SetActive(into);
        panziObj.SetActive(into);
        if (into)
        {
            audioPlayer.Stop();
            quweiStepText.text = xiaohuaOrginalTxt;
            shouUI.SetActive(true);
            if (inArMode)
            {
                // LookAt turns the model toward the camera; the next line then forces X to -90 and
                // Y to 0 while keeping the Z angle LookAt produced.
                moveModel.LookAt(arCamera.position);
                moveModel.localRotation = Quaternion.Euler(-90, 0, moveModel.localRotation.eulerAngles.z);
            }
            else
            {
                moveModel.DOLocalRotate(new Vector3(-90, 0, 0), 0.5f);
            }
            rotateScript.enabled = false;
            // Every Graphic is snapped to alpha 0 and then faded to 1 over 0.5 s, ignoring
            // timescale, so the panel fades in; the same pattern recurs below.
            Component[] txts = quweiIntroduce.GetComponentsInChildren<Component>();
            foreach (Component item in txts)
            {

                if (item is Graphic)
                {
                    (item as Graphic).CrossFadeAlpha(0, 0, true);
                }
            }
            foreach (Component item in txts)
            {

                if (item is Graphic)
                {
                    (item as Graphic).CrossFadeAlpha(1, 0.5f, true);
                }
            }

        }
        else
        {
            aniTag.SetActive(false);
            rotateScript.enabled = true;
            Component[] txts = mainIntroduceObj.GetComponentsInChildren<Component>();
            foreach (Component item in txts)
            {

                if (item is Graphic)
                {
                    (item as Graphic).CrossFadeAlpha(0, 0, true);
                }
            }
            foreach (Component item in txts)
            {

                if (item is Graphic)
                {
                    (item as Graphic).CrossFadeAlpha(1, 0.5f, true);
                }
            }
            // Killing the pending step stops any later OnComplete from reopening text, audio or
            // animation after leaving.
            if (pageFlagTween != null)
            {
                pageFlagTween.Kill();
            }
            PingguoOfAni.SetActive(false);
            juziOfAni.SetActive(false);
            // Clears isAnimating so a fruit is accepted the next time feeding mode opens.
            resetAniParam();
            audioPlayer.Stop();
            if (eatAni.isPlaying)
            {
                eatAni.Stop();
            }
        }
    }
    /// <summary>
    /// Showing the detail view re-highlights the tag and replays the audio for the page last
    /// viewed; hiding it clears all tags and stops audio.
    /// </summary>
    public void showDetailsTxts(bool show)
    {

        inDetailState = show;
        mainIntroduceObj.SetActive(!show);
        itemZhishiIndtroduceObj.SetActive(show);
        if (show)
        {
            Component[] txts = itemZhishiIndtroduceObj.GetComponentsInChildren<Component>();
            foreach (Component item in txts)
            {

                if (item is Graphic)
                {
                    (item as Graphic).CrossFadeAlpha(0, 0, true);
                }
            }
            foreach (Component item in txts)
            {

                if (item is Graphic)
                {
                    (item as Graphic).CrossFadeAlpha(1, 0.5f, true);
                }
            }
            clickConstruct(mCurIndex);
        }
        else
        {
            Component[] txts = mainIntroduceObj.GetComponentsInChildren<Component>();
            foreach (Component item in txts)
            {

                if (item is Graphic)
                {
                    (item as Graphic).CrossFadeAlpha(0, 0, true);
                }
            }
            foreach (Component item in txts)
            {

                if (item is Graphic)
                {
                    (item as Graphic).CrossFadeAlpha(1, 0.5f, true);
                }
            }
            back2MainInit();
            audioPlayer.Stop();
        }
    }
    void back2MainInit()
    {
        for (int i = 0; i < Tags.Length; i++)
        {

            Tags[i].SetActive(false);
        }
    }
    public void nextZhishi()
    {
        // Wraps forward: at the last index 9 the value becomes -1 and the increment gives 0, while
        // from 3 it simply moves to 4.
        if (mCurIndex > introduceTxts.Length - 2)
        {
            mCurIndex = -1;
        }
        mCurIndex++;
        changeDetailsShowState();
    }
    public void preZhishi()
    {
        // Wraps back: from 0 the value becomes 10 and the decrement gives 9.
        if (mCurIndex < 1)
        {
            mCurIndex = introduceTxts.Length;
        }
        mCurIndex--;
        changeDetailsShowState();
    }
    void changeDetailsShowState()
    {
        if (commonBtnAudio != null)
        {

            // DontRequireReceiver keeps this silent when the audio object has no Play handler.
            commonBtnAudio.SendMessage("Play", SendMessageOptions.DontRequireReceiver);
        }
        // Shows a 1-based position, e.g. index 4 gives "5/10".
        progressText.text = (mCurIndex + 1) + "/" + introduceTxts.Length;
        itemIntroduceText.text = introduceTxts[mCurIndex];
        clickConstruct(mCurIndex);
    }
    public GameObject aniTag;
    public Text AniTagText;
    public Material[] ParticleMs;
    public Material shadowM;
    public Material maskM;
    public Material waiheM;

    public AudioClip[] tagAudios;
    public AudioClip[] aniAudios;
    public AudioClip firstAudio;

    /// <summary>
    /// Plays the clip for index and leaves only Tags[index] active; an index past the end of Tags
    /// hides every tag, but tagAudios must still hold that index.
    /// </summary>
    public void clickConstruct(int index) {
        playAuido(tagAudios[index]);
        for (int i = 0; i < Tags.Length; i++)
        {
            GameObject go = Tags[i];
            if (index == i)
            {
                go.SetActive(true);
            }
            else
            {
                go.SetActive(false);
            }
        }
    }

    public bool isFoodAnimating() {
        return isAnimating;
    }

    /// <summary>
    /// Cancelling the pending hide first keeps the tip up a full 2 seconds from this call, rather
    /// than letting an older timer hide it early.
    /// </summary>
    public void eatingTipToast() {
        CancelInvoke("hideTip");
        caozuoTips.GetComponentInChildren<Text>().text = "已经吃饱啦，待会再吃吧";
        caozuoTips.SetActive(true);
        Invoke("hideTip", 2f);
    }

    void hideTip() {
        caozuoTips.SetActive(false);
    }

    /// <summary>
    /// Starts the seven-step digestion chain for an object named juzi or pingguo; any other object,
    /// or a fruit arriving while a chain runs, is ignored.
    /// </summary>
    public void trackedApple(GameObject tackObj) {
        if (tackObj.name != "juzi" && tackObj.name != "pingguo")
        {
            return;
        }
        if (isAnimating)
        {
            return;
        }
        heloObj.SetActive(true);

        // Swaps xiaohuaMR to alphaM for the run; resetAniParam restores normalM.
        xiaohuaMR.material = alphaM;
        if (tackObj.name == "pingguo")
        {
            PingguoOfAni.SetActive(true);
        }
        else if (tackObj.name == "juzi")
        {
            juziOfAni.SetActive(true);
        }
        // Hides the touched plate object, which jianceLeftFood later counts when deciding on a
        // refill.
        tackObj.SetActive(false);
        isAnimating = true;
        aniTag.SetActive(true);
        eatAni.Play("l1");
        quweiStepText.text = xiaohuatxts[0];
        // The label shows the simulated elapsed time of each step, matching the times in
        // xiaohuatxts.
        AniTagText.text = "00:00:00";
        playAuido(aniAudios[0]);
        float time = 0;
        // Step 1 lasts the longer of clip 0 and aniDuration, e.g. a 5 s clip against 3 s gives 5
        // s.
        if (aniAudios[0].length > aniDuration)
        {
            time = aniAudios[0].length;
        }
        else
        {
            time = aniDuration;
        }
        // A scale tween to (1,1,1) serves as the step timer; its OnComplete starts the next step,
        // so the steps form a nested chain that ends in the refill check.
        pageFlagTween = transform.DOScale(new Vector3(1, 1, 1), time).OnComplete(() =>
        {
            if (tackObj.name == "pingguo")
            {
                PingguoOfAni.SetActive(false);
            }
            else if (tackObj.name == "juzi")
            {
                juziOfAni.SetActive(false);
            }
            quweiStepText.text = xiaohuatxts[1];
            AniTagText.text = "00:00:10";
            playAuido(aniAudios[1]);
            // The duration computed below depends on this speed.
            eatAni["l2"].speed = 0.2f;
            eatAni.Play("l2");
            time = 0;
            // At speed 0.2, l2 really plays for its length times 5. A 2 s clip runs 10 s, beating
            // aniDuration 3, and a 12 s audio clip would stretch the step to 12 s.
            var orginTime = eatAni["l2"].length * 5;
            if (orginTime > aniDuration)
            {
                time = orginTime;
            }
            else
            {
                time = aniDuration;
            }
            if (aniAudios[1].length > time)
            {
                time = aniAudios[1].length;
            }
            pageFlagTween = transform.DOScale(new Vector3(1, 1, 1), time).OnComplete(() =>
            {


                quweiStepText.text = xiaohuatxts[2];
                AniTagText.text = "03:00:00";
                playAuido(aniAudios[2]);
                eatAni.Play("l3");
                // Steps 3 and 4 play l3 and l4 at normal speed, so each lasts the largest of clip
                // length, aniDuration and its audio.
                if (eatAni["l3"].length > aniDuration)
                {
                    time = eatAni["l3"].length;
                }
                else
                {
                    time = aniDuration;
                }
                if (aniAudios[2].length > time)
                {
                    time = aniAudios[2].length;
                }
                pageFlagTween = transform.DOScale(new Vector3(1, 1, 1), time).OnComplete(() =>
                {
                    quweiStepText.text = xiaohuatxts[3];
                    AniTagText.text = "06:00:00";
                    playAuido(aniAudios[3]);
                    eatAni.Play("l4");
                    if (eatAni["l4"].length > aniDuration)
                    {
                        time = eatAni["l4"].length;
                    }
                    else
                    {
                        time = aniDuration;
                    }
                    if (aniAudios[3].length > time)
                    {
                        time = aniAudios[3].length;
                    }
                    pageFlagTween = transform.DOScale(new Vector3(1, 1, 1), time).OnComplete(() =>
                    {
                    quweiStepText.text = xiaohuatxts[4];
                        AniTagText.text = "08:00:00";
                        playAuido(aniAudios[4]);
                        // l5 plays five times faster, so it really takes length / 5: a 10 s clip
                        // takes 2 s, and aniDuration 3 then sets the floor.
                        eatAni["l5"].speed = 5;
                        eatAni.Play("l5");
                        var orgintime = eatAni["l5"].length / 5;
                        if (orgintime > aniDuration)
                        {
                            time = orgintime;
                        }
                        else
                        {
                            time = aniDuration;
                        }
                        if (aniAudios[4].length > time)
                        {
                            time = aniAudios[4].length;
                        }
                        pageFlagTween = transform.DOScale(new Vector3(1, 1, 1), time).OnComplete(() =>
                        {
                        quweiStepText.text = xiaohuatxts[5];
                            AniTagText.text = "20:00:00";
                            playAuido(aniAudios[5]);
                            // At speed 20 it takes length / 20, e.g. a 40 s clip takes 2 s before
                            // the aniDuration and audio floors apply.
                            eatAni["l6"].speed = 20;
                            eatAni.Play("l6");
                            var orgintime1 = eatAni["l6"].length / 20;
                            if (orgintime1 > aniDuration)
                            {
                                time = orgintime1;
                            }
                            else
                            {
                                time = aniDuration;
                            }
                            if (aniAudios[5].length > time)
                            {
                                time = aniAudios[5].length;
                            }
                            pageFlagTween = transform.DOScale(new Vector3(1, 1, 1), time).OnComplete(() =>
                            {
                            quweiStepText.text = xiaohuatxts[6];
                                AniTagText.text = "24:00:00";
                                playAuido(aniAudios[6]);
                                // The last step has no animation; it waits at least 1 s, or the
                                // full length of clip 6.
                                time = 1;
                                if (aniAudios[6].length > time)
                                {
                                    time = aniAudios[6].length;
                                }
                                pageFlagTween = transform.DOScale(new Vector3(1, 1, 1), time).OnComplete(() =>
                                {
                                    // At the end of the chain, refills the plate if it is empty,
                                    // unlocks feeding and restores the prompt.
                                    jianceLeftFood();
                                    resetAniParam();
                                    quweiStepText.text = xiaohuaOrginalTxt;

                                });
                            });
                        });
                    });
                });
            });


        });
    }
    /// <summary>
    /// Undoes trackedApple's setup: clears the guard, restores normalM and hides the highlight
    /// objects.
    /// </summary>
    void resetAniParam() {
        isAnimating = false;
        xiaohuaMR.material = normalM;
        heloObj.SetActive(false);
        aniTag.SetActive(false);
    }
    //检测是否还有剩余水果食物，
    void jianceLeftFood() {
        // hasLeftFood turns false as soon as one plate child is active, and the method then
        // returns, so the refill runs only when every child is hidden; a plate with no children
        // falls through and does nothing.
        bool hasLeftFood = true;
        for (int i = 0; i < panziObj.transform.childCount; i++) {
            if (panziObj.transform.GetChild(i).gameObject.activeSelf) {
                hasLeftFood = false;
                break;
            }
        }
        if (!hasLeftFood) {
            Debug.Log("还有水果");
            return;
        }
        // Each pass re-shows the refill tip and restarts its 2 s timer, so the tip hides 2 s after
        // the last child is handled.
        for (int i = 0; i < panziObj.transform.childCount; i++) {
            CancelInvoke("hideTip");
            caozuoTips.GetComponentInChildren<Text>().text = "抽屉水果已补充";
            caozuoTips.SetActive(true);
            Invoke("hideTip", 2f);
            panziObj.transform.GetChild(i).gameObject.SetActive(true);
            if (panziObj.transform.GetChild(i).name== "juzi")
            {
                // juzi goes back to the position its own index held in Awake.
                panziObj.transform.GetChild(i).localPosition= shuiguoPosition[i];
            }
            else if(panziObj.transform.GetChild(i).name == "pingguo")
            {
                // Range with int bounds excludes the max, so pingguo lands on a saved position of
                // index 3, 4 or 5, which needs at least six plate children; children with other
                // names keep their current position.
                var widht = UnityEngine.Random.Range(3, 6);
                panziObj.transform.GetChild(i).localPosition = shuiguoPosition[widht];
            }
        }
    }
    /// <summary>
    /// Only hides the hand prompt.
    /// </summary>
    public void unableRotate() {
        shouUI.SetActive(false);
    }

    public void enableRotate() {
    }
}
