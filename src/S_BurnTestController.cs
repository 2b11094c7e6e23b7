/*
 * Runs a burning demonstration scene in three modes: an introduction clip, demonstration steps
 * that switch flame and label objects and pose clips, and an interactive run. The interactive run
 * chains a button, an arc slider that scrubs the quyao clip, a second button, and a one-way slider
 * that scrubs ranshaoo2. Passing set values on that slider starts timed coroutines that show the
 * formula panel and later a tip. Update then watches the two ChemistryItemCheck wheels on the
 * formula panel; once both show the expected pair, it locks them, fills rightImg and opens the
 * report panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DRASALOR.App;
using DG.Tweening;
using DRASALOR.Core;
using HighlightPlus;
using UnityEngine.UI;
using  Random=UnityEngine.Random;

public class S_BurnTestController : ChemistryCharacterBase
{
    public GameObject operateUI;
    public GameObject[] hands;
    public Button btn1,btn2;
    public ArcSlider slider;
    public Slider slider2;
    public HighlightEffect fx1,fx2,fx3,fx4,fx5,fx6;
    public GameObject fire_huochai,fire_deng,fire_S,fire_S_2;
    public GameObject gongshiFream;

    public GameObject biaoqianzuo,biaoqianzhong;

    /// <summary>
    /// mSlideFlag and mSlideFlag2 make the 5.8 and 8 thresholds of slider2 fire once per run.
    /// mSliderLastV is the highest value slider2 has reached, and startTime is when it first
    /// reached 5.8.
    /// </summary>
    bool mSlideFlag,mSlideFlag2;
    float mSliderLastV;
    float startTime;

    public GameObject gongshi;//整个公式界面

    public ChemistryItemCheck check1,check2 ;//key ,value公式
    public Image rightImg;
    /// <summary>
    /// Set once the wheels match, so that Update acts only once per run.
    /// </summary>
    bool mgongshiFlag;

    /// <summary>
    /// Concept progress 1 stops the highlight coroutine started by ClickConcept before playing
    /// yanshi2. Steps 2 and 3 swap fire_S for fire_S_2 and pose their Reset clips, and step 4 only
    /// shows the formula frame.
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
                        StopAllCoroutines();
                        hideAllLightFx();
                        PlayAnim("yanshi2",51.0f / 30.0f);
                        break;
                    case 2:
                        SetObjActive(fire_S, true);
                        SetObjActive(fire_deng, false);
                        SetObjActive(fire_huochai, false);

                        SetObjActive(biaoqianzuo, true);
                        SetObjActive(biaoqianzhong, false);


                        setanitimeState("yanshi3Reset", GetAnimLength("yanshi3Reset"));
                        PlayAnim("yanshi3", 0.36f);
                        break;
                    case 3:
                        SetObjActive(fire_S, false);
                        SetObjActive(fire_S_2, true);
                        setanitimeState("yanshi4Reset", GetAnimLength("yanshi4Reset"));
                        PlayAnim("yanshi4", 0.36f);
                        break;
                    case 4:
                        SetObjActive(gongshiFream, true);
                        break;
                }
                break;
            case BtnState.App:
                ClickApp();
                break;
        }
    }

    /// <summary>
    /// Undoes the object changes of the following right-button step before replaying a step.
    /// Progress 4 does not replay: it rebuilds the final state by calling InitScene and sampling
    /// yanshi4Reset and yanshi4 at their ends.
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
                        SetObjActive(fire_S_2, false);
                        SetObjActive(fire_S, false);

                        SetObjActive(biaoqianzuo, false);
                        SetObjActive(biaoqianzhong, true);
                        setanitimeState("yanshi2Reset", GetAnimLength("yanshi2Reset"));
                        PlayAnim("yanshi2",51.0f / 30.0f );
                        break;
                    case 2:
                        SetObjActive(fire_S_2, false);
                        SetObjActive(fire_S, true);
                        setanitimeState("yanshi3Reset", GetAnimLength("yanshi3Reset"));
                        PlayAnim("yanshi3", 0.36f);
                        break;
                    case 3:
                        SetObjActive(gongshiFream, false);
                        setanitimeState("yanshi4Reset", GetAnimLength("yanshi4Reset"));
                        PlayAnim("yanshi4", 0.36f);
                        break;
                    case 4:
                        InitScene();
                        setanitimeState("yanshi4Reset", GetAnimLength("yanshi4Reset"));
                        setanitimeState("yanshi4", GetAnimLength("yanshi4"));
                        SetObjActive(fire_S_2, true);
                        SetObjActive(gongshiFream, true);
                        break;
                }
                break;
        }
    }

    protected override void ClickIntroduce()//实验介绍
    {
        InitScene();
        CloseUIView(UIPanelName.ShowPanel);
        ResetAnim("startReset");
        // 30 / 30 is integer division, so the argument is 1.
        PlayAnim("start", 30 / 30);
    }

    protected override void ClickConcept()//实验原理
    {
        InitScene();
        CloseUIView(UIPanelName.ShowPanel);

        setanitimeState("yanshi2Reset", GetAnimLength("yanshi2Reset"));
        // Holds the scene at the end of yanshi2Reset while showHighLightEffectOneByOne lights fx1
        // to fx6 in turn.
        StartCoroutine(showHighLightEffectOneByOne());

    }

    protected override void ClickApp()//实验操作
    {

        // Interactive state is reset before InitScene: the sliders, the threshold flags, both
        // wheels and their scrolling, and the fill of rightImg.
        slider.Init();
        mSliderLastV=0;
        slider2.value=0;
        SetObjActive(gongshi,false);
        mSlideFlag=false;
        mSlideFlag2=false;
        check1.GetComponent<ScrollRect>().enabled=true;
        check2.GetComponent<ScrollRect>().enabled=true;
        resetcheck1();
        resetcheck2();
        rightImg.fillAmount=0;
        mgongshiFlag=false;

        InitScene();
        SetObjActive(operateUI, true);
        SetObjActive(btn1.gameObject, true);
        SetObjActive(btn2.gameObject, false);
        SetObjActive(slider2.gameObject, false);
        SetObjActive(slider.transform.parent.gameObject, false);
        setanitimeState("yanshi2Reset", GetAnimLength("yanshi2Reset"));

        SetObjsActive(hands, true);
        SetObjActive(hands[0], true);
        SetObjActive(hands[1], true);
    }
    void resetcheck1(){
        check1.resetValue();
    }
    void resetcheck2(){
        check2.resetValue();
    }
    protected override void OpenAnimEnd()
    {
        ClickIntroduce();
    }

    protected override void OnStart()
    {
        // An arc slider value from 0 to 1 scrubs quyao across its full length. Past 0.9 the clip
        // snaps to its end, the slider is hidden and quyaoAfter plays, and its end callback shows
        // btn2.
        slider.onValueChanged.AddListener((float numf) => {
            float curtime = GetAnimLength("quyao") * numf;
            setanitimeState("quyao", curtime);
            if(numf>0.9f){
                setanitimeState("quyao", GetAnimLength("quyao"));
                SetObjActive(slider.transform.parent.gameObject, false);
                PlayAnim("quyaoAfter", 30/30f);
            }
        });
        // slider2 cannot move back: a value below mSliderLastV is replaced by it and written back
        // to the slider.
        slider2.onValueChanged.AddListener((float numf) => {
            if(numf<mSliderLastV)
                numf=mSliderLastV;

            slider2.value=numf;

            // The clip time is numf / 10 of ranshaoo2's length, so 10 maps to the end and 5 to the
            // midpoint.
            float curtime = GetAnimLength("ranshaoo2") / 10.0f * numf;

            setanitimeState("ranshaoo2", curtime);

            // First reaching 5.8 starts the clock and finalStep, which shows the formula panel 2 s
            // later.
            if(numf>=5.8f&&!mSlideFlag){
                
                startTime=Time.time;
                mSlideFlag=true;
                StartCoroutine(finalStep());    
            }
            // Reaching 8 less than 1.5 s after 5.8 opens tip 0. For example, 5.8 at 10.0 s and 8
            // at 11.2 s opens it, while 8 at 11.6 s does not.
            if(numf>=8&&!mSlideFlag2){
                mSlideFlag2=true;
                if((Time.time-startTime)<1.5f){
                    OpenUIView(UIPanelName.TipPanel,0);
                }
            }
            // At a value of 10 the slider is hidden and o2less starts.
            if(numf==10){
                SetObjActive(slider2.gameObject, false);
                StartCoroutine(o2less());
            }

            mSliderLastV= numf;

        });
        btn1.onClick.AddListener(() => {
            
            SetObjActive(btn1.gameObject, false);
            PlayAnim("quyaoPre", 30/30f);
        });
        btn2.onClick.AddListener(() => {
            
            SetObjActive(btn2.gameObject, false);
           
            PlayAnim("dianran", 30/30f);
        });

        // Clip ends drive the interactive chain. quyaoPre shows the arc slider, quyaoAfter shows
        // btn2 and the next instruction text, and dianran shows slider2 and switches the labels.
        m_Animation
        .AddClipEndCallback("quyaoPre", () => {
            SetObjActive(slider.transform.parent.gameObject, true);
        })
        .AddClipEndCallback("quyaoAfter", () => {
            SetObjActive(btn2.gameObject, true);
            SwitchAppTxt(1);
           
        })
        .AddClipEndCallback("dianran", () => {
            SetObjActive(slider2.gameObject, true);
            SwitchAppTxt(2);

             SetObjActive(biaoqianzuo, true);
             SetObjActive(biaoqianzhong, false);
            
        });

        InitScene();

    }
    /// <summary>
    /// Besides resetting objects, this stops pending finalStep and o2less coroutines and the over
    /// and showhand Invokes, so restarting a mode mid-run leaves no late panels.
    /// </summary>
    private void InitScene()
    {
        SetObjActive(operateUI, false);

        SetObjActive(fire_S, false);
        SetObjActive(fire_S_2, false);
        SetObjActive(fire_deng, false);
        SetObjActive(fire_huochai, false);
        SetObjActive(gongshiFream, false);

        SetObjActive(biaoqianzuo, false);
        SetObjActive(biaoqianzhong, true);


        StopAllAnim();
        StopAllCoroutines();
        ResetAllAnim();
        ResetAnim("startReset");
        
        CancelInvoke();

        hideAllLightFx();
    }
    /// <summary>
    /// Enables the clip only for the Sample call, so the object takes the pose at curtime and stays
    /// there.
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
    private void setanitimeState(Animation animation, string aniname, float curtime)
    {
        animation.Play(aniname);
        animation[aniname].time = curtime;
        animation[aniname].enabled = true;
        animation.Sample();
        animation[aniname].enabled = false;
        animation[aniname].time = curtime;
    }

    void hideAllLightFx()
    {
        SetMonoEnabled(fx1, false);
        SetMonoEnabled(fx2, false);
        SetMonoEnabled(fx3, false);
        SetMonoEnabled(fx4, false);
        SetMonoEnabled(fx5, false);
        SetMonoEnabled(fx6, false);
    }
    /// <summary>
    /// Starts 7.6 s after ClickConcept and lights each highlight on its own, for 0.8, 0.6, 1, 0.6,
    /// 0.8 and 1.2 s.
    /// </summary>
    IEnumerator showHighLightEffectOneByOne()
    {
        yield return new WaitForSeconds(7.6f);
        SetMonoEnabled(fx1, true);
        yield return new WaitForSeconds(24/30f);
        SetMonoEnabled(fx1, false);
        SetMonoEnabled(fx2, true);
        yield return new WaitForSeconds(18/30f);
        SetMonoEnabled(fx2, false);
        SetMonoEnabled(fx3, true);
        yield return new WaitForSeconds(1);
        SetMonoEnabled(fx3, false);
        SetMonoEnabled(fx4, true);
        yield return new WaitForSeconds(18/30f);
        SetMonoEnabled(fx4, false);
        SetMonoEnabled(fx5, true);
        yield return new WaitForSeconds(24/30f);
        SetMonoEnabled(fx5, false);
        SetMonoEnabled(fx6, true);
        yield return new WaitForSeconds(1.2f);
        SetMonoEnabled(fx6, false);
    }

    /// <summary>
    /// Runs 2 s after slider2 first reaches 5.8, and showhand repeats the hand activation 0.1 s
    /// later.
    /// </summary>
    IEnumerator finalStep(){
        yield return new WaitForSeconds(2);
        SwitchAppTxt(3);
        SetObjActive(gongshi,true);

       Invoke("showhand",0.1f);
        SetObjsActive(hands, true);
        SetObjActive(hands[1], true);
        SetObjActive(hands[0], true);
    }
    void showhand(){
        SetObjsActive(hands, true);
        SetObjActive(hands[0], true);
        SetObjActive(hands[1], true);
    }
    
    /// <summary>
    /// Restarts by sending ClickConcept and then ClickApp to the object named MainPanel. It
    /// requires such an active object, since GameObject.Find returns null otherwise.
    /// </summary>
    public void zailaiyici()
    {
        GameObject.Find("MainPanel").SendMessage("ClickConcept");
        GameObject.Find("MainPanel").SendMessage("ClickApp");
    }
    public void cancelReport()
    {
        CloseUIView(UIPanelName.ShowPanel);
    }
    //o2
    IEnumerator o2less(){
        // Seven seconds after slider2 reaches 10, this opens tip 1 and swaps fire_S_2 back to
        // fire_S.
        yield return new WaitForSeconds(7);
        OpenUIView(UIPanelName.TipPanel,1);
        Debug.Log("o2lesso2lesso2lesso2less");
        SetObjActive(fire_S,true);
        SetObjActive(fire_S_2,false);
    }
    void Update(){
        

        // Polled every frame. It acts only while the formula panel is shown, only once per run,
        // and only when check1 and check2 hold the two expected texts; each wheel's CurSelected
        // changes whenever that wheel snaps to a new item.
        if(gongshi.activeSelf&&!mgongshiFlag&&check1.CurSelected=="硫"&&check2.CurSelected=="二氧化硫"){
            mgongshiFlag=true;
            check1.GetComponent<ScrollRect>().enabled=false;
            check2.GetComponent<ScrollRect>().enabled=false;

            // rightImg fills over 0.5 s through DOTween, and over opens the report panel 3 s
            // later.
            rightImg.DOFillAmount(1,0.5f);

            Invoke("over",3);

        }
    }
    void over(){
        OpenUIView(UIPanelName.ShowPanel);
    }
}
