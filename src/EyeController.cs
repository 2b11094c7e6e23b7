/*
 * Drives a staged 3D demonstration. The base class's button callbacks arrive here with a BtnState
 * and a progress index. Each step handler resets or trims the scene, uses setanitimeState to jump
 * the previous clip to its last frame, toggles objects, and starts the next clip at 0.36 speed.
 * InitScene is the shared reset that the entry points run first, and OnStart registers the slider
 * and button listeners plus the timed clip events that show tags, enable danaoEffect and swap
 * rawImage's material. Coroutines chain clips and tags over real time, and StopAllCoroutines
 * cancels them whenever a step or reset replaces them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DRASALOR;
using HighlightPlus;
using UnityEngine.UI;
using DRASALOR.App;
using UnityEngine.Events;

public class EyeController : PhysicsCharacterBase
{
    #region 物体
    public GameObject fixObj;
    public GameObject changjing1;
    public Animation fixAni;
    public GameObject danao;
    public GameObject shu;
    public GameObject baiping;
    public GameObject xianshiban;
    public GameObject biaozhu;
    public GameObject caozuoUI;
    public GameObject xijie;
    public GameObject tag1;
    public GameObject[] tag2;
    public GameObject[] tag3;
    public GameObject tag4;
    public GameObject tag_jindian;
    public GameObject tag_yuandian;
    public GameObject tag_yinshijuli;
    public GameObject tag_jingzhuangti;
    public GameObject lianjiexian3;
    public GameObject[] lianjiexian1_2;
    public GameObject guang2_1;
    public GameObject guang3_1;
    public GameObject guang4_1;
    public HighlightEffect danaoEffect;
    #endregion
    #region ui
    /// <summary>
    /// True while the panel under xuanfamaBtn is scaled open. objBtnClick flips it on each accepted
    /// click, and InitScene reads it to close the panel.
    /// </summary>
    private bool isfamaUIExtend;//默认false
    private Transform famaExtendUIbg;
    public RawImage rawImage;
    public Material mohuM;
    public Slider caozuoSlider;
    #endregion
    /// <summary>
    /// Holds the last scale tween started by objBtnClick, so a new click can be ignored while that
    /// tween still plays.
    /// </summary>
    private Tweener uiScaleTween;
    /// <summary>
    /// Forward stepping. For the same progress value, this method and ClickBtnLeft end by playing
    /// the same clip: 0 plays yanshi1, 1 plays yanshi2 through the coroutine, and so on up to 5,
    /// which plays yanshi6. This side tears down what the preceding step showed.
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
                        // Jumping the previous clip to its last frame first makes the scene match
                        // a fully played yanshi1, even if the button was pressed while that clip
                        // was still running.
                        ResetAnim("yanshi1");
                        setanitimeState("yanshi1", GetAnimLength("yanshi1"));
                        SetObjsActive(tag2, false);
                        SetObjActive(shu, false);
                        SetObjActive(lianjiexian3, true);
                        StartCoroutine(yanshi2Action());
                        break;
                    case 2:
                        //展示内容前应清除之前某些特效
                        StopAllCoroutines();
                        ResetAnim("yanshi2");
                        setanitimeState("yanshi2", GetAnimLength("yanshi2"));
                        SetObjsActive(tag3, false);
                        SetMonoEnabled(danaoEffect, false);
                        SetObjActive(lianjiexian3, false);
                        SetObjActive(biaozhu, true);
                        SetObjActive(xijie, true);
                        SetObjActive(guang2_1, true);
                        SetObjActive(xianshiban, true);
                        PlayAnim("yanshi3", 0.36f, PlayMode.StopSameLayer);
                        break;
                    case 3:
                        ResetAnim("yanshi3");
                        // Clears the mohuM material that yanshi3's event at 1.522 assigns, in case
                        // the clip was left before its 2.671 event reset it.
                        imgMohu(false);
                        setanitimeState("yanshi3", GetAnimLength("yanshi3"));
                        SetObjActive(tag4, true);
                        SetObjActive(tag_jingzhuangti, true);
                        PlayAnim("yanshi4", 0.36f, PlayMode.StopSameLayer);
                        break;
                    case 4:
                        imgMohu(false);
                        SetObjActive(tag4, false);
                        SetObjActive(tag_jingzhuangti, false);
                        SetObjActive(xijie, false);
                        SetObjActive(xianshiban, false);
                        SetObjActive(guang3_1, true);
                        ResetAnim("yanshi4");
                        setanitimeState("yanshi4", GetAnimLength("yanshi4"));
                        StartCoroutine(yanshi5Action());
                        break;
                    case 5:
                        SetObjActive(guang2_1, false);
                        // Ends yanshi5Action so its pending waits cannot show tag_jindian or
                        // tag_yuandian, or start yanshi5_1, after yanshi6 begins.
                        StopAllCoroutines();
                        SetObjActive(guang3_1, false);
                        SetObjActive(guang4_1, true);
                        SetObjActive(tag_jindian, false);
                        SetObjActive(tag_yuandian, false);
                        SetObjActive(baiping, false);
                        SetObjActive(shu, true);
                        // Both yanshi5 and yanshi5_1 are jumped to their end, because the
                        // coroutine may have been stopped before yanshi5_1 ever played.
                        setanitimeState("yanshi5", GetAnimLength("yanshi5"));
                        setanitimeState("yanshi5_1", GetAnimLength("yanshi5_1"));
                        PlayAnim("yanshi6", 0.36f, PlayMode.StopSameLayer);
                        break;
                }
                break;
            case BtnState.App:
                ClickApp();
                break;
        }
    }
    /// <summary>
    /// Backward stepping. Each progress case rebuilds the state its step expects: it switches back
    /// on the objects that later steps hid and hides those that later steps added, then plays the
    /// same clip as the matching ClickBtnRight case. Introduce is handled only on this button.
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
                        imgMohu(false);
                        SetObjActive(danao, true);
                        SetObjActive(guang2_1, false);
                        SetObjActive(tag4, false);
                        SetObjActive(tag_jingzhuangti, false);
                        SetObjActive(xijie, false);
                        SetObjActive(biaozhu, false);
                        SetObjActive(lianjiexian3, true);
                        SetObjActive(xianshiban, false);
                        ResetAnim("yanshi1");
                        setanitimeState("yanshi1", GetAnimLength("yanshi1"));
                        StartCoroutine(yanshi2Action());
                        break;
                    case 2:
                        imgMohu(false);
                        SetObjActive(tag4, false);
                        SetObjActive(tag_jingzhuangti, false);
                        ResetAnim("yanshi2");
                        setanitimeState("yanshi2", GetAnimLength("yanshi2"));
                        PlayAnim("yanshi3", 0.36f, PlayMode.StopSameLayer);
                        break;
                    case 3:
                        imgMohu(false);
                        // Stops a running yanshi5Action so that none of its later tags appear, and
                        // yanshi5_1 does not start, once the scene is back at the yanshi4 step.
                        StopAllCoroutines();
                        SetObjActive(tag_jindian, false);
                        SetObjActive(tag_yuandian, false);
                        SetObjActive(guang3_1, false);
                        SetObjActive(xianshiban, true);
                        SetObjActive(xijie, true);
                        SetObjActive(tag4, true);
                        SetObjActive(tag_jingzhuangti, true);
                        SetObjActive(guang2_1, true);
                        ResetAnim("yanshi5");
                        ResetAnim("yanshi3");
                        setanitimeState("yanshi3", GetAnimLength("yanshi3"));
                        PlayAnim("yanshi4", 0.36f, PlayMode.StopSameLayer);
                        break;
                    case 4:
                        SetObjActive(tag_yinshijuli, false);
                        SetObjActive(shu, false);
                        SetObjActive(guang4_1, false);
                        SetObjActive(guang3_1, true);
                        SetObjActive(guang2_1, true);
                        SetObjActive(baiping, true);
                        ResetAnim("yanshi4");
                        setanitimeState("yanshi4", GetAnimLength("yanshi4"));
                        StartCoroutine(yanshi5Action());
                        break;
                    case 5:
                        // This step starts from a full reset, so it switches on each object the
                        // yanshi6 step shows instead of undoing step-4 changes one by one.
                        InitScene();
                        SetObjActive(danao, true);
                        SetObjActive(guang4_1, true);
                        SetObjActive(biaozhu, true);
                        SetObjActive(shu, true);
                        ResetAnim("app");
                        setanitimeState("app", GetAnimLength("app"));
                        PlayAnim("yanshi6", 0.36f, PlayMode.StopSameLayer);
                        break;
                }
                break;
        }
    }
    protected override void ClickIntroduce()
    {
        InitScene();
        SetObjActive(danao, true);
        SetObjActive(shu, true);
        SetObjsActive(lianjiexian1_2, true);
        StartCoroutine(startAction());
    }
    protected override void ClickConcept()
    {
        InitScene();
        SetObjActive(danao, true);
        SetObjActive(shu, true);
        SetObjActive(baiping, true);
        setanitimeState("start", GetAnimLength("start"));
        PlayAnim("yanshi1", 0.36f, PlayMode.StopSameLayer);
    }
    protected override void ClickApp()
    {
        InitScene();
        SetObjActive(changjing1, false);
        SetObjActive(caozuoUI, true);
        SetObjActive(fixObj, true);
        ResetAnim(fixAni, "app");
        setanitimeState(fixAni, "app", GetAnimLength("app"));
        setanitimeState(fixAni, "caozuo", GetAnimLength(fixAni, "caozuo") / 2);
    }
    /// <summary>
    /// When the opening animation ends, the scene goes straight to the Introduce state.
    /// </summary>
    protected override void OpenAnimEnd()
    {
        ClickIntroduce();
    }
    protected override void OnStart()
    {

        #region 按钮点击事件
        // Transform.Find returns null for a missing child, so these chained lookups throw if
        // caozuoUI has no xuanfamaBtn. The listeners are added once, at startup.
        famaExtendUIbg = caozuoUI.transform.Find("xuanfamaBtn").Find("bg");
        caozuoUI.transform.Find("xuanfamaBtn").GetComponent<Button>().onClick.AddListener(objBtnClick);
        caozuoSlider.onValueChanged.AddListener(caozuoOnValueChange);
        #endregion
        InitScene();
        SetObjActive(danao, true);
        SetObjActive(shu, true);
        SetObjsActive(lianjiexian1_2, true);
        #region 动画委托
        // danaoEffect is enabled only between start's event at 1.636 and the end of that clip.
        AddAnimEndEvent("start", delegate
        {
            SetMonoEnabled(danaoEffect, false);
        });
        AddAnimEndEvent("yanshi6", delegate
        {
            SetObjActive(tag_yinshijuli, true);
        });
        AddAnimEvent("start", 1.636f, delegate
        {
            SetMonoEnabled(danaoEffect, true);
        });
        AddAnimEvent("yanshi1", 2.933f, delegate
        {
            SetObjsActive(tag2, true);
        });
        AddAnimEvent("yanshi3", 0.863f, delegate
        {
            SetObjActive(tag4, true);
            SetObjActive(tag_jingzhuangti, true);
        });
        // Between these two yanshi3 events rawImage uses mohuM; yanshi4 likewise uses it from its
        // 0.49 event until the clip ends.
        AddAnimEvent("yanshi3", 1.522f, delegate
        {
            imgMohu(true);
        });
        AddAnimEvent("yanshi3", 2.671f, delegate
        {
            imgMohu(false);
        });
        AddAnimEvent("yanshi4", 0.49f, delegate
        {
            imgMohu(true);
        });
        AddAnimEndEvent("yanshi4", delegate
        {
            imgMohu(false);
        });
        #endregion
    }
    /// <summary>
    /// Shared reset. It hides every step object, shows changjing1, disables danaoEffect, stops
    /// clips, coroutines and pending Invoke calls, and returns the App controls to their starting
    /// state.
    /// </summary>
    private void InitScene()
    {
        SetObjActive(biaozhu, false);
        SetObjActive(changjing1, true);
        SetObjActive(fixObj, false);
        SetObjActive(danao, false);
        SetObjActive(xianshiban, false);
        SetObjActive(shu, false);
        SetObjActive(baiping, false);
        SetObjActive(caozuoUI, false);
        SetObjActive(xijie, false);
        SetObjActive(tag1, false);
        SetObjActive(tag4, false);
        SetObjActive(tag_jingzhuangti, false);
        SetObjActive(lianjiexian3, false);
        SetObjActive(guang2_1, false);
        SetObjActive(guang3_1, false);
        SetObjActive(guang4_1, false);
        SetObjsActive(tag2, false);
        SetObjsActive(tag3, false);
        SetObjActive(tag_jindian, false);
        SetObjActive(tag_yuandian, false);
        SetObjActive(tag_yinshijuli, false);
        SetObjsActive(lianjiexian1_2, false);
        SetMonoEnabled(danaoEffect, false);
        // Coroutines are stopped together with the clips so that a running startAction,
        // yanshi2Action or yanshi5Action cannot show tags again after the reset.
        StopAllAnim();
        StopAllCoroutines();
        ResetAllAnim();
        ResetAnim("start");
        CancelInvoke();
        // Closes the panel through the same tween path a click uses, which also flips
        // isfamaUIExtend back.
        if (isfamaUIExtend)
        {
            objBtnClick();
        }
        imgMohu(false);
        // Setting the value raises onValueChanged when it changes, which places caozuo at 10/20 of
        // its length. That is the same halfway frame ClickApp samples.
        caozuoSlider.value = 10;
    }
    /// <summary>
    /// 0<curtime<动画长度,手动设置动画时间
    /// </summary>
    /// <param name="curtime"></param>
    private void setanitimeState(string aniname, float curtime)
    {
        // Play makes the clip the active state. The state is enabled only for Sample, so the pose
        // at curtime is applied to the objects, and then disabled so the clip does not advance
        // from there. For example, curtime equal to GetAnimLength leaves the objects on the clip's
        // final frame.
        m_Animation.Play(aniname);
        m_Animation[aniname].time = curtime;
        m_Animation[aniname].enabled = true;
        m_Animation.Sample();
        m_Animation[aniname].enabled = false;
        m_Animation[aniname].time = curtime;
    }
    /// <summary>
    /// 0<curtime<动画长度,手动设置动画时间
    /// </summary>
    /// <param name="curtime"></param>
    private void setanitimeState(Animation animation, string aniname, float curtime)
    {
        // Uses the same sampling sequence as the overload above, but on a given Animation; it is
        // used for fixAni, whose clips are separate from m_Animation.
        animation.Play(aniname);
        animation[aniname].time = curtime;
        animation[aniname].enabled = true;
        animation.Sample();
        animation[aniname].enabled = false;
        animation[aniname].time = curtime;
    }
    private IEnumerator startAction()
    {
        PlayAnim("start", 0.36f, PlayMode.StopSameLayer);
        // Clips run at 0.36 speed, so the real wait is the clip length divided by 0.36. With a
        // 1.8-second clip, tag1 stays hidden for 5 seconds.
        yield return new WaitForSeconds(GetAnimLength("start") / 0.36f);
        //show some text
        SetObjActive(tag1, true);
    }
    private Tweener doRotate2ARCamera(Transform obj)
    {
        Quaternion rota = obj.localRotation;
        obj.LookAt(CurrentCam.transform.position); // obj rotate2 facing to ARCamera
        float angle = obj.localRotation.eulerAngles.y - 90;
        obj.localRotation = rota;
        return obj.DOLocalRotate(new Vector3(rota.eulerAngles.x, angle, rota.eulerAngles.z), 0.5f);
    }
    /// <summary>
    /// ui缩放弹出动画
    /// </summary>
    private void objBtnClick()
    {
        // Clicks during a running tween are ignored so the flag cannot flip mid-animation and stop
        // matching the panel's scale.
        if (uiScaleTween != null && uiScaleTween.IsPlaying())
        {
            return;
        }
        if (isfamaUIExtend)
        {
            // Closing scales bg to 0 and opening scales it to 1 over 0.4. If DOScale returns null,
            // the ?. leaves uiScaleTween null, so the next click is not blocked, while the flag
            // below still flips.
            uiScaleTween = DOScale(famaExtendUIbg, 0f, 0.4f, 0f)?.SetEase(Ease.InBack);
        }
        else
        {
            uiScaleTween = DOScale(famaExtendUIbg, 1f, 0.4f, 0f)?.SetEase(Ease.InBack);
        }
        isfamaUIExtend = !isfamaUIExtend;
    }
    /// <summary>
    /// After yanshi2 has run for its full real-time length, shows tag3 and xijie, enables
    /// danaoEffect and continues with yanshi2_1. Steps that move past this point stop it with
    /// StopAllCoroutines.
    /// </summary>
    IEnumerator yanshi2Action()
    {
        PlayAnim("yanshi2", 0.36f, PlayMode.StopSameLayer);
        yield return new WaitForSeconds(GetAnimLength("yanshi2") / 0.36f);
        SetObjsActive(tag3, true);
        SetObjActive(xijie, true);
        SetMonoEnabled(danaoEffect, true);
        PlayAnim("yanshi2_1", 0.36f, PlayMode.StopSameLayer);
    }
    /// <summary>
    /// Chains yanshi5, a 3-second tag_jindian display, and yanshi5_1. With 1.8-second clips at 0.36
    /// speed, tag_yuandian appears after 5 + 3 + 5 = 13 seconds.
    /// </summary>
    IEnumerator yanshi5Action()
    {
        PlayAnim("yanshi5", 0.36f, PlayMode.StopSameLayer);
        yield return new WaitForSeconds(GetAnimLength("yanshi5") / 0.36f);
        SetObjActive(tag_jindian, true);
        yield return new WaitForSeconds(3);
        SetObjActive(tag_jindian, false);
        PlayAnim("yanshi5_1", 0.36f, PlayMode.StopSameLayer);
        yield return new WaitForSeconds(GetAnimLength("yanshi5_1") / 0.36f);
        SetObjActive(tag_yuandian, true);
    }
    private void imgMohu(bool mohu)
    {
        if (mohu)
        {
            rawImage.material = mohuM;
        }
        else
        {
            // With null assigned, the UI Graphic falls back to its default material.
            rawImage.material = null;
        }
    }
    private void caozuoOnValueChange(float v)
    {
        // Maps the slider value linearly onto caozuo's length, with 20 meaning the full length.
        // For a 4-second clip, v = 10 samples 2 seconds and v = 5 samples 1 second.
        setanitimeState(fixAni, "caozuo", v * GetAnimLength(fixAni, "caozuo") / 20);
    }
    private void onpointup()
    {

    }
}
