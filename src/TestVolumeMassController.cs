/*
 * Runs a Unity scene with three modes (introduce, concept and a hands-on app mode), each entered
 * through InitScene, which clears every object, coroutine, pending Invoke and flag shared by the
 * others. Concept mode is stepped by ClickBtnRight and ClickBtnLeft through clips yanshi2 to
 * yanshi5, while timed animation events registered in OnStart update three TextMesh readouts. In
 * app mode the user picks a block button (appstep2), places weights through toggles that
 * toggleChanged accepts or rejects by name, and moves youmaSlider, which scrubs a slide clip
 * through setanitimeState. Releasing the slider at the block's target value (sliderPointUp)
 * records the result and calls resetCaoZuo for the next block. Progress goes out as SendParamMsg
 * calls carrying BtnState.Concept and a step number.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using DRASALOR.App;
using DRASALOR.Core;
using HighlightPlus;

public class TestVolumeMassController : PhysicsCharacterBase
{
    /// <summary>
    /// Message id passed with _MsgP on every SendParamMsg call; each send carries BtnState.Concept
    /// and a step number.
    /// </summary>
    const ushort UIViewShowNextMsg = 3008;

    public XCharts.LineChart XCharts;
    /// <summary>
    /// Filled in OnStart from famatextMesh, youmatextMesh and lvtextMesh; every readout write goes
    /// through these, so OnStart must run before InitScene or any click handler.
    /// </summary>
    TextMesh famatext;
    TextMesh youmatext;
    TextMesh lvkuaitext;

    /// <summary>
    /// Number animators under startTexts, collected in OnStart; startAniAction starts them all,
    /// InitScene stops them all.
    /// </summary>
    TestVolumeMassObjNumAni[] textStartAnis;

    public GameObject xijie;
    public GameObject startTexts;
    public GameObject[] heibanAndTianping;
    public GameObject[] mukuaiAndTiekuai;
    public GameObject[] lvkuaiVolumes;
    public GameObject[] lvkuaiUIBtns;
    public GameObject famatextMesh;
    public GameObject youmatextMesh;
    public GameObject lvtextMesh;
    public MeshRenderer[] niezis;

    public GameObject shuju_5;
    public GameObject shuju_10;
    public GameObject shuju_15;

    public GameObject caozuoUI;

    public GameObject famauibtn;
    public GameObject youmauibtn;

    public Slider youmaSlider;

    /// <summary>
    /// Expanded state of the two pop-out panels; famaBtnClick and youmamaBtnClick collapse the
    /// other panel when one opens, so at most one is true.
    /// </summary>
    private bool isfamaUIExtend = false;
    private bool isyoumaUIExtend = false;
    private Transform famaExtendUIbg;
    private Transform youmaExtendUIbg;

    /// <summary>
    /// Toggles accepted in the current operation. The checkListHas helpers test their GameObject
    /// names by substring, so what is added here decides which slider target can be met;
    /// resetCaoZuo and InitScene replace it with a new empty list.
    /// </summary>
    private List<Toggle> curSelectToggle;

    /// <summary>
    /// Name of the chosen block button, compared with "5", "10" and "15"; empty means no operation
    /// is running and makes OnvalueChanged and sliderPointUp return at once.
    /// </summary>
    private string isIncaozuoName = "";

    /// <summary>
    /// Block buttons not yet completed; each button's click listener removes itself, and
    /// resetCaoZuo re-shows whatever is left and shows the chart once the list is empty.
    /// </summary>
    private List<GameObject> leftuiBtn_lvkuais = new List<GameObject>();

    /// <summary>
    /// isfangzhi20g_2 is set when a second 20 toggle is tried for block 10 or placed for block 15,
    /// and is read by the 10-toggle branch of toggleChanged; both flags are cleared by resetCaoZuo
    /// and InitScene.
    /// </summary>
    private bool isfangzhi20g_2 = false;
    private bool isfangzhi100 = false;

    /// <summary>
    /// One parameter object reused by every SendParamMsg call.
    /// </summary>
    MsgParam<BtnState, int> _MsgP = new MsgParam<BtnState, int>();

    PhysicsSortShowPanel _ShowPanel;

    /// <summary>
    /// Block of the last finished operation; appstep2 and resetCaoZuo append "guizhi" to it to pick
    /// that block's return clip, and empty means there is nothing to return.
    /// </summary>
    string lastcaozuo = "";

    public HighlightEffect lv5Effect;
    public HighlightEffect lv10Effect;
    public HighlightEffect lv15Effect;

    public HighlightEffect[] tianpingEffects;

    /// <summary>
    /// Forward navigation. For Concept, progress 0 rebuilds the concept scene, and 1 to 4 each stop
    /// the previous clip and start the next of yanshi2 to yanshi5, presetting readouts so a skip
    /// lands on consistent numbers.
    /// </summary>
    protected override void ClickBtnRight(BtnState btnState, int progress)
    {
        switch (btnState)
        {
            case BtnState.Concept: //概念
                switch (progress)
                {
                    case 0:
                        ClickConcept();
                        break;
                    case 1:
                        //灯亮 起始状态
                        StopAllCoroutines();
                        SetMonosEnabled(tianpingEffects, false);
                        SetMonoEnabled(lv5Effect, false);
                        SetMonoEnabled(lv10Effect, false);
                        SetMonoEnabled(lv15Effect, false);

                        // Readouts start from 0g; the yanshi2 events registered in OnStart change
                        // them as the clip plays.
                        famatext.text = "0g";
                        youmatext.text = "0g";
                        lvkuaitext.text = "0g";

                        SetObjActive(famatextMesh, true);
                        SetObjActive(youmatextMesh, true);
                        SetObjActive(lvtextMesh, true);
                        PlayAnim("yanshi2");
                        break;
                    case 2:
                        //泛马
                        SetObjActive(shuju_5, true);

                        StopAnim("yanshi2");

                        famatext.text = "0g";
                        youmatext.text = "3.5g";
                        lvkuaitext.text = "10~20g";
                        PlayAnim("yanshi3");
                        break;
                    case 3:
                        //泛马
                        SetObjActive(shuju_10, true);

                        StopAnim("yanshi3");

                        famatext.text = "0g";
                        youmatext.text = "7g";
                        lvkuaitext.text = "10~50g";
                        PlayAnim("yanshi4");
                        break;
                    case 4:
                        SetObjActive(shuju_15, true);

                        StopAnim("yanshi4");
                        // The last step hides all three readouts; no timed events are registered
                        // for yanshi5.
                        SetObjActive(famatextMesh, false);
                        SetObjActive(youmatextMesh, false);
                        SetObjActive(lvtextMesh, false);
                        PlayAnim("yanshi5");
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
    /// Highlight sequence started together with yanshi1: after 4.1 s the tianpingEffects light,
    /// then lv5, lv10 and lv15 each light as the previous one goes off, ending at
    /// 4.1+2.1+1.1+1.2+2.1 = 10.6 s. A StopAllCoroutines midway leaves the current effect on, which
    /// is why callers disable all of them.
    /// </summary>
    IEnumerator showHighLightEffectOneByOne()
    {
        yield return new WaitForSeconds(4.1f);//参照动画11
        SetMonosEnabled(tianpingEffects, true);
        yield return new WaitForSeconds(2.1f);//20g 2g
        SetMonosEnabled(tianpingEffects, false);
        SetMonoEnabled(lv5Effect, true);
        yield return new WaitForSeconds(1.1f);//5L
        SetMonoEnabled(lv5Effect, false);
        SetMonoEnabled(lv10Effect, true);
        yield return new WaitForSeconds(1.2f);//10L
        SetMonoEnabled(lv10Effect, false);
        SetMonoEnabled(lv15Effect, true);
        yield return new WaitForSeconds(2.1f);//15L
        SetMonoEnabled(lv15Effect, false);
    }

    /// <summary>
    /// Backward navigation mirroring ClickBtnRight: case n undoes what right-click n+1 did, hiding
    /// that step's shuju object, stopping its clip and replaying the earlier clip with presets;
    /// case 4 rebuilds the final state. BtnState.App has no backward handling.
    /// </summary>
    protected override void ClickBtnLeft(BtnState btnState, int progress)
    {
        switch (btnState)
        {
            case BtnState.Introduce: //引入
                ClickIntroduce();
                break;
            case BtnState.Concept: //概念
                switch (progress)
                {
                    case 0:
                        ClickConcept();
                        break;
                    case 1:
                        SetObjActive(shuju_5, false);
                        StopAnim("yanshi3");
                        famatext.text = "0g";
                        youmatext.text = "0g";
                        lvkuaitext.text = "0g";
                        PlayAnim("yanshi2");
                        break;
                    case 2:
                        SetObjActive(shuju_10, false);
                        StopAnim("yanshi4");
                        famatext.text = "0g";
                        youmatext.text = "3.5g";
                        lvkuaitext.text = "10~20g";
                        PlayAnim("yanshi3");
                        break;
                    case 3:
                        SetObjActive(famatextMesh, true);
                        SetObjActive(youmatextMesh, true);
                        SetObjActive(lvtextMesh, true);
                        SetObjActive(shuju_15, false);

                        StopAnim("yanshi5");
                        famatext.text = "0g";
                        youmatext.text = "7g";
                        lvkuaitext.text = "10~50g";
                        PlayAnim("yanshi4");
                        break;
                    case 4:
                        SetObjActive(shuju_5, true);
                        SetObjActive(shuju_10, true);
                        SetObjActive(shuju_15, true);

                        PlayAnim("yanshi5");
                        break;
                    default:
                        break;
                }
                break;
        }

    }

    /// <summary>
    /// 引入点击
    /// </summary>
    protected override void ClickIntroduce()
    {
        // Every mode entry starts with InitScene so objects and coroutines of the previous mode do
        // not carry over.
        InitScene();
        SetObjsActive(mukuaiAndTiekuai, true);
        SetObjActive(startTexts, true);
        // startAniAction waits a 3 s lead-in before playing the start clip.
        StartCoroutine(startAniAction());
    }
    /// <summary>
    /// 概念
    /// </summary>
    protected override void ClickConcept()
    {
        InitScene();
        SetObjActive(xijie, true);
        SetObjsActive(heibanAndTianping, true);
        PlayAnim("yanshi1");
        // The delays in showHighLightEffectOneByOne are timed against yanshi1, so both are started
        // together here.
        StartCoroutine(showHighLightEffectOneByOne());
    }
    /// <summary>
    /// 动手做点击
    /// </summary>
    protected override void ClickApp()
    {
        InitScene();
        SetObjActive(xijie, true);
        SetObjsActive(heibanAndTianping, true);
        SetObjsActive(lvkuaiVolumes, true);
        // appstep1 plays yanshi1 again before the block buttons appear.
        StartCoroutine(appstep1());
    }

    protected override void OpenAnimEnd()
    {
        // Entering introduce mode when the opening animation ends.
        ClickIntroduce();
    }

    protected override void OnStart()
    {
        // One-time wiring: cache components, add button and slider listeners, register timed clip
        // events, then call InitScene, which needs the cached TextMesh and textStartAnis.
        _ShowPanel = GetUIViewT<PhysicsSortShowPanel>(UIPanelName.ShowPanel);
        famatext = ((TextMesh)famatextMesh.GetComponent(typeof(TextMesh)));
        youmatext = ((TextMesh)youmatextMesh.GetComponent(typeof(TextMesh)));
        lvkuaitext = ((TextMesh)lvtextMesh.GetComponent(typeof(TextMesh)));

        // The "bg" child of each button is the panel scaled by the DOScale calls in the click
        // handlers.
        famaExtendUIbg = famauibtn.transform.Find("bg");
        youmaExtendUIbg = youmauibtn.transform.Find("bg");

        famauibtn.GetComponent<Button>().onClick.AddListener(famaBtnClick);
        youmauibtn.GetComponent<Button>().onClick.AddListener(youmamaBtnClick);

        youmaSlider.onValueChanged.AddListener(OnvalueChanged);

        foreach (GameObject go in lvkuaiUIBtns)
        {
            // Each lambda captures its own go (foreach variables are per iteration in current C#),
            // removes that button from leftuiBtn_lvkuais to mark the block done, and starts the
            // operation named by the button's GameObject name.
            go.GetComponent<Button>().onClick.AddListener(() => { leftuiBtn_lvkuais.Remove(go); lvkuaiBtnClicked(go.name); });
        }

        textStartAnis = startTexts.GetComponentsInChildren<TestVolumeMassObjNumAni>();

        // Times are seconds into each clip. yanshi2's events end with lvkuai at 10~20g and youma
        // at 3.5g, and yanshi3's end with youma at 7g and lvkuai at 10~50g, the same values
        // ClickBtnRight presets for the following step.
        AddAnimEvent("yanshi2", 1.07f, () => { lvkuaitext.text = "10~20g"; });
        AddAnimEvent("yanshi2", 2.55f, () => { famatext.text = "20g"; });
        AddAnimEvent("yanshi2", 3.15f, () => { famatext.text = "0g"; });
        AddAnimEvent("yanshi2", 5.47f, () => { famatext.text = "10g"; });
        AddAnimEvent("yanshi2", 6.83f, () => { youmatext.text = "3.5g"; });
        AddAnimEndEvent("yanshi2", () => { SetObjActive(shuju_5, true); });

        AddAnimEvent("yanshi3", 2.62f, () => { lvkuaitext.text = "0g"; });
        AddAnimEvent("yanshi3", 1.92f, () => { youmatext.text = "0g"; });
        AddAnimEvent("yanshi3", 4.87f, () => { lvkuaitext.text = "10~50g"; });
        AddAnimEvent("yanshi3", 6.35f, () => { famatext.text = "50g"; });
        AddAnimEvent("yanshi3", 6.50f, () => { famatext.text = "0g"; });
        AddAnimEvent("yanshi3", 8.96f, () => { famatext.text = "20g"; });
        AddAnimEvent("yanshi3", 10.18f, () => { youmatext.text = "7g"; });
        AddAnimEndEvent("yanshi3", () => { SetObjActive(shuju_10, true); });

        // The end event shows shuju_15, the same object right-click step 4 shows directly.
        AddAnimEndEvent("yanshi4", () => { SetObjActive(shuju_15, true); });
        AddAnimEvent("yanshi4", 2.32f, () => { youmatext.text = "0g"; });
        AddAnimEvent("yanshi4", 3.11f, () => { lvkuaitext.text = "0g"; });
        AddAnimEvent("yanshi4", 5.03f, () => { lvkuaitext.text = "10~50g"; });
        AddAnimEvent("yanshi4", 6.49f, () => { famatext.text = "50g"; });
        AddAnimEvent("yanshi4", 6.74f, () => { famatext.text = "0g"; });
        AddAnimEvent("yanshi4", 9.09f, () => { famatext.text = "20g"; });
        AddAnimEvent("yanshi4", 10.21f, () => { famatext.text = "40g"; });
        AddAnimEvent("yanshi4", 11.27f, () => { youmatext.text = "0.5g"; });

        InitScene();
    }

    /// <summary>
    /// totalLength turns the start clip length into seconds at rate 0.36, the divisor this class
    /// uses when waiting on clips started by PlayAnim with a name only; a 1.8 s clip gives 5 s.
    /// Every number animator gets that and the 3 s lead-in, then the clip starts after the lead-in.
    /// </summary>
    IEnumerator startAniAction()
    {
        ResetAnim("start");
        float totalLength = GetAnimLength("start") / 0.36f;

        float constlen = 3;
        foreach (var item in textStartAnis)
        {
            item.anistart(totalLength, constlen);
        }
        yield return new WaitForSeconds(constlen);
        PlayAnim("start");
    }

    /// <summary>
    /// 初始化场景
    /// </summary>
    void InitScene()
    {
        // Resets to an empty scene; any new state added to the app flow needs clearing here too,
        // since all three modes rely on this reset.
        SetObjActive(xijie, false);
        SetObjActive(startTexts, false);
        SetObjsActive(heibanAndTianping, false);
        SetObjsActive(mukuaiAndTiekuai, false);
        SetObjsActive(lvkuaiVolumes, false);
        SetObjsActive(lvkuaiUIBtns, false);
        SetObjActive(famatextMesh, false);
        SetObjActive(youmatextMesh, false);
        SetObjActive(shuju_5, false);
        SetObjActive(shuju_10, false);
        SetObjActive(shuju_15, false);
        SetObjActive(caozuoUI, false);
        SetObjActive(famauibtn, false);
        SetObjActive(youmauibtn, false);
        SetObjActive(lvtextMesh, false);
        SetMonosEnabled(niezis, false);

        SetMonosEnabled(tianpingEffects, false);
        SetMonoEnabled(lv5Effect, false);
        SetMonoEnabled(lv10Effect, false);
        SetMonoEnabled(lv15Effect, false);

        // Stopping coroutines also ends any running appstep or weight coroutine, so no delayed
        // SendParamMsg or readout write arrives after the reset.
        StopAllAnim();
        StopAllCoroutines();
        ResetAllAnim();
        ResetAnim("start");

        famatext.text = "0g";
        youmatext.text = "0g";
        lvkuaitext.text = "0g";

        curSelectToggle = new List<Toggle>();

        // reset=true re-enables and unchecks every toggle, including ones retired as
        // non-interactable by earlier weight animations.
        enableAllToggle(true, true);
        // SetValueWithoutNotify keeps OnvalueChanged from running during the reset.
        youmaSlider.SetValueWithoutNotify(0);

        isfangzhi20g_2 = false;
        isfangzhi100 = false;

        isIncaozuoName = "";
        lastcaozuo = "";

        // Drops a pending hideyoumatext from the last slider movement.
        CancelInvoke();

        foreach (TestVolumeMassObjNumAni ani in textStartAnis)
        {
            ani.stopAll();
        }

        leftuiBtn_lvkuais.Clear();
        // Refilled from lvkuaiUIBtns so every block is pending again.
        foreach (GameObject go in lvkuaiUIBtns)
        {
            leftuiBtn_lvkuais.Add(go);
        }
        // The chart series stays hidden until resetCaoZuo finds no block left.
        XCharts.series.GetSerie(0).show = false;
    }

    IEnumerator appstep1()
    {
        // After yanshi1 and a fixed 17.763 s wait, step 1 is sent and the operation UI with the
        // block buttons appears.
        PlayAnim("yanshi1");
        yield return new WaitForSeconds(17.763f);
        this.SendParamMsg(_MsgP, UIViewShowNextMsg, BtnState.Concept, 1);

        SetObjActive(caozuoUI, true);
        SetObjsActive(lvkuaiUIBtns, true);
    }

    IEnumerator appstep2(string name)
    {
        // When a previous block was done, its "guizhi" clip plays at 0.8 and the wait divides by
        // the same 0.8, so a 2 s clip waits 2.5 s before readouts clear.
        if (lastcaozuo != "")
        {
            string chexiaolastname = lastcaozuo + "guizhi";
            PlayAnim(chexiaolastname, 0.8f);
            yield return new WaitForSeconds(GetAnimLength(chexiaolastname) / 0.8f);
            youmatext.text = "0g";
            famatext.text = "0g";
        }
        // The block's own clip, e.g. "step2lv10" for the button named "10", plays before step 2 is
        // sent and the two weight pop-out buttons appear.
        string animname = "step2lv" + name;
        PlayAnim(animname);

        float dur = GetAnimLength(animname) / 0.36f;
        yield return new WaitForSeconds(dur);
        famatext.text = "0g";
        SetObjActive(famatextMesh, true);

        this.SendParamMsg(_MsgP, UIViewShowNextMsg, BtnState.Concept, 2);

        SetObjActive(famauibtn, true);
        SetObjActive(youmauibtn, true);

    }

    IEnumerator appstep5()
    {
        youmaSlider.value = 0;
        famatext.text = "0g";
        youmatext.text = "0g";
        SetObjActive(famatextMesh, false);
        SetObjActive(youmatextMesh, false);


        this.SendParamMsg(_MsgP, UIViewShowNextMsg, BtnState.Concept, 4);


        PlayAnim("step5", 0.7f);
        yield return new WaitForSeconds(GetAnimLength("step5") / 0.7f);
        this.SendParamMsg(_MsgP, UIViewShowNextMsg, BtnState.Concept, 5);
    }

    IEnumerator appstep6()
    {
        PlayAnim("step6");
        yield return new WaitForSeconds(GetAnimLength("step6") / 0.36f);

        this.SendParamMsg(_MsgP, UIViewShowNextMsg, BtnState.Concept, 6);

        SetObjActive(famauibtn, true);
        SetObjActive(youmauibtn, true);
        SetObjActive(famatextMesh, true);
        famatext.text = "0g";
        youmatext.text = "0g";
    }

    void lvkuaiBtnClicked(string select)
    {
        // Hiding all block buttons keeps one operation running at a time; isIncaozuoName is set
        // before the coroutine so the slider handlers are live.
        SetObjsActive(lvkuaiUIBtns, false);
        isIncaozuoName = select;
        StartCoroutine(appstep2(select));
    }

    /// <summary>
    /// Expands the fama panel to scale 1.3 or collapses it to 0 over 0.4 s, collapsing the youma
    /// panel first if open; the flag flips only after the tweens are started.
    /// </summary>
    public void famaBtnClick()
    {
        if (isfamaUIExtend)
        {
            DOScale(famaExtendUIbg, 0, 0.4f)?.SetEase(Ease.InBack);
        }
        else
        {
            DOScale(famaExtendUIbg, 1.3f, 0.4f)?.SetEase(Ease.InBack);
            if (isyoumaUIExtend)
            {
                DOScale(youmaExtendUIbg, 0, 0.4f)?.SetEase(Ease.InBack);
                isyoumaUIExtend = false;
            }
        }
        isfamaUIExtend = !isfamaUIExtend;
    }
    public void youmamaBtnClick()
    {
        if (isyoumaUIExtend)
        {
            DOScale(youmaExtendUIbg, 0, 0.4f)?.SetEase(Ease.InBack);
        }
        else
        {
            // The youma panel's full scale is 1, against 1.3 for the fama panel.
            DOScale(youmaExtendUIbg, 1, 0.4f)?.SetEase(Ease.InBack);
            if (isfamaUIExtend)
            {
                isfamaUIExtend = false;
                DOScale(famaExtendUIbg, 0, 0.4f)?.SetEase(Ease.InBack);
            }
        }
        isyoumaUIExtend = !isyoumaUIExtend;
    }

    /// <summary>
    /// Shows the slider value to one decimal with "g" and, once the block's required weights are in
    /// curSelectToggle, poses that block's slide clip at a time proportional to the value.
    /// Restarting the hideyoumatext Invoke hides the readout 1 s after the last movement.
    /// </summary>
    public void OnvalueChanged(float numf)
    {
        if (isIncaozuoName == "") return;
        //再次移动 之前的释放掉
        CancelInvoke(nameof(hideyoumatext));
        string numstr = numf.ToString("0.0");
        SetObjActive(youmatextMesh, true);
        youmatext.text = numstr + "g";

        if (isIncaozuoName == "5")
        {
            if (checkListHas10())
            {
                // Offset +0.1: value 3.5 poses the clip at 3.6/10 of its length.
                float curtime = GetAnimLength("13.5slide") / 10.0f * (numf + 0.1f);
                setanitimeState("13.5slide", curtime);
            }
        }
        else if (isIncaozuoName == "10")
        {
            if (checkListHas20())
            {
                // Offset -0.4 clamped at 0: any value up to 0.4 holds the clip at its start, and 7
                // gives 6.6/10 of the length.
                float curtime = GetAnimLength("27slide") / 10.0f * (numf - 0.4f < 0 ? 0 : numf - 0.4f);
                setanitimeState("27slide", curtime);
            }
        }
        else if (isIncaozuoName == "15" && checkListHas20double())
        {
            // Offset +0.3: value 0.5 poses the clip at 0.8/10 of its length.
            float curtime = GetAnimLength("40.5slide") / 10.0f * (numf + 0.3f);
            setanitimeState("40.5slide", curtime);
        }
        Invoke(nameof(hideyoumatext), 1);
    }

    void resetCaoZuo()
    {
        // Re-shows the blocks still pending; when none are left the chart series appears and the
        // last block's return clip plays now, since no later appstep2 will play it.
        foreach (GameObject go in leftuiBtn_lvkuais)
        {
            SetObjActive(go, true);
        }

        if (leftuiBtn_lvkuais.Count == 0)
        {
            XCharts.series.GetSerie(0).show = true;
            string animName = lastcaozuo + "guizhi";
            PlayAnim(animName, 0.8f);
        }

        // Cleared before the slider is set to 0 below, so the change notification that setting
        // value can raise makes OnvalueChanged return at once.
        isIncaozuoName = "";

        curSelectToggle = new List<Toggle>();

        enableAllToggle(true, true);

        isfangzhi20g_2 = false;
        isfangzhi100 = false;

        CancelInvoke(nameof(hideyoumatext));
        // The youma readout is left visible after the pending hide is cancelled.
        SetObjActive(youmatextMesh, true);
        SetObjActive(famauibtn, false);
        SetObjActive(youmauibtn, false);

        if (isyoumaUIExtend)
        {
            DOScale(youmaExtendUIbg, 0, 0.4f)?.SetEase(Ease.InBack);
            isyoumaUIExtend = false;
        }
        if (isfamaUIExtend)
        {
            isfamaUIExtend = false;
            DOScale(famaExtendUIbg, 0, 0.4f)?.SetEase(Ease.InBack);
        }

        youmaSlider.value = 0;
    }

    /// <summary>
    /// On release, compares the slider value formatted to one decimal with the block's target:
    /// "3.5" for block 5 with a 10 toggle, "7.0" for block 10 with a 20 toggle, "0.5" for block 15
    /// with two 20 toggles. Formatting rounds, so 3.46 counts as "3.5"; any other value leaves the
    /// operation running.
    /// </summary>
    public void sliderPointUp()
    {
        if (isIncaozuoName == "")
        {
            return;
        }
        string numstr = youmaSlider.value.ToString("0.0");

        if (isIncaozuoName == "5")
        {
            if (checkListHas10() && numstr == "3.5")
            {
                // The result pair goes to the show panel, then the next step is sent, the block's
                // shuju object shown and lastcaozuo recorded before resetCaoZuo clears the
                // operation.
                if (_ShowPanel) _ShowPanel.SetString("5", "13.5");
                this.SendParamMsg(_MsgP, UIViewShowNextMsg, BtnState.Concept, 3);
                SetObjActive(shuju_5, true);
                lastcaozuo = "5";

                resetCaoZuo();
            }
        }
        else if (isIncaozuoName == "10")
        {
            if (checkListHas20() && numstr == "7.0")
            {
                if (_ShowPanel) _ShowPanel.SetString("10", "27");
                this.SendParamMsg(_MsgP, UIViewShowNextMsg, BtnState.Concept, 4);
                SetObjActive(shuju_10, true);
                lastcaozuo = "10";

                resetCaoZuo();
            }
        }
        else if (isIncaozuoName == "15" && checkListHas20double() && numstr == "0.5")
        {
            if (_ShowPanel) _ShowPanel.SetString("15", "40.5");
            this.SendParamMsg(_MsgP, UIViewShowNextMsg, BtnState.Concept, 5);
            SetObjActive(shuju_15, true);
            lastcaozuo = "15";

            resetCaoZuo();
        }

    }

    /// <summary>
    /// Called through Invoke 1 s after the last slider movement.
    /// </summary>
    void hideyoumatext()
    {
        SetObjActive(youmatextMesh, false);
    }

    /// <summary>
    /// Handles a weight toggle switched on; a switch off does nothing. Names are tested by
    /// substring: 100 and 200 are always turned back. Traced accepted sequences: block 5 takes 20g
    /// then 10 (list holds both, target 3.5); block 10 takes 50 then 20 (target 7.0); block 15
    /// takes 50, 20, 20 (two 20 entries, target 0.5). Other choices open TipPanel with a code and
    /// untick the toggle or play a return animation.
    /// </summary>
    void toggleChanged(TestSolidMassToggleParam param)
    {
        string toggleName = param.name;
        bool tchange = param.change;
        Toggle t = param.toggle;

        if (tchange)
        {
            // This branch covers 100 and 200, plus any first choice whose name lacks "50"; a first
            // 50, and any later toggle not naming 100 or 200, go to the else branch.
            if (toggleName.Contains("100") || toggleName.Contains("200") || (curSelectToggle.Count == 0 && !toggleName.Contains("50")))
            {
                if (toggleName.Contains("100"))
                {
                    isfangzhi100 = true;
                    // With nothing placed, or only the 50 placed, the block-specific clip plays;
                    // otherwise the general NoTest clip runs forward and back.
                    if (curSelectToggle.Count == 0 || (curSelectToggle.Count == 1 && curSelectToggle[0].name.Contains("50")))
                    {
                        StartCoroutine(fama100fq(t, isIncaozuoName));
                    }
                    else
                    {
                        StartCoroutine(fama100(t));
                    }
                }
                else if (toggleName.Contains("200"))
                {
                    if (curSelectToggle.Count == 0 || (curSelectToggle.Count == 1 && curSelectToggle[0].name.Contains("50")))
                    {
                        StartCoroutine(fama200fq(t, isIncaozuoName));
                    }
                    else
                    {
                        StartCoroutine(fama200(t));
                    }
                }
                else if (isIncaozuoName == "5")
                {
                    // Only block 5 may start with 20g, and that toggle is kept in the list so the
                    // later 10 passes checkListHas20.
                    if (toggleName.Contains("20g"))
                    {
                        StartCoroutine(fama20fangquani(t));
                        curSelectToggle.Add(t);
                    }
                    else
                    {
                        OpenUIView(UIPanelName.TipPanel, 0);
                        t.isOn = false;
                    }
                }
                else
                {
                    OpenUIView(UIPanelName.TipPanel, 0);
                    t.isOn = false;
                }
            }
            else
            {
                if (curSelectToggle.Count == 0)
                {
                    //第一个选择了
                    StartCoroutine(fama50gani(t, isIncaozuoName));
                    // For block 5 the 50 is not recorded, so its later 20g still reaches the path
                    // that calls fama20fangquani.
                    if (isIncaozuoName != "5")
                    {
                        curSelectToggle.Add(t);
                    }
                }
                else
                {
                    // A second 50 is turned back, and the name cannot match the 10 or 20 checks
                    // below.
                    if (toggleName.Contains("50"))
                    {
                        t.isOn = false;
                        OpenUIView(UIPanelName.TipPanel, 2);
                    }
                    // A 10 before any 20 is placed runs the test clip and tip 1 without being
                    // recorded.
                    if (toggleName.Contains("10") && !checkListHas20())
                    {
                        StartCoroutine(fama10ganitest(t));
                        OpenUIView(UIPanelName.TipPanel, 1);
                    }
                    else if (toggleName.Contains("20"))
                    {
                        if (isIncaozuoName == "5")
                        {
                            if (checkListHas10())
                            {
                                t.isOn = false;
                                OpenUIView(UIPanelName.TipPanel, 2);
                            }
                            else
                            {
                                StartCoroutine(fama20fangquani(t));
                            }
                        }
                        else if (!checkListHas20())
                        {
                            StartCoroutine(fama20gani1(t));
                            curSelectToggle.Add(t);
                        }
                        else
                        {
                            // A second 20 on block 10 is never recorded: above slider 7 it is
                            // refused with tip 3, otherwise it is shown and taken back by
                            // fama20gani2_diss.
                            if (isIncaozuoName == "10")
                            {
                                if (youmaSlider.value > 7)
                                {
                                    t.isOn = false;
                                    OpenUIView(UIPanelName.TipPanel, 3);
                                }
                                else
                                {
                                    isfangzhi20g_2 = true;
                                    StartCoroutine(fama20gani2_diss(t));
                                }
                            }
                            else if (isIncaozuoName == "15")
                            {
                                isfangzhi20g_2 = true;
                                StartCoroutine(fama20gani2(t));
                                curSelectToggle.Add(t);
                            }
                        }
                    }
                    else if (toggleName.Contains("10"))
                    {
                        if (isIncaozuoName == "5")
                        {
                            StartCoroutine(fama10(t));
                            curSelectToggle.Add(t);
                        }
                        else if (isIncaozuoName == "10")
                        {
                            // Block 10 only plays the 20+10 return clip after a second 20 was
                            // tried; otherwise the 10 is refused with tip 1.
                            if (isfangzhi20g_2)
                            {
                                if (youmaSlider.value > 7)
                                {
                                    t.isOn = false;
                                    OpenUIView(UIPanelName.TipPanel, 3);
                                }
                                else
                                {
                                    StartCoroutine(fama20_10_diss(t));
                                }
                            }
                            else
                            {
                                t.isOn = false;
                                OpenUIView(UIPanelName.TipPanel, 1);
                            }
                        }
                        else
                        {
                            // For block 15 a 10 is always refused, with tip 3 above slider 0.5 and
                            // tip 4 otherwise.
                            if (isfangzhi20g_2)
                            {
                                if (youmaSlider.value > 0.5f)
                                {
                                    t.isOn = false;
                                    OpenUIView(UIPanelName.TipPanel, 3);
                                }
                                else
                                {
                                    t.isOn = false;
                                    OpenUIView(UIPanelName.TipPanel, 4);
                                }
                            }
                            else
                            {
                                t.isOn = false;
                                OpenUIView(UIPanelName.TipPanel, 1);
                            }
                        }
                    }
                }
            }
        }

    }

    /// <summary>
    /// Any entry whose GameObject name contains "20" counts.
    /// </summary>
    bool checkListHas20()
    {
        foreach (Toggle t in curSelectToggle)
        {
            if (t.gameObject.name.Contains("20"))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Counts entries whose names contain "20"; two or more is the block-15 requirement.
    /// </summary>
    bool checkListHas20double()
    {
        int count = 0;
        foreach (Toggle t in curSelectToggle)
        {
            if (t.gameObject.name.Contains("20"))
            {
                count++;
            }
        }
        if (count >= 2)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Any entry whose GameObject name contains "10" counts.
    /// </summary>
    bool checkListHas10()
    {

        foreach (Toggle t in curSelectToggle)
        {
            if (t.gameObject.name.Contains("10"))
            {
                return true;
            }
        }
        return false;
    }

    bool checkListHas50()
    {
        foreach (Toggle t in curSelectToggle)
        {
            if (t.gameObject.name.Contains("50"))
            {
                return true;
            }
        }
        return false;
    }

    bool checkListHas20and10()
    {
        bool has20 = false;
        bool has10 = false;
        foreach (Toggle t in curSelectToggle)
        {
            if (t.gameObject.name.Contains("20"))
            {
                has20 = true;
            }
            if (t.gameObject.name.Contains("10"))
            {
                has10 = true;
            }
        }

        return has20 && has10;
    }

    /// <summary>
    /// Plays "200gfangqu" plus the block name at 0.5 with toggles locked; dur is the clip length at
    /// that rate (2 s becomes 4 s), with the 200g readout and tip 0 at the halfway point and 0g at
    /// the end. The toggle is then unchecked and made non-interactable, so it stays out until a
    /// reset.
    /// </summary>
    IEnumerator fama200fq(Toggle t, string incaozuoname)
    {
        string animname = "200gfangqu" + incaozuoname;
        PlayAnim(animname, 0.5f);
        enableAllToggle(false, false);
        float dur = GetAnimLength(animname) / 0.5f;
        yield return new WaitForSeconds(dur / 2);
        //添加特效显示
        famatext.text = "200g";
        OpenUIView(UIPanelName.TipPanel, 0);
        yield return new WaitForSeconds(dur / 2);
        //添加特效隐藏
        famatext.text = "0g";
        // Unlocking before interactable=false means this toggle is re-enabled too, but cannot be
        // used again.
        enableAllToggle(true, false);
        t.isOn = false;
        t.interactable = false;
    }

    /// <summary>
    /// Same as fama200fq for the 100 toggle, with "100gfangqu" plus the block name.
    /// </summary>
    IEnumerator fama100fq(Toggle t, string incaozuoname)
    {
        string animname = "100gfangqu" + incaozuoname;
        PlayAnim(animname, 0.5f);
        enableAllToggle(false, false);
        float dur = GetAnimLength(animname) / 0.5f;
        yield return new WaitForSeconds(dur / 2);
        //添加特效显示
        famatext.text = "100g";
        OpenUIView(UIPanelName.TipPanel, 0);
        yield return new WaitForSeconds(dur / 2);
        //添加特效隐藏
        famatext.text = "0g";
        enableAllToggle(true, false);
        t.isOn = false;
        t.interactable = false;
    }

    /// <summary>
    /// Plays 200gNoTest forward, opens tip 0, then plays it at -0.36 for the same dur so it runs
    /// back, then retires the toggle.
    /// </summary>
    IEnumerator fama200(Toggle t)
    {
        PlayAnim("200gNoTest");

        enableAllToggle(false, false);
        float dur = GetAnimLength("200gNoTest") / 0.36f;
        yield return new WaitForSeconds(dur);
        OpenUIView(UIPanelName.TipPanel, 0);
        PlayAnim("200gNoTest", -0.36f);
        yield return new WaitForSeconds(dur);
        enableAllToggle(true, false);
        t.isOn = false;
        t.interactable = false;
    }

    IEnumerator fama100(Toggle t)
    {
        PlayAnim("100gNoTest");

        enableAllToggle(false, false);
        float dur = GetAnimLength("100gNoTest") / 0.36f;
        yield return new WaitForSeconds(dur);
        OpenUIView(UIPanelName.TipPanel, 0);
        PlayAnim("100gNoTest", -0.36f);
        yield return new WaitForSeconds(dur);
        enableAllToggle(true, false);
        t.isOn = false;
        t.interactable = false;
    }

    /// <summary>
    /// Plays "50gfama" plus the block name; the toggle ends unchecked and non-interactable even
    /// when toggleChanged recorded it, so curSelectToggle records placements, not isOn.
    /// </summary>
    IEnumerator fama50gani(Toggle t, string name)
    {
        string animname = "50gfama" + name;
        PlayAnim(animname);
        enableAllToggle(false, false);
        float dur = GetAnimLength(animname) / 0.36f;
        yield return new WaitForSeconds(dur / 2);
        //添加特效显示
        famatext.text = "50g";
        OpenUIView(UIPanelName.TipPanel, 0);
        yield return new WaitForSeconds(dur / 2);
        //添加特效隐藏
        famatext.text = "0g";
        enableAllToggle(true, false);
        t.isOn = false;
        t.interactable = false;
    }

    /// <summary>
    /// Same half-and-half pattern with the 20g readout, retiring the toggle afterwards.
    /// </summary>
    IEnumerator fama20fangquani(Toggle t)
    {
        string animname = "20gfangqu";
        PlayAnim(animname);
        enableAllToggle(false, false);
        float dur = GetAnimLength(animname) / 0.36f;
        yield return new WaitForSeconds(dur / 2);
        //添加特效显示
        famatext.text = "20g";
        OpenUIView(UIPanelName.TipPanel, 0);
        yield return new WaitForSeconds(dur / 2);
        //添加特效隐藏
        famatext.text = "0g";
        enableAllToggle(true, false);
        t.isOn = false;
        t.interactable = false;
    }

    /// <summary>
    /// Plays forward, then back at -0.3, waiting length*3, about length/0.33; the toggle is
    /// unchecked but stays interactable, so it can be picked again.
    /// </summary>
    IEnumerator fama10ganitest(Toggle t)
    {
        PlayAnim("10gNoTest");
        enableAllToggle(false, false);
        yield return new WaitForSeconds(GetAnimLength("10gNoTest") / 0.36f);
        PlayAnim("10gNoTest", -0.3f);
        yield return new WaitForSeconds(GetAnimLength("10gNoTest") * 3);
        enableAllToggle(true, false);
        t.isOn = false;
    }

    /// <summary>
    /// A placement that stays: the block's "20gfangzhi" clip, the 20g readout, and the toggle left
    /// on but non-interactable. For block 10 the slide pose is synced to the current slider value v
    /// at L/10*v.
    /// </summary>
    IEnumerator fama20gani1(Toggle t)
    {
        string animname = "20gfangzhi" + isIncaozuoName;
        PlayAnim(animname);
        enableAllToggle(false, false);
        yield return new WaitForSeconds(GetAnimLength(animname) / 0.36f);
        famatext.text = "20g";
        enableAllToggle(true, false);
        t.interactable = false;

        if (isIncaozuoName == "10")
        {
            float curtime = GetAnimLength("27slide") / 10.0f * youmaSlider.value;
            setanitimeState("27slide", curtime);
        }
    }

    /// <summary>
    /// Shows 40g at the halfway point and 20g at the end, taking the second 20 back off.
    /// </summary>
    IEnumerator fama20gani2_diss(Toggle t)
    {
        PlayAnim("fama20_20fangqu");
        enableAllToggle(false, false);
        float dur = GetAnimLength("fama20_20fangqu") / 0.36f;
        yield return new WaitForSeconds(dur / 2);
        //添加特效显示
        famatext.text = "40g";
        OpenUIView(UIPanelName.TipPanel, 2);
        yield return new WaitForSeconds(dur / 2);
        //添加特效隐藏
        famatext.text = "20g";
        t.isOn = false;
        enableAllToggle(true, false);
        t.interactable = false;
    }

    /// <summary>
    /// Shows 30g at the halfway point and 20g at the end, taking the 10 back off.
    /// </summary>
    IEnumerator fama20_10_diss(Toggle t)
    {
        PlayAnim("fama20_10_diss");
        enableAllToggle(false, false);
        float dur = GetAnimLength("fama20_10_diss") / 0.36f;
        yield return new WaitForSeconds(dur / 2);
        //添加特效显示
        famatext.text = "30g";
        OpenUIView(UIPanelName.TipPanel, 2);
        yield return new WaitForSeconds(dur / 2);
        //添加特效隐藏
        famatext.text = "20g";
        t.isOn = false;
        enableAllToggle(true, false);
        t.interactable = false;
    }

    /// <summary>
    /// Second 20 placed for block 15: the readout becomes 40g and the 40.5slide pose is synced to
    /// the slider.
    /// </summary>
    IEnumerator fama20gani2(Toggle t)
    {
        PlayAnim("20g2fangzhi");
        enableAllToggle(false, false);
        yield return new WaitForSeconds(GetAnimLength("20g2fangzhi") / 0.36f);
        enableAllToggle(true, false);
        famatext.text = "40g";
        t.interactable = false;

        if (isIncaozuoName == "15")
        {
            float curtime = GetAnimLength("40.5slide") / 10.0f * youmaSlider.value;
            setanitimeState("40.5slide", curtime);
        }
    }

    /// <summary>
    /// 10 placed for block 5: the readout becomes 10g and the 13.5slide pose is synced to the
    /// slider.
    /// </summary>
    IEnumerator fama10(Toggle t)
    {
        PlayAnim("10gfangzhi");
        enableAllToggle(false, false);
        yield return new WaitForSeconds(GetAnimLength("10gfangzhi") / 0.36f);
        enableAllToggle(true, false);
        famatext.text = "10g";
        t.interactable = false;

        if (isIncaozuoName == "5")
        {
            float curtime = GetAnimLength("13.5slide") / 10.0f * youmaSlider.value;
            setanitimeState("13.5slide", curtime);
        }

    }

    /// <summary>
    /// Poses a clip at curtime without letting it run: the state is enabled just long enough for
    /// Sample to apply that pose, then disabled so it does not advance; time is set again after
    /// disabling.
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

    /// <summary>
    /// Walks every Toggle under famauibtn, inactive ones included. reset=true ignores enable and
    /// makes each enabled, interactable and unchecked; otherwise only interactable toggles get
    /// enabled=enable, so retired toggles keep their state while the rest are locked or unlocked
    /// around animations.
    /// </summary>
    void enableAllToggle(bool enable, bool reset)
    {
        foreach (Toggle t in famauibtn.GetComponentsInChildren<Toggle>(true))
        {
            if (reset)
            {
                t.enabled = true;
                t.interactable = true;
                t.isOn = false;
            }
            else
            {
                if (t.interactable)
                {
                    t.enabled = enable;
                }
            }
        }
    }
}
