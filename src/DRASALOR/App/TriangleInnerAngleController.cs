/*
 * Drives a triangle-angle lesson in two parts: a concept walkthrough over six animation objects,
 * and an exercise where the learner picks two of five toggles. The left and right buttons step the
 * walkthrough by progress index through CommonProgress. App mode resets the toggles, highlights
 * and labels, then plays clip "f"; its end event FF, registered in OnStart, opens the operate
 * panel and pulses the five labels in turn. Each toggle click flips its flag, highlight and entry
 * in _Match, and Check judges the pair once two are chosen. A timed coroutine then calls AApp,
 * which resets the exercise; OnStart must run first because it fills txt1 to txt5, which Kill and
 * FF use.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using HighlightPlus;
using DRASALOR.App;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.UI;


namespace DRASALOR.App
{
    public class TriangleInnerAngleController : MathCharacterBase
    {
        /// <summary>
        /// anim1 to anim6 are the walkthrough stages, and app is the exercise root, whose Animation
        /// component OnStart takes as the playback target.
        /// </summary>
        [DRASALOR.Core.Foldout("对象",true)]
        public GameObject anim1;
        public GameObject anim2;
        public GameObject anim3;
        public GameObject anim4;
        public GameObject anim5;
        public GameObject anim6;
        public GameObject app;
        [DRASALOR.Core.Foldout("app",true)] 
        public SOLVERIAToggle toggle1;
        public SOLVERIAToggle toggle2;
        public SOLVERIAToggle toggle3;
        public SOLVERIAToggle toggle4;
        public SOLVERIAToggle toggle5;

        /// <summary>
        /// h1 to h5 pair by index with toggle1 to toggle5, and each is set to its toggle's selected
        /// flag on every click.
        /// </summary>
        public HighlightEffect h1;
        public HighlightEffect h2;
        public HighlightEffect h3;
        public HighlightEffect h4;
        public HighlightEffect h5;
        /// <summary>
        /// At progress p (0 to 3), the left button passes anim(p+3) and anim(p+2); at progress 2
        /// that is anim5 and anim4. The right button at the same progress passes anim3 and anim4.
        /// At progress 4 there is no pair: the stage is fully reset and anim6 is shown directly.
        /// </summary>
        protected  override void ClickBtnLeft(BtnState btnState, int progress)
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
                            CommonProgress(anim3, anim2, true);
                            break;
                        case 1:
                            CommonProgress(anim4, anim3, true);
                            break;
                        case 2:
                            CommonProgress(anim5, anim4, true);
                            break;
                        case 3:
                            CommonProgress(anim6, anim5, true);
                            break;
                        case 4:
                            InitCharacter();
                            SetObjActive(anim6,true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                    }

                    break;
            }
        }

        /// <summary>
        /// At progress p (0 to 4), the right button passes anim(p+1) and anim(p+2); at progress 0
        /// that is anim1 and anim2. From the App state it starts the exercise.
        /// </summary>
        protected   override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            CommonProgress(anim1, anim2, true);
                            break;
                        case 1:
                            CommonProgress(anim2, anim3, true);
                            break;
                        case 2:
                            CommonProgress(anim3, anim4, true);
                            break;
                        case 3:
                            CommonProgress(anim4, anim5, true);
                            break;
                        case 4:
                            CommonProgress(anim5, anim6, true);
                            break;
                    }

                    break;
                case BtnState.App:
                    ClickApp();
                    break;
                
            }
            
        }

        /// <summary>
        /// Resets the stage for every mode. StopAllCoroutines also cancels a pending C or F, so an
        /// exercise timer cannot call AApp after the user has switched modes. Every stage object is
        /// then hidden and both exercise panels are closed.
        /// </summary>
        public override void InitCharacter()
        {
            StopAllCoroutines();
            m_Character.DOKill(false);
            SetObjActive(anim1,false);
            SetObjActive(anim2,false);
            SetObjActive(anim3,false);
            SetObjActive(anim4,false);
            SetObjActive(anim5,false);
            SetObjActive(anim6,false);
            SetObjActive(app,false);
            CloseUIViews(UIPanelName.OperatePanel,UIPanelName.TipPanel);
        }

        /// <summary>
        /// Introduce shows only anim1, on top of a full reset.
        /// </summary>
        protected override void  ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(anim1,true);
            DOShowCharacter(1);
        }

        /// <summary>
        /// Concept starts from anim2, which is the stage the right button's progress 0 moves to.
        /// </summary>
        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(anim2,true);
            DOShowCharacter(1);
        }

        /// <summary>
        /// Kill runs before the toggles are re-initialised, so the label colours it sets come from
        /// each toggle's IsOn before Init(false). The intro sequence is not started here; it waits
        /// for clip "f" to finish and fire FF.
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();
            Kill();
            _T1 = false;
            _T2 = false;
            _T3 = false;
            _T4 = false;
            _T5 = false;
            _Match.Clear();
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
            if (toggle4)
            {
                toggle4.Init(false);
            }
            if (toggle5)
            {
                toggle5.Init(false);
            }
            SetObjActive(app,true);
            // Clears the highlights and returns the animation to idle before "f" plays, so a
            // finished "ac" or "be" pose does not carry over.
            H();
            StopAllAnim();
            ResetAnim("idle");
            PlayAnim("f",1f,PlayMode.StopAll);
            DOShowCharacter(1);
        }

        /// <summary>
        /// Unhighlights all five toggles; each null check skips a slot left unassigned in the
        /// inspector.
        /// </summary>
        private void H()
        {
            if (h1)
            {
                h1.SetHighlighted(false);
            }
            if (h2)
            {
                h2.SetHighlighted(false);
            }
            if (h3)
            {
                h3.SetHighlighted(false);
            }
            if (h4)
            {
                h4.SetHighlighted(false);
            }
            if (h5)
            {
                h5.SetHighlighted(false);
            }
        }

        /// <summary>
        /// The result is judged only once at least two names are in _Match; with fewer it returns
        /// without acting. Worked case: clicking the toggles named "A" then "C" gives a count of 2
        /// containing both, so "ac" plays with tip 1 and C waits 8 s. "A" then "B" matches neither
        /// pair, so tip 0 shows, no highlight is cleared and F waits 6 s. The match depends on the
        /// toggles' GameObject names.
        /// </summary>
        private void Check()
        {
            if (_Match.Count>=2)
            {
                // The operate panel is closed before any outcome, so the pulse prompt is not shown
                // alongside a tip.
                CloseUIView(UIPanelName.OperatePanel);
                if (_Match.Contains("A") && _Match.Contains("C"))
                {
                    H();
                    PlayAnim("ac",0.5f,PlayMode.StopAll);
                    OpenUIView(UIPanelName.TipPanel,1);
                    // The coroutine is started by its method name as a string, so renaming C or F
                    // breaks this call without a compile error.
                    StartCoroutine("C");
                }
                else if (_Match.Contains("B") && _Match.Contains("E"))
                {
                    H();
                    PlayAnim("be",0.5f,PlayMode.StopAll);
                    OpenUIView(UIPanelName.TipPanel,2);
                    StartCoroutine("C");
                }
                else
                {
                    OpenUIView(UIPanelName.TipPanel,0);
                    StartCoroutine("F");
                }
                    
            }
            else
            {
                return;
            }
            
        }

        /// <summary>
        /// Waits 8 s after a correct pair, which leaves the "ac" or "be" clip and its tip on screen
        /// before the exercise restarts.
        /// </summary>
        IEnumerator C()
        {
            yield return  new WaitForSeconds(8);
            AApp();
        }
        
        /// <summary>
        /// Waits 6 s after a wrong pair before the restart.
        /// </summary>
        IEnumerator F()
        {
            yield return  new WaitForSeconds(6);
            AApp();
        }
        /// <summary>
        /// Repeats ClickApp's reset, but does not replay "f". The label pulses are chained to the
        /// end of DOShowCharacter instead. If DOShowCharacter returns null, the ?. skips the
        /// callback, and the operate panel and pulses do not appear.
        /// </summary>
        private void AApp()
        {
            InitCharacter();
            Kill();
            _T1 = false;
            _T2 = false;
            _T3 = false;
            _T4 = false;
            _T5 = false;
            _Match.Clear();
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
            if (toggle4)
            {
                toggle4.Init(false);
            }
            if (toggle5)
            {
                toggle5.Init(false);
            }
            SetObjActive(app,true);
            H();
            StopAllAnim();
            ResetAnim("idle");
            DOShowCharacter(1)?.OnComplete(()=> {
                OpenUIView(UIPanelName.OperatePanel);
                // Colour chain: each label fades to full alpha over 0.5 s and back to the lower
                // alpha over 0.5 s, then starts the next label. txt3 therefore begins at 2 s and
                // txt5 ends at 5 s.
                txt1.DOColor(new Color(0,1,1,1),0.5f).OnComplete(() => { txt1.DOColor(new Color(0, 1, 1, 0.5882353f), 0.5f).OnComplete(()=>{
                    txt2.DOColor(new Color(0,1,1,1),0.5f).OnComplete(() => { txt2.DOColor(new Color(0, 1, 1, 0.5882353f), 0.5f).OnComplete(()=>{
                        txt3.DOColor(new Color(0,1,1,1),0.5f).OnComplete(() => { txt3.DOColor(new Color(0, 1, 1, 0.5882353f), 0.5f).OnComplete(()=>{
                            txt4.DOColor(new Color(0,1,1,1),0.5f).OnComplete(() => { txt4.DOColor(new Color(0, 1, 1, 0.5882353f), 0.5f).OnComplete(()=>{
                                txt5.DOColor(new Color(0,1,1,1),0.5f).OnComplete(() => { txt5.DOColor(new Color(0, 1, 1, 0.5882353f), 0.5f); });
                            }); });
                        }); });
                    }); });
                }); });
                // Scale chain, running in parallel with the colour chain on the same 1 s per
                // label: scale up to 1.2 and back to 1, then the next label.
                txt1.transform.DOScale(1.2f,0.5f).OnComplete(() => { txt1.transform.DOScale(1,0.5f).OnComplete(()=>{
                    txt2.transform.DOScale(1.2f,0.5f).OnComplete(() => { txt2.transform.DOScale(1,0.5f).OnComplete(()=>{
                        txt3.transform.DOScale(1.2f,0.5f).OnComplete(() => { txt3.transform.DOScale(1,0.5f).OnComplete(()=>{
                            txt4.transform.DOScale(1.2f,0.5f).OnComplete(() => { txt4.transform.DOScale(1,0.5f).OnComplete(()=>{
                                txt5.transform.DOScale(1.2f,0.5f).OnComplete(() => { txt5.transform.DOScale(1,0.5f); });
                            }); });
                        }); });
                    }); });
                }); });
            });
        }

        /// <summary>
        /// Stops every colour and scale tween on the five labels without completing them. It then
        /// sets each label straight to its settled look: full alpha if its toggle IsOn, otherwise
        /// the lower alpha, and scale 1. Each toggle is read without a null check.
        /// </summary>
        private void Kill()
        {
            txt1.DOKill(false);
            txt2.DOKill(false);
            txt3.DOKill(false);
            txt4.DOKill(false);
            txt5.DOKill(false);
            txt1.transform.DOKill(false);
            txt2.transform.DOKill(false);
            txt3.transform.DOKill(false);
            txt4.transform.DOKill(false);
            txt5.transform.DOKill(false);
            txt1.color = toggle1.IsOn ? new Color(0, 1, 1, 1) : new Color(0, 1, 1, 0.5882353f);
            txt2.color = toggle2.IsOn ? new Color(0, 1, 1, 1) : new Color(0, 1, 1, 0.5882353f);
            txt3.color = toggle3.IsOn ? new Color(0, 1, 1, 1) : new Color(0, 1, 1, 0.5882353f);
            txt4.color = toggle4.IsOn ? new Color(0, 1, 1, 1) : new Color(0, 1, 1, 0.5882353f);
            txt5.color = toggle5.IsOn ? new Color(0, 1, 1, 1) : new Color(0, 1, 1, 0.5882353f);
            txt1.transform.localScale = Vector3.one;
            txt2.transform.localScale = Vector3.one;
            txt3.transform.localScale = Vector3.one;
            txt4.transform.localScale = Vector3.one;
            txt5.transform.localScale = Vector3.one;
        }
        
        /// <summary>
        /// Mirror the selected state of toggle1 to toggle5. They are flipped on each click and
        /// cleared on every reset.
        /// </summary>
        private bool _T1;
        private bool _T2;
        private bool _T3;
        private bool _T4;
        private bool _T5;

        /// <summary>
        /// Filled in OnStart from each toggle's first child Text; they stay null for a toggle that
        /// is unassigned.
        /// </summary>
        private Text txt1;
        private Text txt2;
        private Text txt3;
        private Text txt4;
        private Text txt5;
        /// <summary>
        /// Holds the names of the currently selected toggles, added and removed through AddT and
        /// RemoveT. Check reads its count and contents.
        /// </summary>
        private List<string> _Match = new List<string>(2);

        protected override void OnStart()
        {
            if (app)
            {
                // Sets the base class's m_Animation from app, so the PlayAnim and ResetAnim calls
                // act on app's Animation component.
                m_Animation = app.GetComponent<Animation>();
            }
            if (toggle1)
            {
                txt1 = toggle1.GetComponentInChildren<Text>();
                // Each of the five listeners stops running pulses first, then flips its flag and
                // highlight, updates _Match and lets Check judge. The order is the same in all
                // five, so an early click freezes the intro sequence before the selection changes.
                toggle1.onBtnClick.AddListener(() =>
                {
                    Kill();
                    _T1 = !_T1;
                    if (h1)
                    {
                        h1.SetHighlighted(_T1);
                    }
                    if (_T1)
                    {
                        // Toggles are stored by GameObject name, which is what Check compares
                        // against "A", "B", "C" and "E".
                        _Match.AddT(toggle1.name);
                    }
                    else
                    {
                        _Match.RemoveT(toggle1.name);
                    }
                    Check();
                });
                
            }
            if (toggle2)
            {
                txt2 = toggle2.GetComponentInChildren<Text>();
                toggle2.onBtnClick.AddListener(() =>
                {
                    Kill();
                    _T2 = !_T2;
                    if (h2)
                    {
                        h2.SetHighlighted(_T2);
                    }
                    if (_T2)
                    {
                        _Match.AddT(toggle2.name);
                    }
                    else
                    {
                        _Match.RemoveT(toggle2.name);
                    }
                    Check();
                });
                
            }
            if (toggle3)
            {
                txt3 = toggle3.GetComponentInChildren<Text>();
                toggle3.onBtnClick.AddListener(() =>
                {
                    Kill();
                    _T3 = !_T3;
                    if (h3)
                    {
                        h3.SetHighlighted(_T3);
                    }
                    if (_T3)
                    {
                        _Match.AddT(toggle3.name);
                    }
                    else
                    {
                        _Match.RemoveT(toggle3.name);
                    }
                    Check();
                });
                
            }
            if (toggle4)
            {
                txt4 = toggle4.GetComponentInChildren<Text>();
                toggle4.onBtnClick.AddListener(() =>
                {
                    Kill();
                    _T4 = !_T4;
                    if (h4)
                    {
                        h4.SetHighlighted(_T4);
                    }
                    if (_T4)
                    {
                        _Match.AddT(toggle4.name);
                    }
                    else
                    {
                        _Match.RemoveT(toggle4.name);
                    }
                    Check();
                });
                
            }
            if (toggle5)
            {
                txt5 = toggle5.GetComponentInChildren<Text>();
                toggle5.onBtnClick.AddListener(() =>
                {
                    Kill();
                    _T5 = !_T5;
                    if (h5)
                    {
                        h5.SetHighlighted(_T5);
                    }
                    if (_T5)
                    {
                        _Match.AddT(toggle5.name);
                    }
                    else
                    {
                        _Match.RemoveT(toggle5.name);
                    }
                    Check();
                });
                
            }
            // FF runs when clip "f" ends; Destroy removes this same handler.
            AddAnimEndEvent("f",FF);
            // anim1 is left in its scene state while the other stages and the exercise root start
            // hidden.
            SetObjActive(anim2,false);
            SetObjActive(anim3,false);
            SetObjActive(anim4,false);
            SetObjActive(anim5,false);
            SetObjActive(anim6,false);
            SetObjActive(app,false);
        }
        /// <summary>
        /// Runs at the end of clip "f". It opens the operate panel and starts the same two parallel
        /// pulse chains as AApp, 0.5 s per half-step and 5 s per chain overall.
        /// </summary>
        private void FF()
        {
            OpenUIView(UIPanelName.OperatePanel);
            txt1.DOColor(new Color(0,1,1,1),0.5f).OnComplete(() => { txt1.DOColor(new Color(0, 1, 1, 0.5882353f), 0.5f).OnComplete(()=>{
                txt2.DOColor(new Color(0,1,1,1),0.5f).OnComplete(() => { txt2.DOColor(new Color(0, 1, 1, 0.5882353f), 0.5f).OnComplete(()=>{
                    txt3.DOColor(new Color(0,1,1,1),0.5f).OnComplete(() => { txt3.DOColor(new Color(0, 1, 1, 0.5882353f), 0.5f).OnComplete(()=>{
                        txt4.DOColor(new Color(0,1,1,1),0.5f).OnComplete(() => { txt4.DOColor(new Color(0, 1, 1, 0.5882353f), 0.5f).OnComplete(()=>{
                            txt5.DOColor(new Color(0,1,1,1),0.5f).OnComplete(() => { txt5.DOColor(new Color(0, 1, 1, 0.5882353f), 0.5f); });
                        }); });
                    }); });
                }); });
            }); });
            txt1.transform.DOScale(1.2f,0.5f).OnComplete(() => { txt1.transform.DOScale(1,0.5f).OnComplete(()=>{
                txt2.transform.DOScale(1.2f,0.5f).OnComplete(() => { txt2.transform.DOScale(1,0.5f).OnComplete(()=>{
                    txt3.transform.DOScale(1.2f,0.5f).OnComplete(() => { txt3.transform.DOScale(1,0.5f).OnComplete(()=>{
                        txt4.transform.DOScale(1.2f,0.5f).OnComplete(() => { txt4.transform.DOScale(1,0.5f).OnComplete(()=>{
                            txt5.transform.DOScale(1.2f,0.5f).OnComplete(() => { txt5.transform.DOScale(1,0.5f); });
                        }); });
                    }); });
                }); });
            }); });
        }

        /// <summary>
        /// Removes the "f" end handler added in OnStart.
        /// </summary>
        protected override void Destroy()
        {
            RemoveAnimEndEvent("f",FF);
        }
    }
}
