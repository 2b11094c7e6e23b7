/*
 * Runs a lesson scene with three modes. Introduce shows anim1. Concept steps through anim2 to
 * anim7 with the left and right buttons. App lets three toggles switch between animations on the
 * app object. InitCharacter resets objects, coroutines and panels before each mode. In App mode,
 * each toggle click flips one of _T1.._T3 and clears the others, so no more than one is ever true.
 * Then the Wait or OpenUI coroutines read those flags after their delays to choose the final clip
 * and the panels to open. OnStart must run before ClickApp or any toggle click, because Kill uses
 * the labels it caches.
 */
using DG.Tweening;
using DRASALOR.Core;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.App
{
    public class BallStructuralFeaturesIController : MathCharacterBase
    {
        /// <summary>
        /// Scene objects for the introduce step (anim1) and concept steps (anim2..anim7); during
        /// concept navigation exactly one of anim2..anim7 is made visible per click.
        /// </summary>
        [Foldout("对象", true)]
        public GameObject anim1;
        public GameObject anim2;
        public GameObject anim3;
        public GameObject anim4;
        public GameObject anim5;
        public GameObject anim6;
        public GameObject anim7;
        public GameObject app;
        /// <summary>
        /// Toggles for App mode; their labels are cached into txt1..txt3 in OnStart.
        /// </summary>
        [Foldout("App", true)]
        public MIIIToggle toggle1;
        public MIIIToggle toggle2;
        public MIIIToggle toggle3;
        /// <summary>
        /// Which toggle's feature is currently showing; coroutines read these after their waits, so
        /// the values at that moment decide the clip and panels.
        /// </summary>
        private bool _T1;
        private bool _T2;
        private bool _T3;
        /// <summary>
        /// Label Text found under each toggle; pulsed by PlayToggleHint and restored by Kill.
        /// </summary>
        private Text txt1;
        private Text txt2;
        private Text txt3;
        /// <summary>
        /// For a given progress n, this shows anim(n+2) and hides anim(n+3); e.g. progress 2 hides
        /// anim5 and shows anim4. Progress outside 0..5 returns before the character is shown.
        /// </summary>
        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;
                case BtnState.Concept:
                    // Called before the progress check, so it runs even when progress is out of
                    // range.
                    SwitchTagBack(-1);
                    switch (progress)
                    {
                        case 0:
                            SetObjActive(anim3, false);
                            SetObjActive(anim2);
                            break;
                        case 1:
                            SetObjActive(anim4, false);
                            SetObjActive(anim3);
                            break;
                        case 2:
                            SetObjActive(anim5, false);
                            SetObjActive(anim4);
                            break;
                        case 3:
                            SetObjActive(anim6, false);
                            SetObjActive(anim5);
                            break;
                        case 4:
                            SetObjActive(anim7, false);
                            SetObjActive(anim6);
                            break;
                        // Unlike the other cases, this one does not hide one known neighbour:
                        // InitCharacter hides every object and closes panels, then anim7 is shown.
                        case 5:
                            InitCharacter();
                            SetObjActive(anim7);
                            break;
                        default:
                            return;
                    }
                    DOShowCharacter(1, 0.5f, true);
                    break;
            }
        }
        /// <summary>
        /// Mirrors ClickBtnLeft: progress n hides anim(n+1) and shows anim(n+2), e.g. progress 0
        /// swaps anim1 for anim2, so both buttons leave anim(n+2) visible.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    SwitchTagSeq(-1);
                    switch (progress)
                    {
                        case 0:
                            SetObjActive(anim1, false);
                            SetObjActive(anim2);
                            break;
                        case 1:
                            SetObjActive(anim2, false);
                            SetObjActive(anim3);
                            break;
                        case 2:
                            SetObjActive(anim3, false);
                            SetObjActive(anim4);
                            break;
                        case 3:
                            SetObjActive(anim4, false);
                            SetObjActive(anim5);
                            break;
                        case 4:
                            SetObjActive(anim5, false);
                            SetObjActive(anim6);
                            break;
                        case 5:
                            SetObjActive(anim6, false);
                            SetObjActive(anim7);
                            break;
                        default:
                            return;
                    }
                    DOShowCharacter(1, 0.5f, true);
                    break;
                // Pressing right in App mode restarts App mode from scratch.
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }
        /// <summary>
        /// Coroutines are stopped first so a pending Wait or OpenUI cannot reopen panels after the
        /// reset; every object, including app, is hidden.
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
            SwitchTagSeq(-1);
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
        /// Order matters: InitCharacter clears scene and panels, Kill stops any label tweens, flags
        /// and toggles go back to off, then the app object and idle animation are shown.
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();
            Kill();
            _T1 = false;
            _T2 = false;
            _T3 = false;
            if (toggle1) toggle1.Init(false);
            if (toggle2) toggle2.Init(false);
            if (toggle3) toggle3.Init(false);
            SetObjActive(app);
            StopAllAnim();
            ResetAnim("idle");
            // The hint is chained only if DOShowCharacter returns a tween; the null-conditional
            // skips it otherwise.
            DOShowCharacter(1, 0.5f, false)
                ?.OnComplete(PlayToggleHint);
        }
        protected override void OpenAnimEnd()
        {
            OpenUIView(UIPanelName.TagPanel);
        }
        protected override void OnStart()
        {
            // Stores the app object's Animation component in m_Animation, the base-class field
            // held alongside the animation calls below.
            if (app) m_Animation = app.GetComponent<Animation>();
            if (toggle1)
            {
                txt1 = toggle1.GetComponentInChildren<Text>();
                // Each click first cancels label tweens, coroutines, tip/operate panels and
                // animations, so rapid clicks never stack delayed steps. Example: with _T2 on,
                // clicking toggle1 sets _T1, clears _T2, plays s2, then Wait("f1") plays f1 after
                // 2.5 s, z1 after 5 s, and opens the panels at 9.3 s. Turning toggle1 off plays
                // s1, and OpenUI, with no flag set, opens only OperatePanel after 2.5 s.
                toggle1.onBtnClick.AddListener(() =>
                {
                    Kill();
                    StopAllCoroutines();
                    CloseUIViews(UIPanelName.TipPanel, UIPanelName.OperatePanel);
                    StopAllAnim();
                    ResetAnim("idle");
                    _T1 = !_T1;
                    if (_T1)
                    {
                        if (_T2)
                        {
                            _T2 = false;
                            PlayAnim("s2", 0.5f);
                            // The string form of StartCoroutine passes a single argument and looks
                            // the method up by name, so renaming Wait breaks this call without a
                            // compile error.
                            StartCoroutine("Wait", "f1");
                        }
                        else if (_T3)
                        {
                            _T3 = false;
                            PlayAnim("s3", 0.5f);
                            StartCoroutine("Wait", "f1");
                        }
                        else
                        {
                            PlayAnim("f1", 0.5f);
                            StartCoroutine("OpenUI");
                        }
                    }
                    else
                    {
                        PlayAnim("s1", 0.5f);
                        StartCoroutine("OpenUI");
                    }
                });
            }
            if (toggle2)
            {
                txt2 = toggle2.GetComponentInChildren<Text>();
                // Same scheme as toggle1: another active feature is closed with its s clip before
                // f2 plays.
                toggle2.onBtnClick.AddListener(() =>
                {
                    Kill();
                    StopAllCoroutines();
                    CloseUIViews(UIPanelName.TipPanel, UIPanelName.OperatePanel);
                    StopAllAnim();
                    ResetAnim("idle");
                    _T2 = !_T2;
                    if (_T2)
                    {
                        if (_T1)
                        {
                            _T1 = false;
                            PlayAnim("s1", 0.5f);
                            StartCoroutine("Wait", "f2");
                        }
                        else if (_T3)
                        {
                            _T3 = false;
                            PlayAnim("s3", 0.5f);
                            StartCoroutine("Wait", "f2");
                        }
                        else
                        {
                            PlayAnim("f2", 0.5f);
                            StartCoroutine("OpenUI");
                        }
                    }
                    else
                    {
                        PlayAnim("s2", 0.5f);
                        StartCoroutine("OpenUI");
                    }
                });
            }
            if (toggle3)
            {
                txt3 = toggle3.GetComponentInChildren<Text>();
                // Same scheme for the third feature; closing goes through s1 or s2, opening
                // through f3.
                toggle3.onBtnClick.AddListener(() =>
                {
                    Kill();
                    StopAllCoroutines();
                    CloseUIViews(UIPanelName.TipPanel, UIPanelName.OperatePanel);
                    StopAllAnim();
                    ResetAnim("idle");
                    _T3 = !_T3;
                    if (_T3)
                    {
                        if (_T1)
                        {
                            _T1 = false;
                            PlayAnim("s1", 0.5f);
                            StartCoroutine("Wait", "f3");
                        }
                        else if (_T2)
                        {
                            _T2 = false;
                            PlayAnim("s2", 0.5f);
                            StartCoroutine("Wait", "f3");
                        }
                        else
                        {
                            PlayAnim("f3", 0.5f);
                            StartCoroutine("OpenUI");
                        }
                    }
                    else
                    {
                        PlayAnim("s3", 0.5f);
                        StartCoroutine("OpenUI");
                    }
                });
            }
            // Leaves anim1 untouched; everything else starts hidden.
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(anim6, false);
            SetObjActive(anim7, false);
            SetObjActive(app, false);
        }
        /// <summary>
        /// Used when another feature had to be closed first: the 2.5 s wait lets that s clip play
        /// before the requested f clip starts. After another 2.5 s, the remaining steps mirror
        /// OpenUI.
        /// </summary>
        private IEnumerator Wait(string anim)
        {
            yield return new WaitForSeconds(2.5f);
            PlayAnim(anim, 0.5f);
            yield return new WaitForSeconds(2.5f);
            // z1 is played with 0.5f, z2 and z3 with 1f. TipPanel gets 0 for the first two flags
            // and 1 for the third.
            if (_T1)
            {
                PlayAnim("z1", 0.5f);
                yield return new WaitForSeconds(4.3f);
                OpenUIView(UIPanelName.TipPanel, 0);
                OpenUIView(UIPanelName.OperatePanel);
            }
            else if (_T2)
            {
                PlayAnim("z2", 1f);
                yield return new WaitForSeconds(4.3f);
                OpenUIView(UIPanelName.TipPanel, 0);
                OpenUIView(UIPanelName.OperatePanel);
            }
            else if (_T3)
            {
                PlayAnim("z3", 1f);
                yield return new WaitForSeconds(4.3f);
                OpenUIView(UIPanelName.TipPanel, 1);
                OpenUIView(UIPanelName.OperatePanel);
            }
        }
        /// <summary>
        /// Waits 2.5 s for the f or s clip just started. If a flag is still set, it plays the
        /// matching z clip, waits 4.3 s and opens TipPanel and OperatePanel. With no flag, only
        /// OperatePanel opens.
        /// </summary>
        private IEnumerator OpenUI()
        {
            yield return new WaitForSeconds(2.5f);
            if (_T1)
            {
                PlayAnim("z1", 0.5f);
                yield return new WaitForSeconds(4.3f);
                OpenUIView(UIPanelName.TipPanel, 0);
                OpenUIView(UIPanelName.OperatePanel);
            }
            else if (_T2)
            {
                PlayAnim("z2", 1f);
                yield return new WaitForSeconds(4.3f);
                OpenUIView(UIPanelName.TipPanel, 0);
                OpenUIView(UIPanelName.OperatePanel);
            }
            else if (_T3)
            {
                PlayAnim("z3", 1f);
                yield return new WaitForSeconds(4.3f);
                OpenUIView(UIPanelName.TipPanel, 1);
                OpenUIView(UIPanelName.OperatePanel);
            }
            else
            {
                OpenUIView(UIPanelName.OperatePanel);
            }
        }
        /// <summary>
        /// Stops both colour tweens on the labels and scale tweens on their transforms, because
        /// PlayToggleHint animates both. It then sets cyan at full alpha (255/255 = 1) for an on
        /// toggle or 150/255 ≈ 0.59 for off, and scale 1.
        /// </summary>
        private void Kill()
        {
            txt1.DOKill();
            txt2.DOKill();
            txt3.DOKill();
            txt1.transform.DOKill();
            txt2.transform.DOKill();
            txt3.transform.DOKill();
            txt1.color = toggle1.IsOn ? new Color(0, 1, 1, 255f / 255f) : new Color(0, 1, 1, 150f / 255f);
            txt2.color = toggle2.IsOn ? new Color(0, 1, 1, 255f / 255f) : new Color(0, 1, 1, 150f / 255f);
            txt3.color = toggle3.IsOn ? new Color(0, 1, 1, 255f / 255f) : new Color(0, 1, 1, 150f / 255f);
            txt1.transform.localScale = Vector3.one;
            txt2.transform.localScale = Vector3.one;
            txt3.transform.localScale = Vector3.one;
        }
        /// <summary>
        /// Two tween chains run side by side, each six 0.5 s steps (3 s total). Labels 1, 2 and 3
        /// in turn grow to 1.2 and back to 1. In lockstep, each brightens to full alpha, then dims
        /// to 150/255. Each step starts in the previous step's OnComplete, so killing one tween
        /// halts the rest of its chain.
        /// </summary>
        private void PlayToggleHint()
        {
            OpenUIView(UIPanelName.OperatePanel);
            txt1.transform.DOScale(1.2f, 0.5f)
                .OnComplete(() =>
                {
                    txt1.transform.DOScale(1, 0.5f)
                        .OnComplete(() =>
                        {
                            txt2.transform.DOScale(1.2f, 0.5f)
                                .OnComplete(() =>
                                {
                                    txt2.transform.DOScale(1, 0.5f)
                                        .OnComplete(() =>
                                        {
                                            txt3.transform.DOScale(1.2f, 0.5f)
                                                .OnComplete(() =>
                                                {
                                                    txt3.transform.DOScale(1, 0.5f);
                                                });
                                        });
                                });
                        });
                });
            // Colour chain with the same timing as the scale chain, so each label brightens while
            // it is enlarged.
            txt1.DOColor(new Color(0, 1, 1, 255f / 255f), 0.5f)
                .OnComplete(() =>
                {
                    txt1.DOColor(new Color(0, 1, 1, 150f / 255f), 0.5f)
                        .OnComplete(() =>
                        {
                            txt2.DOColor(new Color(0, 1, 1, 255f / 255f), 0.5f)
                                .OnComplete(() =>
                                {
                                    txt2.DOColor(new Color(0, 1, 1, 150f / 255f), 0.5f)
                                        .OnComplete(() =>
                                        {
                                            txt3.DOColor(new Color(0, 1, 1, 255f / 255f), 0.5f)
                                                .OnComplete(() =>
                                                {
                                                    txt3.DOColor(new Color(0, 1, 1, 150f / 255f), 0.5f);
                                                });
                                        });
                                });
                        });
                });
        }
    }
}
