/*
 * Drives a microscope demonstration scene in three modes (introduce, concept and app), each
 * entered through an override that first calls InitScene to hide every scene part and stop
 * animations and coroutines. The concept mode is a numbered sequence: ClickBtnRight builds each
 * step and ClickBtnLeft steps back by restoring the scene of the same progress. Timed sequences
 * run as coroutines, so every step change has to stop them before changing objects. The app mode
 * shows an on-screen pad whose four buttons move caozuoImageRT in 10-unit steps, showing tip
 * panels at the movement limits and at one specific position.
 */
using UnityEngine;
using System.Collections;
using DRASALOR.App;
using DG.Tweening;
using System.Collections.Generic;
using DRASALOR.Core;
using UnityEngine.UI;

public class MicroscopeController : PhysicsCharacterBase
{

    public GameObject[] yangcongfangdajing;
	public GameObject[] niezizaibopian;
	public GameObject niezi;
    public GameObject xianweijing;
    public GameObject guanglutu;
    public GameObject heiban;
    public GameObject xijie1;
    public GameObject xijie2;
    public GameObject[] tag1;
    public GameObject tag2;
    public GameObject tag3;
    public GameObject fanguangjing;
    public GameObject guanglutu2;
    public GameObject caozuoUI;
    public GameObject caozuoxijie;
    /// <summary>
    /// Tracks whether famaExtendUIbg is expanded. objBtnClick flips it after starting a tween, and
    /// InitScene calls objBtnClick while it is true, so every mode starts with the panel collapsed.
    /// </summary>
    private bool isfamaUIExtend;
    private Transform famaExtendUIbg;
    public GameObject famauibtn;
    public MeshRenderer[] xianweijingOthers;
    public SkinnedMeshRenderer xianweijingOther1;

    public GameObject shuju1;
    public GameObject shuju2;
    public GameObject[] shuju2_1;
    public GameObject shuju3;

    public Button upbtn;
    public Button downbtn;
    public Button leftbtn;
    public Button rightbtn;
    /// <summary>
    /// hclickCount and vclickCount are the net number of 10-unit steps of caozuoImageRT, kept
    /// within -5..5, so the offset stays within ±50 units. InitScene resets both together with the
    /// position, which keeps the counters equal to the offset divided by 10.
    /// </summary>
    private int hclickCount;
    private int vclickCount;


    public RectTransform caozuoImageRT;

    /// <summary>
    /// Concept progress p builds step p on top of the scene left by step p-1, and progress 0
    /// restarts the concept from scratch.
    /// </summary>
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
                    case 1:
                        // Stopping coroutines ends yanshi1 so its delayed SetObjsActive(tag1,
                        // true) cannot fire after tag1 is hidden here.
                        StopAllCoroutines();
                        SetObjsActive(tag1, false);
                        SetObjActive(guanglutu, true);
                        SetObjActive(shuju1, true);
                        SetObjActive(shuju2, true);
                        SetObjActive(heiban, true);
                        SetObjActive(xianweijing, false);
                        PlayAnim("yanshi2", 0.5f, PlayMode.StopSameLayer);
                        break;
                    case 2:
                        SetObjActive(guanglutu2, true);
                        SetObjsActive(shuju2_1, true);
                        StopAnim("yanshi2");
                        PlayAnim("yanshi3", 0.5f, PlayMode.StopSameLayer);
                        break;
                    case 3:
                        SetObjActive(shuju2, false);
                        SetObjActive(shuju1, false);
                        SetObjActive(shuju3, true);
                        SetObjActive(tag2, true);
                        SetObjActive(fanguangjing, true);
                        SetObjActive(xianweijing, true);
                        SetObjActive(guanglutu, false);
                        // yanshi4 freezes its clip on the first frame and plays it 3 s later;
                        // ClickBtnLeft progress 2 stops it when stepping back.
                        StartCoroutine(yanshi4());
                        break;
                    default:
                        break;
                }
                break;
            case BtnState.App:
                ClickApp();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// For each concept progress p this restores the scene that ClickBtnRight built for the same p,
    /// undoing what step p+1 added, and replays the clip at 0.36 instead of 0.5. Progress 3
    /// rebuilds its step through InitScene instead of undoing.
    /// </summary>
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
                    case 1:
                        SetObjActive(guanglutu2, false);
                        SetObjsActive(shuju2_1, false);
                        PlayAnim("yanshi2", 0.36f, PlayMode.StopSameLayer);
                        break;
                    case 2:
                        // Cancels the yanshi4 coroutine from step 3 so it cannot later hide tag2
                        // or start yanshi4 over yanshi3.
                        StopAllCoroutines();
                        SetObjActive(guanglutu2, true);
                        SetObjActive(shuju3, false);
                        SetObjActive(shuju2, true);
                        SetObjsActive(shuju2_1, true);
                        SetObjActive(shuju1, true);
                        SetObjActive(tag2, false);
                        SetObjActive(xianweijing, false);
                        SetObjActive(guanglutu, true);
                        PlayAnim("yanshi3", 0.36f, PlayMode.StopSameLayer);
                        break;
                    case 3:
                        InitScene();
                        SetObjActive(shuju3, true);
                        SetObjActive(tag2, true);
                        SetObjActive(xianweijing, true);
                        SetObjActive(fanguangjing, true);
                        SetObjActive(heiban, true);
                        StartCoroutine(yanshi4());
                        break;
                    default:
                        break;
                }
                break;
            default:
                break;
        }
    }


    protected override void ClickIntroduce()
    {
        InitScene();
        SetObjsActive(yangcongfangdajing, true);
        StartCoroutine(startAction());
    }

    /// <summary>
    /// Runs start, shows xijie1 for 5 s, runs start2, shows the slide objects, runs start1, then
    /// shows xijie2. Each wait divides the clip length by the same 0.5 passed to PlayAnim, so a 1.5
    /// s clip gives a 3 s wait. InitScene's StopAllCoroutines can cut the sequence off at any
    /// yield.
    /// </summary>
    IEnumerator startAction()
    {
        PlayAnim("start", 0.5f, PlayMode.StopSameLayer);
        yield return new WaitForSeconds(GetAnimLength("start")/0.5f);
        SetObjActive(xijie1, true);
        yield return new WaitForSeconds(5f);
        SetObjActive(xijie1, false);
        PlayAnim("start2", 0.5f, PlayMode.StopSameLayer);
        yield return new WaitForSeconds(GetAnimLength("start2") / 0.5f);
        SetObjsActive(niezizaibopian, true);
        SetObjActive(xianweijing, true);
        PlayAnim("start1", 0.5f, PlayMode.StopSameLayer);
        yield return new WaitForSeconds(GetAnimLength("start1") / 0.5f);
        SetObjActive(xijie2, true);
    }

    protected override void ClickConcept()
    {
        InitScene();
        SetObjActive(xianweijing, true);
        StartCoroutine(yanshi1());
    }

    IEnumerator yanshi1()
    {
        PlayAnim("yanshi1", 0.5f, PlayMode.StopSameLayer);
        yield return new WaitForSeconds(GetAnimLength("yanshi1") / 0.5f);
        SetObjsActive(tag1, true);
    }

    /// <summary>
    /// Poses yanshi4 at time 0 so the first frame shows during the 3 s pause, then hides tag2 and
    /// plays the clip at 0.36.
    /// </summary>
    IEnumerator yanshi4()
    {
        setanitimeState("yanshi4", 0f);
        yield return new WaitForSeconds(3f);
        SetObjActive(tag2, false);
        PlayAnim("yanshi4", 0.36f, PlayMode.StopSameLayer);
        yield return new WaitForSeconds(1.0f);
    }

    /// <summary>
    /// Enters app mode with the pad UI and slide objects shown; InitScene has already reset the pad
    /// to (0, 0).
    /// </summary>
    protected override void ClickApp()
    {
        InitScene();
        ResetAnim("app");
        SetObjActive(tag3, true);
        SetObjActive(caozuoUI, true);
        SetObjActive(xianweijing, true);
        SetObjsActive(niezizaibopian, true);
        SetObjActive(niezi, false);
        SetObjActive(caozuoxijie, true);
    }

    /// <summary>
    /// Plays the clip, sets its time, enables it and calls Sample to apply that frame's pose at
    /// once. It then disables the state so the clip does not advance, leaving the object frozen at
    /// curtime.
    /// </summary>
    void setanitimeState(string aniname, float curtime)
    {
        m_Animation.Play(aniname);
        m_Animation[aniname].time = curtime;
        m_Animation[aniname].enabled = true;
        m_Animation.Sample();
        m_Animation[aniname].enabled = false;
        m_Animation[aniname].time = curtime;
    }

    protected override void OpenAnimEnd()
    {
        ClickIntroduce();
    }

    /// <summary>
    /// Button listeners are added only here, once; InitScene only resets state and never
    /// re-registers them. famaExtendUIbg is the child named "bg" that objBtnClick scales.
    /// </summary>
    protected override void OnStart()
    {
        famaExtendUIbg = famauibtn.transform.Find("bg");

        famauibtn.GetComponent<Button>().onClick.AddListener(objBtnClick);
        upbtn.onClick.AddListener(upClick);
        downbtn.onClick.AddListener(downClick);
        leftbtn.onClick.AddListener(leftClick);
        rightbtn.onClick.AddListener(rightClick);
        InitScene();
        SetObjsActive(yangcongfangdajing, true);
    }
    
    /// <summary>
    /// Called first by every mode entry so objects, coroutines and invokes from the previous step
    /// cannot leak into the next one.
    /// </summary>
    private void InitScene()
    {

        SetObjActive(heiban, false);
        SetObjActive(guanglutu2, false);
        SetObjActive(guanglutu, false);
        SetObjsActive(yangcongfangdajing, false);

        SetObjsActive(niezizaibopian, false);

        SetObjsActive(shuju2_1, false);
        SetObjsActive(tag1, false);
        SetObjActive(xianweijing, false);
        SetObjActive(caozuoUI, false);
        SetObjActive(xijie1, false);
        SetObjActive(xijie2, false);
        SetObjActive(tag2, false);
        SetObjActive(tag3, false);
        SetObjActive(fanguangjing, false);

        SetObjActive(shuju1, false);
        SetObjActive(shuju2, false);
        SetObjActive(shuju3, false);
        SetObjActive(caozuoxijie, false);
        StopAllAnim();


        StopAllCoroutines();
        ResetAllAnim();
        ResetAnim("start");
        CancelInvoke();
        // Collapsing through objBtnClick keeps the flag and the visible scale in step, rather than
        // just clearing the flag.
        if (isfamaUIExtend)
        {
            objBtnClick();
        }
        // The pad position and both counters are reset together.
        caozuoImageRT.anchoredPosition = new Vector2(0, 0);
        hclickCount = 0;
        vclickCount = 0;
    }

    /// <summary>
    /// Tweens the panel scale to 0 or 1.31 over 0.4 s with InBack easing, depending on the current
    /// state. The ?. skips easing when DOScale returns null, but the flag flips either way.
    /// </summary>
    void objBtnClick()
    {
        if (isfamaUIExtend)
        {
            var s1 = DOScale(famaExtendUIbg, 0, 0.4f, 0);
            s1?.SetEase(Ease.InBack);
        }
        else
        {
            var s2 = DOScale(famaExtendUIbg, 1.31f, 0.4f, 0);
            s2?.SetEase(Ease.InBack);
        }
        isfamaUIExtend = !isfamaUIExtend;
    }

    /// <summary>
    /// The up button lowers y by 10. From 0, five presses reach y = -50; a sixth raises the counter
    /// to 6, which is clamped back to 5, shows tip 2 and does not move the image.
    /// </summary>
    void upClick() {
        vclickCount++;
        if (vclickCount == 6)
        {
            vclickCount = 5;
            OpenUIView(UIPanelName.TipPanel, 2);//向上滑动
        }
        else {
            caozuoImageRT.anchoredPosition = new Vector2(caozuoImageRT.anchoredPosition.x, caozuoImageRT.anchoredPosition.y - 10);
            checkPosition();
        }
    }

    /// <summary>
    /// Mirror of upClick: raises y by 10, and at the sixth press past the limit clamps vclickCount
    /// to -5 and shows tip 1.
    /// </summary>
    void downClick()
    {
        vclickCount--;
        if (vclickCount == -6)
        {
            vclickCount = -5;
            OpenUIView(UIPanelName.TipPanel, 1);//向下滑动
        }
        else
        {
            caozuoImageRT.anchoredPosition = new Vector2(caozuoImageRT.anchoredPosition.x, caozuoImageRT.anchoredPosition.y + 10);
            checkPosition();
        }
    }

    /// <summary>
    /// Lowers x by 10, clamping at -5 steps with tip 4.
    /// </summary>
    void leftClick()
    {
        hclickCount--;
        if (hclickCount == -6)
        {
            hclickCount = -5;
            OpenUIView(UIPanelName.TipPanel, 4);//向左滑动
        }
        else
        {
            caozuoImageRT.anchoredPosition = new Vector2(caozuoImageRT.anchoredPosition.x - 10, caozuoImageRT.anchoredPosition.y);
            checkPosition();
        }
    }

    /// <summary>
    /// Raises x by 10. The tip is opened before the clamp, which has no effect because nothing
    /// reads the counter in between.
    /// </summary>
    void rightClick()
    {
        hclickCount++;
        if (hclickCount == 6)
        {
            OpenUIView(UIPanelName.TipPanel, 3);//向右滑动
            hclickCount = 5;
        }
        else
        {
            caozuoImageRT.anchoredPosition = new Vector2(caozuoImageRT.anchoredPosition.x + 10, caozuoImageRT.anchoredPosition.y);
            checkPosition();
        }
    }

    /// <summary>
    /// (-30, -50) is reached by three left presses and five up presses in any order, and the tip
    /// opens each time a move lands there. Unity's Vector2 == compares approximately, so small
    /// float drift from repeated ±10 steps still matches.
    /// </summary>
    private void checkPosition() {
        if (caozuoImageRT.anchoredPosition == new Vector2(-30f, -50f)) {
            OpenUIView(UIPanelName.TipPanel, 0);//操作提示框摆放错误
        }
    }

}
