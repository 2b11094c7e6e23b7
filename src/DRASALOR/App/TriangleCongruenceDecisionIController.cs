/*
 * Runs a lesson screen with three modes: an introduction, a concept walkthrough over seven stage
 * objects stepped by the left and right buttons, and an interactive app stage with four toggles.
 * Entering any mode first calls InitCharacter, which stops coroutines and tweens and hides every
 * stage. In the app stage, the toggle listeners registered in OnStart flip four flags, show a
 * matching marker and call Check. When exactly two flags are set, Check shows one of six result
 * objects and starts S, which restarts the stage after 16 seconds. ClickApp and Kill share the
 * four cached toggle labels: ClickApp starts a pulse animation on them and Kill cancels it and
 * restores their resting look.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.App
{
    public class TriangleCongruenceDecisionIController : MathCharacterBase
    {
        /// <summary>
        /// The concept stages: ClickIntroduce shows anim1, ClickConcept shows anim2, and the two
        /// button handlers step between anim1 and anim7 in order.
        /// </summary>
        [Foldout("对象",true)]
        public GameObject anim1;
        public GameObject anim2;
        public GameObject anim3;
        public GameObject anim4;
        public GameObject anim5;
        public GameObject anim6;
        public GameObject anim7;
        public GameObject app;
        
        /// <summary>
        /// Six result objects, one for each pair of toggles. Check turns on one of them, and
        /// HideResults turns all of them off.
        /// </summary>
        [Foldout("App",true)]
        public GameObject jaab;
        public GameObject jabc;
        public GameObject jbab;
        public GameObject jbbc;
        public GameObject jajb;
        public GameObject abbc;
        public GameObject idle;
        public GameObject ab;
        public GameObject bc;
        public GameObject a;
        public GameObject b;
        /// <summary>
        /// toggle1 to toggle4 flip _T1 to _T4 and show ab, bc, a and b respectively.
        /// </summary>
        public MIIIToggle toggle1;
        public MIIIToggle toggle2;
        public MIIIToggle toggle3;
        public MIIIToggle toggle4;
        
        /// <summary>
        /// The selection state of each toggle, flipped on every click and cleared by ClickApp.
        /// Check reads only these flags, never the toggles' IsOn.
        /// </summary>
        private bool _T1;
        private bool _T2;
        private bool _T3;
        private bool _T4;
        /// <summary>
        /// The label of each toggle, found in OnStart. Kill reads all four without a null check, so
        /// every toggle must be assigned and have a Text child before ClickApp or a click runs.
        /// </summary>
        private Text txt1;
        private Text txt2;
        private Text txt3;
        private Text txt4;

        /// <summary>
        /// The left button steps back. Progress p passes the same pair as the right button at p+1,
        /// in reverse order. For example, p=0 passes (anim3, anim2), while the right button at 1
        /// passes (anim2, anim3). The argument order sets the direction.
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
                            break;
                        case 1:
                            CommonProgress(anim4, anim3);
                            break;
                        case 2:
                            CommonProgress(anim5, anim4);
                            break;
                        case 3:
                            CommonProgress(anim6, anim5);
                            break;
                        case 4:
                            CommonProgress(anim7, anim6);
                            break;
                        case 5:
                            // At progress 5 there is no pair to step back through, so the screen
                            // is reset and anim7 is shown again using DOShowCharacter's extra
                            // arguments.
                            InitCharacter();
                            SetObjActive(anim7, true);
                            DOShowCharacter(1f, 0.5f, true);
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// The right button steps forward. Progress p pairs anim(p+1) with anim(p+2), so progress 5
        /// ends on anim7. In App mode the right button restarts the app stage.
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
                            break;
                        case 1:
                            CommonProgress(anim2, anim3);
                            break;
                        case 2:
                            CommonProgress(anim3, anim4);
                            break;
                        case 3:
                            CommonProgress(anim4, anim5);
                            break;
                        case 4:
                            CommonProgress(anim5, anim6);
                            break;
                        case 5:
                            CommonProgress(anim6, anim7);
                            break;
                    }
                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        /// <summary>
        /// Stopping coroutines cancels any pending S restart. Killing m_Character's tweens without
        /// completing them keeps an earlier show tween, and its OnComplete (such as ClickApp's
        /// panel opening), from firing into the new state.
        /// </summary>
        public override void InitCharacter()
        {
            StopAllCoroutines();
            m_Character.DOKill();
            SetObjActive(anim1, false); 
            SetObjActive(anim2, false);
            SetObjActive(anim3, false); 
            SetObjActive(anim4, false);
            SetObjActive(anim5, false); 
            SetObjActive(anim6, false);
            SetObjActive(anim7, false);
            SetObjActive(app, false);
            CloseUIViews(UIPanelName.OperatePanel,UIPanelName.TipPanel);
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(anim1, true);
            DOShowCharacter(1f);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(anim2, true);
            DOShowCharacter(1f);
        }

        /// <summary>
        /// Returns the app stage to its starting state: all flags false, toggles off, results and
        /// markers hidden, and idle shown. Kill runs first so the label pulse from a previous visit
        /// doesn't continue.
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();
            Kill();
            _T1 = false;
            _T2 = false;
            _T3 = false;
            _T4 = false;
            if (toggle1)
                toggle1.Init(false);
            if (toggle2)
                toggle2.Init(false);
            if (toggle3)
                toggle3.Init(false);
            if (toggle4)
                toggle4.Init(false);
            SetObjActive(app, true);
            SetObjActive(idle, true);
            HideResults();
            SetObjActive(a, false);
            SetObjActive(b, false);
            SetObjActive(ab, false);
            SetObjActive(bc, false);
            // Because of the null-conditional, nothing after the show runs if DOShowCharacter
            // returns null. Once shown, OperatePanel opens and a hint pulse runs through txt1 to
            // txt4 in turn. Each label goes to full alpha over 0.5s, then back to alpha 150/255
            // over 0.5s, so the whole chain takes 4 seconds.
            DOShowCharacter(1f)?.OnComplete(() =>
            {
                OpenUIView(UIPanelName.OperatePanel);
                txt1.DOColor(new Color(0,1,1,1),0.5f).OnComplete(() =>
                {
                    txt1.DOColor(new Color(0,1,1,150/255f),0.5f).OnComplete(() =>
                    {
                        txt2.DOColor(new Color(0,1,1,1),0.5f).OnComplete(()=>
                        {
                            txt2.DOColor(new Color(0,1,1,150/255f),0.5f).OnComplete(() =>
                            {
                                txt3.DOColor(new Color(0,1,1,1),0.5f).OnComplete(()=>
                                {
                                    txt3.DOColor(new Color(0,1,1,150/255f),0.5f).OnComplete(() =>
                                    {
                                        txt4.DOColor(new Color(0,1,1,1),0.5f).OnComplete(() =>
                                        {
                                            txt4.DOColor(new Color(0,1,1,150/255f),0.5f);
                                        });
                                    });
                                });
                            });
                        });
                    });
                });
                // This scale chain starts together with the colour chain and uses the same 0.5s
                // steps, so each label grows to 1.2 while it brightens and shrinks back as it
                // dims.
                txt1.transform.DOScale(1.2f,0.5f).OnComplete(() =>
                {
                    txt1.transform.DOScale(1,0.5f).OnComplete(() =>
                    {
                        txt2.transform.DOScale(1.2f,0.5f).OnComplete(() =>
                        {
                            txt2.transform.DOScale(1,0.5f).OnComplete(() =>
                            {
                                txt3.transform.DOScale(1.2f,0.5f).OnComplete(() =>
                                {
                                    txt3.transform.DOScale(1,0.5f).OnComplete(() =>
                                    {
                                        txt4.transform.DOScale(1.2f,0.5f).OnComplete(() =>
                                        {
                                            txt4.transform.DOScale(1,0.5f);
                                        });
                                    });
                                });
                            });
                        });
                    });
                });

            });
        }

        /// <summary>
        /// Each listener first cancels the hint pulse with Kill, cancels any pending S restart, and
        /// closes TipPanel. Only then does it flip its flag, show its marker and re-evaluate with
        /// Check.
        /// </summary>
        protected override void OnStart()
        {
            if (toggle1)
            {
                txt1 = toggle1.GetComponentInChildren<Text>();
                toggle1.onBtnClick.AddListener(() =>
                {
                    Kill();
                    StopAllCoroutines();
                    CloseUIViews(UIPanelName.TipPanel);
                    _T1 = !_T1;
                    SetObjActive(ab, _T1);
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
                    SetObjActive(bc, _T2);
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
                    SetObjActive(a, _T3);
                    Check();
                });
            }

            if (toggle4)
            {
                txt4 = toggle4.GetComponentInChildren<Text>();
                toggle4.onBtnClick.AddListener(() =>
                {
                    Kill();
                    StopAllCoroutines();
                    CloseUIViews(UIPanelName.TipPanel);
                    _T4 = !_T4;
                    SetObjActive(b, _T4);
                    Check();
                });
            }
            // Only anim2 to anim7 and app are hidden here. anim1 is left as the scene has it,
            // unlike in InitCharacter.
            SetObjActive(anim2, false); 
            SetObjActive(anim3, false);
            SetObjActive(anim4, false); 
            SetObjActive(anim5, false);
            SetObjActive(anim6, false); 
            SetObjActive(anim7, false);
            SetObjActive(app, false);
        }

        /// <summary>
        /// Hides the six judgement results (jaab, jabc, jbab, jbbc, jajb, abbc).
        /// </summary>
        private void HideResults()
        {
            SetObjActive(jaab, false);
            SetObjActive(jabc, false);
            SetObjActive(jbab, false);
            SetObjActive(jbbc, false);
            SetObjActive(jajb, false);
            SetObjActive(abbc, false);
        }

        /// <summary>
        /// The six branches cover every way to choose two of the four flags, so whenever exactly
        /// two are set, one result appears. For example, toggles 1 and 3 show jaab with tip index
        /// 0. The count test first clears the previous result. With 0, 1, 3 or 4 flags set, nothing
        /// changes here, so a result shown earlier stays visible and idle stays hidden.
        /// </summary>
        private void Check()
        {
            if ((_T1 ? 1 : 0) + (_T2 ? 1 : 0) + (_T3 ? 1 : 0) + (_T4 ? 1 : 0) == 2)
            {
                HideResults();
            }
            // TipPanel's index is 1 for this pair, 2 for _T3 with _T4, and 0 for the four mixed
            // pairs.
            if (_T1 && _T2 && !_T3 && !_T4)
            {
                CloseUIView(UIPanelName.OperatePanel);
                OpenUIView(UIPanelName.TipPanel,1);
                SetObjActive(idle, false);
                SetObjActive(abbc, true);
                // S is started by name. StopAllCoroutines in a toggle click or in InitCharacter
                // cancels it before it fires.
                StartCoroutine("S");
            }
            else if (!_T1 && !_T2 && _T3 && _T4)
            {
                CloseUIView(UIPanelName.OperatePanel);
                OpenUIView(UIPanelName.TipPanel,2);
                SetObjActive(idle, false);
                SetObjActive(jajb, true);
                StartCoroutine("S");
            }
            else if (_T1 && !_T2 && _T3 && !_T4)
            {
                CloseUIView(UIPanelName.OperatePanel);
                OpenUIView(UIPanelName.TipPanel,0);
                SetObjActive(idle, false);
                SetObjActive(jaab, true);
                StartCoroutine("S");
            }
            else if (!_T1 && _T2 && _T3 && !_T4)
            {
                CloseUIView(UIPanelName.OperatePanel);
                OpenUIView(UIPanelName.TipPanel,0);
                SetObjActive(idle, false);
                SetObjActive(jabc, true);
                StartCoroutine("S");
            }
            else if (_T1 && !_T2 && !_T3 && _T4)
            {
                CloseUIView(UIPanelName.OperatePanel);
                OpenUIView(UIPanelName.TipPanel,0);
                SetObjActive(idle, false);
                SetObjActive(jbab, true);
                StartCoroutine("S");
            }
            else if (!_T1 && _T2 && !_T3 && _T4)
            {
                CloseUIView(UIPanelName.OperatePanel);
                OpenUIView(UIPanelName.TipPanel,0);
                SetObjActive(idle, false);
                SetObjActive(jbbc, true);
                StartCoroutine("S");
            }
        }

        /// <summary>
        /// If no toggle is clicked within 16 seconds of a result appearing, this calls ClickApp,
        /// which clears the selection and replays the hint.
        /// </summary>
        IEnumerator S()
        {
            yield return new WaitForSeconds(16);
            ClickApp();
        }

        /// <summary>
        /// Stops both pulse chains on every label without completing them, so no later OnComplete
        /// step restarts the pulse. Each label then gets its resting look.
        /// </summary>
        void Kill()
        {
            txt1.DOKill();
            txt2.DOKill();
            txt3.DOKill();
            txt4.DOKill();
            txt1.transform.DOKill();
            txt2.transform.DOKill();
            txt3.transform.DOKill();
            txt4.transform.DOKill();
            // Labels are full-alpha cyan when their toggle IsOn and otherwise alpha 150/255 (about
            // 0.59), the same two values the pulse moves between.
            txt1.color = toggle1.IsOn ? new Color(0, 1, 1, 1) : new Color(0, 1, 1, 150 / 255f);
            txt2.color = toggle2.IsOn ? new Color(0, 1, 1, 1) : new Color(0, 1, 1, 150 / 255f);
            txt3.color = toggle3.IsOn ? new Color(0, 1, 1, 1) : new Color(0, 1, 1, 150 / 255f);
            txt4.color = toggle4.IsOn ? new Color(0, 1, 1, 1) : new Color(0, 1, 1, 150 / 255f);
            txt1.transform.localScale = Vector3.one;
            txt2.transform.localScale = Vector3.one;
            txt3.transform.localScale = Vector3.one;
            txt4.transform.localScale = Vector3.one;
        }
    }
}
