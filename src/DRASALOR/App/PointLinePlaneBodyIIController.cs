/*
 * Drives a lesson scene with three modes: an introduction that shows one object, a concept
 * walkthrough that steps through five objects with left/right buttons, and an App mode where four
 * toggles pick clip sequences on the app object's legacy Animation. The base class routes button
 * presses to ClickBtnLeft/ClickBtnRight with the current state and progress, and to
 * ClickIntroduce, ClickConcept and ClickApp. InitCharacter is the shared reset that each mode
 * entry calls first. In App mode four flags hold which toggle is chosen, the toggle listeners
 * start the Wait or OpenUI coroutine, and those coroutines read the flags later to pick the final
 * clip and tip panel index.
 */
using System.Collections;
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.App
{
    /// <summary>
    /// 点线面体Ⅱ 控制器
    /// </summary>
    public class PointLinePlaneBodyIIController : MathCharacterBase
    {
        /// <summary>
        /// anim1 is shown by the introduction; anim2 through anim6 are the five concept steps, and
        /// the buttons show only one of them at a time.
        /// </summary>
        [Foldout("对象", true)]
        public GameObject anim1;
        public GameObject anim2;
        public GameObject anim3;
        public GameObject anim4;
        public GameObject anim5;
        public GameObject anim6;

        /// <summary>
        /// Root of App mode; OnStart caches its Animation component as m_Animation, which the
        /// PlayAnim calls then drive.
        /// </summary>
        public GameObject app;
        [Foldout("App", true)]
        public MIIIToggle toggle1;
        public MIIIToggle toggle2;
        public MIIIToggle toggle3;
        public MIIIToggle toggle4;
        /// <summary>
        /// Selection flags for toggles 1 to 4. At most one is true: ClickApp clears all four, and a
        /// listener that sets its own flag clears whichever other flag was set. Wait and OpenUI
        /// test them in order 1 to 4.
        /// </summary>
        private bool _T1;
        private bool _T2;
        private bool _T3;
        private bool _T4;
        /// <summary>
        /// Label texts found under the toggles in OnStart; Kill and the ClickApp highlight tween
        /// them and reset their colour and scale.
        /// </summary>
        private Text txt1;
        private Text txt2;
        private Text txt3;
        private Text txt4;

        /// <summary>
        /// Steps the concept walkthrough back by one: for progress k it hides anim(k+3) and shows
        /// anim(k+2), e.g. progress 1 hides anim4 and shows anim3. In Introduce state it replays
        /// the introduction.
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
                            SetObjActive(anim6, false);
                            SetObjActive(anim5, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        // This case resets the whole scene through InitCharacter, hiding every
                        // object and the app root and closing panels, and then shows anim6.
                        case 4:
                            InitCharacter();
                            SetObjActive(anim6, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Steps the concept walkthrough forward by one: for progress k it hides anim(k+1) and
        /// shows anim(k+2), so progress 0 replaces the introduction's anim1 with anim2 and progress
        /// 4 moves from anim5 to anim6. In App state it restarts App mode.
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
                        case 4:
                            SetObjActive(anim5, false);
                            SetObjActive(anim6, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                    }
                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        /// <summary>
        /// Common reset run before every mode entry. Stopping coroutines ends any pending Wait or
        /// OpenUI, so they cannot open panels after the mode has changed, and the character tweens
        /// are killed before the objects are hidden.
        /// </summary>
        public override void InitCharacter()
        {
            StopAllCoroutines();
            DOKill(m_Character, false);
            
            SetObjActive(anim1, false);
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(anim6, false);
            SetObjActive(app, false);
            
            // Both App-mode panels are closed so a tip or operate panel left open does not stay on
            // screen in another mode.
            CloseUIViews(UIPanelName.TipPanel, UIPanelName.OperatePanel);
        }

        /// <summary>
        /// Starts the introduction from a reset scene with only anim1 visible.
        /// </summary>
        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(anim1, true);
            DOShowCharacter(1, 0.5f, false);
        }

        /// <summary>
        /// Starts the concept walkthrough at its first step, anim2, from which ClickBtnRight
        /// advances at progress 0.
        /// </summary>
        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(anim2, true);
            DOShowCharacter(1, 0.5f, false);
        }

        /// <summary>
        /// Enters App mode with no toggle chosen, then, once the character show tween completes,
        /// opens the operate panel and runs a highlight over the four labels in turn.
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();
            // Kill restores label colours and scales left over from an earlier App visit before
            // the flags and toggles are cleared.
            Kill();

            // Cleared so the first toggle press of this visit finds no other selection and takes
            // the direct f-clip path.
            _T1 = false;
            _T2 = false;
            _T3 = false;
            _T4 = false;

            if (toggle1) toggle1.Init(false); 
            if (toggle2) toggle2.Init(false); 
            if (toggle3) toggle3.Init(false); 
            if (toggle4) toggle4.Init(false); 
            
            SetObjActive(app, true);
            // The app animation is stopped and set back to idle so a clip from an earlier visit
            // does not carry over.
            StopAllAnim();
            ResetAnim("idle");
            // DOShowCharacter may return null; then the null-conditional call skips the callback,
            // and neither the operate panel nor the highlight starts.
            var makeTween = DOShowCharacter(1, 0.5f, false);
            makeTween?.OnComplete(() =>
            {
                OpenUIView(UIPanelName.OperatePanel);
                // Colour chain: each label goes to full alpha over 0.5 s and back to alpha
                // 0.5882353 over 0.5 s before the next label starts, so txt1 runs from 0 to 1 s,
                // txt2 from 1 to 2 s, txt3 from 2 to 3 s and txt4 from 3 to 4 s.
                txt1.DOColor(new Color(0, 1, 1, 1), 0.5f).OnComplete(() => { txt1.DOColor(new Color(0, 1, 1, 0.5882353f), 0.5f).OnComplete(() => { txt2.DOColor(new Color(0, 1, 1, 1), 0.5f).OnComplete(() => { txt2.DOColor(new Color(0, 1, 1, 0.5882353f), 0.5f).OnComplete(() => { txt3.DOColor(new Color(0, 1, 1, 1), 0.5f).OnComplete(() => { txt3.DOColor(new Color(0, 1, 1, 0.5882353f), 0.5f).OnComplete(() => { txt4.DOColor(new Color(0, 1, 1, 1), 0.5f).OnComplete(() => { txt4.DOColor(new Color(0, 1, 1, 0.5882353f), 0.5f); }); }); }); }); }); }); });
                // Scale chain with the same timing as the colour chain, so each label grows to 1.2
                // and returns to 1 during the second it is bright.
                txt1.transform.DOScale(1.2f, 0.5f).OnComplete(() => { txt1.transform.DOScale(1, 0.5f).OnComplete(() => { txt2.transform.DOScale(1.2f, 0.5f).OnComplete(() => { txt2.transform.DOScale(1, 0.5f).OnComplete(() => { txt3.transform.DOScale(1.2f, 0.5f).OnComplete(() => { txt3.transform.DOScale(1, 0.5f).OnComplete(() => { txt4.transform.DOScale(1.2f, 0.5f).OnComplete(() => { txt4.transform.DOScale(1, 0.5f); }); }); }); }); }); }); });
            });
        }

        /// <summary>
        /// One-time setup: caches the Animation and label texts, registers the four toggle
        /// listeners, and hides every scene object except anim1.
        /// </summary>
        protected override void OnStart()
        {
            if (app)
            {
                m_Animation = app.GetComponent<Animation>();
            }

            if (toggle1)
            {
                txt1 = toggle1.GetComponentInChildren<Text>();
                toggle1.onBtnClick.AddListener(() =>
                {
                    // Every listener first cancels work in flight: the label highlight, pending
                    // coroutines, open panels and the current clip, which returns to idle.
                    Kill();
                    StopAllCoroutines();
                    CloseUIViews(UIPanelName.TipPanel, UIPanelName.OperatePanel);
                    StopAllAnim();
                    ResetAnim("idle");
                    // Flips this toggle's flag. Turning it on while another is set plays that
                    // other toggle's s-clip, clears its flag and queues this toggle's f-clip
                    // through Wait. Turning it on alone plays f1 and goes to OpenUI. Turning it
                    // off plays s1 and OpenUI, which then finds no flag set and only opens the
                    // operate panel.
                    _T1 = !_T1;
                    if (_T1)
                    {
                        if (_T2)
                        {
                            _T2 = false;
                            PlayAnim("s2", 0.5f, PlayMode.StopSameLayer);
                            // Example: with toggle2 chosen, pressing toggle1 plays s2 at once, f1
                            // at 3.5 s and z1 at 7 s, and opens tip index 0 with the operate panel
                            // at 11.5 s.
                            StartCoroutine("Wait", "f1");
                        }
                        else if(_T3)
                        {
                            _T3 = false;
                            PlayAnim("s3", 0.5f, PlayMode.StopSameLayer);
                            StartCoroutine("Wait", "f1");
                        }
                        else if(_T4)
                        {
                            _T4 = false;
                            PlayAnim("s4", 0.5f, PlayMode.StopSameLayer);
                            StartCoroutine("Wait", "f1");
                        }
                        else
                        {
                            PlayAnim("f1", 0.5f, PlayMode.StopSameLayer);
                            StartCoroutine("OpenUI");
                        }
                    }
                    else
                    {
                        PlayAnim("s1", 0.5f, PlayMode.StopSameLayer);
                        StartCoroutine("OpenUI");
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
                    CloseUIViews(UIPanelName.TipPanel, UIPanelName.OperatePanel);
                    StopAllAnim();
                    ResetAnim("idle");
                    // Same pattern as toggle1's listener, with f2/s2 for this toggle and tip index
                    // 1 reached through the coroutines.
                    _T2 = !_T2;
                    if (_T2)
                    {
                        if (_T1)
                        {
                            _T1 = false;
                            PlayAnim("s1", 0.5f, PlayMode.StopSameLayer);
                            StartCoroutine("Wait", "f2");
                        }
                        else if(_T3)
                        {
                            _T3 = false;
                            PlayAnim("s3", 0.5f, PlayMode.StopSameLayer);
                            StartCoroutine("Wait", "f2");
                        }
                        else if(_T4)
                        {
                            _T4 = false;
                            PlayAnim("s4", 0.5f, PlayMode.StopSameLayer);
                            StartCoroutine("Wait", "f2");
                        }
                        else
                        {
                            PlayAnim("f2", 0.5f, PlayMode.StopSameLayer);
                            StartCoroutine("OpenUI");
                        }
                    }
                    else
                    {
                        PlayAnim("s2", 0.5f, PlayMode.StopSameLayer);
                        StartCoroutine("OpenUI");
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
                    CloseUIViews(UIPanelName.TipPanel, UIPanelName.OperatePanel);
                    StopAllAnim();
                    ResetAnim("idle");
                    // Same pattern with f3/s3 and tip index 2.
                    _T3 = !_T3;
                    if (_T3)
                    {
                        if (_T1)
                        {
                            _T1 = false;
                            PlayAnim("s1", 0.5f, PlayMode.StopSameLayer);
                            StartCoroutine("Wait", "f3");
                        }
                        else if(_T2)
                        {
                            _T2 = false;
                            PlayAnim("s2", 0.5f, PlayMode.StopSameLayer);
                            StartCoroutine("Wait", "f3");
                        }
                        else if(_T4)
                        {
                            _T4 = false;
                            PlayAnim("s4", 0.5f, PlayMode.StopSameLayer);
                            StartCoroutine("Wait", "f3");
                        }
                        else
                        {
                            PlayAnim("f3", 0.5f, PlayMode.StopSameLayer);
                            StartCoroutine("OpenUI");
                        }
                    }
                    else
                    {
                        PlayAnim("s3", 0.5f, PlayMode.StopSameLayer);
                        StartCoroutine("OpenUI");
                    }
                });
            }

            if (toggle4)
            {
                txt4 = toggle4.GetComponentInChildren<Text>();
                toggle4.onBtnClick.AddListener(() =>
                {
                    Kill();
                    StopAllCoroutines();
                    CloseUIViews(UIPanelName.TipPanel, UIPanelName.OperatePanel);
                    StopAllAnim();
                    ResetAnim("idle");
                    _T4 = !_T4;
                    if (_T4)
                    {
                        // Checks the other flags in the order 1, 3, 2; since at most one flag is
                        // set, the order does not change which branch runs.
                        if (_T1)
                        {
                            _T1 = false;
                            PlayAnim("s1", 0.5f, PlayMode.StopSameLayer);
                            StartCoroutine("Wait", "f4");
                        }
                        else if(_T3)
                        {
                            _T3 = false;
                            PlayAnim("s3", 0.5f, PlayMode.StopSameLayer);
                            StartCoroutine("Wait", "f4");
                        }
                        else if(_T2)
                        {
                            _T2 = false;
                            PlayAnim("s2", 0.5f, PlayMode.StopSameLayer);
                            StartCoroutine("Wait", "f4");
                        }
                        else
                        {
                            PlayAnim("f4", 0.5f, PlayMode.StopSameLayer);
                            StartCoroutine("OpenUI");
                        }
                    }
                    else
                    {
                        PlayAnim("s4", 0.5f, PlayMode.StopSameLayer);
                        StartCoroutine("OpenUI");
                    }
                });
            }
            
            // anim1 is left in its current state; the other concept objects and the app root start
            // hidden.
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(anim6, false);
            SetObjActive(app, false);
        }

        /// <summary>
        /// Started by name when switching from one toggle to another: the first 3.5 s let the
        /// previous toggle's s-clip play, then the passed f-clip plays. After 3.5 s more it plays
        /// the chosen toggle's z-clip and, 4.5 s later, opens the tip panel with that toggle's
        /// index (0 to 3) and the operate panel.
        /// </summary>
        private IEnumerator Wait(string anim)
        {
            yield return new WaitForSeconds(3.5f);
            PlayAnim(anim, 0.5f, PlayMode.StopSameLayer);
            yield return new WaitForSeconds(3.5f);
            // Flags are read here, 7 s after the start, not when the coroutine began; they cannot
            // change in between without notice, because every listener stops all coroutines before
            // changing a flag.
            if (_T1)
            {
                PlayAnim("z1", 0.5f, PlayMode.StopSameLayer);
                yield return new WaitForSeconds(4.5f);
                OpenUIView(UIPanelName.TipPanel, 0);
                OpenUIView(UIPanelName.OperatePanel);
            }
            else if (_T2)
            {
                PlayAnim("z2", 0.5f, PlayMode.StopSameLayer);
                yield return new WaitForSeconds(4.5f);
                OpenUIView(UIPanelName.TipPanel, 1);
                OpenUIView(UIPanelName.OperatePanel);
            }
            else if (_T3)
            {
                PlayAnim("z3", 0.5f, PlayMode.StopSameLayer);
                yield return new WaitForSeconds(4.5f);
                OpenUIView(UIPanelName.TipPanel, 2);
                OpenUIView(UIPanelName.OperatePanel);
            }
            else if (_T4)
            {
                PlayAnim("z4", 0.5f, PlayMode.StopSameLayer);
                yield return new WaitForSeconds(4.5f);
                OpenUIView(UIPanelName.TipPanel, 3);
                OpenUIView(UIPanelName.OperatePanel);
            }
        }

        /// <summary>
        /// Same ending as Wait without the f-clip step: the first 3.5 s cover the f- or s-clip that
        /// the listener already started, so the tip panel opens 8 s after the press.
        /// </summary>
        private IEnumerator OpenUI()
        {
            yield return new WaitForSeconds(3.5f);
            if (_T1)
            {
                PlayAnim("z1", 0.5f, PlayMode.StopSameLayer);
                yield return new WaitForSeconds(4.5f);
                OpenUIView(UIPanelName.TipPanel, 0);
                OpenUIView(UIPanelName.OperatePanel);
            }
            else if (_T2)
            {
                PlayAnim("z2", 0.5f, PlayMode.StopSameLayer);
                yield return new WaitForSeconds(4.5f);
                OpenUIView(UIPanelName.TipPanel, 1);
                OpenUIView(UIPanelName.OperatePanel);
            }
            else if (_T3)
            {
                PlayAnim("z3", 0.5f, PlayMode.StopSameLayer);
                yield return new WaitForSeconds(4.5f);
                OpenUIView(UIPanelName.TipPanel, 2);
                OpenUIView(UIPanelName.OperatePanel);
            }
            else if (_T4)
            {
                PlayAnim("z4", 0.5f, PlayMode.StopSameLayer);
                yield return new WaitForSeconds(4.5f);
                OpenUIView(UIPanelName.TipPanel, 3);
                OpenUIView(UIPanelName.OperatePanel);
            }
            else
            {
                // No flag set means the toggle was just turned off, so only the operate panel
                // reopens, after the 3.5 s wait.
                OpenUIView(UIPanelName.OperatePanel);
            }
        }

        /// <summary>
        /// Stops the label colour and scale tweens and writes their end values directly, since
        /// killing a tween leaves the label at its mid-tween value.
        /// </summary>
        private void Kill()
        {
            txt1.DOKill();
            txt2.DOKill();
            txt3.DOKill();
            txt4.DOKill();
            txt1.transform.DOKill();
            txt2.transform.DOKill();
            txt3.transform.DOKill();
            txt4.transform.DOKill();
            // Colour follows each toggle's IsOn: full alpha when on, the dimmed alpha used by the
            // highlight otherwise.
            txt1.color = toggle1.IsOn ? new Color(0, 1, 1, 1) : new Color(0, 1, 1, 0.5882353f);
            txt2.color = toggle2.IsOn ? new Color(0, 1, 1, 1) : new Color(0, 1, 1, 0.5882353f);
            txt3.color = toggle3.IsOn ? new Color(0, 1, 1, 1) : new Color(0, 1, 1, 0.5882353f);
            txt4.color = toggle4.IsOn ? new Color(0, 1, 1, 1) : new Color(0, 1, 1, 0.5882353f);
            txt1.transform.localScale = Vector3.one;
            txt2.transform.localScale = Vector3.one;
            txt3.transform.localScale = Vector3.one;
            txt4.transform.localScale = Vector3.one;
        }
    }
}
