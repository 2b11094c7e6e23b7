/*
 * Runs a PhysicsCharacterBase scene whose Concept mode has five steps. The steps swap scene
 * objects (changjing1, changjing2, heiban, shuju1, shuju2, jiantougroup, ani5Obj) and play yanshi1
 * to yanshi5 on m_Animation, with yanshi5 also played on fixAni. App mode uses the separate
 * caozuoAni: the direction toggles set iszheng and play fanzhuozi on it. The CountToggle add and
 * subtract events play clips named zheng or fan plus a number through playcaozuoAni, which also
 * gates the UI. Each mode entry starts with InitScene, which hides every scene object, stops all
 * clips and coroutines and resets the toggles.
 */
using DG.Tweening;
using DRASALOR.App;
using DRASALOR.Core;
using System.Collections;
using UnityEngine;

public class PressureController : PhysicsCharacterBase
{
    public GameObject ani5Obj;//左侧像传感器滴落的小球动画
    public Animation fixAni;//左侧像升高水银柱的动画
    public GameObject changjing1;//在水平面上的场景
    public GameObject changjing2;//在竖直面上的场景
    public GameObject caozuoObj;//操作模型
    public Animation caozuoAni;//操作动画

    public GameObject heiban;//右侧水银对方发射管的黑板
    public GameObject shuju1;//小黑板上手动加减砝码之后生成的数据
    public GameObject shuju2;//右侧标尺上生成的出来的数据
    public GameObject jiantougroup;//左侧小球落下路径上生成的剪头
    /// <summary>
    /// True while the xuanfamaBtn panel is scaled open. objBtnClick and objBtn2Click each close the
    /// other panel first, so at most one of the two flags is true.
    /// </summary>
    private bool isfamaUIExtend = false;
    private Transform famaExtendUIbg;
    private bool isfamaUIExtend2 = false;
    private Transform famaExtendUIbg2;
    public GameObject caozuoUI;//操作的ui
    public GameObject countcaozuoUI;//加减砝码的ui
    public GameObject togglecaozuoUI;//选择发箱管的正反方向的ui
    public CToggle zhengfangToggle;//正方向的toggle
    public CToggle daofangToggle;//反方向的toggle
    public CountToggle countToggle;//加减按钮
                 
    /// <summary>
    /// Selects the zheng or fan clip prefix for caozuoAni; only the direction toggles and InitScene
    /// set it.
    /// </summary>
    private bool iszheng = true;
    /// <summary>
    /// One tween shared by both panels; a click on either panel is ignored while it plays.
    /// </summary>
    private Tweener uiScaleTween = null;

    /// <summary>
    /// Freezes m_Animation at curtime: the state is enabled only for Sample(), then disabled so it
    /// does not advance. Passing the clip length snaps a finished step to its end pose.
    /// </summary>
    private void setanitimeState(string aniname, float curtime)
    {
        m_Animation.Play(aniname);
        m_Animation[aniname].time = curtime; ;
        m_Animation[aniname].enabled = true;
        m_Animation.Sample();
        m_Animation[aniname].enabled = false;
        m_Animation[aniname].time = curtime; ;

    }
    /// <summary>
    /// The same freeze for any Animation. ClickApp uses it on caozuoAni, with lengths from the
    /// matching GetAnimLength overload.
    /// </summary>
    private void setanitimeState(Animation animation, string aniname, float curtime)
    {
        animation.Play(aniname);
        animation[aniname].time = curtime; ;
        animation[aniname].enabled = true;
        animation.Sample();
        animation[aniname].enabled = false;
        animation[aniname].time = curtime; ;

    }


    /// <summary>
    /// Uses a temporary LookAt at CurrentCam to find a yaw, subtracts 90 degrees and restores the
    /// rotation. It then tweens only the local y angle over 0.5 s and returns that tween.
    /// </summary>
    Tweener doRotate2ARCamera(Transform obj)
    {
        var oriRot = obj.localRotation;
        obj.LookAt(CurrentCam.transform.position);
        var y = obj.localRotation.eulerAngles.y - 90;
        obj.localRotation = oriRot;
        var vec = new Vector3(oriRot.eulerAngles.x, y, oriRot.eulerAngles.z);

        return obj.DOLocalRotate(vec, 0.5f, RotateMode.Fast);
    }

    #region 案例操作
    /// <summary>
    /// Right button moves to Concept step progress. Each case sets up that step's scene objects,
    /// snaps the previous clip to its end and plays the next one at speed 0.36.
    /// </summary>
    protected override void ClickBtnRight(BtnState btnState, int progress)
    {
        switch (btnState)
        {
            case BtnState.Introduce:

                break;

            case BtnState.Concept:
                switch (progress)
                {
                    case 0:
                        ClickConcept();
                        break;
                    case 1:
                        ResetAnim("yanshi1");
                        setanitimeState("yanshi1", GetAnimLength("yanshi1"));
                        PlayAnim("yanshi2", 0.36f);
                        break;
                    case 2:
                        // Step 2 replaces changjing2 with changjing1 and brings in heiban and
                        // shuju1.
                        SetObjActive(changjing2, false);
                        SetObjActive(changjing1, true);
                        SetObjActive(heiban, true);
                        SetObjActive(shuju1, true); 
                        DOShowCharacter(heiban.transform, 1, 0.5f);
                        DOShowCharacter(changjing1.transform, 1, 0.5f);
                        ResetAnim("yanshi2");
                        setanitimeState("yanshi2", GetAnimLength("yanshi2"));
                        PlayAnim("yanshi3", 0.36f);
                        break;
                    case 3:
                        // Step 3 adds shuju2 and plays yanshi3 again.
                        SetObjActive(shuju2, true);
                        PlayAnim("yanshi3", 0.36f);
                        break;
                    case 4:
                        // Step 4 runs two clip lines at once: fixAni plays yanshi5, while
                        // yanshi5Action plays yanshi5 and then yanshi5_1 on m_Animation.
                        SetObjActive(ani5Obj, true);
                        PlayAnim(fixAni, "yanshi5", 0.36f);
                        SetObjActive(heiban, false);
                        SetObjActive(changjing1, false);
                        SetObjActive(jiantougroup, true);
                        ResetAnim("yanshi3");
                        setanitimeState("yanshi3", GetAnimLength("yanshi3"));
                        StartCoroutine(yanshi5Action());

                        break;
                }
                break;

            case BtnState.App:
                ClickApp();
                break;
        }
    }

    /// <summary>
    /// Left button returns to step progress. Each case undoes what the following step added; for
    /// example, case 2 hides shuju2, which step 3 showed.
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
                        SetObjActive(heiban, false);
                        SetObjActive(changjing1, false);
                        SetObjActive(changjing2, true);
                        DOShowCharacter(changjing2.transform, 1, 0.5f);
                        ResetAnim("yanshi1");
                        setanitimeState("yanshi1", GetAnimLength("yanshi1"));
                        PlayAnim("yanshi2", 0.36f);
                        break;
                    case 2:
                        SetObjActive(shuju2, false);
                        PlayAnim("yanshi3", 0.36f);
                        break;
                    case 3:
                        // Stops yanshi5Action, so yanshi5_1 cannot start after leaving step 4.
                        StopAllCoroutines();
                        SetObjActive(jiantougroup, false);
                        SetObjActive(ani5Obj, false);
                        SetObjActive(changjing1, true);
                        SetObjActive(heiban, true);
                        SetObjActive(shuju1, true);
                        SetObjActive(shuju2, true);
                        DOShowCharacter(heiban.transform, 1, 0.5f);

                        ResetAnim("yanshi2");
                        setanitimeState("yanshi2", GetAnimLength("yanshi2"));
                        PlayAnim("yanshi3", 0.36f);
                        break;
                    case 4:
                        // InitScene hides every scene object and stops clips and coroutines, so
                        // step 4 is rebuilt from that reset; heiban and changjing1 are already
                        // hidden.
                        InitScene();
                        SetObjActive(ani5Obj, true);
                        SetObjActive(jiantougroup, true);
                        ResetAnim("yanshi3");
                        setanitimeState("yanshi3", GetAnimLength("yanshi3"));
                        StartCoroutine(yanshi5Action());
                        PlayAnim(fixAni, "yanshi5", 0.36f);
                        break;
                }
                break;
        }
    }
    #endregion

    #region 字体的点击事件处理
    /// <summary>
    /// Introduce shows changjing1 and plays start at speed 0.36.
    /// </summary>
    protected override void ClickIntroduce()
    {
        InitScene();
        SetObjActive(changjing1, true);
        PlayAnim("start", 0.36f);
    }

    /// <summary>
    /// Concept starts from the reset scene with only changjing2 shown and yanshi1 playing.
    /// </summary>
    protected override void ClickConcept()
    {
        InitScene();
        SetObjActive(changjing2, true);
        PlayAnim("yanshi1", 0.36f);
    }

    /// <summary>
    /// Resets every caozuoAni clip, including start, and shows the operation model and UI. It then
    /// freezes caozuoAni at the end of yanshi1 and then of yanshi2, so App begins from the end pose
    /// of yanshi2.
    /// </summary>
    protected override void ClickApp()
    {
        InitScene();
        ResetAllAnim(caozuoAni);
        ResetAnim(caozuoAni, "start");
        SetObjActive(caozuoUI, true);
        SetObjActive(caozuoObj, true);
        ResetAnim(caozuoAni, "yanshi1");
        setanitimeState(caozuoAni, "yanshi1", GetAnimLength(caozuoAni, "yanshi1"));
        ResetAnim(caozuoAni,  "yanshi2");
        setanitimeState(caozuoAni, "yanshi2", GetAnimLength(caozuoAni, "yanshi2"));
    }
    #endregion

    protected override void OpenAnimEnd()
    {
        ClickIntroduce();
    }

    #region 脚手架生命周期
    /// <summary>
    /// Wires the four control events once and locates both panels by child path. xuanfamaBtn/bg and
    /// Btn2/bg must exist under caozuoUI, because a null from Find makes the chained call throw.
    /// </summary>
    protected override void OnStart()
    {

        countToggle.onAddHandler.AddListener(addBtnClick);
        countToggle.onSubHandler.AddListener(lessBtnClick);
        zhengfangToggle.onValueChange.AddListener(zhengfangValueChange);
        daofangToggle.onValueChange.AddListener(daofangValueChange);

        famaExtendUIbg = caozuoUI.transform.Find("xuanfamaBtn").Find("bg");
        caozuoUI.transform.Find("xuanfamaBtn").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(objBtnClick);
        famaExtendUIbg2 = caozuoUI.transform.Find("Btn2").Find("bg");
        caozuoUI.transform.Find("Btn2").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(objBtn2Click);

        InitScene();
        // InitScene hides changjing1, so it is shown again here for the first mode.
        SetObjActive(changjing1, true);
    }

    #endregion

    #region 初始化
    /// <summary>
    /// Shared reset. countcaozuoUI and togglecaozuoUI are forced visible because StopAllCoroutines
    /// can abort playcaozuoAni before it shows them again, and addBtnClick hides the toggles.
    /// </summary>
    private void InitScene()
    {
        SetObjActive(caozuoUI, false);
        SetObjActive(ani5Obj, false);
        SetObjActive(changjing1, false);
        SetObjActive(changjing2, false);
        SetObjActive(caozuoObj, false);
        SetObjActive(shuju1, false);
        SetObjActive(shuju2, false);
        SetObjActive(heiban, false);
        SetObjActive(jiantougroup, false);
        SetObjActive(countcaozuoUI, true);
        SetObjActive(togglecaozuoUI, true);

        StopAllAnim();
        StopAllCoroutines();
        ResetAllAnim();
        ResetAnim("start");
        CancelInvoke();
        // Calling the click handler closes an open panel with its normal tween and clears its
        // flag.
        if (isfamaUIExtend)
        {
            objBtnClick();
        }
        if (isfamaUIExtend2)
        {
            objBtn2Click();
        }


        countToggle.Init();
        zhengfangToggle.IsOn = true;
        daofangToggle.IsOn = false;
        iszheng = true;
    }
    #endregion
    /// <summary>
    /// Toggles the xuanfamaBtn panel between scale 1 and 0 over 0.4 s with InBack easing. Clicks
    /// are ignored while the shared tween plays. An open Btn2 panel is closed first, without
    /// recursing back, because isfamaUIExtend is still false then. A null from DOScale leaves
    /// uiScaleTween null, but the flag still flips.
    /// </summary>
    private void objBtnClick()
    {
        if (uiScaleTween!=null&& uiScaleTween.IsPlaying())
        {
            return;
        }
        if (isfamaUIExtend2)
        {
            objBtn2Click();
        }
        if (isfamaUIExtend)
        {
            uiScaleTween = DOScale(famaExtendUIbg, 0f, 0.4f)?.SetEase(Ease.InBack);
        }
        else
        {
            uiScaleTween = DOScale(famaExtendUIbg, 1f, 0.4f)?.SetEase(Ease.InBack);
        }
        isfamaUIExtend = !isfamaUIExtend;

    }

    /// <summary>
    /// Mirror of objBtnClick for the Btn2 panel, closing the xuanfamaBtn panel first if it is open.
    /// </summary>
    private void objBtn2Click()
    {
        if (uiScaleTween != null && uiScaleTween.IsPlaying())
        {
            return;
        }
        if (isfamaUIExtend)
        {
            objBtnClick();
        }
        if (isfamaUIExtend2)
        {
            uiScaleTween = DOScale(famaExtendUIbg2, 0f, 0.4f)?.SetEase(Ease.InBack);
        }
        else
        {
            uiScaleTween = DOScale(famaExtendUIbg2, 1f, 0.4f)?.SetEase(Ease.InBack);
        }
        isfamaUIExtend2 = !isfamaUIExtend2;
    }
    #region 弹簧正反方向的改变
    /// <summary>
    /// Acts only when this toggle turns on while the prefix is fan: fanzhuozi on caozuoAni is set
    /// to its end and played at speed -1.
    /// </summary>
    private void zhengfangValueChange(bool v)
    {
        if (v && !iszheng)
        {
            iszheng = true;
            SetAnimTime(caozuoAni, "fanzhuozi", GetAnimLength(caozuoAni, "fanzhuozi"));
            PlayAnim(caozuoAni, "fanzhuozi", -1f);
        }
    }
    /// <summary>
    /// Plays fanzhuozi forwards from 0 on caozuoAni; it changes nothing besides iszheng and the
    /// clip.
    /// </summary>
    private void daofangValueChange(bool v)
    {
        if (v && iszheng)
        {
            iszheng = false;
            SetAnimTime(caozuoAni, "fanzhuozi", 0f);
            PlayAnim(caozuoAni, "fanzhuozi", 1f);
        }
    }
    #endregion
    #region 加减砝码的点击事件
    /// <summary>
    /// Hides the direction toggles once adding starts and plays prefix plus num forwards; with
    /// iszheng false and num 3, it plays fan3.
    /// </summary>
    private void addBtnClick(int num)
    {
        SetObjActive(togglecaozuoUI, false);
        string name = (iszheng ? "zheng" : "fan") + num;
        StartCoroutine(playcaozuoAni(name, true));
        
    }

    /// <summary>
    /// Uses num + 1, so for num 0 clip zheng1 (or fan1) plays backwards, which later shows the
    /// direction toggles again.
    /// </summary>
    private void lessBtnClick(int num)
    {
        string name = (iszheng ? "zheng" : "fan") + (num + 1);
        StartCoroutine(playcaozuoAni(name, false));
    }
    #endregion
    #region 播放加减砝码动画的加跟携程
    /// <summary>
    /// Plays aniname on caozuoAni forwards from 0, or backwards from its end. countcaozuoUI stays
    /// hidden for len seconds, so no second add or subtract starts mid-clip. len is the clip length
    /// at speed 1, matching the speeds 1 and -1 used.
    /// </summary>
    private IEnumerator playcaozuoAni(string aniname, bool playback)
    {
        SetObjActive(countcaozuoUI, false);
        var len = GetAnimLength(caozuoAni, aniname);//获取动画的总时长
        if (playback)
        {
            SetAnimTime(caozuoAni, aniname, 0f);
            PlayAnim(caozuoAni, aniname, 1f);
            
        }
        else
        {
            SetAnimTime(caozuoAni, aniname, GetAnimLength(caozuoAni, aniname));
            PlayAnim(caozuoAni, aniname, -1f);
        }
        yield return new WaitForSeconds(len);
        
        // Only reversing clip 1 of either prefix brings back the direction toggles that
        // addBtnClick hid.
        if (!playback)
        {
            if (aniname == "fan1" ||   aniname == "zheng1")
            {
                SetObjActive(togglecaozuoUI, true);
            }
        }
        SetObjActive(countcaozuoUI, true);
    }
    #endregion

    #region 讲解模式左侧的动画携程
    /// <summary>
    /// Plays yanshi5 at speed 0.36 and waits for its duration at that speed, for example about 5.56
    /// s for a 2 s clip, then plays yanshi5_1. StopAllCoroutines in InitScene and in Concept step
    /// back to 3 cancels it before that second clip.
    /// </summary>
    private IEnumerator yanshi5Action()
    {
        PlayAnim("yanshi5", 0.36f);
        yield return new WaitForSeconds(GetAnimLength("yanshi5") / 0.36f);
        PlayAnim("yanshi5_1", 0.36f);
    }
    #endregion
}
