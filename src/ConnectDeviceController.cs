/*
 * Drives a lab scene in three modes chosen by the base class's button state. The introduction
 * reveals the apparatus piece by piece. The demonstration runs in steps, and each step first poses
 * the scene at the end of a Reset clip and then plays its own clip. In interactive assembly,
 * _mCurStep runs from 1 to 5: the correct button for the current step plays a clip, that clip's
 * end callback unlocks the circular slider, and turning the slider to its midpoint scrubs a
 * follow-up clip, lights a highlight and advances the step. A wrong button reports an error
 * through its ConnectDeviceBtnClickTrack component, and finishing step 5 opens the report panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DRASALOR.App;
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine.UI;
using HighlightPlus;

public class ConnectDeviceController : ChemistryCharacterBase
{
    public GameObject[] boliObj;

    public GameObject[] jiaopiObj;

    public GameObject xiangjiaosaiObj;

    public GameObject operateUI;
    public GameObject circleUI;
    public GameObject btns;

    public CircleSlider slider;
    public HighlightEffect fx1;
    public HighlightEffect fx2;
    public HighlightEffect fx3;
    public HighlightEffect fx4;
    public HighlightEffect fx5;

    public Button btn1, btn2, btn3, btn4, btn5;
    private ConnectDeviceBtnClickTrack m_btn1script, m_btn2script, m_btn3script, m_btn4script, m_btn5script;

    /// <summary>
    /// Set to true only by the end callbacks of caozuo1 to caozuo4; while it is false, slide
    /// ignores slider input.
    /// </summary>
    private bool _usercaozuo = false;//能否操作
    /// <summary>
    /// The assembly step, from 1 to 5, which InitScene resets to 1. It decides which button is
    /// correct, which clip the slider scrubs and which highlight gets lit.
    /// </summary>
    private int _mCurStep = 1;

    /// <summary>
    /// In the Concept state, progress 0 to 5 selects the demonstration step, and the App state
    /// enters assembly. Each step samples its Reset clip at full length, so the scene starts from
    /// that pose before the step's clip plays.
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
                        setanitimeState("yanshi2Reset", GetAnimLength("yanshi2Reset"));
                        PlayAnim("yanshi2", 0.437f);
                        break;
                    case 2:
                        setanitimeState("yanshi3Reset", GetAnimLength("yanshi3Reset"));
                        PlayAnim("yanshi3", 5.1f / 30.0f);
                        break;
                    case 3:
                        setanitimeState("yanshi4Reset", GetAnimLength("yanshi4Reset"));
                        PlayAnim("yanshi4", 6.93f / 30.0f);
                        break;
                    case 4:
                        setanitimeState("yanshi5Reset",GetAnimLength("yanshi5Reset"));
                        PlayAnim("yanshi5", 0.245f);
                        break;
                    case 5:
                        setanitimeState("yanshi6Reset", GetAnimLength("yanshi6Reset"));
                        PlayAnim("yanshi6", 0.242f);
                        break;
                }
                break;
            case BtnState.App:
                ClickApp();
                break;
        }
    }

    /// <summary>
    /// Repeats the Concept steps of ClickBtnRight, adds an InitScene call before step 5, and
    /// handles Introduce instead of App.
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
                        setanitimeState("yanshi2Reset", GetAnimLength("yanshi2Reset"));
                        PlayAnim("yanshi2", 0.437f);
                        break;
                    case 2:
                        setanitimeState("yanshi3Reset", GetAnimLength("yanshi3Reset"));
                        PlayAnim("yanshi3", 5.1f / 30.0f);
                        break;
                    case 3:
                        setanitimeState("yanshi4Reset", GetAnimLength("yanshi4Reset"));
                        PlayAnim("yanshi4", 6.93f / 30.0f);
                        break;
                    case 4:
                        setanitimeState("yanshi5Reset",GetAnimLength("yanshi5Reset"));
                        PlayAnim("yanshi5", 0.245f);
                        break;
                    case 5:
                        InitScene();
                        setanitimeState("yanshi6Reset", GetAnimLength("yanshi6Reset"));
                        PlayAnim("yanshi6", 0.242f);
                        break;
                }
                break;
        }
    }


    /// <summary>
    /// InitScene shows the apparatus, so it is hidden again here for startOnByOne to reveal, and
    /// 'start' is held at time 0 in the meantime.
    /// </summary>
    protected override void ClickIntroduce()//实验介绍
    {
        InitScene();
        SetObjsActive(boliObj, false);
        SetObjsActive(jiaopiObj, false);
        SetObjActive(xiangjiaosaiObj, false);
        CloseUIView(UIPanelName.ShowPanel);
        setanitimeState("start", 0);
        StartCoroutine(startOnByOne());
    }

    protected override void ClickConcept()//实验原理
    {
        InitScene();
        CloseUIView(UIPanelName.ShowPanel);
        setanitimeState("yanshi1Reset",GetAnimLength("yanshi1Reset"));
        PlayAnim("yanshi1", 0.243f);
    }

    /// <summary>
    /// Enters assembly at step 1 with the operate UI shown and fx2 as the only lit highlight, since
    /// InitScene turns all five off.
    /// </summary>
    protected override void ClickApp()//实验操作
    {
        InitScene();
        ResetAllAnim();
        SetObjActive(operateUI, true);
        SetMonoEnabled(fx2, true);
        OpenUIView(UIPanelName.TipPanel,0);
    }
   
    /// <summary>
    /// The introduction starts 3.04 s later, and any InitScene call before then cancels it through
    /// CancelInvoke.
    /// </summary>
    protected override void OpenAnimEnd()
    {
        Invoke("ClickIntroduce", 3.04f);
    }

    protected override void OnStart()
    {
        slider.onValueChanged.AddListener(slide);

        // Each of the first four assembly clips ends by handing control to the circular slider and
        // hiding the buttons. caozuo5 ends the run instead by opening the report panel.
        m_Animation.AddClipEndCallback("caozuo1",()=>{
            _usercaozuo=true;
            SetObjActive(circleUI,true);
            SetObjActive(btns,false);
        })
        .AddClipEndCallback("caozuo2",()=>{
            _usercaozuo=true;
            SetObjActive(circleUI,true);
            SetObjActive(btns,false);
        })
        .AddClipEndCallback("caozuo3",()=>{
            _usercaozuo=true;
            SetObjActive(circleUI,true);
            SetObjActive(btns,false);
        })
        .AddClipEndCallback("caozuo4",()=>{
            _usercaozuo=true;
            SetObjActive(circleUI,true);
            SetObjActive(btns,false);
        })
        .AddClipEndCallback("caozuo5",()=>{
            SetObjActive(btns,false);
            OpenUIView(UIPanelName.ShowPanel);
        });
        
        btn1.onClick.AddListener(btn1click);
        btn2.onClick.AddListener(btn2click);
        btn3.onClick.AddListener(btn3click);
        btn4.onClick.AddListener(btn4click);
        btn5.onClick.AddListener(btn5click);
        
        // The button scripts must be fetched before InitScene runs, because InitScene calls
        // initScene on each of them.
        m_btn1script = btn1.GetComponent<ConnectDeviceBtnClickTrack>();
        m_btn2script = btn2.GetComponent<ConnectDeviceBtnClickTrack>();
        m_btn3script = btn3.GetComponent<ConnectDeviceBtnClickTrack>();
        m_btn4script = btn4.GetComponent<ConnectDeviceBtnClickTrack>();
        m_btn5script = btn5.GetComponent<ConnectDeviceBtnClickTrack>();


        InitScene();

        SetObjsActive(boliObj, false);

        SetObjsActive(jiaopiObj, false);

        SetObjActive(xiangjiaosaiObj, false);

    }
    /// <summary>
    /// Returns the scene to its resting state. The operate UI and slider are hidden, buttons 3 to 5
    /// are visible while 1 and 2 are hidden, and all highlights are off. Clips, coroutines and
    /// pending Invokes are stopped, the apparatus is shown, the step goes back to 1 and slider
    /// input is locked.
    /// </summary>
    private void InitScene()
    {
        SetObjActive(operateUI,false);
        SetObjActive(btns,true);
        SetObjActive(circleUI,false);

        SetObjActive(btn1.gameObject,false);
        SetObjActive(btn2.gameObject,false);
        SetObjActive(btn3.gameObject,true);
        SetObjActive(btn4.gameObject,true);
        SetObjActive(btn5.gameObject,true);
        m_btn1script.initScene();
        m_btn2script.initScene();
        m_btn3script.initScene();
        m_btn4script.initScene();
        m_btn5script.initScene();
        SetMonoEnabled(fx1, false);
        SetMonoEnabled(fx2, false);
        SetMonoEnabled(fx3, false);
        SetMonoEnabled(fx4, false);
        SetMonoEnabled(fx5, false);

        StopAllAnim();
        StopAllCoroutines();
        ResetAllAnim();
        ResetAnim("start");
        CancelInvoke();

        SetObjsActive(boliObj, true);
        SetObjsActive(jiaopiObj, true);
        SetObjActive(xiangjiaosaiObj, true);

        _mCurStep=1;
        slider.Init();
        _usercaozuo=false;
    }

    /// <summary>
    /// Poses the object at curtime in the named clip without leaving the clip running: the state is
    /// enabled only long enough for Sample to apply it, then disabled again.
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

    /// <summary>
    /// Reveals boliObj after 5.7 s, xiangjiaosaiObj 0.7 s later and jiaopiObj 1 s after that, then
    /// plays the start clip.
    /// </summary>
    IEnumerator startOnByOne()
    {
        yield return new WaitForSeconds(171/30.0f);
        SetObjsActive(boliObj, true);
        yield return new WaitForSeconds(21/30.0f);
        SetObjActive(xiangjiaosaiObj, true);
        yield return new WaitForSeconds(30/30.0f);
        SetObjsActive(jiaopiObj, true);
        PlayAnim("start", 0.36f);
    }

    /// <summary>
    /// The correct order is btn3, btn4, btn1, btn5, then btn1 again, and each correct press hides
    /// its button until a later step shows it. btn2 is never correct: it reports an error on every
    /// step except 1, where a click does nothing.
    /// </summary>
    private void btn2click(){
        if(_mCurStep!=1)
            m_btn2script.checkerror();
    }
    /// <summary>
    /// btn1 is correct twice: at step 3 it plays caozuo3, and at step 5 it plays caozuo5, which
    /// ends the run.
    /// </summary>
    private void btn1click(){
        if(_mCurStep==3){
            SetObjActive(btn1.gameObject,false);
            PlayAnim("caozuo3", 0.36f);
        }else if(_mCurStep==5){
            PlayAnim("caozuo5",30f/30);
        }else{
            m_btn1script.checkerror();
        }
    }
    private void btn4click(){
        if(_mCurStep==2){
            SetObjActive(btn4.gameObject,false);
            PlayAnim("caozuo2", 0.36f);
        }else{
            m_btn4script.checkerror();
        }
    }
    private void btn3click(){
        if(_mCurStep==1){
            SetObjActive(btn3.gameObject,false);
            PlayAnim("caozuo1", 0.36f);
        }else{
            m_btn3script.checkerror();
        }
    }
    private void btn5click(){
        if(_mCurStep==4){
            SetObjActive(btn5.gameObject,false);
            PlayAnim("caozuo4", 0.36f);
        }else{
           m_btn5script.checkerror();
        }
    }

    /// <summary>
    /// Values above 0.5 are folded back, so both sides of the midpoint scrub alike, and doubling
    /// maps 0 to 0.5 onto the whole clip. The step completes once the folded value is within 0.1 of
    /// 0.5, which means a raw value between 0.4 and 0.6. For example, raw 0.55 folds to 0.45,
    /// passes the check, and the clip snaps to its end.
    /// </summary>
    private void slide(float numf){
        
        if(!_usercaozuo)return;
        if(numf>0.5f){
            numf=1-numf;
        }
        string aniname="";
        if(_mCurStep==1){
            aniname="caozuo1_1";
        }else if(_mCurStep==2){
            aniname="caozuo2_1";
        }else if(_mCurStep==3){
            aniname="caozuo3_1";
        }else if(_mCurStep==4){
            aniname="caozuo4_1";
        }else{
            // Step 5 has no slider clip, so its input is ignored.
            return;
        }

        float curtime = GetAnimLength(aniname) * numf * 2;
        setanitimeState(aniname, curtime);
        if(Mathf.Abs(numf - 0.5f) <= 0.1f){
            setanitimeState(aniname,GetAnimLength(aniname));

            SetObjActive(circleUI,false);
            _usercaozuo=false;
            
            // Each finished step lights one more highlight: fx3, fx4, fx1 and fx5 after steps 1 to
            // 4. They stay lit until step 5 turns them all off.
            slider.Init();
            if(_mCurStep==1){
                SetMonoEnabled(fx3, true);
            }else if(_mCurStep==2){
                SetMonoEnabled(fx4, true);
            }else if(_mCurStep==3){
                SetMonoEnabled(fx1, true);
            }else if(_mCurStep==4){
                SetMonoEnabled(fx5, true);
            }else{
                return;
            }
            
            _mCurStep++;
            SetObjActive(btns,true);

            // Entering step 3 brings back btn1 and hides btn5, and step 4 shows btn5 again.
            if(_mCurStep==3){
                SetObjActive(btn1.gameObject,true);
                SetObjActive(btn5.gameObject,false);
            }

            if(_mCurStep==4){                
                SetObjActive(btn5.gameObject,true);
            }
            
            if(_mCurStep==5){
                SetMonoEnabled(fx1, false);
                SetMonoEnabled(fx2, false);
                SetMonoEnabled(fx3, false);
                SetMonoEnabled(fx4, false);
                SetMonoEnabled(fx5, false);
                SetObjActive(btn1.gameObject,true);
            }
        }
    }

    /// <summary>
    /// Restarts assembly from the report panel.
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
