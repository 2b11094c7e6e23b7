/*
 * Drives a rhombus lesson character through three modes: introduction and concept steps that play
 * numbered clips, and an interactive app mode built on five toggles. The left and right buttons
 * map a step number to a clip name and a speed entry. Each mode entry first calls InitCharacter to
 * stop coroutines, tweens and panels. In app mode each toggle click flips its own flag and calls
 * Check, which picks a reaction clip from the flag combination. Check then starts a coroutine that
 * shows a numbered tip and restores the app mode, and Kill and StopAllCoroutines run before every
 * Check so a new click cancels any pending sweep or tip.
 */
using DG.Tweening;
using DRASALOR.Core;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.App
{
    public class KnowRhombusController : MathCharacterBase
    {
        /// <summary>
        /// Five toggles whose child Text labels are highlighted in ClickApp and whose clicks drive
        /// Check; OnStart skips wiring for any toggle left unassigned.
        /// </summary>
        [Foldout("对象", true)]
        public MIIIToggle t1;
        public MIIIToggle t2;
        public MIIIToggle t3;
        public MIIIToggle t4;
        public MIIIToggle t5;
        /// <summary>
        /// Each flag is flipped on every click of the matching toggle and read only by Check; App
        /// clears all five.
        /// </summary>
        private bool _T1 = false;
        private bool _T2 = false;
        private bool _T3 = false;
        private bool _T4 = false;
        private bool _T5 = false;
        /// <summary>
        /// Labels found under t1 to t5 in OnStart; Kill and the ClickApp sweep use all five.
        /// </summary>
        Text txt1;
        Text txt2;
        Text txt3;
        Text txt4;
        Text txt5;
        /// <summary>
        /// Speed per clip: speed[0] for anim1, speed[1] for anim2, and speed[p + 1] for anim(p + 2)
        /// at concept step p, so eight entries cover steps up to 6.
        /// </summary>
        public float[] speed = new float[8];
        /// <summary>
        /// In concept mode, step p plays anim(p + 2) at speed[p + 1], e.g. step 3 plays anim5 at
        /// speed[4]; step 6 also resets the character first.
        /// </summary>
        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    if (progress == 6)
                    {
                        InitCharacter();
                    }
                    PlayAnim("anim" + (progress + 2), speed[progress + 1], PlayMode.StopSameLayer);
                    DOShowCharacter(1f, 0.5f, true);
                    break;
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;
            }
        }
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    // Step 0 enters concept mode through ClickConcept (anim2 at speed[1]); later
                    // steps play anim(p + 2), e.g. step 1 plays anim3 at speed[2].
                    if (progress == 0)
                    {
                        ClickConcept();
                    }
                    else
                    {
                        PlayAnim("anim" + (progress + 2), speed[progress + 1], PlayMode.StopSameLayer);
                        DOShowCharacter(1f, 0.5f, true);
                    }
                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }
        /// <summary>
        /// Stopping coroutines here cancels a pending S or SS so it cannot call AppS later;
        /// character tweens halt where they are (false means they do not jump to their end) and
        /// both panels close.
        /// </summary>
        public override void InitCharacter()
        {
            StopAllCoroutines();
            m_Character.DOKill(false);
            CloseUIViews(UIPanelName.OperatePanel, UIPanelName.TipPanel);
        }
        protected override void ClickIntroduce()
        {
            InitCharacter();
            PlayAnim("anim1", speed[0], PlayMode.StopSameLayer);
            DOShowCharacter(1f, 0.5f, false);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            PlayAnim("anim2", speed[1], PlayMode.StopSameLayer);
            DOShowCharacter(1f, 0.5f, false);
        }

        protected override void ClickApp()
        {
            InitCharacter();
            App();
            PlayAnim("idle1", 1, PlayMode.StopSameLayer);
            // The ?. skips the whole continuation if DOShowCharacter returns null, so neither the
            // panel nor the sweep appears. Once the character is shown, the panel opens and two
            // chains run in parallel: each label brightens to full alpha and back to dim over 0.5
            // s + 0.5 s while scaling to 1.2 and back, label 1 through 5 in turn, about 5 s in
            // all.
            DOShowCharacter(1f, 0.5f, false)?.OnComplete(() =>
            {
                OpenUIView(UIPanelName.OperatePanel);
                txt1.DOColor(new Color(0, 1, 1, 1), 0.5f)
                .OnComplete(() =>
                {
                    txt1.DOColor(new Color(0, 1, 1, 0.5882353f), 0.5f)
                    .OnComplete(() =>
                    {
                        txt2.DOColor(new Color(0, 1, 1, 1), 0.5f)
                        .OnComplete(() =>
                        {
                            txt2.DOColor(new Color(0, 1, 1, 0.5882353f), 0.5f)
                            .OnComplete(() =>
                            {
                                txt3.DOColor(new Color(0, 1, 1, 1), 0.5f)
                                .OnComplete(() =>
                                {
                                    txt3.DOColor(new Color(0, 1, 1, 0.5882353f), 0.5f)
                                    .OnComplete(() =>
                                    {
                                        txt4.DOColor(new Color(0, 1, 1, 1), 0.5f)
                                        .OnComplete(() =>
                                        {
                                            txt4.DOColor(new Color(0, 1, 1, 0.5882353f), 0.5f)
                                            .OnComplete(() =>
                                            {
                                                txt5.DOColor(new Color(0, 1, 1, 1), 0.5f)
                                                .OnComplete(() =>
                                                {
                                                    txt5.DOColor(new Color(0, 1, 1, 0.5882353f), 0.5f);
                                                });
                                            });
                                        });
                                    });
                                });
                            });
                        });
                    });
                });
                // The scale chain mirrors the colour chain step for step, so each label's pulse
                // and highlight coincide.
                txt1.transform.DOScale(1.2f, 0.5f)
                .OnComplete(() =>
                {
                    txt1.transform.DOScale(1f, 0.5f)
                    .OnComplete(() =>
                    {
                        txt2.transform.DOScale(1.2f, 0.5f)
                        .OnComplete(() =>
                        {
                            txt2.transform.DOScale(1f, 0.5f)
                            .OnComplete(() =>
                            {
                                txt3.transform.DOScale(1.2f, 0.5f)
                                .OnComplete(() =>
                                {
                                    txt3.transform.DOScale(1f, 0.5f)
                                    .OnComplete(() =>
                                    {
                                        txt4.transform.DOScale(1.2f, 0.5f)
                                        .OnComplete(() =>
                                        {
                                            txt4.transform.DOScale(1f, 0.5f)
                                            .OnComplete(() =>
                                            {
                                                txt5.transform.DOScale(1.2f, 0.5f)
                                                .OnComplete(() =>
                                                {
                                                    txt5.transform.DOScale(1f, 0.5f);
                                                });
                                            });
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
        /// Plays the introduction clip before the base opening logic runs.
        /// </summary>
        protected override void OpenAnim()
        {
            PlayAnim("anim1", speed[0], PlayMode.StopSameLayer);
            base.OpenAnim();
        }
        protected override void OnStart()
        {
            m_Animation = FindChildT<Animation>("character/anim");
            if (t1)
            {
                txt1 = t1.GetComponentInChildren<Text>();
                // Every toggle handler keeps the same order: Kill restores the labels,
                // StopAllCoroutines cancels a pending tip or reset, then the flag flips and Check
                // reacts to the new combination.
                t1.onBtnClick.AddListener(() =>
                {
                    Kill();
                    StopAllCoroutines();
                    _T1 = !_T1;
                    Check();
                });
            }
            if (t2)
            {
                txt2 = t2.GetComponentInChildren<Text>();
                t2.onBtnClick.AddListener(() =>
                {
                    Kill();
                    StopAllCoroutines();
                    _T2 = !_T2;
                    Check();
                });
            }
            if (t3)
            {
                txt3 = t3.GetComponentInChildren<Text>();
                t3.onBtnClick.AddListener(() =>
                {
                    Kill();
                    StopAllCoroutines();
                    _T3 = !_T3;
                    Check();
                });
            }
            if (t4)
            {
                txt4 = t4.GetComponentInChildren<Text>();
                t4.onBtnClick.AddListener(() =>
                {
                    Kill();
                    StopAllCoroutines();
                    _T4 = !_T4;
                    Check();
                });
            }
            if (t5)
            {
                txt5 = t5.GetComponentInChildren<Text>();
                t5.onBtnClick.AddListener(() =>
                {
                    Kill();
                    StopAllCoroutines();
                    _T5 = !_T5;
                    Check();
                });
            }
        }

        /// <summary>
        /// Kills label tweens, calls Init(false) on all five toggles and clears the flags, so the
        /// next click on each toggle starts its flag from false.
        /// </summary>
        void App()
        {
            Kill();
            t1.Init(false);
            t2.Init(false);
            t3.Init(false);
            t4.Init(false);
            t5.Init(false);
            _T1 = _T2 = _T3 = _T4 = _T5 = false;
        }
        /// <summary>
        /// Same reset as ClickApp but without the label sweep; S and SS call it after a tip so the
        /// learner can try again.
        /// </summary>
        void AppS()
        {
            InitCharacter();
            App();
            PlayAnim("idle1", 1, PlayMode.StopSameLayer);
            DOShowCharacter(1f, 0.5f, false)?.OnComplete(() =>
            {
                OpenUIView(UIPanelName.OperatePanel);
            });
        }
        /// <summary>
        /// With T1 off, idle1 plays, and only T3, T4 and T5 all on (T2 either way) switches to a5
        /// and runs S. With T1 on, idle2 plays and the first matching rule wins: T2 with any of T3
        /// to T5 gives a1 and tip 3; T2 alone gives a1 and tip 2; otherwise T3, T4 or T5 gives a2,
        /// a3 or a4 with tip 1. Example: T1, T2 and T4 on gives a1 and SS(3); T1 alone stays on
        /// idle2 with no coroutine.
        /// </summary>
        void Check()
        {
            if (!_T1)
            {
                PlayAnim("idle1", 1, PlayMode.StopSameLayer);
                if (_T2 && _T3 && _T4 && _T5 || _T3 && _T4 && _T5)
                {
                    PlayAnim("a5", 1, PlayMode.StopSameLayer);
                    // Started by name, so StopAllCoroutines in the toggle handlers and in
                    // InitCharacter can cancel it.
                    StartCoroutine("S");
                }
            }
            else
            {
                PlayAnim("idle2", 1, PlayMode.StopSameLayer);
                if (_T2 && _T3 || _T2 && _T4 || _T2 && _T5)
                {
                    PlayAnim("a1", 1, PlayMode.StopSameLayer);
                    StartCoroutine("SS", 3);
                }
                else if (_T2)
                {
                    PlayAnim("a1", 1, PlayMode.StopSameLayer);
                    StartCoroutine("SS", 2);
                }
                else if (_T3)
                {
                    PlayAnim("a2", 1, PlayMode.StopSameLayer);
                    StartCoroutine("SS", 1);
                }
                else if (_T4)
                {
                    PlayAnim("a3", 1, PlayMode.StopSameLayer);
                    StartCoroutine("SS", 1);
                }
                else if (_T5)
                {
                    PlayAnim("a4", 1, PlayMode.StopSameLayer);
                    StartCoroutine("SS", 1);
                }
            }
        }
        /// <summary>
        /// Hides the operate panel, waits 8.33 s, shows tip 0 for 8 s, then resets through AppS.
        /// </summary>
        IEnumerator S()
        {
            CloseUIView(UIPanelName.OperatePanel);
            yield return new WaitForSeconds(8.33f);
            OpenUIView(UIPanelName.TipPanel, 0);
            yield return new WaitForSeconds(8f);
            AppS();
        }
        /// <summary>
        /// Like S but waits 4 s before showing tip i, where Check passes 1, 2 or 3.
        /// </summary>
        IEnumerator SS(int i)
        {
            CloseUIView(UIPanelName.OperatePanel);
            yield return new WaitForSeconds(4f);
            OpenUIView(UIPanelName.TipPanel, i);
            yield return new WaitForSeconds(8f);
            AppS();
        }
        /// <summary>
        /// DOKill(false) stops each tween without finishing it. The lines after it snap each label
        /// to full alpha if its toggle IsOn and to the dim alpha otherwise, and reset every scale
        /// to one, which clears any half-done sweep.
        /// </summary>
        void Kill()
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

            txt1.color = t1.IsOn ? new Color(0, 1, 1, 1) : new Color(0, 1, 1, 0.5882353f);
            txt2.color = t2.IsOn ? new Color(0, 1, 1, 1) : new Color(0, 1, 1, 0.5882353f);
            txt3.color = t3.IsOn ? new Color(0, 1, 1, 1) : new Color(0, 1, 1, 0.5882353f);
            txt4.color = t4.IsOn ? new Color(0, 1, 1, 1) : new Color(0, 1, 1, 0.5882353f);
            txt5.color = t5.IsOn ? new Color(0, 1, 1, 1) : new Color(0, 1, 1, 0.5882353f);
            txt1.transform.localScale = txt2.transform.localScale = txt3.transform.localScale = txt4.transform.localScale = txt5.transform.localScale = Vector3.one;
        }
    }
}
