/*
 * Drives a demonstration scene in three modes (introduce, concept and app), each starting from
 * InitScene, which hides every part and stops animations, coroutines and the guide panel. Concept
 * steps are built by ClickBtnRight and restored by ClickBtnLeft for the same progress; step 3 runs
 * an endless coroutine that only StopAllCoroutines ends. In app mode a slider scrubs the "ding"
 * clip through DingSlider. DingDown and DingUp bracket a press, and releasing below a threshold
 * plays the clip to a computed point and writes that point back into the slider.
 */
using UnityEngine;
using DRASALOR.App;
using System.Collections.Generic;
using DRASALOR;
using DRASALOR.Core;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using DG.Tweening;

public class PotentialEnergyController : PhysicsCharacterBase
{
    public SkinnedMeshRenderer meshRenderer;
    public Material[] qiuwangM;
    public Text xijieText;
    public GameObject[] textMesh;
    public GameObject changjing1;
    public GameObject changjing2;
    public GameObject changjing3;
    public GameObject changjing4;
    public GameObject shiyanqicai;
    public GameObject shuju;
    public GameObject desk;
    public GameObject xijie;
    public GameObject heiban;
    public GameObject caozuoUI;
    public Transform caozuoTarget;
    /// <summary>
    /// Looked up in OnStart; each use tests it first, so a missing panel only skips the guide.
    /// </summary>
    private PhysicsGuidePanel _GuidePanel;
    public Slider slider;
    /// <summary>
    /// Concept progress p builds step p on top of step p-1's scene; progress 0 restarts the
    /// concept.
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
                        xijieText.text = "刻度变化";
                        // Cancels conceptstep1 so its delayed yanshi1 cannot start over yanshi2.
                        StopAllCoroutines();
                        SetObjActive(desk, true);
                        SetObjActive(changjing1, false);
                        SetObjActive(changjing4, true);
                        SetObjActive(xijie, true);
                        PlayAnim("yanshi2", 0.5f, PlayMode.StopSameLayer);
                        DOShowCharacter(1);
                        break;
                    case 2:
                        StopAnim("yanshi2");
                        // Resets yanshi2 after stopping it, so a later replay starts from its
                        // first frame.
                        ResetAnim("yanshi2");
                        PlayAnim("yanshi3", 0.5f, PlayMode.StopSameLayer);
                        break;
                    case 3:
                        SetObjActive(changjing4, false);
                        xijieText.text = "球拍侧面";
                        SetObjActive(changjing3, true);
                        DOShowCharacter(changjing3.transform, 1);
                        // Ensures only one conceptstep4 loop runs, otherwise two loops would
                        // alternate the material out of step.
                        StopAllCoroutines();
                        StartCoroutine(conceptstep4());
                        break;
                    case 4:
                        // Ends the conceptstep4 loop. yanshi4 is stopped separately because
                        // stopping the coroutine does not stop a clip it started.
                        StopAllCoroutines();
                        SetObjActive(changjing3, false);
                        SetObjActive(xijie, false);
                        SetObjActive(shiyanqicai, true);
                        StopAnim("yanshi4");
                        PlayAnim("yanshi5", 0.36f, PlayMode.StopSameLayer);
                        DOShowCharacter(shiyanqicai.transform, 1);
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
    /// For each concept progress p this restores the scene ClickBtnRight built for the same p;
    /// progress 4 rebuilds from InitScene.
    /// </summary>
    protected override void ClickBtnLeft(BtnState btnState, int progress)
    {
        switch (btnState)
        {
            case BtnState.Introduce:
                ClickIntroduce();
                DOShowCharacter(1);
                break;
            case BtnState.Concept:
                switch (progress)
                {
                    case 0:
                        ClickConcept();
                        break;
                    case 1:
                        StopAnim("yanshi3");
                        ResetAnim("yanshi3");
                        PlayAnim("yanshi2", 0.5f, PlayMode.StopSameLayer);
                        break;
                    case 2:
                        StopAllCoroutines();
                        SetObjActive(changjing3, false);
                        SetObjActive(changjing4, true);
                        xijieText.text = "刻度变化";
                        StopAnim("yanshi4");
                        PlayAnim("yanshi3", 0.5f, PlayMode.StopSameLayer);
                        break;
                    case 3:
                        xijieText.text = "球拍侧面";
                        SetObjActive(shiyanqicai, false);
                        SetObjActive(changjing3, true);
                        SetObjActive(xijie, true);
                        StopAnim("yanshi5");
                        // Stopped before restarting so returning to step 3 never runs two material
                        // loops.
                        StopAllCoroutines();
                        StartCoroutine(conceptstep4());
                        DOShowCharacter(changjing3.transform, 1);
                        break;
                    case 4:
                        InitScene();
                        SetObjActive(shiyanqicai, true);
                        SetObjActive(desk, true);
                        PlayAnim("yanshi5", 0.36f, PlayMode.StopSameLayer);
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
        SetObjActive(changjing2, true);
        SetObjActive(desk, true);
        SetObjActive(heiban, true);
        StartCoroutine(startAction());
    }

    /// <summary>
    /// Shows textMesh for 6 s, then plays start and waits its length divided by 0.36 (a 0.9 s clip
    /// gives 2.5 s) before showing shuju.
    /// </summary>
    IEnumerator startAction()
    {
        SetObjsActive(textMesh, true);
        yield return new WaitForSeconds(6f);
        SetObjsActive(textMesh, false);
        PlayAnim("start", 0.36f, PlayMode.StopSameLayer);
        yield return new WaitForSeconds(GetAnimLength("start")/0.36f);
        SetObjActive(shuju, true);
    }
    protected override void ClickConcept()
    {
        InitScene();
        SetObjActive(changjing1, true);
        StartCoroutine(conceptstep1());
        DOShowCharacter(1);
    }
    IEnumerator conceptstep1()
    {
        float delaytime = 1f;
        yield return new WaitForSeconds(delaytime);
        PlayAnim("yanshi1", 0.36f, PlayMode.StopSameLayer);
    }

    /// <summary>
    /// Loops until StopAllCoroutines: plays yanshi4 forward with qiuwangM[0], switches to
    /// qiuwangM[1] 0.3 s before the end, then plays backward from the end for 0.3 s. It restores
    /// qiuwangM[0] and pauses 2 s before repeating, so qiuwangM needs at least two entries.
    /// </summary>
    IEnumerator conceptstep4() {
        while (true)
        {
            meshRenderer.material = qiuwangM[0];
            SetAnimTime("yanshi4",0);
            float time = GetAnimLength("yanshi4")/0.36f;
            PlayAnim("yanshi4", 0.36f, PlayMode.StopSameLayer);
            // With a 1.8 s clip, time is 5 s, so the material switches after 4.7 s.
            yield return new WaitForSeconds(time-0.3f);
            meshRenderer.material = qiuwangM[1];
            yield return new WaitForSeconds(0.3f);
            SetAnimTime("yanshi4",GetAnimLength("yanshi4"));
            PlayAnim("yanshi4", -0.36f, PlayMode.StopSameLayer);
            yield return new WaitForSeconds(0.3f);
            meshRenderer.material = qiuwangM[0];
            yield return new WaitForSeconds(2f);
        }
    }




    /// <summary>
    /// Poses "ding" on its last frame to match slider value 1, then points the guide panel at
    /// caozuoTarget with a 160-unit horizontal offset.
    /// </summary>
    protected override void ClickApp()
    {
        InitScene();
        SetObjActive(shiyanqicai, true);
        SetObjActive(desk, true);
        SetObjActive(caozuoUI, true);
        DOShowCharacter(1);
        setanitimeState("ding", GetAnimLength("ding"));
        slider.value = 1;
        if (_GuidePanel)
            _GuidePanel.OpenPanel(caozuoTarget, new Vector2(160, 0));

    }

    protected override void OpenAnimEnd()
    {
        ClickIntroduce();
    }

    protected override void OnStart()
    {
        _GuidePanel = GetUIViewT<PhysicsGuidePanel>(UIPanelName.GuidePanel);
        InitScene();
        SetObjActive(changjing2, true);
        SetObjActive(desk, true);
    }

    /// <summary>
    /// Besides hiding objects and stopping playback, this closes the guide and re-arms the
    /// low-value tip by clearing tipFlag.
    /// </summary>
    private void InitScene()
    {
        SetObjActive(xijie, false);
        SetObjActive(changjing1, false);
        SetObjActive(changjing4, false);
        SetObjActive(changjing2, false);
        SetObjActive(changjing3, false);
        SetObjsActive(textMesh, false);
        SetObjActive(shiyanqicai, false);
        SetObjActive(desk, false);
        SetObjActive(heiban, false);
        SetObjActive(shuju, false);
        SetObjActive(caozuoUI, false);

        StopAllAnim();
        StopAllCoroutines();
        ResetAllAnim();
        ResetAnim("start");
        CancelInvoke();
        if (_GuidePanel)
            _GuidePanel.ClosePanel();
        tipFlag = false;
    }
    /// <summary>
    /// Disables swipe and pinch for the duration of a press; DingUp re-enables them on release.
    /// </summary>
    public void DingDown(PointerEventData e)
    {
        if (_GuidePanel)
            _GuidePanel.ClosePanel();
        DisableSwipeAndPinch();
    }
    /// <summary>
    /// Slider values below this count as pulled far enough: DingSlider shows a tip and DingUp
    /// starts playback.
    /// </summary>
    private float anivalue = 0.206f;
    /// <summary>
    /// On release below anivalue this picks a target fraction prevIndex from the slider band. For
    /// value 0, prevIndex is 1. For 0.165 &lt; v &lt; 0.18 it is 1 - v - 0.49 (0.17 gives 0.34);
    /// for 0.15 &lt; v ≤ 0.165 it is 1 - v - 0.4 (0.16 gives 0.44). For v ≤ 0.15 it is 1 - v - 0.22
    /// (0.1 gives 0.68). Values from 0.18 to below 0.206 keep prevIndex equal to v, which makes the
    /// duration zero.
    /// </summary>
    public void DingUp(PointerEventData e)
    {
        if (slider.value < anivalue)
        {
            float animLength;
            float prevIndex;
            animLength = GetAnimLength("ding");
            prevIndex = slider.value;
            if (slider.value == 0)
            {
                prevIndex = 1;
            }
            else if (.165f < prevIndex && prevIndex < 0.18f)
            {
                prevIndex = 1 - slider.value - .49f;
            }
            else if (.15f < prevIndex && prevIndex <= 0.165f)
            {
                prevIndex = 1 - slider.value - 0.4f;

            }
            else if (prevIndex <= 0.15f)
            {
                prevIndex = 1 - slider.value - 0.22f;
            }
            // With a 2 s clip and v = 0.17, endTime is 0.68 and startTime is 0.34, so playback
            // runs for 0.34 s.
            float endTime = prevIndex * animLength;
            float startTime=slider.value*animLength;
            Debug.Log("start: "+startTime+"   end: "+(endTime-startTime));
            StartCoroutine(caozuoupani(startTime,endTime-startTime,prevIndex));
            // The pad stays hidden while caozuoupani plays and is shown again when it ends.
            SetObjActive(caozuoUI, false);
            
        }
        EnableSwipeAndPinch();
        tipFlag = false;
    }

    /// <summary>
    /// Plays "ding" from startTime, waits stopTime seconds, stops the clip, then moves the slider
    /// to endV so the slider matches the reached pose.
    /// </summary>
    IEnumerator caozuoupani(float startTime,float stopTime,float endV) { 
        PlayAnimSetTime("ding", startTime);
        yield return new WaitForSeconds(stopTime);
        StopAnim("ding");
        slider.value = endV;
        SetObjActive(caozuoUI, true);
    }

    /// <summary>
    /// Makes the low-value tip show once per drag: it is set when the tip opens and cleared above
    /// 0.5, on release, and in InitScene.
    /// </summary>
    bool tipFlag;
    /// <summary>
    /// Maps the slider value f in 0..1 to a time in the "ding" clip and freezes the pose there, so
    /// 0.5 on a 2 s clip shows the 1 s frame.
    /// </summary>
    public void DingSlider(float f)
    {
        Debug.Log("f:" + f);
        if (f < anivalue && !tipFlag)
        {
            OpenUIView(UIPanelName.TipPanel, 0);
            tipFlag = true;
        }
        if (f > 0.5f)
        {
            tipFlag = false;
        }
        setanitimeState("ding", GetAnimLength("ding") * f);
    }

    /// <summary>
    /// Plays the clip, sets its time, enables it and samples it so the pose applies at once, then
    /// disables it so it stays frozen at curtime.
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
}
