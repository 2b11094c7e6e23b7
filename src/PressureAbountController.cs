/*
 * Drives a PhysicsCharacterBase scene in three modes. In Introduce and Concept, the left and right
 * buttons step through clips yanshi1 to yanshi4 on m_Animation. In App, an operation UI is shown:
 * the CountToggle add and subtract events build a clip name from the iszheng prefix and a number.
 * playcaozuoAni plays that clip forwards or backwards, then reveals one shujuSorts entry, sends
 * messages 3031 and 3008 and advances jielunText. The two direction CToggles set iszheng and play
 * fanzhuozi. Every mode entry calls InitScene first, which hides the data entries, stops clips and
 * coroutines and restores the toggles and the conclusion text.
 */
using DG.Tweening;
using DRASALOR.App;
using DRASALOR.Core;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PressureAbountController : PhysicsCharacterBase
{
    public GameObject caozuoUI;//操作的ui
    public GameObject countcaozuoUI;//加减砝码的ui
    public GameObject togglecaozuoUI;//选择发箱管的正反方向的ui
    /// <summary>
    /// True while the panel under xuanfamaBtn is scaled open; it is flipped each time objBtnClick
    /// starts a scale tween.
    /// </summary>
    private bool isfamaUIExtend = false;
    private Transform famaExtendUIbg;
    /// <summary>
    /// Same flag for the panel under Btn2; objBtnClick and objBtn2Click each close the other panel
    /// first, so at most one of the two flags is true.
    /// </summary>
    private bool isfamaUIExtend2 = false;
    private Transform famaExtendUIbg2;
    public CToggle zhengfangToggle;//正方向的toggle
    public CToggle daofangToggle;//反方向的toggle
    public CountToggle countToggle;//加减按钮
    private PhysicsSortShowPanel _ShowPanel;
    /// <summary>
    /// Indices used here: 0 on entering App, 1 to 3 after zheng1 to zheng3 first finish forwards, 4
    /// on the first switch to daofangToggle, and 5 to 7 after fan1 to fan3. InitScene hides all of
    /// them, which re-arms their one-time messages.
    /// </summary>
    public GameObject[] shujuSorts;//移到右侧的数据UI
    public Text jielunText;//放在右侧的结论
    /// <summary>
    /// Shown at the start of Introduce and Concept, and hidden on Concept step 1, in App and by
    /// InitScene.
    /// </summary>
    public GameObject[] texts;
    /// <summary>
    /// Chooses the clip prefix zheng or fan; only the two direction toggles change it, and
    /// InitScene resets it to true.
    /// </summary>
    private bool iszheng = true;
    /// <summary>
    /// Last panel scale tween started, shared by both panels, so a click on either panel is ignored
    /// while it plays.
    /// </summary>
    private Tweener uiScaleTween = null;
    /// <summary>
    /// Poses the object at curtime of the clip without letting it run: the state is enabled only
    /// for Sample() and then disabled, so it stays frozen. When called with the clip length, it
    /// snaps a finished step to its end pose, e.g. yanshi1 before yanshi2 starts.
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
    /// Finds the yaw that would face CurrentCam with a temporary LookAt, subtracts 90 degrees and
    /// restores the original rotation. It then tweens only the local y angle over 0.5 s, keeping x
    /// and z, and returns that tween.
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
    /// Right button steps forward. In Concept, progress is the step to show: each case snaps the
    /// previous clip to its end and plays the next one at speed 0.36.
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
                        // The texts belong to the first step only, so they are hidden when moving
                        // on to yanshi2.
                        SetObjsActive(texts, false);
                        PlayAnim("yanshi2", 0.36f);
                        break;
                    case 2:
                        ResetAnim("yanshi2");
                        setanitimeState("yanshi2", GetAnimLength("yanshi2"));
                        PlayAnim("yanshi3", 0.36f);
                        break;
                    case 3:
                        ResetAnim("yanshi3");
                        setanitimeState("yanshi3", GetAnimLength("yanshi3"));
                        PlayAnim("yanshi4", 0.36f);
                        break;
                   
                }
				break;

            case BtnState.App:
                ClickApp();
                break;
        }
    }

    /// <summary>
    /// Left button steps back. Each Concept case rebuilds the target step from the end poses of
    /// earlier clips, since the current clip may have been left mid-way.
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
                        ResetAnim("yanshi1");
                        setanitimeState("yanshi1", GetAnimLength("yanshi1"));
                        PlayAnim("yanshi2", 0.36f);
                        break;
                    case 2:
                        ResetAnim("yanshi2");
                        setanitimeState("yanshi2", GetAnimLength("yanshi2"));
                        PlayAnim("yanshi3", 0.36f);
                        break;
                    case 3:
                        // InitScene stops and resets all clips first; then clip app is snapped to
                        // its end, and yanshi4 is reset and replayed from its start.
                        InitScene();
                        setanitimeState("app", GetAnimLength("app"));
                        ResetAnim("yanshi4");
                        PlayAnim("yanshi4", 0.36f);
                        break;
                }
                break;
        }
    }
    #endregion

    #region 字体的点击事件处理
    /// <summary>
    /// Shows the end pose of yanshi1 with the texts visible, without playing any clip.
    /// </summary>
    protected override void ClickIntroduce()
    {
        InitScene();
        setanitimeState("yanshi1", GetAnimLength("yanshi1"));
        SetObjsActive(texts, true);
    }

    protected override void ClickConcept()
    {
        InitScene();
        SetObjsActive(texts, true);

        PlayAnim("yanshi1",0.36f);
    }

    /// <summary>
    /// App starts from the end poses of yanshi1 and then yanshi2, with the operation UI and the
    /// first data entry shown.
    /// </summary>
    protected override void ClickApp()
    {
        InitScene();
        SetObjActive(caozuoUI, true);
        ResetAnim("yanshi1");
        setanitimeState("yanshi1", GetAnimLength("yanshi1"));
        SetObjsActive(texts, false);
        ResetAnim("yanshi2");
        setanitimeState("yanshi2", GetAnimLength("yanshi2"));
        SetObjActive(shujuSorts[0],true);
        SendMsg((ushort)3031);
    }
    #endregion

    /// <summary>
    /// After the opening animation, the scene starts in Introduce.
    /// </summary>
    protected override void OpenAnimEnd()
    {
        ClickIntroduce();
    }

    #region 脚手架生命周期
    /// <summary>
    /// Wires the four control events once, then locates both expandable panels by child path.
    /// xuanfamaBtn/bg and Btn2/bg must exist under caozuoUI, because a null from Find makes the
    /// chained call throw.
    /// </summary>
    protected override void OnStart()
    {
        _ShowPanel = GetUIViewT<PhysicsSortShowPanel>(UIPanelName.ShowPanel, true);

        countToggle.onAddHandler.AddListener(addBtnClick);
        countToggle.onSubHandler.AddListener(lessBtnClick);
        zhengfangToggle.onValueChange.AddListener(zhengfangValueChange);
        daofangToggle.onValueChange.AddListener(daofangValueChange);

        famaExtendUIbg = caozuoUI.transform.Find("xuanfamaBtn").Find("bg");
        caozuoUI.transform.Find("xuanfamaBtn").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(objBtnClick);
        famaExtendUIbg2 = caozuoUI.transform.Find("Btn2").Find("bg");
        caozuoUI.transform.Find("Btn2").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(objBtn2Click);

        InitScene();
    }
    #endregion

    #region 初始化
    /// <summary>
    /// Shared reset. countcaozuoUI and togglecaozuoUI are forced visible because StopAllCoroutines
    /// can abort playcaozuoAni before it shows them again.
    /// </summary>
    private void InitScene()
    {
        SetObjActive(caozuoUI, false);
  
        SetObjActive(countcaozuoUI, true);
        SetObjActive(togglecaozuoUI, true);
        SetObjsActive(shujuSorts, false);
  
        StopAllAnim();
        StopAllCoroutines();
        ResetAllAnim();
        ResetAnim("yanshi1");
        CancelInvoke();
        // Calling the click handler closes an open panel with its normal tween and flips its flag
        // back.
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
        // ExtendStrArr[4] is the starting conclusion. The later handlers advance it by comparing
        // jielunText with entries 0, 1, 3 and 4, so this reset is their start state.
        jielunText.text = PhysicsTextData.Instance.ExtendStrArr[4].detailTxt;
        SetObjsActive(texts, false);
    }
    #endregion
    /// <summary>
    /// Toggles the xuanfamaBtn panel between scale 1 and 0 over 0.4 s with InBack easing. If the
    /// Btn2 panel is open, it is closed first. That nested call does not recurse back, because
    /// isfamaUIExtend is still false at that moment. Both tweens then run together, and
    /// uiScaleTween ends up holding this panel's tween.
    /// </summary>
    private void objBtnClick()
    {
        if (uiScaleTween != null && uiScaleTween.IsPlaying())
        {
            return;
        }
        if (isfamaUIExtend2)
        {
            objBtn2Click();
        }
        if (isfamaUIExtend)
        {
            // The ?. leaves uiScaleTween null when DOScale returns null; the flag below still
            // flips.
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
    /// Acts only when this toggle turns on while the prefix is fan: fanzhuozi is set to its end and
    /// played at speed -1, back to its start.
    /// </summary>
    private void zhengfangValueChange(bool v)
    {
        if (v && !iszheng)
        {
            iszheng = true;
            SetAnimTime("fanzhuozi", GetAnimLength("fanzhuozi"));
            PlayAnim("fanzhuozi", -1f);
        }
    }
    /// <summary>
    /// Plays fanzhuozi forwards from 0. The first switch in each App session, while shujuSorts[4]
    /// is still hidden, also reveals that entry, sends 3008 with App and 1 plus 3031, and advances
    /// the conclusion.
    /// </summary>
    private void daofangValueChange(bool v)
    {
        if (v && iszheng)
        {
            iszheng = false;
            SetAnimTime("fanzhuozi", 0f);
            PlayAnim("fanzhuozi", 1f);
            if (!shujuSorts[4].activeSelf)
            {
                SetObjActive(shujuSorts[4], true);
                this.SendParamMsg(_MsgP, (ushort)3008, BtnState.App, 1);

                SendMsg((ushort)3031);
                // If zheng1 has not finished yet, [4] becomes [0]; if it has, [1] becomes [3].
                // Example: start at [4], finish zheng1 to get [1], then switch direction to get
                // [3].
                if (jielunText.text == PhysicsTextData.Instance.ExtendStrArr[4].detailTxt)
                {
                    jielunText.text = PhysicsTextData.Instance.ExtendStrArr[0].detailTxt;
                }
                if (jielunText.text == PhysicsTextData.Instance.ExtendStrArr[1].detailTxt)
                {
                    jielunText.text = PhysicsTextData.Instance.ExtendStrArr[3].detailTxt;
                }
            }
        }
    }
    #endregion
    #region 加减砝码的点击事件
    /// <summary>
    /// Hides the direction toggles once adding starts, then plays prefix plus num forwards; with
    /// iszheng true and num 2, it plays zheng2.
    /// </summary>
    private void addBtnClick(int num)
    {
        SetObjActive(togglecaozuoUI, false);
        string name = (iszheng ? "zheng" : "fan") + num;
        StartCoroutine(playcaozuoAni(name, true));

    }

    /// <summary>
    /// Uses num + 1, so for num 1 clip zheng2 (or fan2) plays backwards.
    /// </summary>
    private void lessBtnClick(int num)
    {
        string name = (iszheng ? "zheng" : "fan") + (num + 1);
        StartCoroutine(playcaozuoAni(name, false));
    }
    #endregion
    #region 播放加减砝码动画的加跟携程
    /// <summary>
    /// Plays aniname forwards from 0 when playback is true, otherwise backwards from its end.
    /// countcaozuoUI stays hidden for len seconds, so no second add or subtract starts mid-clip.
    /// len is the clip length at speed 1, which matches the speeds 1 and -1 used here.
    /// </summary>
    private IEnumerator playcaozuoAni(string aniname, bool playback)
    {
        Debug.Log(aniname);
        SetObjActive(countcaozuoUI, false);
        var len = GetAnimLength(aniname);//获取动画的总时长
        if (playback)
        {
            SetAnimTime(aniname, 0f);
            PlayAnim(aniname, 1f);
           
        }
        else
        {
            SetAnimTime(aniname, GetAnimLength(aniname));
            PlayAnim(aniname, -1f);
        }
        yield return new WaitForSeconds(len);

        // Only reversing clip 1 of either prefix brings the direction toggles back.
        if (!playback)
        {
            if (aniname == "fan1" ||  aniname == "zheng1")
            {
                SetObjActive(togglecaozuoUI, true);
            }
        }
        else if (aniname == "zheng1")
        {
            // Each forward clip reveals its entry only the first time. activeSelf stays true until
            // InitScene, so 3008 and 3031 are sent once per entry per session.
            if (!shujuSorts[1].activeSelf)
            {
                SetObjActive(shujuSorts[1], true);
                this.SendParamMsg(_MsgP, (ushort)3008, BtnState.App, 1);
                SendMsg((ushort)3031);
                // Mirror of daofangValueChange: [0], which means the direction was already
                // switched, becomes [3], and [4] becomes [1].
                if (jielunText.text == PhysicsTextData.Instance.ExtendStrArr[0].detailTxt)
                {
                    jielunText.text = PhysicsTextData.Instance.ExtendStrArr[3].detailTxt;
                }
                if (jielunText.text == PhysicsTextData.Instance.ExtendStrArr[4].detailTxt)
                {
                    jielunText.text = PhysicsTextData.Instance.ExtendStrArr[1].detailTxt;
                }
            }
        }
        else if (aniname == "zheng2")
        {
            if (!shujuSorts[2].activeSelf)
            {
                SetObjActive(shujuSorts[2], true);
                SendMsg((ushort)3031);
                this.SendParamMsg(_MsgP, (ushort)3008, BtnState.App, 1);

            }
        }
        else if (aniname == "zheng3")
        {
            if (!shujuSorts[3].activeSelf)
            {
                SetObjActive(shujuSorts[3], true);
                SendMsg((ushort)3031);
                this.SendParamMsg(_MsgP, (ushort)3008, BtnState.App, 1);

            }
        }
        else if (aniname == "fan1")
        {
            if (!shujuSorts[5].activeSelf)
            {
                SetObjActive(shujuSorts[5], true);
                SendMsg((ushort)3031);
                this.SendParamMsg(_MsgP, (ushort)3008, BtnState.App, 1);
                // fan clips need iszheng false, which only a switch to daofangToggle sets, so the
                // conclusion is set directly to [3].
                jielunText.text = PhysicsTextData.Instance.ExtendStrArr[3].detailTxt;

            }

        }
        else if (aniname == "fan2")
        {
            if (!shujuSorts[6].activeSelf)
            {
                SetObjActive(shujuSorts[6], true);
                this.SendParamMsg(_MsgP, (ushort)3008, BtnState.App, 1);
                SendMsg((ushort)3031);

            }

        }
        else if (aniname == "fan3")
        {
            if (!shujuSorts[7].activeSelf)
            {
                SetObjActive(shujuSorts[7], true);
                this.SendParamMsg(_MsgP, (ushort)3008, BtnState.App, 1);
                SendMsg((ushort)3031);

            }
        }
        // Re-enables add and subtract once the clip and its follow-up have run.
        SetObjActive(countcaozuoUI, true);
    }
    #endregion

    #region 讲解模式左侧的动画携程
    /// <summary>
    /// A single parameter object reused for every 3008 message.
    /// </summary>
    MsgParam<BtnState, int> _MsgP = new MsgParam<BtnState, int>();
    #endregion
}
