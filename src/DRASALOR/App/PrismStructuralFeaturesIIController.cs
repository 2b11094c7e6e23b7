/*
 * Drives a prism scene with nine step objects and an app view in which the user picks two of six
 * edges. The left and right buttons pass a BtnState and a progress number to ClickBtnLeft and
 * ClickBtnRight, which swap the active anim object. InitCharacter hides every object and runs at
 * the start of each section entry. In the app view, Sub and Add move a cursor over the parallel
 * arrays xian and xianE, and QueDing adds or removes the cursor edge in _Match. A valid
 * non-adjacent pair plays a clip and starts coroutine R, which restores the view and reopens the
 * operate panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using HighlightPlus;
using DRASALOR.Core;
using UnityEngine;
using Random = UnityEngine.Random;

namespace DRASALOR.App
{
    /// <summary>   
    /// 棱柱结构特征II控制器。   
    /// </summary>  
    public class PrismStructuralFeaturesIIController : MathCharacterBase
    {
        [Foldout("对象", true)] public GameObject anim1;
        public GameObject anim2;
        public GameObject anim3;
        public GameObject anim4;
        public GameObject anim5;
        public GameObject anim6;
        public GameObject anim7;
        public GameObject anim8;
        public GameObject anim9;
        public GameObject app;
        
        /// <summary>
        /// Name of the edge under the cursor. It starts at "AA" and ClickApp resets it to "AA", so
        /// QueDing has a name before Sub or Add first read one from xianE.
        /// </summary>
        private string _Current = "AA";
        #region App

        [Foldout("App", true)] public MIToggle toggle;
        /// <summary>
        /// Edge objects. xian[i] belongs with xianE[i], and both arrays are indexed by _Index,
        /// which wraps over 0 to 5, so each array needs at least six entries.
        /// </summary>
        public GameObject[] xian;
        public HighlightEffect[] xianE;
        private int _Index = 0;

        /// <summary>
        /// Names of the chosen edges, oldest first. QueDing never lets it grow past two entries,
        /// and the edges named here stay visible when the cursor moves away from them.
        /// </summary>
        private List<string> _Match = new List<string>(2);

        /// <summary>
        /// Moves the cursor back one edge, wrapping from 0 to 5. It hides every unchosen edge,
        /// shows and highlights only the cursor edge, and sets the toggle to cancel if that edge is
        /// already chosen or to confirm otherwise.
        /// </summary>
        public void Sub()
        {
            _Index--;
            if (_Index < 0)
            {
                _Index = 5;
            }

            // Hiding comes before showing the cursor edge, so an unchosen edge is visible only
            // while the cursor is on it.
            for (int i = 0; i < xianE.Length; i++)
            {
                if (!_Match.Contains(xianE[i].name))
                {
                    SetObjActive(xian[i], false);
                }
            }

            SetObjActive(xian[_Index], true);
            SetMonosEnabled(xianE, false);
            SetMonoEnabled(xianE[_Index]);
            _Current = xianE[_Index].name;
            
            if (_Match.Contains(_Current))
            {
                toggle.ActiveCancel();
            }
            else
            {
                toggle.ActiveConfirm();
            }
        }

        /// <summary>
        /// Same as Sub but moves forward, wrapping from 5 to 0.
        /// </summary>
        public void Add()
        {
            _Index++;
            if (_Index > 5)
            {
                _Index = 0;
            }
            
            for (int i = 0; i < xianE.Length; i++)
            {
                if (!_Match.Contains(xianE[i].name))
                {
                    SetObjActive(xian[i], false);
                }
            }
            SetObjActive(xian[_Index], true);
            SetMonosEnabled(xianE, false);
            SetMonoEnabled(xianE[_Index]);
            
            _Current = xianE[_Index].name;
            if (_Match.Contains(_Current))
            {
                toggle.ActiveCancel();
            }
            else
            {
                toggle.ActiveConfirm();
            }
        }

        /// <summary>
        /// Toggles the cursor edge into or out of the selection. With two edges already chosen, a
        /// new pick drops the oldest: for ["AA","CC"], picking "EE" gives ["CC","EE"] and hides AA.
        /// Once two edges are chosen they are checked for adjacency, then highlighted and animated.
        /// </summary>
        public void QueDing()
        {
            if (_Match.Contains(_Current))
            {
                toggle.ActiveConfirm();
                _Match.Remove(_Current);
                OpenUIView(UIPanelName.TipPanel, $"取消了棱{_Current}'");
            }
            else
            {
                toggle.ActiveCancel();
                OpenUIView(UIPanelName.TipPanel, $"选中了棱{_Current}'");
                // A third pick does not grow the list; the oldest choice slides out instead.
                if (_Match.Count < 2)
                {
                    _Match.Add(_Current);
                }
                else if (_Match.Count >= 2)
                {
                    _Match[0] = _Match[1];
                    _Match[1] = _Current;
                    
                    // The edge that slid out is hidden here. The cursor edge stays shown because
                    // it is now in _Match.
                    for (int i = 0; i < xianE.Length; i++)
                    {
                        if (!_Match.Contains(xianE[i].name))
                        {
                            SetObjActive(xian[i], false);
                        }
                    }
                }
            }

            if (_Match.Count >= 2)
            {
                // Edges form a ring AA, BB, CC, DD, EE, FF and back to AA, and any neighbouring
                // pair is refused by taking the new pick back out. For ["AA"] then "BB", the list
                // becomes ["AA","BB"], matches AA-BB and returns to ["AA"] without animating.
                if (_Match.Contains("AA") && _Match.Contains("BB") || _Match.Contains("BB") && _Match.Contains("CC")
                    || _Match.Contains("CC") && _Match.Contains("DD") || _Match.Contains("DD") && _Match.Contains("EE")
                    || _Match.Contains("EE") && _Match.Contains("FF") || _Match.Contains("FF") && _Match.Contains("AA"))
                {
                    _Match.Remove(_Current);
                    OpenUIView(UIPanelName.TipPanel, $"请选择两条不相邻的棱");
                    return;
                }
                
                // Every chosen edge is highlighted, not only the cursor edge.
                for (int i = 0; i < xianE.Length; i++)
                {
                    if (_Match.Contains(xianE[i].name))
                    {
                        SetMonoEnabled(xianE[i]);
                    }
                }

                // R is started by its name as a string, so the coroutine method must keep that
                // name. InitCharacter's StopAllCoroutines cancels it.
                StartCoroutine("R");

                // Six edges on a ring give fifteen pairs, six of them adjacent. These nine
                // branches therefore cover every pair that gets this far, and the order of names
                // inside _Match does not matter.
                if (_Match.Contains("AA") && _Match.Contains("CC"))
                {
                    PlayAnim("ac", 0.2f);
                }
                else if (_Match.Contains("AA") && _Match.Contains("DD"))
                {
                    PlayAnim("ad", 0.2f);
                }
                else if (_Match.Contains("AA") && _Match.Contains("EE"))
                {
                    PlayAnim("ae", 0.2f);
                }
                else if (_Match.Contains("BB") && _Match.Contains("DD"))
                {
                    PlayAnim("bd", 0.2f);
                }
                else if (_Match.Contains("BB") && _Match.Contains("EE"))
                {
                    PlayAnim("be", 0.2f);
                }
                else if (_Match.Contains("BB") && _Match.Contains("FF"))
                {
                    PlayAnim("bf", 0.2f);
                }
                else if (_Match.Contains("CC") && _Match.Contains("EE"))
                {
                    PlayAnim("ce", 0.2f);
                }
                else if (_Match.Contains("CC") && _Match.Contains("FF"))
                {
                    PlayAnim("cf", 0.2f);
                }
                else if (_Match.Contains("DD") && _Match.Contains("FF"))
                {
                    PlayAnim("df", 0.2f);
                }

                // The operate panel stays closed while the clip plays, and R reopens it.
                CloseUIView(UIPanelName.OperatePanel);
            }
        }

        /// <summary>
        /// Runs after a valid pair. After 5 s it shows the tip that the section is a rectangle;
        /// after 6 s more it stops the clip, returns to idle and leaves only the cursor edge
        /// highlighted. _Match is not cleared, so the chosen edges stay visible.
        /// </summary>
        private IEnumerator R()
        {
            yield return new WaitForSeconds(5f);
            OpenUIView(UIPanelName.TipPanel, $"截面是一个矩形");
            yield return new WaitForSeconds(6f);
            StopAllAnim();
            ResetAnim("idle");
            SetMonosEnabled(xianE, false);
            SetMonoEnabled(xianE[_Index]);
            OpenUIView(UIPanelName.OperatePanel);
        }
        #endregion


        /// <summary>
        /// Back-button handler. For Concept, progress p hides anim(p+3) and shows anim(p+2); for
        /// example, progress 0 swaps anim3 for anim2.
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
                            SetObjActive(anim3, false);
                            SetObjActive(anim2);
                            DOShowCharacter();
                            break;
                        case 1:
                            SetObjActive(anim4, false);
                            SetObjActive(anim3);
                            DOShowCharacter();
                            break;
                        case 2:
                            SetObjActive(anim5, false);
                            SetObjActive(anim4);
                            DOShowCharacter();
                            break;
                        case 3:
                            SetObjActive(anim6, false);
                            SetObjActive(anim5);
                            DOShowCharacter();
                            break;
                        case 4:
                            SetObjActive(anim7, false);
                            SetObjActive(anim6);
                            DOShowCharacter();
                            break;
                        case 5:
                            SetObjActive(anim8, false);
                            SetObjActive(anim7);
                            DOShowCharacter();
                            break;
                        case 6:
                            SetObjActive(anim9, false);
                            SetObjActive(anim8);
                            DOShowCharacter();
                            break;
                        // From progress 7 the whole scene, app view included, is reset before
                        // anim9 is shown, instead of hiding one neighbouring step.
                        case 7:
                            InitCharacter();
                            SetObjActive(anim9);
                            DOShowCharacter();
                            break;
                    }

                    break;
            }
        }

        /// <summary>
        /// Forward-button handler. For Concept, progress p hides anim(p+1) and shows anim(p+2), so
        /// 0 moves from anim1 to anim2 and 7 moves from anim8 to anim9. App opens the app view.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            SetObjActive(anim1, false);
                            SetObjActive(anim2);
                            DOShowCharacter();
                            break;
                        case 1:
                            SetObjActive(anim2, false);
                            SetObjActive(anim3);
                            DOShowCharacter();
                            break;
                        case 2:
                            SetObjActive(anim3, false);
                            SetObjActive(anim4);
                            DOShowCharacter();
                            break;
                        case 3:
                            SetObjActive(anim4, false);
                            SetObjActive(anim5);
                            DOShowCharacter();
                            break;
                        case 4:
                            SetObjActive(anim5, false);
                            SetObjActive(anim6);
                            DOShowCharacter();
                            break;
                        case 5:
                            SetObjActive(anim6, false);
                            SetObjActive(anim7);
                            DOShowCharacter();
                            break;
                        case 6:
                            SetObjActive(anim7, false);
                            SetObjActive(anim8);
                            DOShowCharacter();
                            break;
                        case 7:
                            SetObjActive(anim8, false);
                            SetObjActive(anim9);
                            DOShowCharacter();
                            break;
                    }

                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        /// <summary>
        /// Shared reset for every section entry. Coroutines are stopped first so that a pending R
        /// cannot reopen panels or reset the animation after the view has changed.
        /// </summary>
        public override void InitCharacter()
        {
            StopAllCoroutines();

            DOKill(m_Character);

            SetObjActive(anim1, false);
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(anim6, false);
            SetObjActive(anim7, false);
            SetObjActive(anim8, false);
            SetObjActive(anim9, false);
            SetObjActive(app, false);
            CloseUIViews(UIPanelName.TipPanel, UIPanelName.OperatePanel);
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(anim1);

            DOShowCharacter(1, 0.5f, false);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(anim2);

            DOShowCharacter(1, 0.5f, false);
        }

        /// <summary>
        /// Enters the app view with an empty selection, the cursor on edge 0, all edges hidden
        /// except the first, and the toggle set up through Init(false).
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();
            _Index = 0;
            _Current = "AA";
            _Match.Clear();

            toggle.Init(false);

            SetObjActive(app);
            ResetAnim("idle");

            SetObjsActive(xian,false);
            SetMonosEnabled(xianE, false);
            SetObjActive(xian[0]);
            SetMonoEnabled(xianE[0]);

            // The operate panel opens only after the show tween completes. If DOShowCharacter
            // returns null, the null-conditional skips OnComplete and the panel does not open.
            DOShowCharacter(1, 0.5f, false)?.OnComplete(() => { OpenUIView(UIPanelName.OperatePanel); });
        }

        /// <summary>
        /// Takes the Animation component from app when app is assigned. It then hides the steps,
        /// the app view and the edges; anim1 is left in its scene state.
        /// </summary>
        protected override void OnStart()
        {
            if (app)
            {
                m_Animation = app.GetComponent<Animation>();
            }

            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(anim6, false);
            SetObjActive(anim7, false);
            SetObjActive(anim8, false);
            SetObjActive(anim9, false);
            SetObjActive(app, false);
            SetObjsActive(xian,false);
            SetMonosEnabled(xianE, false);
        }
    }
}
