/*
 * Runs a staged demonstration with Introduce, Concept and App modes, each entered after InitScene
 * resets highlights, fades, animations, coroutines and pending invokes. In Concept mode the left
 * and right buttons step through progress 0 to 4, posing a yanshi…Reset clip at its last frame
 * before playing the next yanshi clip, while coroutines start colour fades and reveal objects on
 * timers. App mode is a chain of guided operations: a button click or a slider or ring gesture
 * plays or scrubs a clip, and the clip end callbacks registered in OnStart reveal the next control
 * and switch the instruction text. The chain runs two pours, four drops, two stirring rings, two
 * passes of anshuiSlide and the shaobeiMove slider, then plays the end clip and opens the report
 * panel five seconds later. The counters carry progress between handlers and are zeroed on each
 * App entry.
 */
using System.Collections;
using HighlightPlus;
using DRASALOR.App;
using DRASALOR.App.Character;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.UI;

//分子的运动                    
//2-7
public class MoleculeRunController : ChemistryCharacterBase
{
    public Button _dengpaoBtn;
    public GameObject _dengpaoMsg;
    public GameObject shiyanqicai2; //实验器材2物体激活后 继续播放动画此物体也随之被激活
    public HighlightEffect fentaiFx;
    public HighlightEffect anshuiFx;
    public FadeColor2 fade1; //碘由蓝紫色变为紫红色【不是固溶体变为紫色）（动）
    public FadeColor2 fade2; //溶液由浅蓝变蓝紫（动）
    public FadeColor3 fade3; //指示剂逐渐褪色（动）
    public GameObject tag; //湿润橡皮塞标签
    public GameObject shaobeiAShuiF;
    public MeshRenderer shaobeiAMr;
    public Material[] shaobeiAMs;

    public GameObject operateUI;
    public Button shuiBtn;
    public Button fentaiBtn;
    public Button xiangjiaoBtn;
    public Button bolibangBtn;
    public Button anshuiBtn;
    public ArcSlider daoshui1Circle;
    public ArcSlider daoshui2Circle;
    public CircleSlider jiaoban1Circle;
    public CircleSlider jiaoban2Circle;
    public Slider anshuiSlide;
    public Slider shaobeiSlide;
    /// <summary>
    /// Counts clicks on xiangjiaoBtn. Clicks 1 and 2 play dijia1 and clicks 3 and 4 play dijia2,
    /// and the end callbacks advance only at exactly 2 and 4.
    /// </summary>
    int _dijiaCount = 0;
    /// <summary>
    /// Counts stirring values that land near the middle of a ring. Both rings share it, and it is
    /// cleared after each successful release.
    /// </summary>
    int _jianbanCount = 0;
    /// <summary>
    /// Counts completed anshuiSlide passes. At 0 the slider scrubs dijiaanshui, at 1 it scrubs
    /// dijiaanshui1, and reaching 2 ends the stage.
    /// </summary>
    int _anshuidijiaCount = 0;


    protected override void ClickBtnRight(BtnState btnState, int progress)
    {
        switch (btnState)
        {
            case BtnState.Concept:
                switch (progress)
                {
                    case 0:
                        ClickConcept();
                        break;
                    // Poses yanshi2Reset at its end so yanshi2 starts from a known frame, then
                    // plays yanshi2 with 0.4 passed to PlayAnim.
                    case 1: //yanshi2Reset
                        fade1.reStart();
                        setanitimeState("yanshi2Reset", GetAnimLength("yanshi2Reset"));
                        PlayAnim("yanshi2", 0.4f);
                        break;
                    // Jumps yanshi2 to its last frame instead of playing it, then yanshi3 restarts
                    // fade2 after 4 s.
                    case 2:
                        setanitimeState("yanshi2", GetAnimLength("yanshi2")); //设置动画到固定帧
                        StartCoroutine(yanshi3());
                        break;
                    // Running coroutines are stopped first so an earlier yanshi3 cannot restart
                    // fade2 after it is reset here.
                    case 3:
                        StopAllCoroutines();
                        fade2.resetColor();
                        setanitimeState("yanshi4Reset", GetAnimLength("yanshi4Reset"));
                        PlayAnim("yanshi4", 0.5f);
                        StartCoroutine(yanshi3());
                        SetObjActive(tag, true);
                        break;
                    // Step 4 cancels everything timed from step 3 and hands over to yanshi5, which
                    // waits 12.1 s before playing its clip.
                    case 4:
                        SetObjActive(shiyanqicai2, true);
                        StopAllCoroutines();
                        SetObjActive(tag, false);
                        setanitimeState("yanshi5Reset", GetAnimLength("yanshi5Reset"));
                        StartCoroutine(yanshi5());
                        break;
                }

                break;
            case BtnState.App:
                ClickApp();
                break;
        }
    }

    protected override void ClickBtnLeft(BtnState btnState, int progress)
    {
        switch (btnState)
        {
            case BtnState.Introduce:
                ClickIntroduce();
                break;
            case BtnState.Concept:
                switch (progress)
                {
                    case 0:
                        ClickConcept();
                        break;
                    // Going left to progress 1 resets fade2, because yanshi3 from the later step
                    // may already have restarted it.
                    case 1:
                    {
                        StopAllCoroutines();
                        fade2.resetColor();
                        setanitimeState("yanshi2Reset", GetAnimLength("yanshi2Reset"));
                        PlayAnim("yanshi2", 0.4f);
                        break;
                    }
                    // Rebuilds the yanshi3 step: tag hidden, yanshi2 posed at its end, and fade2
                    // restarted 4 s later.
                    case 2:
                    {
                        SetObjActive(tag, false);
                        StopAllCoroutines();
                        fade2.resetColor();
                        setanitimeState("yanshi2Reset", GetAnimLength("yanshi2Reset"));
                        setanitimeState("yanshi2", GetAnimLength("yanshi2")); //设置动画到固定帧
                        StartCoroutine(yanshi3());
                        break;
                    }
                    // Undoes step 4 by hiding the bulb button and shiyanqicai2. It also unpauses
                    // the effect music, because StopAllCoroutines can cut yanshi5 off between its
                    // pause and its unpause.
                    case 3:
                    {
                        SetObjActive(_dengpaoBtn.gameObject, false);
                        StopAllCoroutines();
                        UnpauseUIEffectMusic();
                        SetObjActive(shiyanqicai2, false);
                        fade2.resetColor();
                        setanitimeState("yanshi4Reset", GetAnimLength("yanshi4Reset"));
                        PlayAnim("yanshi4", 0.5f);
                        StartCoroutine(yanshi3());
                        SetObjActive(tag, true);
                        break;
                    }
                }

                break;
        }
    }

    protected override void ClickIntroduce()
    {
        InitScene();

        CloseUIView(UIPanelName.ShowPanel);

        setanitimeState("yanshi1Reset", GetAnimLength("yanshi1Reset"));
        StartCoroutine(startShow());
    }

    /// <summary>
    /// Concept shows shaobeiAShuiF with material 0, while App hides it and uses material 1, so each
    /// mode sets both.
    /// </summary>
    protected override void ClickConcept()
    {
        InitScene();
        CloseUIView(UIPanelName.ShowPanel);
        setanitimeState("yanshi1Reset", GetAnimLength("yanshi1Reset"));
        PlayAnim("yanshi1", 0.6f);
        SetObjActive(shaobeiAShuiF, true);
        shaobeiAMr.material = shaobeiAMs[0];
    }

    /// <summary>
    /// App starts with only shuiBtn visible and every later control hidden, and rings, sliders and
    /// counters are set back to their start so zailaiyici can replay the chain.
    /// </summary>
    protected override void ClickApp()
    {
        InitScene();
        setanitimeState("yanshi1Reset", GetAnimLength("yanshi1Reset"));
        SetObjActive(operateUI, true);
        SetObjActive(shuiBtn.gameObject, true);
        SetObjActive(fentaiBtn.gameObject, false);
        SetObjActive(xiangjiaoBtn.gameObject, false);
        SetObjActive(bolibangBtn.gameObject, false);
        SetObjActive(anshuiBtn.gameObject, false);
        SetObjActive(anshuiSlide.gameObject, false);
        SetObjActive(shaobeiSlide.gameObject, false);
        SetObjActive(shaobeiAShuiF, false);
        shaobeiAMr.material = shaobeiAMs[1];
        daoshui1Circle.Init();
        daoshui2Circle.Init();
        jiaoban1Circle.Init();
        jiaoban2Circle.Init();
        anshuiSlide.value = 0;
        shaobeiSlide.value = 0;

        // Rings are hidden through their parent objects, the same objects the end callbacks show
        // later.
        SetObjActive(daoshui1Circle.transform.parent.gameObject, false);
        SetObjActive(daoshui2Circle.transform.parent.gameObject, false);
        SetObjActive(jiaoban1Circle.transform.parent.gameObject, false);
        SetObjActive(jiaoban2Circle.transform.parent.gameObject, false);
        _dijiaCount = 0;
        _jianbanCount = 0;
        _anshuidijiaCount = 0;
    }

    /// <summary>
    /// ClickIntroduce is invoked by name after 2.7 s, and the CancelInvoke in InitScene drops that
    /// call if another mode is chosen first.
    /// </summary>
    protected override void OpenAnimEnd()
    {
        setanitimeState("yanshi1Reset", GetAnimLength("yanshi1Reset"));
        Invoke("ClickIntroduce", 2.7f);
    }

    protected override void OnStart()
    {
        // Each click cancels the pending hideMsg before scheduling a new one, so the message stays
        // up for 4 s after the last click.
        _dengpaoBtn.onClick.AddListener(() =>
        {
            CancelInvoke("hideMsg");
            SetObjActive(_dengpaoMsg, true);
            Invoke("hideMsg", 4);
        });
        //6
        anshuiSlide.onValueChanged.AddListener(anshuiSlideM);
        //8 滑尺
        shaobeiSlide.onValueChanged.AddListener(shaobeiSlideM);
        //3 4
        daoshui1Circle.onValueChanged.AddListener(daoshui1Slide);
        daoshui2Circle.onValueChanged.AddListener(daoshui2Slide);
        daoshui1Circle.onPointerUp.AddListener(daoshui1SlideUp);
        daoshui2Circle.onPointerUp.AddListener(daoshui2SlideUp);

        //5
        jiaoban1Circle.onValueChanged.AddListener(jiaoban1Slide);
        jiaoban2Circle.onValueChanged.AddListener(jiaoban2Slide);
        //7 停滑动时
        jiaoban1Circle.onPointerUp.AddListener(jiaoban1SlideUp);
        jiaoban2Circle.onPointerUp.AddListener(jiaoban2SlideUp);

        shuiBtn.onClick.AddListener(caozuo1);
        fentaiBtn.onClick.AddListener(caozuo2);
        xiangjiaoBtn.onClick.AddListener(dijiaAction);
        bolibangBtn.onClick.AddListener(bolibangClick);
        anshuiBtn.onClick.AddListener(caozuo4);
        //动画回调处理 动画播放到固定帧时  激活各个按钮  防止操作过快
        m_Animation.AddClipCallback("yanshi1", 17.9f, () => { fade1.reStart(); }) //17.9时fentai1开始
            .AddClipEndCallback("caozuo1", () =>
            {
                SetObjActive(daoshui1Circle.transform.parent.gameObject, true);
            })
            .AddClipEndCallback("caozuo2", () => { SetObjActive(xiangjiaoBtn.gameObject, true); })
            .AddClipEndCallback("daoshui1over", () => { SetObjActive(daoshui2Circle.transform.parent.gameObject, true); })
            .AddClipEndCallback("daoshui2over", () =>
            {
                SwitchAppTxt(1);
                SetObjActive(fentaiBtn.gameObject, true);
            })
            .AddClipEndCallback("dijia1", () =>
            {
                // dijia1 ends after both the first and the second click. Only after the second
                // does dijia1over run and bring xiangjiaoBtn back for drops 3 and 4.
                if (_dijiaCount == 2)
                {
                    PlayAnim("dijia1over");
                }
            })
            .AddClipEndCallback("dijia2", () =>
            {
                // Likewise only the fourth drop leads on, to dijia2over and bolibangBtn.
                if (_dijiaCount == 4)
                {
                    PlayAnim("dijia2over");
                }
            })
            .AddClipEndCallback("dijia1over", () => { SetObjActive(xiangjiaoBtn.gameObject, true); })
            .AddClipEndCallback("dijia2over", () =>
            {
                SetObjActive(bolibangBtn.gameObject, true);
                SwitchAppTxt(2);
            })
            .AddClipEndCallback("caozuo3", () => { SetObjActive(jiaoban1Circle.transform.parent.gameObject, true); })
            .AddClipEndCallback("jiaoban1over", () => { SetObjActive(jiaoban2Circle.transform.parent.gameObject, true); })
            .AddClipEndCallback("jiaoban2over", () =>
            {
                SwitchAppTxt(3);
                SetObjActive(anshuiBtn.gameObject, true);
            })
            .AddClipEndCallback("caozuo4", () => { SetObjActive(anshuiSlide.gameObject, true); })
            .AddClipEndCallback("dijiaanshuiOver", () => { SetObjActive(anshuiSlide.gameObject, true); })
            .AddClipEndCallback("caozuo5", () => { SetObjActive(shaobeiSlide.gameObject, true); })
            .AddClipEndCallback("shaobeiMoveOver", () =>
            {
                // The end clip, fade3 and the 5 s delayed report all start together.
                PlayAnim("end");
                fade3.reStart();
                StartCoroutine(showReport());
            });
        InitScene();
    }

    /// <summary>
    /// Hides every mode-specific object and highlight, stops clips and coroutines, and cancels
    /// pending Invoke calls, including hideMsg and ClickIntroduce. It then resets the three fades
    /// and hides the bulb message directly, since its timed hide was just cancelled.
    /// </summary>
    private void InitScene()
    {
        SetObjActive(operateUI, false);
        SetObjActive(shiyanqicai2, false);
        SetObjActive(_dengpaoBtn.gameObject, false);
        SetObjActive(tag, false);
        SetMonoEnabled(fentaiFx, false);
        SetMonoEnabled(anshuiFx, false);
        StopAllAnim();
        StopAllCoroutines();
        // Music can still be paused if yanshi5 was stopped between its pause and its unpause.
        UnpauseUIEffectMusic();
        ResetAllAnim();
        ResetAnim("yanshi1");
        CancelInvoke();
        fade1.resetColor();
        fade2.resetColor();
        fade3.resetColor();
        hideMsg();
    }

    #region 方法

    /// <summary>
    /// Poses the object at curtime of the clip without letting it play on. Play selects the clip,
    /// enabling it and calling Sample applies that frame, and disabling it stops it advancing. The
    /// ring and slider handlers use this to scrub clips by value.
    /// </summary>
    private void setanitimeState(string aniname, float curtime)
    {
        m_Animation.Play(aniname);
        m_Animation[aniname].time = curtime;
        m_Animation[aniname].enabled = true;
        m_Animation.Sample();
        m_Animation[aniname].enabled = false;
        m_Animation[aniname].time = curtime;
    }

    /// <summary>
    /// Uses the same posing steps on a caller-supplied Animation rather than m_Animation.
    /// </summary>
    private void setanitimeState(Animation animation, string aniname, float curtime)
    {
        animation.Play(aniname);
        animation[aniname].time = curtime;
        animation[aniname].enabled = true;
        animation.Sample();
        animation[aniname].enabled = false;
        animation[aniname].time = curtime;
    }

    #endregion

    #region 开场

    /// <summary>
    /// Highlight timeline measured from the coroutine start: fentaiFx is on from 17 s to 17.8 s,
    /// and anshuiFx from 18.0 s to 19.392 s.
    /// </summary>
    private IEnumerator startShow()
    {
        yield return new WaitForSeconds(17);
        SetMonoEnabled(fentaiFx, true);
        yield return new WaitForSeconds(0.8f);
        SetMonoEnabled(fentaiFx, false);
        yield return new WaitForSeconds(0.2f);
        SetMonoEnabled(anshuiFx, true);
        yield return new WaitForSeconds(1.392f);
        SetMonoEnabled(anshuiFx, false);
    }

    private IEnumerator yanshi3()
    {
        yield return new WaitForSeconds(4);
        fade2.reStart();
    }

    private IEnumerator yanshi5()
    {
        yield return new WaitForSeconds(12.1f);
        PlayAnim("yanshi5", 0.5f);
        yield return new WaitForSeconds(3.3f);
        PauseUIEffectMusic();
        // Waits for the clip length divided by the same 0.5 passed to PlayAnim, minus the 3.3 s
        // already waited. For a 4 s clip that is 8 − 3.3 = 4.7 s more.
        yield return new WaitForSeconds(GetAnimLength("yanshi5") / 0.5f - 3.3f);
        SetObjActive(_dengpaoBtn.gameObject, true);
        PlayAnim("yanshi5_1", 0.5f);
        UnpauseUIEffectMusic();
    }

    #endregion

    #region 交互操作

    private void caozuo1()
    {
        SetObjActive(shuiBtn.gameObject, false);
        PlayAnim("caozuo1");
    }

    /// <summary>
    /// Scrubs the clip for the current pass to numf of its length, so numf 0.25 on a 2 s clip poses
    /// it at 0.5 s. Only numf exactly 1 finishes a pass.
    /// </summary>
    private void anshuiSlideM(float numf)
    {
        string aniname = "";
        if (_anshuidijiaCount == 0)
        {
            aniname = "dijiaanshui";
        }
        else
        {
            aniname = "dijiaanshui1";
        }

        float curtime = GetAnimLength(aniname) * numf;
        setanitimeState(aniname, curtime);
        if (numf == 1)
        {
            SetObjActive(anshuiSlide.gameObject, false);
            _anshuidijiaCount++;
            if (_anshuidijiaCount == 1)
            {
                // Setting value to 0 fires this handler again with 0, and because the count is
                // already 1 it poses dijiaanshui1 at its start. The slider comes back when
                // dijiaanshuiOver ends.
                anshuiSlide.value = 0;
                PlayAnim("dijiaanshuiOver");
            }
            else
            {
                SwitchAppTxt(4);
                PlayAnim("caozuo5");
            }
        }
    }

    private void shaobeiSlideM(float numf)
    {
        // Scrubs shaobeiMove the same way. Reaching 1 hides the slider and plays shaobeiMoveOver,
        // whose end callback finishes the chain.
        float curtime = GetAnimLength("shaobeiMove") * numf;
        setanitimeState("shaobeiMove", curtime);
        if (numf == 1)
        {
            SetObjActive(shaobeiSlide.gameObject, false);
            PlayAnim("shaobeiMoveOver");
        }
    }

    //倒水1
    private void daoshui1Slide(float numf)
    {
        // Maps the ring value linearly to clip time. The ring stays until a release with Progress
        // of at least 0.9.
        float curtime = GetAnimLength("daoshui1") * numf;
        setanitimeState("daoshui1", curtime);
    }

    //倒水2
    private void daoshui2Slide(float numf)
    {
        float curtime = GetAnimLength("daoshui2") * numf;
        setanitimeState("daoshui2", curtime);
    }

    //搅拌运动
    private void jiaoban1Slide(float numf)
    {
        float curtime = GetAnimLength("jiaoban1") * numf;
        setanitimeState("jiaoban1", curtime);
        // Counts a value within 0.05 of the middle, that is 0.45 < numf < 0.55. For example 0.52
        // counts and 0.44 does not.
        if (Mathf.Abs(numf - 0.5f) < 0.05f)
        {
            _jianbanCount++;
        }
    }

    private void jiaoban2Slide(float numf)
    {
        float curtime = GetAnimLength("jiaoban2") * numf;
        setanitimeState("jiaoban2", curtime);
        if (Mathf.Abs(numf - 0.5f) < 0.05f)
        {
            _jianbanCount++;
        }
    }

    //搅拌结束
    private void jiaoban1SlideUp()
    {
        // A release finishes stirring only after three middle hits; with fewer, the ring stays for
        // more stirring. Zeroing the count lets the second ring start fresh.
        if (_jianbanCount >= 3)
        {
            SetObjActive(jiaoban1Circle.transform.parent.gameObject, false);
            PlayAnim("jiaoban1over");
            _jianbanCount = 0;
        }
    }

    private void jiaoban2SlideUp()
    {
        if (_jianbanCount >= 3)
        {
            SetObjActive(jiaoban2Circle.transform.parent.gameObject, false);
            PlayAnim("jiaoban2over");
            _jianbanCount = 0;
        }
    }

    //倒水结束
    private void daoshui1SlideUp()
    {
        // A release at Progress 0.9 or more snaps daoshui1 to its last frame, so a pour stopped at
        // 0.9 still ends fully poured. Below that, nothing changes and the ring stays.
        if (daoshui1Circle.Progress >= 0.9f)
        {
            setanitimeState("daoshui1", GetAnimLength("daoshui1"));
            SetObjActive(daoshui1Circle.transform.parent.gameObject, false);
            PlayAnim("daoshui1over");
        }
    }

    private void daoshui2SlideUp()
    {
        if (daoshui2Circle.Progress >= 0.9f)
        {
            setanitimeState("daoshui2", GetAnimLength("daoshui2"));
            SetObjActive(daoshui2Circle.transform.parent.gameObject, false);
            PlayAnim("daoshui2over");
        }
    }

    private void caozuo2()
    {
        SetObjActive(fentaiBtn.gameObject, false);
        PlayAnim("caozuo2");
    }

    private void dijiaAction()
    {
        // Clicks are ignored while dijia1 or dijia2 is playing, so each click plays exactly one
        // drop.
        if (IsPlaying("dijia1") || IsPlaying("dijia2"))
        {
            return;
        }

        _dijiaCount++;
        // The button is hidden on counts 2 and 4. For count 2, the dijia1over end callback shows
        // it again.
        if (_dijiaCount == 2 || _dijiaCount == 4)
        {
            SetObjActive(xiangjiaoBtn, false);
        }

        if (_dijiaCount <= 2)
        {
            PlayAnim("dijia1", 0.3f);
        }
        else
        {
            PlayAnim("dijia2", 0.3f);
        }
    }

    private void bolibangClick()
    {
        SetObjActive(bolibangBtn.gameObject, false);
        PlayAnim("caozuo3");
    }

    private void caozuo4()
    {
        SetObjActive(anshuiBtn.gameObject, false);
        PlayAnim("caozuo4");
    }

    /// <summary>
    /// The report panel opens 5 s after the end stage starts, and the StopAllCoroutines in
    /// InitScene cancels it if another mode is chosen first.
    /// </summary>
    private IEnumerator showReport()
    {
        yield return new WaitForSeconds(5);
            OpenUIView(UIPanelName.ShowPanel);
    }

    #endregion

    private void hideMsg()
    {
        SetObjActive(_dengpaoMsg, false);
    }


    /// <summary>
    /// Closes the report panel and re-enters App mode from its first step.
    /// </summary>
    public void zailaiyici()
    {
        CloseUIView(UIPanelName.ShowPanel);
        ClickApp();
    }

    public void cancelReport()
    {
        CloseUIView(UIPanelName.ShowPanel);
    }
}
