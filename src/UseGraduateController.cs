/*
 * Runs a chemistry scene in three modes picked by BtnState: an intro that briefly enables a
 * highlight, a concept walkthrough of animation steps paged by the left and right buttons, and a
 * hands-on operation. ClickBtnRight and ClickBtnLeft turn the progress index into which frames
 * show and which clips are posed or played. InitScene is called on entering each mode and clears
 * everything. In the operation, the clip-end callbacks registered in OnStart each reveal the next
 * control, so the flow runs checkLiantong, caozuo1, the pour dial, daoshuiover, diguanClick,
 * xiquyeti, the tilt dial, ditouClick and dijia, and ends in the report panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DRASALOR.Core;
using DRASALOR.App;
using HighlightPlus;
using DG.Tweening;
using NPinyin;

public class UseGraduateController : DRASALOR.App.ChemistryCharacterBase
{
    public HighlightEffect liangtongH;
    public GameObject yanshi2Fream;
    public GameObject yanshi3Fream;
    public GameObject yanshi5Fream;
    public GameObject zhishixian;
    public GameObject shixian;
    public GameObject yanshi1Details;
    public GameObject operateUI;
    public GameObject shixian2;
    private Transform _caozuoshixianTf;
    public GameObject freshUI;
    public GameObject freshUI2;
    public GameObject dianguanUI;
    public GameObject ditouUI;
    public ArcSlider quyaoCircle;
    public ArcSlider shixianCircle;
    public Transform mlFlagTf;
    public Text mlTextshow;
    public GameObject zaozuoFream;
    public GameObject cazouoMLFream;
    public Image zanUI;
    public Material[] caozuoShixianMs;
    public MeshRenderer shixianMr;
    public GameObject handClickUI;
    public GameObject clickBtns;
    public GameObject error1;
    public GameObject error2;
    public GameObject error3;
    public HighlightEffect lt50HighLight;

    /// <summary>
    /// For each Concept progress value, this hides and shows frames and poses a reset clip before
    /// playing the next clip, so each clip starts from a known pose.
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
                        SetObjActive(yanshi1Details, false);
                        SetObjActive(yanshi2Fream, true);
                        PlayAnim("yanshi2", 0.5f);
                        break;
                    case 2:
                        // Passing the clip's own length poses the reset clip at its last frame.
                        setanitimeState("yanshi3Reset", GetAnimLength("yanshi3Reset"));
                        PlayAnim("yanshi3", 0.5f);
                        break;
                    case 3:
                        SetObjActive(yanshi3Fream, true);
                        setanitimeState("yanshi4Reset", GetAnimLength("yanshi4Reset"));
                        PlayAnim("yanshi4", 0.5f);
                        break;
                    case 4:
                        SetObjActive(yanshi2Fream, false);
                        SetObjActive(zhishixian, true);
                        SetObjActive(yanshi5Fream, true);
                        StopAnim("yanshi4");
                        // Freezes yanshi4 at its end frame so the finished state stays visible
                        // while yanshi5 plays.
                        setanitimeState("yanshi4", GetAnimLength("yanshi4"));
                        PlayAnim("yanshi5", 0.5f);
                        break;
                    case 5:
                        SetObjActive(shixian, false);
                        SetObjActive(yanshi5Fream, false);
                        SetObjActive(zhishixian, false);
                        SetObjActive(yanshi3Fream, false);
                        setanitimeState("yanshi6Reset", GetAnimLength("yanshi6Reset"));
                        // This runs as a coroutine so the timed error pop-ups can follow the
                        // clips; StopAllCoroutines in ClickBtnLeft case 4 and in InitScene cuts it
                        // short.
                        StartCoroutine(yanshi6());
                        break;
                }
                break;
            case BtnState.App:
                ClickApp();
                break;
        }

    }


    /// <summary>
    /// Restores the view for the given progress: cases 1 to 3 replay a clip from its reset pose,
    /// case 4 only poses clips, and case 5 clears the scene.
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
                        SetObjActive(yanshi3Fream, false);
                        setanitimeState("yanshi2Reset", GetAnimLength("yanshi2Reset"));
                        PlayAnim("yanshi2", 0.5f);
                        break;
                    case 2:
                        SetObjActive(yanshi3Fream, false);
                        setanitimeState("yanshi3Reset", GetAnimLength("yanshi3Reset"));
                        PlayAnim("yanshi3", 0.5f);
                        break;
                    case 3:
                        SetObjActive(shixian, false);
                        SetObjActive(yanshi5Fream, false);
                        SetObjActive(yanshi3Fream, true);
                        SetObjActive(yanshi2Fream, true);
                        setanitimeState("yanshi4Reset", GetAnimLength("yanshi4Reset"));
                        PlayAnim("yanshi4", 0.5f);
                        break;
                    case 4:
                        // Halts a running yanshi6 so its error pop-ups don't appear after stepping
                        // back.
                        StopAllCoroutines();
                        SetObjActive(yanshi3Fream, true);
                        SetObjActive(zhishixian, true);
                        SetObjActive(yanshi5Fream, true);
                        setanitimeState("yanshi4Reset", GetAnimLength("yanshi4Reset"));
                        setanitimeState("yanshi5", GetAnimLength("yanshi5"));
                        break;
                    case 5:
                        InitScene();
                        break;
                }
                break;
        }
    }

    protected override void ClickIntroduce()
    {
        InitScene();
        CloseUIView(UIPanelName.ShowPanel);
        StartCoroutine(start());
    }

    protected override void ClickConcept()
    {
        InitScene();
        CloseUIView(UIPanelName.ShowPanel);
        SetObjActive(yanshi1Details, true);
    }

    /// <summary>
    /// initAngle must be set before Init so the pour dial starts at 150. InitScene clears
    /// _caozuoEnable, so the flag is set only after that call.
    /// </summary>
    protected override void ClickApp()
    {
        quyaoCircle.initAngle = 150;
        quyaoCircle.Init();
        shixianCircle.Init();
        InitScene();
        mSliderLastV = 0;

        SetObjActive(operateUI, true);
        SetObjActive(freshUI, false);
        SetObjActive(freshUI2, false);
        SetObjActive(dianguanUI, false);
        SetMonoEnabled(zanUI, false);
        SetObjActive(ditouUI, false);
        SetObjActive(handClickUI, true);
        SetObjActive(clickBtns, false);
        SetObjActive(zaozuoFream, true);
        mlTextshow.text = "0毫升";
        SetObjActive(quyaoCircle.transform.parent.gameObject, false);
        SetObjActive(shixianCircle.transform.parent.gameObject, false);
        // This gates checkLiantong, which lets one call through and then clears the flag again.
        _caozuoEnable = true;
        // Material 0 is the off-level look; shixianSlide switches to material 1 within 3 degrees
        // of level.
        shixianMr.material = caozuoShixianMs[0];
    }

    protected override void OpenAnimEnd()
    {
        // CancelInvoke in InitScene drops this pending call if the scene is reset first.
        base.Invoke("ClickIntroduce", 2.32f);
    }

    #region operate

    protected override void OnStart()
    {
        // Cached once. shixianSlide, shixianSlideUp and the xiquyeti callback all rotate it, so
        // shixian2 needs a child named shixian.
        _caozuoshixianTf = shixian2.transform.Find("shixian");
        quyaoCircle.onValueChanged.AddListener(quyaoSlide);
        shixianCircle.onValueChanged.AddListener(shixianSlide);
        quyaoCircle.onPointerUp.AddListener(slideUp);
        shixianCircle.onPointerUp.AddListener(shixianSlideUp);
        // Each callback fires when its clip ends and shows the control for the next operation
        // step.
        m_Animation.AddClipEndCallback("yanshi3", () =>
        {
            SetObjActive(yanshi3Fream, true);

        }).AddClipEndCallback("caozuo1", () =>
        {
            SetObjActive(quyaoCircle.transform.parent.gameObject, true);
        }).AddClipEndCallback("daoshuiover", () =>
        {
            //--停
            SetObjActive(dianguanUI, true);

        }).AddClipEndCallback("xiquyeti", () =>
        {
            //--停
            SetObjActive(shixianCircle.transform.parent.gameObject, true);
            SetObjActive(shixian2, true);
            // The tilt starts at -20 degrees, away from level, so the user has to adjust it.
            _caozuoshixianTf.localRotation = Quaternion.Euler(-20, 0, 0);

        }).AddClipEndCallback("dijia", () =>
        {
            SwitchAppTxt(3);
            SetObjActive(ditouUI, false);
            SetMonoEnabled(zanUI, true);
            // The report panel opens seven seconds after the dripping clip ends.
            Invoke("caozuoover", 7);
        });
        InitScene();
    }

    /// <summary>
    /// Hides every frame, highlight and error pop-up, stops clips, coroutines and pending Invoke
    /// calls, then poses yanshi2Reset at its end.
    /// </summary>
    private void InitScene()
    {
        _caozuoEnable = false;
        SetObjActive(zhishixian, false);
        SetObjActive(shixian, false);
        SetObjActive(shixian2, false);
        SetMonoEnabled(liangtongH, false);
        SetMonoEnabled(lt50HighLight, false);
        SetObjActive(operateUI, false);
        SetObjActive(zaozuoFream, false);
        SetObjActive(cazouoMLFream, false);
        SetObjActive(yanshi1Details, false);
        SetObjActive(yanshi2Fream, false);
        SetObjActive(yanshi3Fream, false);
        SetObjActive(yanshi5Fream, false);
        SetObjActive(error1, false);
        SetObjActive(error2, false);
        SetObjActive(error3, false);
        StopAllAnim();
        base.StopAllCoroutines();
        ResetAllAnim();
        setanitimeState("yanshi2Reset", GetAnimLength("yanshi2Reset"));
        // This drops pending caozuo1, caozuoover or ClickIntroduce calls so none of them fire into
        // a fresh scene.
        CancelInvoke();
    }

    /// <summary>
    /// Freezes a clip at curtime. It plays the clip, sets the time, enables it long enough for
    /// Sample to apply that pose, then disables it so it doesn't advance.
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

    float mSliderLastV = 0;
    /// <summary>
    /// The highlight turns on 3.7 s after the intro starts and turns off one second later.
    /// </summary>
    IEnumerator start()
    {
        yield return new WaitForSeconds(3.7f);
        SetMonoEnabled(liangtongH, true);
        yield return new WaitForSeconds(1);
        SetMonoEnabled(liangtongH, false);
    }

    //--预设异常现象，实验步骤不规范
    IEnumerator yanshi6()
    {
        PlayAnim("yanshi6_1", 0.5f);
        yield return new WaitForSeconds(GetAnimLength("yanshi6_1") * 2);
        SetObjActive(error1, true);
        yield return new WaitForSeconds(1);
        SetObjActive(error1, false);

        // The waits of 0.65·alllen, 1 and 0.35·alllen−1 add up to alllen. For example, with a 4 s
        // clip alllen is 8: error2 shows at 5.2 s, hides at 6.2 s, and yanshi6_3 starts at 8 s.
        float alllen = GetAnimLength("yanshi6_2") * 2;
        PlayAnim("yanshi6_2", 0.5f);
        yield return new WaitForSeconds(alllen * 0.65f);
        SetObjActive(error2, true);//65%错误提示
        yield return new WaitForSeconds(1);
        SetObjActive(error2, false);
        yield return new WaitForSeconds(alllen * 0.35f - 1);

        PlayAnim("yanshi6_3", 0.5f);//有刻度吸取
        float sum1 = GetAnimLength("yanshi6_3") * 2;
        yield return new WaitForSeconds(sum1 * 0.69f);
        SetObjActive(error3, true);//69%错误提示
        yield return new WaitForSeconds(1);
        SetObjActive(error3, false);
    }

    #region 叙事操作
    bool _caozuoEnable;
    /// <summary>
    /// Only the first call after ClickApp goes on. A wrong choice opens tip 0 and highlights
    /// lt50HighLight for three seconds, and then caozuo1 plays anyway.
    /// </summary>
    public void checkLiantong(bool right)
    {
        if (!_caozuoEnable)
            return;
        SwitchAppTxt(1);
        _caozuoEnable = false;
        SetObjActive(handClickUI, false);
        SetObjActive(clickBtns, false);

        if (right)
        {
            caozuo1();
        }
        else
        {
            OpenUIView(UIPanelName.TipPanel, 0);
            SetMonoEnabled(lt50HighLight, true);
            Invoke("caozuo1", 3);
        }
    }

    /// <summary>
    /// Invoked by name from checkLiantong, so the Invoke string must match this name. Its clip-end
    /// callback shows the pour dial.
    /// </summary>
    private void caozuo1()
    {
        SetMonoEnabled(lt50HighLight, false);
        PlayAnim("caozuo1", 0.6f);
    }

    private void quyaoSlide(float numf)
    {
        // The dial value maps onto the daoshui clip in reverse: numf 1 poses time 0 and numf 0
        // poses the end. For example, a 2 s clip with numf 0.25 gives time 1.5 s.
        float outtime = GetAnimLength("daoshui") * (1 - numf);
        setanitimeState("daoshui", outtime);//反向播放动画
        // Read after the clip has been sampled, then rounded to the nearest integer: 27.6 gives
        // 28.
        int volumeMl = (int)(mlFlagTf.localScale.x + 0.5);

        // Rounds up to the next multiple of 5 for display: 28 becomes 30 and 30 stays 30. 0 and
        // values above 40 are shown unchanged.
        if (volumeMl <= 5 && volumeMl > 0)
            volumeMl = 5;
        else if (volumeMl <= 10 && volumeMl > 5)
            volumeMl = 10;
        else if (volumeMl <= 15 && volumeMl > 10)
            volumeMl = 15;
        else if (volumeMl <= 20 && volumeMl > 15)
            volumeMl = 20;
        else if (volumeMl <= 25 && volumeMl > 20)
            volumeMl = 25;
        else if (volumeMl <= 30 && volumeMl > 25)
            volumeMl = 30;
        else if (volumeMl <= 35 && volumeMl > 30)
            volumeMl = 35;
        else if (volumeMl <= 40 && volumeMl > 35)
            volumeMl = 40;
        mlTextshow.text = "≈" + volumeMl + "毫升";
    }

    private void shixianSlide(float numf)
    {
        // numf 0 gives -20 degrees, 0.5 gives level and 1 gives 20.
        float angle = (numf - 0.5f) * 40;
        _caozuoshixianTf.localRotation = Quaternion.Euler(angle, 0, 0);
        // eulerAngles.x comes back in 0..360, so a tilt of -2 reads as 358; checking both ends
        // covers 3 degrees either side of level.
        if (_caozuoshixianTf.localRotation.eulerAngles.x < 3 || _caozuoshixianTf.localRotation.eulerAngles.x > 357)
            shixianMr.material = caozuoShixianMs[1];
        else
            shixianMr.material = caozuoShixianMs[0];
    }

    /// <summary>
    /// On release, only a rounded volume of 26 to 30 is accepted. Above 30 opens tip 2 and 25 or
    /// less opens tip 1; both show freshUI, whose retry is daoshuiAgain.
    /// </summary>
    private void slideUp()
    {
        SetObjActive(quyaoCircle.transform.parent.gameObject, false);
        if ((int)(mlFlagTf.localScale.x + 0.5) > 30)
        {
            OpenUIView(UIPanelName.TipPanel, 2);
            SetObjActive(freshUI, true);
            return;
        }
        else if ((int)(mlFlagTf.localScale.x + 0.5) <= 25)
        {
            OpenUIView(UIPanelName.TipPanel, 1);
            SetObjActive(freshUI, true);
            return;
        }
        SwitchAppTxt(2);
        PlayAnim("daoshuiover", 0.5f);
    }

    /// <summary>
    /// Uses the same level test as shixianSlide. On success the tilt snaps to exactly 0 and the
    /// drip control shows; otherwise tip 3 opens and freshUI2 offers shixianAdjustAgain.
    /// </summary>
    private void shixianSlideUp()
    {
        SetObjActive(shixianCircle.transform.parent.gameObject, false);
        if (_caozuoshixianTf.localRotation.eulerAngles.x < 3 || _caozuoshixianTf.localRotation.eulerAngles.x > 357)
        {
            SetObjActive(ditouUI, true);
            _caozuoshixianTf.localRotation = Quaternion.Euler(0, 0, 0);
            SetObjActive(cazouoMLFream, true);
        }

        else
        {
            OpenUIView(UIPanelName.TipPanel, 3);
            SetObjActive(freshUI2, true);
        }
    }

    public void shixianAdjustAgain()
    {
        SetObjActive(freshUI2, false);
        shixianCircle.Init();
        // Returns to the same -20 degree start tilt that the xiquyeti callback sets.
        _caozuoshixianTf.localRotation = Quaternion.Euler(-20, 0, 0);
        SetObjActive(shixianCircle.transform.parent.gameObject, true);
    }

    public void daoshuiAgain()
    {
        SetObjActive(freshUI, false);
        quyaoCircle.initAngle = 150;
        quyaoCircle.Init();
        mlTextshow.text = "0毫升";
        // Poses daoshui at time 0, which matches the dial's numf of 1.
        setanitimeState("daoshui", 0);
        SetObjActive(quyaoCircle.transform.parent.gameObject, true);

    }

    public void diguanClick()
    {
        SetObjActive(dianguanUI, false);
        PlayAnim("xiquyeti", 0.5f);//点击下移动画
    }

    public void ditouClick()
    {
        // Taps are ignored while dijia is playing, so the clip isn't restarted.
        if (!IsPlaying("dijia"))
            PlayAnim("dijia", 0.1f);
    }
    #endregion


    /// <summary>
    /// Invoked by name from the dijia clip-end callback.
    /// </summary>
    void caozuoover()
    {
        OpenUIView(UIPanelName.ShowPanel);
    }

    /// <summary>
    /// Closes the report and restarts the operation through ClickApp.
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
    #endregion


}
