/*
 * Runs an introduction scene, a concept sequence of anim2 to anim5, and an app in which the
 * learner picks two of three toggles. ClickApp clears the three flags and toggles and shows the
 * idle object. Once the character shows, it opens the operate panel and pulses the toggle labels
 * one after another. Each toggle click stops the pulse and any pending reset, flips its flag and
 * calls Check. Check acts only when exactly two flags are set: it swaps the operate panel for a
 * tip page, shows oab, obc or oac, and starts S, which calls ClickApp again after 16 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Toggle = UnityEngine.UI.Toggle;

namespace DRASALOR.App
{
    public class TriangleCongruenceDecisionIIIController : MathCharacterBase
    {
        /// <summary>
        /// anim1 is the introduction scene, anim2 to anim5 are the concept steps, and app holds the
        /// toggles and result objects.
        /// </summary>
        [Foldout("对象", true)] public GameObject anim1;
        public GameObject anim2;
        public GameObject anim3;
        public GameObject anim4;
        public GameObject anim5;
        public GameObject app;
        [Foldout("App", true)] public GameObject oab;
        public GameObject obc;
        public GameObject oac;
        public GameObject idle;
        public MIIIToggle toggle1;
        public MIIIToggle toggle2;
        public MIIIToggle toggle3;
        
        /// <summary>
        /// One flag per toggle, flipped on each click and cleared by ClickApp; Check reads the
        /// three together.
        /// </summary>
        private bool _T1;
        private bool _T2;
        private bool _T3;
        /// <summary>
        /// Labels cached in OnStart; Kill and the pulse use them without null checks, so they
        /// depend on all three toggles being assigned.
        /// </summary>
        private Text txt1;
        private Text txt2;
        private Text txt3;
        /// <summary>
        /// Progress n steps back from anim(n+3) to anim(n+2); at progress 3 there is no later
        /// scene, so the character is reset and anim5 is shown with the last argument true.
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
                            CommonProgress(anim3, anim2);
                            break; // 展示场景 Con2
                        case 1:
                            CommonProgress(anim4, anim3);
                            break; // 展示场景 Con3
                        case 2:
                            CommonProgress(anim5, anim4);
                            break; // 展示场景 Con4
                        case 3:
                            InitCharacter();
                            SetObjActive(anim5, true);
                            DOShowCharacter(1f, 0.5f, true);
                            break; // 复原场景
                    }
                    break;
            }
        }

        /// <summary>
        /// Progress n steps from anim(n+1) to anim(n+2), so progress 0 leaves the introduction
        /// scene and progress 3 reaches anim5.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            CommonProgress(anim1, anim2);
                            break; // 展示场景 Con2
                        case 1:
                            CommonProgress(anim2, anim3);
                            break; // 展示场景 Con3
                        case 2:
                            CommonProgress(anim3, anim4);
                            break; // 展示场景 Con4
                        case 3:
                            CommonProgress(anim4, anim5);
                            break; // 展示场景 Con5
                    }
                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        public override void InitCharacter()
        {
            StopAllCoroutines();
            DOKill(m_Character, false);
            SetObjActive(anim1, false);
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(app, false);
            // Closing the tip panel along with the operate panel clears a shown result, and
            // StopAllCoroutines cancels a pending S reset.
            CloseUIViews(UIPanelName.OperatePanel, UIPanelName.TipPanel);
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(anim1, true);
            DOShowCharacter(1f, 0.5f, false);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(anim2, true);
            DOShowCharacter(1f, 0.5f, false);
        }

        protected override void ClickApp()
        {
            InitCharacter();
            // Stops a label pulse left from an earlier run, so the new chain below starts from
            // scale 1.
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

            // The app starts on the idle object with all three results hidden.
            SetObjActive(app, true);
            SetObjActive(idle, true);
            SetObjActive(oab, false);
            SetObjActive(obc, false);
            SetObjActive(oac, false);
            DOShowCharacter(1f, 0.5f, false)?.OnComplete(() =>
            {
                OpenUIView(UIPanelName.OperatePanel);
                // The color chain brightens each label to full alpha for 0.5 s and dims it back
                // for 0.5 s, label 1, then 2, then 3, for 3 s in all.
                txt1.DOColor(new Color(0, 1, 1, 1), .5f).OnComplete(() =>
                {
                    txt1.DOColor(new Color(0, 1, 1, .5882353f), .5f).OnComplete(() =>
                    {
                        txt2.DOColor(new Color(0, 1, 1, 1), .5f).OnComplete(() =>
                        {
                            txt2.DOColor(new Color(0, 1, 1, .5882353f), .5f).OnComplete(() =>
                            {
                                txt3.DOColor(new Color(0, 1, 1, 1), .5f).OnComplete(() =>
                                {
                                    txt3.DOColor(new Color(0, 1, 1, .5882353f), .5f);
                                });
                            });
                        });
                    });
                });
                // The scale chain runs in parallel with the same timing, so each label grows to
                // 1.2 while it is bright.
                txt1.transform.DOScale(1.2f, .5f).OnComplete(() =>
                {
                    txt1.transform.DOScale(1f, .5f).OnComplete(() =>
                    {
                        txt2.transform.DOScale(1.2f, 0.5f).OnComplete(() =>
                        {
                            txt2.transform.DOScale(1f, 0.5f).OnComplete(() =>
                            {
                                txt3.transform.DOScale(1.2f, 0.5f).OnComplete(() =>
                                {
                                    txt3.transform.DOScale(1f, 0.5f);
                                });
                            });
                        });
                    });
                });
            });
        }

        protected override void OnStart()
        {
            if (toggle1)
            {
                txt1 = toggle1.GetComponentInChildren<Text>();
                // Kill and StopAllCoroutines run before the flag flips, so a click during the
                // 16-second wait cancels the automatic reset and the pulse.
                toggle1.onBtnClick.AddListener(() =>
                {
                    Kill();
                    StopAllCoroutines();
                    CloseUIViews(UIPanelName.TipPanel);
                    _T1 = !_T1;
                    Check();
                });
            }

            if (toggle2)
            {
                txt2 = toggle2.GetComponentInChildren<Text>();
                toggle2.onBtnClick.AddListener(() =>
                {
                    Kill();
                    StopAllCoroutines();
                    CloseUIViews(UIPanelName.TipPanel);
                    _T2 = !_T2;
                    Check();
                });
            }

            if (toggle3)
            {
                txt3 = toggle3.GetComponentInChildren<Text>();
                toggle3.onBtnClick.AddListener(() =>
                {
                    Kill();
                    StopAllCoroutines();
                    CloseUIViews(UIPanelName.TipPanel);
                    _T3 = !_T3;
                    Check();
                });
            }
        }

        private void Check()
        {
            // T1 with T2 shows oab with tip page 0, T1 with T3 shows obc with page 0, and T2 with
            // T3 shows oac with page 1. With none, one or all three set, the listener's only
            // change is the closed tip panel.
            if (_T1 && _T2 && _T3 == false)
            {
                CloseUIView(UIPanelName.OperatePanel);
                OpenUIView(UIPanelName.TipPanel, 0);
                SetObjActive(idle, false);
                SetObjActive(obc, false);
                SetObjActive(oac, false);
                SetObjActive(oab, true);
                // S resets the app after 16 seconds unless a toggle click or InitCharacter stops
                // it first.
                StartCoroutine(nameof(S));
            }
            else
            if (_T1 && _T2 == false && _T3)
            {
                CloseUIView(UIPanelName.OperatePanel);
                OpenUIView(UIPanelName.TipPanel, 0);
                SetObjActive(idle, false);
                SetObjActive(oab, false);
                SetObjActive(oac, false);
                SetObjActive(obc, true);
                StartCoroutine(nameof(S));
            }
            else
            if (_T1 == false && _T2 && _T3)
            {
                CloseUIView(UIPanelName.OperatePanel);
                OpenUIView(UIPanelName.TipPanel, 1);
                SetObjActive(idle, false);
                SetObjActive(oab, false);
                SetObjActive(obc, false);
                SetObjActive(oac, true);
                StartCoroutine(nameof(S));
            }
        }

        /// <summary>
        /// Leaves the result on screen for 16 seconds, then ClickApp clears the flags, toggles and
        /// result objects for a new try.
        /// </summary>
        private IEnumerator S()
        {
            yield return new WaitForSeconds(16f);
            ClickApp();
        }

        /// <summary>
        /// DOKill removes the label tweens without firing their OnComplete, so the chained pulse
        /// stops where it is.
        /// </summary>
        private void Kill()
        {
            txt1.DOKill();
            txt2.DOKill();
            txt3.DOKill();
            txt1.transform.DOKill();
            txt2.transform.DOKill();
            txt3.transform.DOKill();
            // Labels are put in their resting state: full alpha when the toggle IsOn, the pulse's
            // dim alpha otherwise, and scale 1.
            txt1.color = toggle1.IsOn ? new Color(0, 1, 1, 1) : new Color(0, 1, 1, .5882353f);
            txt2.color = toggle2.IsOn ? new Color(0, 1, 1, 1) : new Color(0, 1, 1, .5882353f);
            txt3.color = toggle3.IsOn ? new Color(0, 1, 1, 1) : new Color(0, 1, 1, .5882353f);
            txt1.transform.localScale = Vector3.one;
            txt2.transform.localScale = Vector3.one;
            txt3.transform.localScale = Vector3.one;
        }
    }
}
