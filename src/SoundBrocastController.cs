/*
 * Runs a stepped demo. The right and left buttons move through Concept steps 0 to 4: each step
 * shows one of the changjing objects, clears the one-shot flags, and plays or freezes an
 * animation. App mode instead shows caozuoUI, whose slider scrubs "yanshi2" and sets the effect
 * volume together. OnStart registers AudioPlayCallBack on AudioMgr's progress event and adds the
 * timed animation events. The callback starts the yanshi1, yanshi2 and yanshi4 coroutines once
 * narration passes set thresholds. InitScene is the shared reset run by the Introduce, Concept and
 * App entry points, and volueTween carries any running volume fade.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DRASALOR.App;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.UI;

public class SoundBrocastController : PhysicsCharacterBase
{
    /// <summary>
    /// Scene roots for each stage. changjing1 is shown for Introduce, changjing2 for Concept steps
    /// 0 and 1 and for App, and changjing3, changjing4 and changjing5 for Concept steps 2, 3 and 4.
    /// </summary>
    public GameObject changjing1;
    public GameObject changjing2;
    public GameObject changjing3;
    public GameObject changjing4;
    public GameObject changjing5;

    public GameObject caozuoUI;

    /// <summary>
    /// True while famaExtendUIbg is scaled open. objBtnClick flips it, and InitScene closes the
    /// panel when it is set.
    /// </summary>
    bool isfamaUIExtend = false;
    Transform famaExtendUIbg;
    public Slider caozuoSlider;

    /// <summary>
    /// One-shot guards for AudioPlayCallBack, which fires repeatedly as narration advances. Every
    /// step change clears them so that re-entering a step replays its timed actions.
    /// </summary>
    bool _yanshi1Started = false;
    bool _yanshi2Started = false;
    bool _yanshi4Started = false;
    bool _drillSoundPlayed = false;

    /// <summary>
    /// Played by the two "yanshi3_1" animation events registered in OnStart, together with the
    /// "gusheng" sound.
    /// </summary>
    public ParticleSystem waveFX;
    /// <summary>
    /// Forward navigation, where progress is the step being entered. Each step case first clears
    /// the narration guards so stale progress callbacks cannot fire the previous step's actions.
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
                        _yanshi1Started = false;
                        _yanshi2Started = false;
                        _yanshi4Started = false;
                        _drillSoundPlayed = false;
                        // Killing the fade first stops naolingjianruo or naolingzengda from
                        // overwriting the 0.35 volume set on the next line.
                        if(volueTween != null)
                        {
                            volueTween.Kill();
                        }
                        SetCharacterEffectVolume(0.35f);
                        StopCharacterEffectMusic();
                        ResetAnim("yanshi1");
                        // Freezes yanshi1 at its final frame and places yanshi2 at its end, so
                        // step 1 opens on the end state of step 0.
                        setanitimeState("yanshi1", GetAnimLength("yanshi1"));
                        SetAnimTime("yanshi2", GetAnimLength("yanshi2"));
                        break;
                    case 2:
                        _yanshi1Started = false;
                        _yanshi2Started = false;
                        _yanshi4Started = false;
                        _drillSoundPlayed = false;
                        if (volueTween != null)
                        {
                            volueTween.Kill();
                        }
                        SetCharacterEffectVolume(0.35f);
                        StopCharacterEffectMusic();
                        // Stops any yanshi1Action or yanshi2Action still waiting, so they cannot
                        // play a clip over "yanshi3_1".
                        StopAllCoroutines();
                        ResetAnim("yanshi1");
                        setanitimeState("yanshi1", 0);
                        SetObjActive(changjing3, true);
                        SetObjActive(changjing2, false);
                        // Events at 0.182 and 1.009 on this clip each play "gusheng" once and fire
                        // waveFX.
                        PlayAnim("yanshi3_1", 0.36f, PlayMode.StopAll);
                        break;
                    case 3:
                        _yanshi1Started = false;
                        _yanshi2Started = false;
                        _yanshi4Started = false;
                        _drillSoundPlayed = false;
                        StopCharacterEffectMusic();
                        SetObjActive(changjing4, true);
                        SetObjActive(changjing3, false);
                        ResetAnim("yanshi1");
                        setanitimeState("yanshi1", 0);
                        break;
                    case 4:
                        _yanshi1Started = false;
                        _yanshi2Started = false;
                        _yanshi4Started = false;
                        _drillSoundPlayed = false;
                        StopCharacterEffectMusic();
                        StopAllCoroutines();
                        SetObjActive(changjing5, true);
                        SetObjActive(changjing4, false);
                        ResetAnim("yanshi1");
                        setanitimeState("yanshi1", 0);
                        // The "yanshi5" event at 3.733 plays "paishou" during this coroutine.
                        StartCoroutine(yanshi5Action());
                        break;
                }
                break;
            case BtnState.App:
                //体验教程
                ClickApp();
                break;
        }
    }

    /// <summary>
    /// Backward navigation, where progress is the step being returned to. Each case therefore also
    /// hides the changjing of the step being left, for example changjing3 when returning to step 1.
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
                        _yanshi1Started = false;
                        _yanshi2Started = false;
                        _yanshi4Started = false;
                        _drillSoundPlayed = false;
                        StopCharacterEffectMusic();
                        SetObjActive(changjing2, true);
                        SetObjActive(changjing3, false);
                        ResetAnim("yanshi1");
                        setanitimeState("yanshi1", GetAnimLength("yanshi1"));
                        SetAnimTime("yanshi2", GetAnimLength("yanshi2"));
                        break;
                    case 2:
                        _yanshi1Started = false;
                        _yanshi2Started = false;
                        _yanshi4Started = false;
                        _drillSoundPlayed = false;
                        StopCharacterEffectMusic();
                        StopAllCoroutines();
                        SetObjActive(changjing3, true);
                        SetObjActive(changjing4, false);
                        ResetAnim("yanshi1");
                        setanitimeState("yanshi1", 0f);
                        PlayAnim("yanshi3_1", 0.36f, PlayMode.StopAll);
                        break;
                    case 3:
                        _yanshi1Started = false;
                        _yanshi2Started = false;
                        _yanshi4Started = false;
                        _drillSoundPlayed = false;
                        StopCharacterEffectMusic();
                        StopAllCoroutines();
                        SetObjActive(changjing4, true);
                        SetObjActive(changjing5, false);
                        ResetAnim("yanshi1");
                        setanitimeState("yanshi1", 0f);
                        break;
                    case 4:
                        // A full InitScene hides every changjing and caozuoUI and closes the panel
                        // before only changjing5 is shown again.
                        InitScene();
                        SetObjActive(changjing5, true);
                        StartCoroutine(yanshi5Action());
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// Introduction: resets, shows changjing1 and plays "start" at half speed. The "start" events
    /// play and stop "yincha".
    /// </summary>
    protected override void ClickIntroduce()
    {
        InitScene();
        SetObjActive(changjing1, true);
        StartCoroutine(this.startAction());
    }

    /// <summary>
    /// Concept step 0 freezes "start" and "yanshi1" at frame 0 and loops "naozhong". yanshi1 itself
    /// plays later, when the "Concept0" narration progress reaches 7 in AudioPlayCallBack.
    /// </summary>
    protected override void ClickConcept()
    {
        InitScene();
        SetObjActive(changjing2, true);
        setanitimeState("start", 0);
        ResetAnim("yanshi1");
        setanitimeState("yanshi1", 0f);

        //播放背景音效
        MgrSingletonBase<AudioMgr>.Instance.PlayCharacterEffectMusic("naozhong",true);
    }

    /// <summary>
    /// The App pose matches the slider midpoint set by InitScene. With a 0–100 slider, v = 50 gives
    /// yanshi2 at 50% of its length and volume 0.0035 × 50 = 0.175, the values set here directly.
    /// </summary>
    protected override void ClickApp()
    {
        InitScene();

        SetObjActive(changjing2, true);
        SetObjActive(caozuoUI, true);
        ResetAnim("yanshi1");
         setanitimeState("yanshi1", GetAnimLength("yanshi1"));
        setanitimeState("yanshi2", GetAnimLength("yanshi2")/2);
        PlayCharacterEffectMusic("naozhong",true);
        SetCharacterEffectVolume(0.175f);
    }

    /// <summary>
    /// Once the opening animation ends, the scene goes straight into the introduction.
    /// </summary>
    protected override void OpenAnimEnd()
    {
        ClickIntroduce();
    }
    /// <summary>
    /// Unregisters the narration listener. The Unity truthiness check skips this when AudioMgr is
    /// already gone at teardown.
    /// </summary>
    protected override void Destroy()
    {
        if (MgrSingletonBase<AudioMgr>.Instance)
            MgrSingletonBase<AudioMgr>.Instance.onUIAudioPlayProgressChange.RemoveListener(AudioPlayCallBack);
    }
    /// <summary>
    /// Setup runs once. Listeners are added before InitScene, so the slider change InitScene makes
    /// already reaches caozuoOnValueChange.
    /// </summary>
    protected override void OnStart()
    {
        //注册监听
        if (MgrSingletonBase<AudioMgr>.Instance)
            MgrSingletonBase<AudioMgr>.Instance.onUIAudioPlayProgressChange.AddListener(AudioPlayCallBack);

        famaExtendUIbg = caozuoUI.transform.Find("xuanfamaBtn").Find("bg");
        caozuoUI.transform.Find("xuanfamaBtn").GetComponent<Button>().onClick.AddListener(objBtnClick);             //法码控制
        caozuoSlider.onValueChanged.AddListener(caozuoOnValueChange);

        InitScene();
        SetObjActive(changjing1, true);
        //设置简介时间触发
        AddAnimEvent("start", 0.639f, delegate () {
            MgrSingletonBase<AudioMgr>.Instance.PlayCharacterEffectMusic("yincha",false);
        });
        AddAnimEndEvent("start", delegate () { MgrSingletonBase<AudioMgr>.Instance.StopCharacterEffectMusic(); });
        // Narration paused by AudioPlayCallBack resumes at 3, and the alarm fades out from 4.375
        // to the end of the clip.
        AddAnimEvent("yanshi1", 4.375f, delegate () {
            naolingjianruo();
        });
        AddAnimEvent("yanshi1", 3f, delegate () { UnpauseUIEffectMusic(); });

        AddAnimEvent("yanshi3_1", 0.182f, delegate () { MgrSingletonBase<AudioMgr>.Instance.PlayCharacterEffectMusic("gusheng", false); waveFX.Play(); });
        AddAnimEvent("yanshi3_1", 1.009f, delegate () { MgrSingletonBase<AudioMgr>.Instance.PlayCharacterEffectMusic("gusheng", false); waveFX.Play(); });
        AddAnimEvent("yanshi5", 3.733f, delegate () {
            MgrSingletonBase<AudioMgr>.Instance.PlayCharacterEffectMusic("paishou", false);
            
        });


    }
    /// <summary>
    /// Resets every flag, object, animation, coroutine, invoke, panel and the slider. Setting the
    /// slider value fires caozuoOnValueChange, which changes the volume, so the 0.35 volume and
    /// music stop must come after it.
    /// </summary>
    void InitScene()
    {
        _yanshi1Started = false;
        _yanshi2Started = false;
        _yanshi4Started = false;
        _drillSoundPlayed = false;
        if (volueTween != null)
        {
            volueTween.Kill();
        }
        SetObjActive(changjing5, false);
        SetObjActive(changjing1, false);
        SetObjActive(changjing4, false);
        SetObjActive(changjing2, false);
        SetObjActive(changjing3, false);
        SetObjActive(caozuoUI, false);
        StopAllAnim();
        StopAllCoroutines();
        ResetAllAnim();
        ResetAnim("start");
        CancelInvoke();
        if (isfamaUIExtend)
        {
            objBtnClick();
        }
        // Also poses yanshi2 at mid-length through the slider's change handler.
        caozuoSlider.value = caozuoSlider.maxValue / 2;
        SetCharacterEffectVolume(0.35f);
        StopCharacterEffectMusic();
    }

    /// <summary>
    /// Plays the clip, sets its time, samples one pose with the state enabled, then disables it.
    /// The object is left frozen at curtime instead of advancing. Example: curtime = length freezes
    /// the final frame.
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
    /// Same freeze-at-time routine, applied to a given Animation instead of m_Animation.
    /// </summary>
    void setanitimeState(Animation animation,string aniname, float curtime)
    {
        animation.Play(aniname);
        animation[aniname].time = curtime;
        animation[aniname].enabled = true;
        animation.Sample();
        animation[aniname].enabled = false;
        animation[aniname].time = curtime;
    }
    /// <summary>
    /// The wait is the clip's real duration at speed 0.5. For example, a 2 s clip waits 4 s.
    /// </summary>
    IEnumerator startAction()
    {
        PlayAnim("start", 0.5f, PlayMode.StopAll);
        yield return new WaitForSeconds(GetAnimLength("start") / 0.5f);
    }

    IEnumerator yanshi1Action()
    {
        PlayAnim("yanshi1", 0.36f, PlayMode.StopAll);
        yield return new WaitForSeconds(GetAnimLength("yanshi1") / 0.36f);
    }

    /// <summary>
    /// Uses LookAt only to read the yaw that faces the camera, subtracts 90 degrees, and restores
    /// the old rotation. It then tweens only the local Y angle to that value over 0.5 s, keeping X
    /// and Z.
    /// </summary>
    Tweener doRotate2ARCamera(Transform obj)
    {
        Quaternion oldrot = obj.localRotation;
        obj.LookAt(CurrentCam.transform.position);
        float y = obj.localRotation.eulerAngles.y - 90;
        obj.localRotation = oldrot;
        return obj.DOLocalRotate(new Vector3(oldrot.eulerAngles.x, y, oldrot.eulerAngles.z), 0.5f);
    }

    Tweener uiScaleTween;
    /// <summary>
    /// Toggles the weight panel between scale 0 and 1 over 0.4 s. Clicks that arrive while the
    /// scale tween is still playing are ignored, and the flag is not flipped for them.
    /// </summary>
    void objBtnClick()
    {
        if (uiScaleTween != null && uiScaleTween.IsPlaying()) return;
        if (isfamaUIExtend)
        {
            uiScaleTween = DOScale(famaExtendUIbg, 0f, 0.4f)?.SetEase(Ease.InOutQuint);
        }
        else
        {
            uiScaleTween = DOScale(famaExtendUIbg, 1f, 0.4f)?.SetEase(Ease.InOutQuint);
        }
        isfamaUIExtend = !isfamaUIExtend;
    }

    /// <summary>
    /// Holds whichever volume fade is currently running, so resets can kill it.
    /// </summary>
    Tweener volueTween;
    /// <summary>
    /// Plays yanshi2 in reverse at speed 0.36 while the looping alarm fades in over the full
    /// reversed duration. Narration resumes halfway through. Example: a 3.6 s clip lasts 10 s, and
    /// narration resumes after 5 s.
    /// </summary>
    IEnumerator yanshi2Action()
    {
        PlayAnim("yanshi2", -0.36f, PlayMode.StopAll);
        PlayCharacterEffectMusic("naozhong",true);
        naolingzengda();
        yield return new WaitForSeconds(GetAnimLength("yanshi2") / 0.36f/2);
        UnpauseUIEffectMusic();
    }

    /// <summary>
    /// Plays yanshi4 to its end, then chains "yanshi4_1" at the same speed.
    /// </summary>
    IEnumerator yanshi4Action()
    {
        PlayAnim("yanshi4", 0.36f, PlayMode.StopAll);

        yield return new WaitForSeconds(GetAnimLength("yanshi4") / 0.36f);
        PlayAnim("yanshi4_1", 0.36f, PlayMode.StopAll);
    }

    /// <summary>
    /// Plays yanshi5 at speed 0.7 and waits its scaled length.
    /// </summary>
    IEnumerator yanshi5Action()
    {
        PlayAnim("yanshi5", 0.7f, PlayMode.StopAll);

        yield return new WaitForSeconds(GetAnimLength("yanshi5") / 0.7f);
    }

    /// <summary>
    /// Higher slider values move yanshi2 toward its start and raise the volume. Example: v = 0
    /// gives the end frame and silence; v = 25 gives 75% of the length and volume 0.0875; v = 100
    /// gives frame 0 and volume 0.35.
    /// </summary>
    void caozuoOnValueChange(float v)
    {
        setanitimeState("yanshi2", GetAnimLength("yanshi2") / 100 * (100 - v));
        SetCharacterEffectVolume(0.0035f*v);
    }

    void onpointup()
    {
    }

    /// <summary>
    /// Fades from 0.35 to 0 over what remains of yanshi1 after the 4.375 event, at speed 0.36.
    /// Example: a 6.175 s clip gives (6.175 − 4.375) / 0.36 = 5 s.
    /// </summary>
    void naolingjianruo()
    {
        float dur = (GetAnimLength("yanshi1") - 4.375f)/0.36f;
        volueTween = DOTween.To((pNewValue) => { SetCharacterEffectVolume(pNewValue); }, 0.35f, 0f, dur).SetEase(Ease.Linear);
    }

    /// <summary>
    /// Fades from 0 to 0.35 over yanshi2's full length at speed 0.36, matching the reversed
    /// playback in yanshi2Action.
    /// </summary>
    void naolingzengda()
    {
        float dur = GetAnimLength("yanshi2") / 0.36f;
        volueTween = DOTween.To((pNewValue) => { SetCharacterEffectVolume(pNewValue); }, 0f,0.35f, dur).SetEase(Ease.Linear);
    }

    /// <summary>
    /// Matches narration clips by name and fires each step's action once its progress passes a
    /// threshold. For Concept0 and Concept1, narration is paused here and resumed by the "yanshi1"
    /// event at 3 or by yanshi2Action.
    /// </summary>
    void AudioPlayCallBack(string audioName, float progress)
    {
        if (audioName == "Concept" + 0)
        {
            if (!_yanshi1Started && progress >= 7)
            {
                _yanshi1Started = true;
                PauseUIEffectMusic();
                StartCoroutine(yanshi1Action());
            }

        }else if (audioName == "Concept" + 1)
        {

            if (!_yanshi2Started && progress >= 5.2f)
            {
                _yanshi2Started = true;
                PauseUIEffectMusic();
                StartCoroutine(yanshi2Action());
           
            }

        }else if (audioName == "Concept" + 3)
        {
            // Because this is an else-if, _drillSoundPlayed can only be set on a callback that
            // arrives after _yanshi4Started was already set. If the first callback past 9.6 is
            // already past 14, the drill sound is pushed back to the next callback.
            if (!_yanshi4Started && progress >= 9.6f)
            {
                _yanshi4Started = true;
                StartCoroutine(yanshi4Action());
            }
            else if(!_drillSoundPlayed && progress>= 14)
            {
                _drillSoundPlayed = true;
                PlayCharacterEffectMusic("dianzuan",true);
            }
        }
    }
}
