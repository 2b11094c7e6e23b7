/*
 * Runs a staged lesson in three modes: an introduction, a concept walkthrough stepped forward by
 * ClickBtnRight and backward by ClickBtnLeft, and an interactive app mode. Each concept step shows
 * or hides scene objects and pins named clips on the shared m_Animation to fixed times with
 * setanitimeState. It also starts timed coroutines that reveal objects later. In app mode the
 * pour, orientation and flip controls play clips, tween the level of fx, and choose a success or
 * fail ending. The three mode entries and OnStart all call InitScene first, which clears the
 * objects, coroutines, tween, toggles and flags that the other methods set.
 */
using DG.Tweening;
using LiquidVolumeFX;
using DRASALOR.App;
using DRASALOR.Core;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


    public class GasPressureController : PhysicsCharacterBase
    {
        public GameObject changjing3;
        public GameObject changjing1;
        public GameObject changjing2;
        public GameObject changjing4;
        public GameObject qiyaji;
        public GameObject heiban;
        public GameObject shuju1;
        public GameObject caozuoUI;
        public GameObject daoshuiBtn;
        public GameObject fanzhuanBtn;
        public GameObject fanzhuanzhengBtn;
        public GameObject togglecaozuoUI;
        /// <summary>
        /// True while the panel under famaExtendUIbg2 is scaled open; only objBtn2Click flips it,
        /// and InitScene and fanzhuanBtnClick call that method to close the panel.
        /// </summary>
        bool isfamaUIExtend2;
        /// <summary>
        /// Looked up in OnStart as caozuoUI/Btn2/bg; it is the transform that objBtn2Click scales
        /// between 0 and 1.
        /// </summary>
        Transform famaExtendUIbg2;
        public CToggle zhengfangToggle;
        public GameObject chizhi;
        public CToggle daofangToggle;
        public LiquidVolume fx;
        public GameObject waterfx;
        public GameObject waterFallfx;
        /// <summary>
        /// Holds the last panel scale tween so objBtn2Click can ignore clicks while it is still
        /// playing.
        /// </summary>
        private Tweener uiScaleTween;
        /// <summary>
        /// Holds the level tween started by daoshuiAni or faileAni; it is killed in InitScene and
        /// when pouring stops, so an old tween cannot overwrite a level set afterwards.
        /// </summary>
        private Tweener tween;
        /// <summary>
        /// Handle of the pending deleyShowChizhi run, kept so a step change can cancel only that
        /// reveal instead of every coroutine.
        /// </summary>
        private Coroutine chizhiCoroutine;

    /// <summary>
    /// True for the upright choice of zhengfangToggle; the toggle handlers compare against it so
    /// that re-selecting the current orientation does not replay gaizhu.
    /// </summary>
    private bool iszheng = true;
    /// <summary>
    /// Passed by objBtnClick to daoshuiValueChange: true means the next click starts pouring, and
    /// false means it stops; daoshuiValueChange inverts it each time.
    /// </summary>
    private bool daoshui = true;

    /// <summary>
    /// Moves the concept walkthrough forward. Each progress case builds on the objects and clip
    /// poses left by the previous case, so the cases assume they run in order.
    /// </summary>
    protected override void ClickBtnRight(BtnState btnState, int progress)
    {
        switch (btnState)
        {
            case BtnState.App:
                ClickApp();
                break;
            case BtnState.Concept:
                switch (progress)
                {
                    case 0:
                        ClickConcept();
                        break;
                    case 1:
                        SetObjActive(changjing1, false);
                        SetObjActive(changjing2, false);
                        SetObjActive(heiban, false);
                        SetObjActive(changjing3, true);
                        DOShowCharacter(changjing3.transform, 1, 0.5f);
                        // Putting start back to frame 0 clears the introduction pose before
                        // yanshi2 plays.
                        ResetAnim("start");
                        setanitimeState("start", 0);
                        PlayAnim("yanshi2", 0.36f);
                        break;
                    case 2:
                        SetObjActive(heiban, true);
                        DOShowCharacter(heiban.transform, 1, 0.5f);
                        ResetAnim("yanshi2");
                        // Pins yanshi2 at its last frame so this step shows the finished pose even
                        // if yanshi2 was cut short.
                        setanitimeState("yanshi2", GetAnimLength("yanshi2"));
                        // These two run side by side: yanshi3Action plays yanshi3 forward and
                        // partly back, and showheibanData reveals shuju1 after 15 seconds.
                        StartCoroutine(yanshi3Action());
                        StartCoroutine(showheibanData());
                        break;
                    case 3:
                        // Cancels the pending shuju1 reveal and yanshi3Action; otherwise shuju1
                        // would reappear after being hidden on the next line.
                        StopAllCoroutines();
                        SetObjActive(shuju1, false);
                        SetObjActive(heiban, false);
                        // The handle is kept so step 4, or stepping back to step 2, can cancel the
                        // 9 second chizhi reveal.
                        chizhiCoroutine = StartCoroutine(deleyShowChizhi());
                        ResetAnim("yanshi3");
                        setanitimeState("yanshi3", GetAnimLength("yanshi3"));
                        ResetAnim("yanshi4");
                        setanitimeState("yanshi4", 0);
                        break;
                    case 4:
                        SetObjActive(changjing3, false);
                        SetObjActive(chizhi, false);
                        SetObjActive(qiyaji, true);
                        // Without this stop, a reveal still pending from step 3 would show chizhi
                        // again after it was hidden above.
                        if (chizhiCoroutine != null)
                            StopCoroutine(chizhiCoroutine);
                        OpenUIView(UIPanelName.TagPanel);
                        DOShowCharacter(qiyaji.transform, 1, 0.5f);
                        break;
                    case 5:
                        CloseUIView(UIPanelName.TagPanel);
                        SetObjActive(qiyaji, false);
                        SetObjActive(changjing4, true);
                        DOShowCharacter(changjing4.transform, 1, 0.5f);
                        ResetAnim("yanshi3");
                        setanitimeState("yanshi3", GetAnimLength("yanshi3"));
                        PlayAnim("yanshi5", 0.36f);
                        break;
                }
                break;
        }
    }
    /// <summary>
    /// Moves the concept walkthrough back. Each case rebuilds the state of the step named by
    /// progress from the state of the step after it, mirroring the matching case in ClickBtnRight.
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
                        // Stops yanshi3Action and the pending shuju1 reveal started on the way
                        // into step 2.
                        StopAllCoroutines();
                        SetObjActive(heiban, false);
                        SetObjActive(shuju1, false);
                        ResetAnim("start");
                        setanitimeState("start", 0);
                        // Returning yanshi3 to frame 0 removes the pose that step 2 left behind.
                        ResetAnim("yanshi3");
                        setanitimeState("yanshi3", 0);
                        PlayAnim("yanshi2", 0.36f);
                        break;
                    case 2:
                        if (chizhiCoroutine != null)
                            StopCoroutine(chizhiCoroutine);
                        SetObjActive(heiban,true);
                        DOShowCharacter(heiban.transform, 1, 0.5f);
                        SetObjActive(chizhi, false);
                        ResetAnim("yanshi2");
                        setanitimeState("yanshi2", GetAnimLength("yanshi2"));
                        StartCoroutine(yanshi3Action());
                        StartCoroutine(showheibanData());
                        break;
                    case 3:
                        SetObjActive(qiyaji, false);
                         CloseUIView(UIPanelName.TagPanel);
                        SetObjActive(changjing3, true);
                        chizhiCoroutine = StartCoroutine(deleyShowChizhi());
                        DOShowCharacter(changjing3.transform, 1, 0.5f);
                        ResetAnim("yanshi3");
                        setanitimeState("yanshi3", GetAnimLength("yanshi3"));
                        ResetAnim("yanshi4");
                        setanitimeState("yanshi4", 0);
                        break;
                    case 4:
                        SetObjActive(changjing4, false);
                        SetObjActive(qiyaji, true);
                        OpenUIView(UIPanelName.TagPanel);
                        
                        DOShowCharacter(qiyaji.transform, 1, 0.5f);
                        break;
                    case 5:
                        // Starts from a full reset, then pins both yanshi2 and yanshi3 at their
                        // ends so changjing4 shows the same pose as when it is reached going
                        // forward.
                        InitScene();
                        SetObjActive(changjing4, true);
                        DOShowCharacter(changjing4.transform, 1, 0.5f);
                        ResetAnim("yanshi2");
                        setanitimeState("yanshi2", GetAnimLength("yanshi2"));
                        ResetAnim("yanshi3");
                        setanitimeState("yanshi3", GetAnimLength("yanshi3"));
                        PlayAnim("yanshi5", 0.36f);
                        break;
                }
                break;
        }
    }


     /// <summary>
     /// Waits 9 seconds and then shows chizhi; StopAllCoroutines in InitScene or in
     /// daoshuiValueChange also ends it.
     /// </summary>
     IEnumerator deleyShowChizhi()
    {
        yield return new WaitForSeconds(9f);
        SetObjActive(chizhi, true);
        DOShowCharacter(chizhi.transform, 1, 0.5f);
    }

    protected override void ClickIntroduce()
    {
        InitScene();
        SetObjActive(changjing1, true);
        PlayAnim("start", 0.36f);
    }
    /// <summary>
    /// Pins start at its end so the concept scene opens on the introduction's final pose rather
    /// than replaying it.
    /// </summary>
    protected override void ClickConcept()
    {
        InitScene();
        SetObjActive(changjing2, true);
        SetObjActive(changjing1, true);
        SetObjActive(heiban, true);
        setanitimeState("start", GetAnimLength("start"));
        PlayAnim("yanshi1", 0.36f);
    }
    /// <summary>
    /// Sets the level to 0 after InitScene has set it to 1, and pins daoshui at frame 0, so app
    /// mode always opens empty. fanzhuanzhengBtnClick reuses this method to restart.
    /// </summary>
    protected override void ClickApp()
    {
        InitScene();
        ResetAllAnim();
        ResetAnim("start");
        SetObjActive(caozuoUI, true);
        SetObjActive(changjing1, true);
        ResetAnim("daoshui");
        setanitimeState("daoshui",0);
        fx.level = 0;
    }

    protected override void OpenAnimEnd()
    {
        ClickIntroduce();
    }
    /// <summary>
    /// Wires the listeners once. The child paths xuanfamaBtn and Btn2/bg must exist under caozuoUI;
    /// otherwise Find returns null and the chained call throws.
    /// </summary>
    protected override void OnStart()
    {
        zhengfangToggle.onValueChange.AddListener(zhengfangValueChange);
        daofangToggle.onValueChange.AddListener(daofangValueChange);
        caozuoUI.transform.Find("xuanfamaBtn").GetComponent<Button>().onClick.AddListener(objBtnClick);
        fanzhuanBtn.GetComponent<Button>().onClick.AddListener(fanzhuanBtnClick);
        fanzhuanzhengBtn.GetComponent<Button>().onClick.AddListener(fanzhuanzhengBtnClick);
        famaExtendUIbg2 = caozuoUI.transform.Find("Btn2").Find("bg");
        caozuoUI.transform.Find("Btn2").GetComponent<Button>().onClick.AddListener(objBtn2Click);
        InitScene();
        SetObjActive(changjing1,true);
    }

    /// <summary>
    /// Common reset. It turns off every scene object, stops animations, coroutines and invokes, and
    /// restores the toggles, the orientation flag, the pour flag and the level of fx to their
    /// starting values.
    /// </summary>
    void InitScene()
    {
        CloseUIView(UIPanelName.TagPanel);
        SetObjActive(caozuoUI, false);
        SetObjActive(changjing3, false);
        SetObjActive(changjing1, false);
        SetObjActive(changjing2, false);
        SetObjActive(changjing4, false);
        SetObjActive(chizhi, false);
        SetObjActive(qiyaji, false);
        SetObjActive(shuju1, false);
        SetObjActive(heiban, false);
        SetObjActive(waterfx, false);
        SetObjActive(waterFallfx, false);
        SetObjActive(daoshuiBtn, true);
        SetObjActive(togglecaozuoUI, true);
        SetObjActive(fanzhuanBtn, false);
        SetObjActive(fanzhuanzhengBtn, false);
        StopAllAnim();
        StopAllCoroutines();
        ResetAllAnim();
        ResetAnim("start");
        CancelInvoke();
        // Closes the extended panel through objBtn2Click so isfamaUIExtend2 and the panel scale
        // change together.
        if (isfamaUIExtend2)
        {
            objBtn2Click();
        }
        zhengfangToggle.IsOn = true;
        daofangToggle.IsOn = false;
        iszheng = true;
        fx.alpha = 1;
        // The running tween is killed before the level is set to 1, because a live tween would
        // keep writing its own value over it.
        if(tween != null)
        tween.Kill();
        fx.level = 1;
        daoshui = true;
        
    }

    /// <summary>
    /// Shows a single frame of aniname on m_Animation without leaving it running. It plays the
    /// clip, sets the time, enables the state so Sample evaluates that frame, then disables it so
    /// it does not advance. For example, passing GetAnimLength("yanshi3") leaves the last frame of
    /// yanshi3 on screen.
    /// </summary>
    void setanitimeState(string aniname,float curtime)
    {
        m_Animation.Play(aniname);
        m_Animation[aniname].time = curtime;
        m_Animation[aniname].enabled = true;
        m_Animation.Sample();
        m_Animation[aniname].enabled = false;
        m_Animation[aniname].time = curtime;

    }
    /// <summary>
    /// Same frame-pinning steps as the overload above, applied to the given Animation instead of
    /// m_Animation.
    /// </summary>
    void setanitimeState(Animation animation, string aniname, float curtime)
    {
        animation.Play(aniname);
        animation[aniname].time = curtime;
        animation[aniname].enabled = true;
        animation.Sample();
        animation[aniname].enabled = false;
        animation[aniname].time = curtime;

    }
    /// <summary>
    /// Finds the yaw that faces the camera by briefly calling LookAt, reading the local y angle
    /// less 90 degrees, and restoring the rotation. It then tweens only y over 0.5 s and keeps x
    /// and z. For example, a local y of 180 after LookAt gives a target of 90.
    /// </summary>
    Tweener doRotate2ARCamera(Transform obj)
    {
        var q = obj.localRotation;
        obj.LookAt(CurrentCam.transform.position);
        var y = obj.localRotation.eulerAngles.y - 90f;
        obj.localRotation = q;
        return obj.DOLocalRotate(new Vector3(q.eulerAngles.x, y, q.eulerAngles.z), 0.5f);
    }

    /// <summary>
    /// Passing the current daoshui value makes successive clicks alternate between starting and
    /// stopping the pour.
    /// </summary>
    private void objBtnClick()
    {
        daoshuiValueChange(daoshui);
    }

    
    /// <summary>
    /// Plays daofang and chooses the ending from the current level: 0.5 is below 0.9 and takes
    /// faileAni, while 0.95 takes successAni.
    /// </summary>
    private void fanzhuanBtnClick()
    {
        SetObjActive(fanzhuanBtn, false);
        SetObjActive(togglecaozuoUI, false);
        if (isfamaUIExtend2)
        {
            objBtn2Click();
        }
        SetAnimTime("daofang", 0);
        PlayAnim("daofang", 0.36f);
        if (fx.level < 0.9f)
        {
            StartCoroutine(faileAni());
        }
        else
        {
            StartCoroutine(successAni());
        }
    }
    private void fanzhuanzhengBtnClick()
    {
        ClickApp();
    }

    IEnumerator daofangani()
    {
        // Both daofang and daoshui play at speed 0.36, so the real duration is length / 0.36; a
        // 1.8 s clip takes 5 s.
        yield return new WaitForSeconds(GetAnimLength("daofang") / 0.36f);
        SetObjActive(fanzhuanBtn, true);
        SetObjActive(togglecaozuoUI, true);
    }
    IEnumerator successAni()
    {
        yield return new WaitForSeconds(GetAnimLength("daofang") / 0.36f);
        SetObjActive(fanzhuanzhengBtn,true);    
    }
    /// <summary>
    /// After daofang ends, plays faile and drains the level linearly to 0 over level * 2 seconds,
    /// which is 1 s from a level of 0.5. When the drain completes, the alpha goes to 0 and only the
    /// restart button appears.
    /// </summary>
    IEnumerator faileAni()
    {
        yield return new WaitForSeconds(GetAnimLength("daofang") / 0.36f);
        PlayAnim("faile",0.5f);
        SetObjActive(waterFallfx,true);
        tween = DOTween.To((pNewValue) =>
        {
            fx.level = pNewValue;
        }, fx.level, 0, fx.level * 2).SetEase(Ease.Linear).OnComplete(() =>
        {
            fx.alpha = 0;
            SetObjActive(waterFallfx, false);
            SetObjActive(fanzhuanzhengBtn,true);
        });
    }
    /// <summary>
    /// Toggles the panel scale between 0 and 1 over 0.4 s. A click while the previous scale tween
    /// plays is ignored, which keeps the flag in step with the panel. If DOScale returns null, the
    /// ?. skips SetEase and uiScaleTween becomes null.
    /// </summary>
    void objBtn2Click()
    {
        if (uiScaleTween != null && uiScaleTween.IsPlaying())
        {
            return;
        }
        if (isfamaUIExtend2)
        {
            uiScaleTween = DOScale(famaExtendUIbg2, 0, 0.4f)?.SetEase(Ease.InBack);
            
        }
        else
        {
            uiScaleTween = DOScale(famaExtendUIbg2, 1, 0.4f)?.SetEase(Ease.InBack);

        }
        isfamaUIExtend2 = !isfamaUIExtend2;
    }

    /// <summary>
    /// Acts only when switching on while currently inverted. iszheng is set before gaizhuAni starts
    /// because that coroutine reads it to choose the direction.
    /// </summary>
    void zhengfangValueChange(bool v)
    {
        if (v && iszheng == false)
        {
            iszheng = true;
            StartCoroutine(gaizhuAni());
        }
    }
    void daofangValueChange(bool v)
    {
        if (v && iszheng)
        {
            iszheng = false;
            StartCoroutine(gaizhuAni());
        }
    }
    /// <summary>
    /// true starts the pour clip and, after it, the fill tween; false plays the clip back, kills
    /// the fill and hides waterfx. StopAllCoroutines first cancels any earlier pour or stop
    /// sequence so the two cannot interleave. The fill tween's OnComplete also calls this with
    /// false.
    /// </summary>
    void daoshuiValueChange(bool v)
    {
        if (v == true)
        {
            StopAllCoroutines();
            daoshui = false;
            SetAnimTime("daoshui", 0);
            PlayAnim("daoshui", 0.36f);
            SetObjActive(togglecaozuoUI, false);
            StartCoroutine(daoshuiAni());
        }
        else
        {
            daoshui = true;
            StopAllCoroutines();
            StartCoroutine(stopdaoshui());
            if (tween != null)
                tween.Kill();
            SetObjActive(waterfx, false);
        }
    }

    /// <summary>
    /// Fills from the current level to 1 over (1 - level) * 6 seconds: 6 s from empty, 3 s from
    /// 0.5. When the fill completes it stops the pour, which sets daoshui back to true so the next
    /// click starts again.
    /// </summary>
    IEnumerator daoshuiAni()
    {
        yield return new WaitForSeconds(GetAnimLength("daoshui") / 0.36f);
        SetObjActive(waterfx, true);
        tween = DOTween.To((pNewValue) =>
        {
            fx.level = pNewValue;
        }, fx.level, 1, (1-fx.level) * 6).SetEase(Ease.Linear).OnComplete(() =>
        {
            SetObjActive(waterfx, false);
            daoshuiValueChange(false);
        });
    }
    /// <summary>
    /// Plays daoshui backward from its last frame at -0.36 and waits the same scaled length before
    /// showing the toggles again.
    /// </summary>
    IEnumerator stopdaoshui()
    {
        SetAnimTime("daoshui", GetAnimLength("daoshui"));
        PlayAnim("daoshui", -0.36f);
        yield return new WaitForSeconds(GetAnimLength("daoshui") / 0.36f);
        SetObjActive(togglecaozuoUI, true);
    }
    /// <summary>
    /// Inverted plays gaizhu forward from 0, and upright plays it backward from its end. At speed
    /// ±1 the wait equals the clip length. Afterwards the flip button is shown only when inverted
    /// and the pour button only when upright.
    /// </summary>
    IEnumerator gaizhuAni()
    {
        if (iszheng)
        {
            SetAnimTime("gaizhu", GetAnimLength("gaizhu"));
            PlayAnim("gaizhu", -1);
        }
        else
        {
            SetAnimTime("gaizhu", 0);
            PlayAnim("gaizhu", 1);
        }
        yield return new WaitForSeconds(GetAnimLength("gaizhu"));
        SetObjActive(fanzhuanBtn, !iszheng);
        SetObjActive(daoshuiBtn, iszheng);
    }


    /// <summary>
    /// Reveals shuju1 15 seconds after step 2 is entered, unless a step change stops coroutines
    /// first.
    /// </summary>
    IEnumerator showheibanData()
    {
        yield return new WaitForSeconds(15f);
        SetObjActive(shuju1, true);
    }

   /// <summary>
   /// Plays yanshi3 forward at 0.36 for its scaled length, then backward for a quarter of that
   /// time, then stops it. With a 3.6 s clip the forward wait is 10 s and the reverse wait is 2.5
   /// s.
   /// </summary>
   IEnumerator yanshi3Action()
    {
        SetAnimTime("yanshi3", 0);
        PlayAnim("yanshi3",0.36f);
        yield return new WaitForSeconds(GetAnimLength("yanshi3")/0.36f);
        PlayAnim("yanshi3", -0.36f);
        yield return new WaitForSeconds(GetAnimLength("yanshi3") / 0.36f/4);
        StopAnim("yanshi3");
    }
}
