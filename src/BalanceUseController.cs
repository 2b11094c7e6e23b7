/*
 * Drives a balance-scale lesson with three modes: an introduction, a concept walkthrough stepped
 * by the left and right buttons, and an interactive app mode. Every mode entry first calls
 * InitScene, which hides objects, turns off highlights, stops coroutines, animations and pending
 * Invokes, and clears the weight-selection state. Most steps pose a "<clip>Reset" animation at its
 * end frame and then play the clip. App mode runs a fixed chain. The main slider scrubs one clip,
 * the circle slider scrubs another, and dragging the beaker onto the pan leads to triggerIn.
 * Weights are then chosen in order through toggleChanged, and a second slider whose release at 10
 * schedules success and the report panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using HedgehogTeam.EasyTouch;
using HighlightPlus;
using DRASALOR.App;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class BalanceUseController : ChemistryCharacterBase
{
    public GameObject[] shiyanObjs;
    public GameObject mukuaiObj;
    public GameObject shaobeiObj;
    public GameObject operateUI;

    public GameObject yanshi2Frame;
    public GameObject yanshi3Frame;
    public GameObject yanshi5Frame;
    public GameObject yanshi3Frame_contentPic;
    public GameObject yanshi3Frame_contentText;

    public GameObject xuxianRedAni;
    public GameObject arrowRedAni;

    public GameObject freamcaozuo3;
    public GameObject freamcaozuo1;
    public GameObject CameraCaozuo1;

    public Transform guideTarget;

    public Slider slider;
    public Slider slideryouma2;
    public CircleSlider circleSlider;

    /// <summary>
    /// True only after ClickApp; InitScene clears it. The yanshi3 clip-end callback reads it to
    /// keep the picture content visible in app mode.
    /// </summary>
    bool _isIncaozuo;
    public PhysicsGuidePanel _GuidePanel;

    //壶口拖拽
    public QuickDrag quickDrag;

    public AudioClip errorClip;

    public BalanceExtendUI famaBtn;
    /// <summary>
    /// Weights placed so far in app mode. Its Count is the step index toggleChanged uses (0 to 4).
    /// Removals through famafq are not added.
    /// </summary>
    List<Toggle> curSelectToggle;
    //用来判断开始是否符合条件
    bool _isFangzhi200;
    /// <summary>
    /// Set when a second 20 toggle is taken at step 3; from then on, only the 10g removal or the
    /// final weight is accepted.
    /// </summary>
    bool _isFangzhi20_2;
    /// <summary>
    /// Set by the 10g removal and required before the final "5gfang" placement is accepted.
    /// </summary>
    bool _isFangzhi10;

    public HighlightEffect[] fx1, fx3;
    public HighlightEffect fx2, fx4, fx5, fx6, fx7, fx8, fx9, fx_shikuai, fx_shaobei;

    public GameObject fix200g, fix10g;

    public GameObject[] fixyoumaRedFlag;

    /// <summary>
    /// Advances the concept walkthrough. Each progress value hides the previous step's frame, poses
    /// the step's reset clip at its end, and plays the step's clip.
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
                        // Cuts off showHighLightEffectOneByOne, started by ClickConcept, so its
                        // highlights and TagPanel do not appear during later steps.
                        StopAllCoroutines();

                        hideAllLightFx();

                        SetObjsActive(fixyoumaRedFlag, true);

                        CloseUIView(UIPanelName.TagPanel);

                        setanitimeState("yanshi2Reset", GetAnimLength("yanshi2Reset"));
                        PlayAnim("yanshi2", 0.36f);

                        SetObjActive(mukuaiObj, true);

                        
                        break;
                    case 2:
                        SetObjsActive(fixyoumaRedFlag, false);
                        SetObjActive(yanshi2Frame, false);
                        SetObjActive(yanshi3Frame, true);
                        SetObjActive(yanshi3Frame_contentPic, true);
                        SetObjActive(yanshi3Frame_contentText, false);
                        setanitimeState("yanshi3Reset", GetAnimLength("yanshi3Reset"));
                        PlayAnim("yanshi3", 0.36f);

                        break;
                    case 3:
                        SetObjActive(yanshi3Frame, false);
                        SetObjsActive(shiyanObjs, true);

                        setanitimeState("yanshi4Reset", GetAnimLength("yanshi4Reset"));
                        PlayAnim("yanshi4", 0.48f);

                        // Runs the timed beaker and block highlights alongside the yanshi4 clip;
                        // cases 1 and 4 stop it with StopAllCoroutines.
                        StartCoroutine(yanshi4Step());

                        break;
                    case 4:

                        // Leaving step 3 mid-sequence: stop yanshi4Step and force its two
                        // highlights off, since the coroutine may have left them on.
                        StopAllCoroutines();
                        SetMonoEnabled(fx_shaobei, false);
                        SetMonoEnabled(fx_shikuai, false);
                        setanitimeState("yanshi5Reset", GetAnimLength("yanshi5Reset"));
                        PlayAnim("yanshi5", 0.36f);
                        

                        break;

                    case 5:
                        SetObjActive(yanshi5Frame, false);
                        setanitimeState("yanshi6Reset", GetAnimLength("yanshi6Reset"));
                        PlayAnim("yanshi6", 0.618f);
                        

                        break;
                }
                break;
            case BtnState.App:
                ClickApp();
                break;
        }
    }

    /// <summary>
    /// Steps the walkthrough backward. Each case restores the state the matching forward step would
    /// have, undoing what the later step showed.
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
                        SetObjActive(yanshi3Frame, false);

                        SetObjsActive(fixyoumaRedFlag, true);

                        setanitimeState("yanshi2Reset", GetAnimLength("yanshi2Reset"));
                        PlayAnim("yanshi2", 0.36f);

                        SetObjActive(mukuaiObj, true);

                        break;
                    case 2:
                        // Returning from step 3 removes the apparatus and stops yanshi4Step before
                        // redisplaying the step-2 frame.
                        SetObjsActive(shiyanObjs, false);
                        StopAllCoroutines();
                        SetMonoEnabled(fx_shaobei, false);
                        SetMonoEnabled(fx_shikuai, false);
                        SetObjActive(yanshi3Frame, true);
                        SetObjActive(yanshi3Frame_contentPic, true);
                        SetObjActive(yanshi3Frame_contentText, false);
                        setanitimeState("yanshi3Reset", GetAnimLength("yanshi3Reset"));
                        PlayAnim("yanshi3", 0.36f);

                        break;
                    case 3:
                        SetObjActive(yanshi5Frame, false);
                        SetObjsActive(shiyanObjs, true);

                        setanitimeState("yanshi4Reset", GetAnimLength("yanshi4Reset"));
                        PlayAnim("yanshi4", 0.48f);

                        StartCoroutine(yanshi4Step());

                        break;
                    case 4:

                        setanitimeState("yanshi5Reset", GetAnimLength("yanshi5Reset"));
                        PlayAnim("yanshi5", 0.36f);
                        

                        break;

                    case 5:
                        // Going back to step 5 resets the whole scene first, so the frames and
                        // objects from step 5 onward are hidden before yanshi6 is posed and
                        // played.
                        InitScene();
                        setanitimeState("yanshi6Reset", GetAnimLength("yanshi6Reset"));
                        PlayAnim("yanshi6", 0.618f);
                        

                        break;
                }
                break;
        }
    }

    protected override void ClickIntroduce()
    {
        InitScene();
        CloseUIView(UIPanelName.TagPanel);
        CloseUIView(UIPanelName.ShowPanel);
        _GuidePanel.ClosePanel();
        // Poses the "start" clip at its last frame without playing it, leaving the scene in its
        // opening layout.
        setanitimeState("start",GetAnimLength("start"));
        
    }

    protected override void ClickConcept()
    {
        InitScene();
        CloseUIView(UIPanelName.ShowPanel);
        _GuidePanel.ClosePanel();
        setanitimeState("start", GetAnimLength("start"));
        
        // Starts the 14.2 s highlight tour, which ends by opening the tag panel.
        StartCoroutine(showHighLightEffectOneByOne());
    }

    /// <summary>
    /// Enters the interactive mode. The main slider is set to maxValue, which scrubs caozuo1_youma
    /// to time 0, and the second slider is set to 0 while still hidden.
    /// </summary>
    protected override void ClickApp()
    {

        InitScene();
        _isIncaozuo = true;
        CloseUIView(UIPanelName.TagPanel);
        SetObjActive(operateUI, true);
        SetObjActive(freamcaozuo1, true);
        SetObjActive(CameraCaozuo1, true);
        SetObjActive(slider.gameObject, true);

        SetObjActive(shaobeiObj, true);

        SetObjActive(xuxianRedAni, true);
        SetObjActive(arrowRedAni, true);
        SetObjActive(yanshi3Frame, true);
        SetObjActive(yanshi3Frame_contentPic, true);
        SetObjActive(yanshi3Frame_contentText, false);

        // Circle slider state is reset here, but its parent stays hidden until youmaSlide reaches
        // 0.
        circleSlider.Init();
        setanitimeState("caozuoReset", GetAnimLength("caozuoReset"));
        slider.value = slider.maxValue;
        slideryouma2.value = 0;
    }

    protected override void OpenAnimEnd()
    {
        ClickIntroduce();
    }

    /// <summary>
    /// Wires the drag, clip-end and slider callbacks once; the mode methods only change visibility
    /// and animation state.
    /// </summary>
    protected override void OnStart()
    {
        quickDrag.onDragStart.AddListener(shaobeiDragStart);

        InitScene();
        // Each frame appears only when its clip finishes, so the text panel for a step is not
        // visible while the clip runs.
        m_Animation.AddClipEndCallback("yanshi2", () =>
        {
            SetObjActive(yanshi2Frame, true);

        }).AddClipEndCallback("yanshi3", () =>
        {
            // In app mode, yanshi3 is scrubbed by luomuSlide and the picture content must stay
            // shown, so the text swap is skipped.
            if (_isIncaozuo)
                return;
            SetObjActive(yanshi3Frame_contentText, true);
            SetObjActive(yanshi3Frame_contentPic, false);

        }).AddClipEndCallback("yanshi5", () =>
        {
            SetObjActive(yanshi5Frame, true);
        });


        slider.onValueChanged.AddListener(youmaSlide);
        circleSlider.onValueChanged.AddListener(luomuSlide);
        
        slideryouma2.onValueChanged.AddListener(youmaSlide2);
    }

    /// <summary>
    /// Resets everything the three modes can change, so any mode can be entered from any state.
    /// </summary>
    void InitScene()
    {
        _isIncaozuo = false;
        
        SetObjsActive(shiyanObjs, false);
        SetObjActive(mukuaiObj, false);

        SetObjActive(xuxianRedAni, false);
        SetObjActive(arrowRedAni, false);

        SetObjsActive(fixyoumaRedFlag, false);

        SetObjActive(circleSlider.transform.parent.gameObject, false);
        SetObjActive(operateUI, false);
        
        SetObjActive(yanshi2Frame, false);
        SetObjActive(yanshi3Frame, false);
        SetObjActive(yanshi5Frame, false);


        SetObjActive(fix200g, true);
        SetObjActive(fix10g, true);


        SetMonoEnabled(fx_shaobei, false);
        SetMonoEnabled(fx_shikuai, false);

        //壶口拖拽
        SetMonoEnabled(quickDrag, false);

        SetObjActive(famaBtn.gameObject, false);
        SetObjActive(slideryouma2.gameObject, false);

        hideAllLightFx();
        // Animations are stopped and reset, and coroutines and Invokes are cancelled, so a
        // highlight tour, yanshi4Step, successResetObj or a pending success cannot fire after a
        // mode change.
        StopAllAnim();
        StopAllCoroutines();
        ResetAllAnim();
        ResetAnim("start");
        CancelInvoke();

        // triggerIn turns this outline red on a wrong drop; this restores it.
        fx1[1].outlineColor = Color.green;
        // The beaker stays non-clickable until luomuSlide finishes the circle-slider step.
        shaobeiObj.GetComponent<BoxCollider>().enabled = false;

        // reset=true turns every weight toggle back on, makes it interactable again, and sets it
        // off.
        enableAllToggle(true, true);
        curSelectToggle = new List<Toggle>();
        _isFangzhi200 = false;
        _isFangzhi20_2 = false;
        _isFangzhi10 = false;


        SetObjActive(freamcaozuo3, false);
        SetObjActive(freamcaozuo1, false);
        SetObjActive(CameraCaozuo1, false);
    }

    /// <summary>
    /// Shows a clip frozen at a given time. It plays the clip, sets the time, enables the state,
    /// samples once to apply the pose, then disables the state so it does not keep advancing.
    /// Passing the clip length poses the last frame.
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
    /// Lights the highlight groups one at a time after a 7.6 s delay, turning each off before the
    /// next. The hold times add to 6.6 s, so TagPanel opens 14.2 s after the start.
    /// </summary>
    IEnumerator showHighLightEffectOneByOne()
    {
        yield return new WaitForSeconds(7.6f);

        SetMonosEnabled(fx1, true);

        yield return new WaitForSeconds(0.7f);

        SetMonosEnabled(fx1, false);
        SetMonoEnabled(fx2, true);

        yield return new WaitForSeconds(0.6f);

        SetMonoEnabled(fx2, false);
        SetMonosEnabled(fx3, true);

        yield return new WaitForSeconds(1f);

        SetMonosEnabled(fx3, false);
        SetMonoEnabled(fx4, true);

        yield return new WaitForSeconds(0.9f);

        SetMonoEnabled(fx4, false);
        SetMonoEnabled(fx5, true);

        yield return new WaitForSeconds(0.7f);

        SetMonoEnabled(fx5, false);
        SetMonoEnabled(fx6, true);

        yield return new WaitForSeconds(0.7f);

        SetMonoEnabled(fx6, false);
        SetMonoEnabled(fx7, true);

        yield return new WaitForSeconds(0.7f);

        SetMonoEnabled(fx7, false);
        SetMonoEnabled(fx8, true);

        yield return new WaitForSeconds(0.4f);

        SetMonoEnabled(fx8, false);
        SetMonoEnabled(fx9, true);

        yield return new WaitForSeconds(0.9f);

        SetMonoEnabled(fx9, false);

        OpenUIView(UIPanelName.TagPanel);
    }

    void hideAllLightFx()
    {
        SetMonosEnabled(fx1, false);
        SetMonoEnabled(fx2, false);
        SetMonosEnabled(fx3, false);
        SetMonoEnabled(fx4, false);
        SetMonoEnabled(fx5, false);
        SetMonoEnabled(fx6, false);
        SetMonoEnabled(fx7, false);
        SetMonoEnabled(fx8, false);
        SetMonoEnabled(fx9, false);
    }

    /// <summary>
    /// Highlights the beaker and block together for 3 s, hides them for 5.6 s, then highlights only
    /// the beaker for 4.8 s, 13.4 s in total.
    /// </summary>
    IEnumerator yanshi4Step()
    {
        SetMonoEnabled(fx_shaobei, true);
        SetMonoEnabled(fx_shikuai, true);

        yield return new WaitForSeconds(3f);

        SetMonoEnabled(fx_shaobei, false);
        SetMonoEnabled(fx_shikuai, false);

        yield return new WaitForSeconds(5.6f);

        SetMonoEnabled(fx_shaobei, true);

        yield return new WaitForSeconds(4.8f);

        SetMonoEnabled(fx_shaobei, false);

    }
    /// <summary>
    /// Scrubs caozuo1_youma as the slider decreases. curtime = length / 10 × (maxValue − value);
    /// for example, with maxValue 10, length 2 s and value 7, the pose is at 0.6 s.
    /// </summary>
    private void youmaSlide(float numf)
    {
        float curtime = GetAnimLength("caozuo1_youma") / 10f * (slider.maxValue - numf);
        setanitimeState("caozuo1_youma", curtime);

        // Reaching exactly 0 ends this step: the slider and its camera are hidden, and the circle
        // slider is shown with the fx3 highlights.
        if (numf == 0)
        {
            SetObjActive(arrowRedAni, false);
            SetObjActive(slider.gameObject, false);
            SetObjActive(freamcaozuo1, false);
            SetObjActive(CameraCaozuo1, false);
            SetObjActive(circleSlider.transform.parent.gameObject, true);

            SetMonosEnabled(fx3, true);
        }
        
    }

    /// <summary>
    /// Scrubs caozuo2_youma in step with the value (length / 10 × value). Any movement cancels a
    /// success already scheduled by sliderPointUp.
    /// </summary>
    private void youmaSlide2(float numf)
    {
        CancelInvoke("success");
        float curtime = GetAnimLength("caozuo2_youma") / 10f * numf;
        setanitimeState("caozuo2_youma", curtime);
    }

    /// <summary>
    /// Called on pointer release; success is scheduled only when the value is exactly 10, and it
    /// fires 2 s later unless the slider moves again.
    /// </summary>
    public void sliderPointUp()
    {
        if(slideryouma2.value==10)
        {
            Invoke("success", 2f);
        }
    }

    void success()
    {
        SwitchAppTxt(2);
        SetObjActive(freamcaozuo3, true);
        SetObjActive(yanshi3Frame, false);
        SetObjActive(slideryouma2, false);
        SetObjActive(fix10g, false);
        // Starts the timed reset that ends with the report panel.
        StartCoroutine(successResetObj());
    }

    /// <summary>
    /// Waits 20.88 s, plays resetCaozuo, then waits that clip's length plus 3 s before opening
    /// ShowPanel.
    /// </summary>
    IEnumerator successResetObj()
    {
        yield return new WaitForSeconds(20.88f);

        SetObjActive(freamcaozuo3,false);

        PlayAnim("resetCaozuo");

        yield return new WaitForSeconds(GetAnimLength("resetCaozuo") + 3f);

        OpenUIView(UIPanelName.ShowPanel);
    }

    /// <summary>
    /// Folds the circle value so 0.5 is the peak. For example, 0.7 becomes 0.3 and scrubs yanshi3
    /// to 0.6 × its length.
    /// </summary>
    private void luomuSlide(float numf)
    {
        if(numf>0.5f)
        {
            numf = 1 - numf;
        }
        float curtime = GetAnimLength("yanshi3") * numf * 2;
        setanitimeState("yanshi3", curtime);
        // Completes for raw values from 0.4 to 0.6. For example, 0.6 folds to 0.4 and gives |0.4 −
        // 0.5| = 0.1. This hides the circle slider and enables beaker dragging, its collider, the
        // fx1 highlight and the guide.
        if (Mathf.Abs(numf - 0.5f) <= 0.1f)
        {
            PlayAnim("yanshi4Reset");
            SetObjActive(circleSlider.transform.parent.gameObject, false);
            SetObjActive(yanshi3Frame, false);
            SetObjActive(xuxianRedAni, false);

            SetMonosEnabled(fx3, false);

            SetObjActive(_GuidePanel.gameObject, true);

            SwitchAppTxt(1);

            SetMonosEnabled(fx1, true);
            SetMonoEnabled(quickDrag, true);
            shaobeiObj.GetComponent<BoxCollider>().enabled = true;

            _GuidePanel.OpenPanel(guideTarget, new Vector2(-120, 40));

            

        }
    }

    private void shaobeiDragStart(Gesture s)
    {
        // Sets the beaker's local Y to a fixed value as the drag begins, keeping X and Z, and
        // removes the guide hint.
        shaobeiObj.transform.localPosition = new Vector3(shaobeiObj.transform.localPosition.x, 0.0084f, shaobeiObj.transform.localPosition.z);
        _GuidePanel.ClosePanel();
    }

    /// <summary>
    /// Handles the beaker drop. right=true ends dragging and starts the weight step; false shows
    /// tip 0, plays the error sound and turns the highlight outline red.
    /// </summary>
    void triggerIn(bool right)
    {
        if (right)
        {
            SetMonosEnabled(fx1, false);
            //禁用壶口拖拽
            SetMonoEnabled(quickDrag, false);
            EnableSwipeAndPinch();

            OpenUIView(UIPanelName.TipPanel, 1);
            // The collider is disabled so the placed beaker cannot be dragged or triggered again.
            shaobeiObj.GetComponent<BoxCollider>().enabled = false;
            setanitimeState("caozuo2_shaobeiReset",GetAnimLength("caozuo2_shaobeiReset"));
            PlayAnim("caozuo2_shaobei");
            SetObjActive(famaBtn.gameObject, true);
        }
        else
        {
            OpenUIView(UIPanelName.TipPanel, 0);
            PlayOtherEffectMusic(errorClip, false);
            fx1[1].outlineColor = Color.red;
        }
    }

    /// <summary>
    /// With reset=false, only toggles that are still interactable have enabled set. Used weights,
    /// whose interactable is false, stay locked when controls are re-enabled after an animation.
    /// </summary>
    void enableAllToggle(bool enable,bool reset)
    {
        var _allToggle = famaBtn.GetComponentsInChildren<Toggle>(true);
        foreach (var item in _allToggle)
        {
            if (reset)
            {
                item.enabled = true;
                item.interactable = true;
                item.isOn = false;
            }
            else
            {
                if (item.interactable)
                {
                    item.enabled = enable;
                }
            }
        }
    }
    
    /// <summary>
    /// Enforces the weight order by name. First "200" (removal), then "100", "50" and "20"
    /// (placements, Count 1 to 3), then a second "20" (removal), then "10g" (removal), then any
    /// other toggle as the final "5gfang" (Count 4). A wrong choice is switched back off with tip
    /// 2. Turning a toggle off does nothing.
    /// </summary>
    void toggleChanged(TestSolidMassToggleParam param)
    {
        string toggleName = param.name;
        bool isOn = param.change;
        Toggle _toggle = param.toggle;
        if (isOn)
        {
            // At Count 0, the 200 removal must come first and adds nothing to the list, so the
            // step stays 0 until the 100 weight is placed.
            if (curSelectToggle.Count == 0)
            {
                //5g法码放置开始未放减去200g的砝码
                if (!_isFangzhi200)
                {
                    if (toggleName.Contains("200"))
                    {
                        _isFangzhi200 = true;
                        StartCoroutine(famafq(_toggle, "200gfangqu"));
                    }
                    else
                    {
                        _toggle.isOn = false;
                        OpenUIView(UIPanelName.TipPanel, 2);
                    }
                }
                else//减去100g
                {
                    if (toggleName.Contains("100"))
                    {
                        StartCoroutine(famafang(_toggle, "100gfang"));
                        curSelectToggle.Add(_toggle);
                    }
                    else
                    {
                        _toggle.isOn = false;
                        OpenUIView(UIPanelName.TipPanel, 2);
                    }
                }
                return;
            }
            else
            {
                //放置100g沙码
                if(toggleName.Contains("100"))
                {
                    _toggle.isOn = false;
                    _toggle.interactable = false;
                    OpenUIView(UIPanelName.TipPanel, 3);
                    return;
                }
                //放置50g
                if (curSelectToggle.Count == 1)
                {
                    if (toggleName.Contains("50"))
                    {
                        curSelectToggle.Add(_toggle);
                        StartCoroutine(famafang(_toggle, "50gfang"));
                    }
                    else
                    {
                        _toggle.isOn = false;
                        OpenUIView(UIPanelName.TipPanel, 2);
                    }

                    return;
                }
                else if (curSelectToggle.Count == 2)
                {
                    if (toggleName.Contains("20"))
                    {
                        StartCoroutine(famafang(_toggle, "20gfang"));
                        curSelectToggle.Add(_toggle);
                    }
                    else
                    {
                        _toggle.isOn = false;
                        OpenUIView(UIPanelName.TipPanel, 2);
                    }

                    return;
                }
                else if (curSelectToggle.Count == 3)
                {
                    if (!_isFangzhi20_2)
                    {
                        //取下整兵20g
                        if (toggleName.Contains("20"))
                        {
                            _isFangzhi20_2 = true;
                            StartCoroutine(famafq(_toggle, "20gfangqu"));
                        }
                        else
                        {
                            _toggle.isOn = false;
                            OpenUIView(UIPanelName.TipPanel, 2);
                        }
                    }
                    else
                    {
                        if(toggleName.Contains("10g"))
                        {
                            _isFangzhi10 = true;
                            StartCoroutine(famafq(_toggle, "10gfangqu"));
                        }
                        else
                        {
                            // Any toggle other than "10g" is accepted as the final weight only
                            // after the 10g removal.
                            if (_isFangzhi10)
                            {
                                StartCoroutine(famafang(_toggle, "5gfang"));

                                curSelectToggle.Add(_toggle);
                            }
                            else
                            {
                                _toggle.isOn = false;
                                OpenUIView(UIPanelName.TipPanel, 2);
                            }
                            
                        }
                    }
                    return;
                }
                else
                {
                    // After the fourth placement (Count 4), every further selection is refused and
                    // locked.
                    _toggle.isOn = false;
                    _toggle.interactable = false;
                    OpenUIView(UIPanelName.TipPanel, 3);
                }
            }

        }
    }

    /// <summary>
    /// Plays a removal clip with the second argument 0.5 while all toggles are held disabled. dur
    /// is length / 0.5; for example, a 2 s clip gives tip 3 at 2 s and toggles back at 4 s. The
    /// chosen toggle is then turned off and locked. For the 200 removal, fix200g is shown during
    /// the clip and hidden after it.
    /// </summary>
    IEnumerator famafq(Toggle t,string incaozuoname)
    {
        if(incaozuoname== "200gfangqu")
        {
            SetObjActive(fix200g, true);
        }
        PlayAnim(incaozuoname, 0.5f);
        enableAllToggle(false,false);
        float dur = GetAnimLength(incaozuoname) / 0.5f;
        yield return new WaitForSeconds(dur / 2f);
        
        OpenUIView(UIPanelName.TipPanel, 3);
        yield return new WaitForSeconds(dur / 2f);
        enableAllToggle(true,false);
        t.isOn = false;
        t.interactable = false;
        if (incaozuoname == "200gfangqu")
        {
            SetObjActive(fix200g, false);
        }
    }
    
    /// <summary>
    /// Plays a placement clip with the second argument 0.36 and waits length / 0.36 before
    /// re-enabling toggles and locking this one. After "5gfang", the weight panel closes and the
    /// second slider appears.
    /// </summary>
    IEnumerator famafang(Toggle t,string incaozuoname)
    {
        PlayAnim(incaozuoname, 0.36f);
        enableAllToggle(false,false);
        var time = GetAnimLength(incaozuoname) / 0.36f;
        yield return new WaitForSeconds(time);
        enableAllToggle(true,false);
        t.interactable = false;
        if(incaozuoname== "5gfang")
        {
            famaBtn.close();
            SetObjActive(famaBtn.gameObject,false);
            SetObjActive(slideryouma2.gameObject, true);
            SetObjActive(yanshi3Frame, true);
        }

    }
    /// <summary>
    /// Closes the report and restarts app mode from a full reset.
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
