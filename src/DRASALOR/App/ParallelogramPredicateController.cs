/*
 * Drives a Unity character through introduce, concept and app stages, playing named clips at
 * speeds taken from the speed array. In the app stage, clicking any of four toggles flips a
 * matching private flag, and Check then compares the four flags against fixed pairs. Four of those
 * pairs start the SSS coroutine and two show the tip panel. K clears the flags and toggles, and
 * Kill stops and resets the label tweens; both run before a new sequence starts. ClickApp pulses
 * the four labels one after another.
 */
using System.Collections;
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.App
{
    public class ParallelogramPredicateController : MathCharacterBase
    {
        [Foldout("对象", true)]
        public GameObject anim;

        public MIIIToggle toggle1;
        public MIIIToggle toggle2;
        public MIIIToggle toggle3;
        public MIIIToggle toggle4;

        /// <summary>
        /// Index 0 drives anim1 and index 1 drives anim2; after that, button progress p plays
        /// "anim" + (p + 2) at speed[p + 1]. For example, progress 4 plays anim6 at speed[5], the
        /// last of the six entries.
        /// </summary>
        public float[] speed = new float[6];

        /// <summary>
        /// Each flag mirrors one toggle and is flipped on every click of that toggle. Only K sets
        /// the flags back to false.
        /// </summary>
        private bool _T1;

        private bool _T2;

        private bool _T3;

        private bool _T4;

        /// <summary>
        /// Set in OnStart only when the matching toggle is assigned. Kill and ClickApp use these
        /// labels without checking them.
        /// </summary>
        private Text txt1;

        private Text txt2;

        private Text txt3;

        private Text txt4;

        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;
                case BtnState.Concept:
                    // Before anim6 plays at progress 4, this stops coroutines and tweens and
                    // closes the operate and tip panels.
                    if (progress == 4) InitCharacter();
                    PlayAnim("anim" + (progress + 2), speed[progress + 1]);
                    DOShowCharacter(1, 0.5f, true);
                    break;
            }
        }

        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    // Progress 0 enters the stage through ClickConcept, which plays anim2 at
                    // speed[1]. Later steps play the clip one ahead, so progress 2 plays anim4 at
                    // speed[3].
                    if (progress == 0)
                        ClickConcept();
                    else
                    {
                        PlayAnim("anim" + (progress + 2), speed[progress + 1]);
                        DOShowCharacter(1, 0.5f, true);
                    }

                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        public override void InitCharacter()
        {
            // This also cancels a running SSS, because that coroutine belongs to this component.
            StopAllCoroutines();
            DOKill(m_Character);
            CloseUIViews(UIPanelName.OperatePanel, UIPanelName.TipPanel);
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();
            PlayAnim("anim1", speed[0]);
            DOShowCharacter(1, 0.5f, false);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            PlayAnim("anim2", speed[1]);
            DOShowCharacter(1, 0.5f, false);
        }

        protected override void ClickApp()
        {
            InitCharacter();
            // Clears any earlier selection so each entry into the app stage starts with every
            // toggle off.
            K();
            // The null-conditional means that if DOShowCharacter returns null, the operate panel
            // is not opened and no label pulse runs.
            DOShowCharacter(1, 0.5f, false)?.OnComplete(() =>
            {
                OpenUIView(UIPanelName.OperatePanel);
                // Each label is brought to full alpha over 0.5 s and then back to the dim alpha
                // before the next label starts. Eight steps give 4 s in total.
                txt1.DOColor(new Color(0, 1, 1, 1), 0.5f).OnComplete(() =>
                {
                    txt1.DOColor(new Color(0, 1, 1, 0.5882353f), 0.5f).OnComplete(() =>
                    {
                        txt2.DOColor(new Color(0, 1, 1, 1), 0.5f).OnComplete(() =>
                        {
                            txt2.DOColor(new Color(0, 1, 1, 0.5882353f), 0.5f).OnComplete(() =>
                            {
                                txt3.DOColor(new Color(0, 1, 1, 1), 0.5f).OnComplete(() =>
                                {
                                    txt3.DOColor(new Color(0, 1, 1, 0.5882353f), 0.5f).OnComplete(() =>
                                    {
                                        txt4.DOColor(new Color(0, 1, 1, 1), 0.5f).OnComplete(() =>
                                        {
                                            txt4.DOColor(new Color(0, 1, 1, 0.5882353f), 0.5f);
                                        });
                                    });
                                });
                            });
                        });
                    });
                });
                // Runs alongside the color chain with the same 0.5 s steps, so each label grows to
                // 1.2 times its size while it brightens.
                txt1.transform.DOScale(1.2f, 0.5f).OnComplete(() =>
                {
                    txt1.transform.DOScale(1, 0.5f).OnComplete(() =>
                    {
                        txt2.transform.DOScale(1.2f, 0.5f).OnComplete(() =>
                        {
                            txt2.transform.DOScale(1, 0.5f).OnComplete(() =>
                            {
                                txt3.transform.DOScale(1.2f, 0.5f).OnComplete(() =>
                                {
                                    txt3.transform.DOScale(1, 0.5f).OnComplete(() =>
                                    {
                                        txt4.transform.DOScale(1.2f, 0.5f).OnComplete(() =>
                                        {
                                            txt4.transform.DOScale(1, 0.5f);
                                        });
                                    });
                                });
                            });
                        });
                    });
                });
            });
        }

        protected override void OpenAnim()
        {
            // The first clip plays before the base opening logic runs.
            PlayAnim("anim1", speed[0]);
            base.OpenAnim();
        }


        protected override void OnStart()
        {
            // m_Animation is assigned only when an anim object is set.
            if (anim)
            {
                m_Animation = anim.GetComponent<Animation>();
            }

            if (toggle1)
            {
                txt1 = toggle1.GetComponentInChildren<Text>();
                // The same listener logic is used for all four toggles. Kill cuts short the
                // ClickApp pulses and restores each label's color from IsOn. StopAllCoroutines
                // cancels a pending SSS. Then the flag flips and Check evaluates the new
                // selection.
                toggle1.onBtnClick.AddListener(() =>
                {
                    Kill();
                    StopAllCoroutines();
                    PlayAnim("idle");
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
                    PlayAnim("idle");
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
                    PlayAnim("idle");
                    _T3 = !_T3;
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
                    PlayAnim("idle");
                    _T4 = !_T4;
                    Check();
                });
            }
        }

        private void Check()
        {
            CloseUIView(UIPanelName.TipPanel);
            // Only combinations with exactly two flags set can match. For example, clicking
            // toggle1 gives only _T1 and nothing matches; clicking toggle3 next gives _T1 and _T3,
            // which starts SSS with a3. Any other combination just closes the tip panel and waits.
            if (_T1 && _T2 && !_T3 && !_T4)
                StartCoroutine("SSS", "a1");
            else if (!_T1 && !_T2 && _T3 && _T4)
                StartCoroutine("SSS", "a2");
            else if (_T1 && !_T2 && _T3 && !_T4)
                StartCoroutine("SSS", "a3");
            else if (!_T1 && _T2 && !_T3 && _T4)
                StartCoroutine("SSS", "a4");
            else if (_T1 && !_T2 && !_T3 && _T4)
            {
                // Pairs 1+4 and 2+3 clear the selection and show tip panel variant 1 instead of
                // playing a clip.
                K();
                OpenUIView(UIPanelName.TipPanel, 1);
            }
            else if (!_T1 && _T2 && _T3 && !_T4)
            {
                K();
                OpenUIView(UIPanelName.TipPanel, 1);
            }
        }

        /// <summary>
        /// Started by name so that StopAllCoroutines cancels it. It hides the operate panel and
        /// plays the chosen clip. After 6 s it shows tip panel variant 0. After 8 more seconds it
        /// resets the character and toggles, then reopens the operate panel once the show tween
        /// completes.
        /// </summary>
        private IEnumerator SSS(string animName)
        {
            CloseUIView(UIPanelName.OperatePanel);
            PlayAnim(animName);
            yield return new WaitForSeconds(6);
            OpenUIView(UIPanelName.TipPanel, 0);
            yield return new WaitForSeconds(8);
            InitCharacter();
            K();
            DOShowCharacter(1, 0.5f, false)?.OnComplete(() => { OpenUIView(UIPanelName.OperatePanel); });
        }

        /// <summary>
        /// Kill runs while the toggles still hold their old IsOn values, so the label colors it
        /// sets come from the previous selection. Each toggle is then initialised to off.
        /// </summary>
        private void K()
        {
            Kill();
            _T1 = false;
            _T2 = false;
            _T3 = false;
            _T4 = false;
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

            PlayAnim("idle");
        }

        /// <summary>
        /// Stops the color and scale tweens on all four labels. Each label then takes full alpha if
        /// its toggle is on and the dim alpha if not, and its scale returns to 1.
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
