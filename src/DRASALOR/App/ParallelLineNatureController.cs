/*
 * Drives a Unity lesson scene in three modes chosen by left and right buttons: an introduction
 * that shows anim1, a concept walk that moves between anim1 and anim5 one panel at a time, and an
 * interactive app view. Every mode entry first calls InitCharacter, which stops coroutines and
 * tweens, clears _IsRun and hides every panel, so the modes never overlap. In the app view, three
 * toggles each start one coroutine that reveals pairs of the eight angle labels in turn, and at
 * most one toggle flag is true at a time. While the app is running and a toggle is on, Update
 * writes the rotation of check into the labels every frame.
 */
using System.Collections;
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DRASALOR.App
{
    /// <summary>
    /// Overrides the button and mode hooks of MathCharacterBase and relies on its helpers
    /// SetObjActive, DOShowCharacter, SetAnimSpeed and the UI panel calls.
    /// </summary>
    public class ParallelLineNatureController : MathCharacterBase
    {
        #region 属性字段

        /// <summary>
        /// anim1 to anim5 are the concept panels; the left and right buttons swap neighbouring ones
        /// on and off.
        /// </summary>
        [Foldout("对象", true)]
        public GameObject anim1;

        public GameObject anim2;
        public GameObject anim3;
        public GameObject anim4;
        public GameObject anim5;
        public GameObject app;
        [Foldout("App", true)]
        public MIIIToggle toggle1;

        public MIIIToggle toggle2;
        public MIIIToggle toggle3;
        /// <summary>
        /// Update writes the clamped angle into t1, t3, t5 and t7 and its supplement into t2, t4,
        /// t6 and t8; the coroutines make them visible in pairs.
        /// </summary>
        public TextMesh t1;
        public TextMesh t2;
        public TextMesh t3;
        public TextMesh t4;
        public TextMesh t5;
        public TextMesh t6;
        public TextMesh t7;
        public TextMesh t8;
        public Transform check;
        /// <summary>
        /// One flag per toggle; each listener clears the other two when it turns its own on, so at
        /// most one is true.
        /// </summary>
        private bool _T1;
        private bool _T2;
        private bool _T3;
        /// <summary>
        /// Set to true only when the app show tween completes and cleared by InitCharacter; Update
        /// does nothing while it is false.
        /// </summary>
        private bool _IsRun;
        /// <summary>
        /// Cached in OnStart from the toggles' child Text; Kill uses them without null checks, so
        /// it must not run before OnStart.
        /// </summary>
        private Text txt1;
        private Text txt2;
        private Text txt3;

        #endregion

        #region 按键

        /// <summary>
        /// 按下左键
        /// </summary>
        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;
                case BtnState.Concept:
                    // Each case hides the panel above and shows the one below, e.g. progress 1
                    // turns anim4 off and anim3 on.
                    switch (progress)
                    {
                        case 0:
                            SetObjActive(anim3, false);
                            SetObjActive(anim2, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        case 1:
                            SetObjActive(anim4, false);
                            SetObjActive(anim3, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        case 2:
                            SetObjActive(anim5, false);
                            SetObjActive(anim4, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        case 3:
                            // Unlike the other cases, this one resets everything through
                            // InitCharacter, closing the tip and operate panels, before showing
                            // anim5.
                            InitCharacter();
                            SetObjActive(anim5, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                    }

                    break;
            }
        }

        /// <summary>
        /// 按下右键
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    // Mirror of the left button: progress k hides anim(k+1) and shows anim(k+2),
                    // e.g. progress 0 swaps anim1 for anim2.
                    switch (progress)
                    {
                        case 0:
                            SetObjActive(anim1, false);
                            SetObjActive(anim2, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        case 1:
                            SetObjActive(anim2, false);
                            SetObjActive(anim3, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        case 2:
                            SetObjActive(anim3, false);
                            SetObjActive(anim4, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        case 3:
                            SetObjActive(anim4, false);
                            SetObjActive(anim5, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                    }

                    break;
                // Pressing right in the app state re-enters the app, which resets the toggles and
                // replays the intro pulse.
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        #endregion

        #region 功能

        /// <summary>
        /// 初始化
        /// </summary>
        public override void InitCharacter()
        {
            // S1 to S3 loop forever, so stopping them here is the only way they end when the mode
            // changes.
            StopAllCoroutines();
            m_Character.DOKill();
            _IsRun = false;
            SetObjActive(anim1, false);
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(app, false);
            CloseUIViews(UIPanelName.TipPanel, UIPanelName.OperatePanel);
        }

        /// <summary>
        /// 概念探究
        /// </summary>
        protected override void ClickIntroduce()
        {
            // Reset first, so panels and coroutines left over from the app or the concept steps
            // are cleared before anim1 appears.
            InitCharacter();
            SetObjActive(anim1, true);
            DOShowCharacter(1, 0.5f);
        }

        /// <summary>
        /// 性质探究
        /// </summary>
        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(anim2, true);
            DOShowCharacter(1, 0.5f);
        }

        /// <summary>
        /// APP体验
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();
            // Stops any label pulses still running from an earlier entry and puts the labels back
            // to rest scale.
            Kill();
            _T1 = false;
            _T2 = false;
            _T3 = false;
            if (toggle1)
            {
                toggle1.Init(false);
            }

            if (toggle2)
            {
                toggle2.Init(false);
            }

            if (toggle3)
            {
                toggle3.Init(false);
            }

            SetObjActive(app, true);
            HideTxt();
            // Restores normal playback, because a coroutine stopped during its intro leaves the
            // speed at 0.
            SetAnimSpeed("app", 1);
            Tweener twn = DOShowCharacter(1, 0.5f);
            // With no tween, _IsRun stays false and the operate panel stays closed, so Update
            // never fills the labels.
            if (twn == null)
            {
                return;
            }

            twn.OnComplete(() =>
            {
                _IsRun = true;
                OpenUIView(UIPanelName.OperatePanel);
                // The colour steps are chained, each 0.5 s: txt1 brightens from 0 to 0.5 s and
                // dims back by 1 s, then txt2 does the same from 1 to 2 s and txt3 from 2 to 3 s.
                txt1.DOColor(new Color(0, 1, 1, 1), 0.5f).OnComplete(() =>
                {
                    txt1.DOColor(new Color(0, 1, 1, 0.5882353f), 0.5f).OnComplete(() =>
                    {
                        txt2.DOColor(new Color(0, 1, 1, 1), 0.5f).OnComplete(() =>
                        {
                            txt2.DOColor(new Color(0, 1, 1, 0.5882353f), 0.5f).OnComplete(() =>
                            {
                                txt3.DOColor(new Color(0, 1, 1, 1), 0.5f).OnComplete(
                                    () => { txt3.DOColor(new Color(0, 1, 1, 0.5882353f), 0.5f); });
                            });
                        });
                    });
                });
                // Runs alongside the colour chain with the same timing, so each label grows to 1.2
                // while it brightens and shrinks back to 1 while it dims.
                txt1.transform.DOScale(1.2f, .5f).OnComplete(() =>
                {
                    txt1.transform.DOScale(1, .5f).OnComplete(() =>
                    {
                        txt2.transform.DOScale(1.2f, .5f).OnComplete(() =>
                        {
                            txt2.transform.DOScale(1, .5f).OnComplete(() =>
                            {
                                txt3.transform.DOScale(1.2f, .5f).OnComplete(() => { txt3.transform.DOScale(1, .5f); });
                            });
                        });
                    });
                });
            });
        }

        #endregion

        #region MonoBehaviour回调

        /// <summary>
        /// Start
        /// </summary>
        protected override void OnStart()
        {
            if (app)
            {
                // Cached into the base class field m_Animation from the app object.
                m_Animation = app.GetComponent<Animation>();
            }

            if (toggle1)
            {
                txt1 = toggle1.GetComponentInChildren<Text>();
                // Every toggle click first cancels whatever the previous toggle started (pulses,
                // coroutine, tip panel, labels, paused animation) before it reads its own state.
                toggle1.onBtnClick.AddListener(() =>
                {
                    Kill();
                    StopAllCoroutines();
                    CloseUIView(UIPanelName.TipPanel);
                    HideTxt();
                    SetAnimSpeed("app", 1);
                    // Turning a toggle off leaves all three flags false, so no coroutine runs and
                    // Update returns early.
                    _T1 = !_T1;
                    if (_T1)
                    {
                        _T2 = false;
                        _T3 = false;
                        // Started by name, as an instance method on this component; the
                        // StopAllCoroutines calls end it.
                        StartCoroutine("S1");
                    }
                });
            }

            if (toggle2)
            {
                txt2 = toggle2.GetComponentInChildren<Text>();
                toggle2.onBtnClick.AddListener(() =>
                {
                    Kill();
                    StopAllCoroutines();
                    CloseUIView(UIPanelName.TipPanel);
                    HideTxt();
                    SetAnimSpeed("app", 1);
                    _T2 = !_T2;
                    if (_T2)
                    {
                        _T1 = false;
                        _T3 = false;
                        StartCoroutine("S2");
                    }
                });
            }

            if (toggle3)
            {
                txt3 = toggle3.GetComponentInChildren<Text>();
                toggle3.onBtnClick.AddListener(() =>
                {
                    Kill();
                    StopAllCoroutines();
                    CloseUIView(UIPanelName.TipPanel);
                    HideTxt();
                    SetAnimSpeed("app", 1);
                    _T3 = !_T3;
                    if (_T3)
                    {
                        _T1 = false;
                        _T2 = false;
                        StartCoroutine("S3");
                    }
                });
            }

            // anim1 is not hidden here, so whatever state it has in the scene remains at start.
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(app, false);
        }

        /// <summary>
        /// Update
        /// </summary>
        private void Update()
        {
            // All three checks must pass: the app intro has finished, check is assigned, and one
            // toggle is on.
            if (!_IsRun)
            {
                return;
            }

            if (!check)
            {
                return;
            }

            if (!_T1 && !_T2 && !_T3)
            {
                return;
            }

            // localEulerAngles.z lies between 0 and 360, so it is clamped to 45–135 and rounded;
            // e.g. z = 100.4 gives 100, and z = 350 clamps to 135.
            float angle = Mathf.RoundToInt(Mathf.Clamp(check.localEulerAngles.z, 45, 135));
            // With angle 100 the odd labels read "100°" and the even labels "80°"; labels are
            // updated even while hidden.
            t1.text = t3.text = t5.text = t7.text = angle + "°";
            t2.text = t4.text = t6.text = t8.text = 180 - angle + "°";
        }

        #endregion

        #region 协程

        /// <summary>
        /// 特殊角
        /// </summary>
        private IEnumerator S1()
        {
            // Opens the tip panel with index 0 and pauses the app animation while the labels are
            // introduced.
            OpenUIView(UIPanelName.TipPanel, 0);
            SetAnimSpeed("app", 0);
            SetObjActive(t1, true);
            SetObjActive(t5, true);
            // Intro: four pairs, (t1,t5), (t2,t6), (t3,t7), (t4,t8), each shown for 3.5 s, 14 s in
            // total.
            yield return new WaitForSeconds(3.5f);
            SetObjActive(t1, false);
            SetObjActive(t5, false);
            SetObjActive(t2, true);
            SetObjActive(t6, true);
            yield return new WaitForSeconds(3.5f);
            SetObjActive(t2, false);
            SetObjActive(t6, false);
            SetObjActive(t3, true);
            SetObjActive(t7, true);
            yield return new WaitForSeconds(3.5f);
            SetObjActive(t3, false);
            SetObjActive(t7, false);
            SetObjActive(t4, true);
            SetObjActive(t8, true);
            yield return new WaitForSeconds(3.5f);
            SetObjActive(t4, false);
            SetObjActive(t8, false);
            // After the intro the animation resumes and the same four pairs cycle at 5 s each
            // until the coroutine is stopped.
            SetAnimSpeed("app", 1);
            while (true)
            {
                SetObjActive(t1, true);
                SetObjActive(t5, true);
                yield return new WaitForSeconds(5);
                SetObjActive(t1, false);
                SetObjActive(t5, false);
                SetObjActive(t2, true);
                SetObjActive(t6, true);
                yield return new WaitForSeconds(5);
                SetObjActive(t2, false);
                SetObjActive(t6, false);
                SetObjActive(t3, true);
                SetObjActive(t7, true);
                yield return new WaitForSeconds(5);
                SetObjActive(t3, false);
                SetObjActive(t7, false);
                SetObjActive(t4, true);
                SetObjActive(t8, true);
                yield return new WaitForSeconds(5);
                SetObjActive(t4, false);
                SetObjActive(t8, false);
            }
        }

        /// <summary>
        /// 同位角
        /// </summary>
        private IEnumerator S2()
        {
            // Same pattern with tip index 1 but only two pairs, (t3,t5) then (t4,t6): 3.5 s each
            // paused, then 5 s each while the animation plays.
            OpenUIView(UIPanelName.TipPanel, 1);
            SetAnimSpeed("app", 0);
            SetObjActive(t3, true);
            SetObjActive(t5, true);
            yield return new WaitForSeconds(3.5f);
            SetObjActive(t3, false);
            SetObjActive(t5, false);
            SetObjActive(t4, true);
            SetObjActive(t6, true);
            yield return new WaitForSeconds(3.5f);
            SetObjActive(t4, false);
            SetObjActive(t6, false);
            SetAnimSpeed("app", 1);
            while (true)
            {
                SetObjActive(t3, true);
                SetObjActive(t5, true);
                yield return new WaitForSeconds(5);
                SetObjActive(t3, false);
                SetObjActive(t5, false);
                SetObjActive(t4, true);
                SetObjActive(t6, true);
                yield return new WaitForSeconds(5);
                SetObjActive(t4, false);
                SetObjActive(t6, false);
            }
        }

        /// <summary>
        /// 内错角
        /// </summary>
        private IEnumerator S3()
        {
            // Tip index 2, pairs (t3,t6) then (t4,t5); unlike S1 and S2, the endless loop keeps
            // the 3.5 s interval.
            OpenUIView(UIPanelName.TipPanel, 2);
            SetAnimSpeed("app", 0);
            SetObjActive(t3, true);
            SetObjActive(t6, true);
            yield return new WaitForSeconds(3.5f);
            SetObjActive(t3, false);
            SetObjActive(t6, false);
            SetObjActive(t4, true);
            SetObjActive(t5, true);
            yield return new WaitForSeconds(3.5f);
            SetObjActive(t4, false);
            SetObjActive(t5, false);
            SetAnimSpeed("app", 1);
            while (true)
            {
                SetObjActive(t3, true);
                SetObjActive(t6, true);
                yield return new WaitForSeconds(3.5f);
                SetObjActive(t3, false);
                SetObjActive(t6, false);
                SetObjActive(t4, true);
                SetObjActive(t5, true);
                yield return new WaitForSeconds(3.5f);
                SetObjActive(t4, false);
                SetObjActive(t5, false);
            }
        }

        #endregion

        #region 功能方法

        /// <summary>
        /// 隐藏文本
        /// </summary>
        private void HideTxt()
        {
            // Hides all eight labels so a newly chosen coroutine starts from none visible.
            SetObjActive(t1, false);
            SetObjActive(t2, false);
            SetObjActive(t3, false);
            SetObjActive(t4, false);
            SetObjActive(t5, false);
            SetObjActive(t6, false);
            SetObjActive(t7, false);
            SetObjActive(t8, false);
        }

        /// <summary>
        /// 杀死动画
        /// </summary>
        private void Kill()
        {
            // Kills both the colour and the scale tweens of every label, since ClickApp starts
            // both chains in parallel.
            txt1.DOKill();
            txt2.DOKill();
            txt3.DOKill();
            txt1.transform.DOKill();
            txt2.transform.DOKill();
            txt3.transform.DOKill();
            // Resting colour follows the toggle: full alpha when on, the reduced alpha when off,
            // so an interrupted pulse does not leave a label half faded.
            txt1.color = toggle1.IsOn ? new Color(0f, 1f, 1f, 1f) : new Color(0f, 1f, 1f, 0.5882353f);
            txt2.color = toggle2.IsOn ? new Color(0f, 1f, 1f, 1f) : new Color(0f, 1f, 1f, 0.5882353f);
            txt3.color = toggle3.IsOn ? new Color(0f, 1f, 1f, 1f) : new Color(0f, 1f, 1f, 0.5882353f);
            // Scale is reset too, in case a pulse was stopped partway towards 1.2.
            txt1.transform.localScale = Vector3.one;
            txt2.transform.localScale = Vector3.one;
            txt3.transform.localScale = Vector3.one;
        }

        #endregion
    }
}
