/*
 * Drives an animated character through introduce and concept steps, then runs an interactive app
 * mode built on five toggles. The left and right button handlers map the progress index to a clip
 * name and a playback speed. ClickApp resets the toggles and pulses their five labels one after
 * another. Each toggle click stops running tweens and coroutines, flips a flag and calls Check,
 * which picks a clip and a coroutine. That coroutine hides the operate panel, shows a tip and
 * finally calls AppS to return to the reset app state.
 */
using System.Collections;
using UnityEngine;
using DRASALOR.Core;
using DG.Tweening;
using UnityEngine.UI;

namespace DRASALOR.App
{
    public class KnowRectangleController : MathCharacterBase
    {
        [Foldout("对象", true)]
        public MIIIToggle t1;
        public MIIIToggle t2;
        public MIIIToggle t3;
        public MIIIToggle t4;
        public MIIIToggle t5;
        /// <summary>
        /// Playback speeds indexed by clip: speed[0] goes with anim1, speed[1] with anim2, and
        /// speed[progress + 1] goes with "anim" + (progress + 2). With the seven entries, progress
        /// can reach 5 (anim7 at speed[6]) before the index runs past the array.
        /// </summary>
        public float[] speed = new float[7];
        /// <summary>
        /// These flags mirror the five toggles. Each click on a toggle flips its flag, App clears
        /// all of them, and Check reads them.
        /// </summary>
        private bool _T1;
        private bool _T2;
        private bool _T3;
        private bool _T4;
        private bool _T5;
        /// <summary>
        /// These label Texts are cached in OnStart from each assigned toggle's children. They are
        /// highlighted by ClickApp and restored by Kill.
        /// </summary>
        private Text txt1;
        private Text txt2;
        private Text txt3;
        private Text txt4;
        private Text txt5;
        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;
                case BtnState.Concept:
                    // Only at progress 5 does stepping back also stop coroutines and tweens and
                    // close the panels before the clip replays.
                    if (progress == 5)
                    {
                        InitCharacter();
                    }
                    // Example: Concept at progress 3 plays "anim5" at speed[4].
                    PlayAnim("anim" + (progress + 2), speed[progress + 1]);
                    DOShowCharacter();
                    break;
            }
        }
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    // At progress 0 the generic mapping would also give "anim2" at speed[1], but
                    // ClickConcept also resets the character first and shows it with explicit
                    // arguments.
                    if (progress == 0)
                    {
                        ClickConcept();
                        return;
                    }
                    PlayAnim("anim" + (progress + 2), speed[progress + 1]);
                    DOShowCharacter();
                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }
        /// <summary>
        /// 初始化角色
        /// </summary>
        public override void InitCharacter()
        {
            // Stops pending S/SS coroutines before killing character tweens and closing the
            // operate and tip panels. This keeps a delayed AppS or tip from firing after the mode
            // changes.
            StopAllCoroutines();
            DOKill(m_Character);
            CloseUIViews(UIPanelName.OperatePanel, UIPanelName.TipPanel);
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();
            PlayAnim("anim1", speed[0]);
            DOShowCharacter(1f, 0.5f, false);
        }
        protected override void ClickConcept()
        {
            InitCharacter();
            PlayAnim("anim2", speed[1]);
            DOShowCharacter(1f, 0.5f, false);           
        }
        protected override void ClickApp()
        {
            InitCharacter();
            App();
            PlayAnim("idle1", 1);
            // The null-conditional means that if DOShowCharacter returns no tween, the operate
            // panel never opens and no labels pulse.
            DOShowCharacter(1f, 0.5f, false)?.OnComplete(()=> {
                OpenUIView(UIPanelName.OperatePanel);
                // This colour chain brightens each label to full alpha and drops it back to the
                // dim alpha, then moves on to the next label. Five labels with two 0.5 s steps
                // each take 5 s in total.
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
                                            txt4.DOColor(new Color(0, 1, 1, 0.5882353f), 0.5f).OnComplete(() =>
                                            {
                                                txt5.DOColor(new Color(0, 1, 1, 1), 0.5f).OnComplete(() =>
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
                // This scale chain starts at the same moment as the colour chain and has the same
                // timing. Each label therefore grows to 1.2 while it is bright and shrinks back to
                // 1 as it dims.
                txt1.transform.DOScale(1.2f, 0.5f).OnComplete(() => 
                {
                    txt1.transform.DOScale(1f, 0.5f).OnComplete(() =>
                    {
                        txt2.transform.DOScale(1.2f, 0.5f).OnComplete(() => 
                        {
                            txt2.transform.DOScale(1f, 0.5f).OnComplete(() =>
                            {
                                txt3.transform.DOScale(1.2f, 0.5f).OnComplete(() =>
                                {
                                    txt3.transform.DOScale(1f, 0.5f).OnComplete(() =>
                                    {
                                        txt4.transform.DOScale(1.2f, 0.5f).OnComplete(() =>
                                        {
                                            txt4.transform.DOScale(1f, 0.5f).OnComplete(() =>
                                            {
                                                txt5.transform.DOScale(1.2f, 0.5f).OnComplete(() =>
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
        protected override void OpenAnim()
        {
            PlayAnim("anim1", speed[0]);
            base.OpenAnim();
        }
        protected override void OnStart()
        {
            // The Animation used by PlayAnim is found on the child at "character/anim".
            m_Animation = this.FindChildT<Animation>("character/anim");
            #region SDK

            // A toggle is wired only if it is assigned, and its label is cached at the same time.
            // Kill and App use all five toggles and labels without checks, so they rely on all
            // five being assigned.
            if (t1)
            {
                txt1 = t1.GetComponentInChildren<Text>();
                t1.onBtnClick.AddListener(() =>
                {
                    // Kill ends any label pulse and snaps colours and scale to the toggle state.
                    // StopAllCoroutines cancels a pending S/SS, so the earlier choice cannot reset
                    // the scene later.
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

        #endregion

        private void App()
        {
            // The label tweens are killed before the toggles and flags are reset, so the flags and
            // toggles start from off together.
            Kill();
            t1.Init(false);
            t2.Init(false);
            t3.Init(false);
            t4.Init(false);
            t5.Init(false);
            _T1 = false;
            _T2 = false;
            _T3 = false;
            _T4 = false;
            _T5 = false;
        }
        /// <summary>
        /// This is the same as ClickApp but without the label pulse. It is used as the final step
        /// of S and SS.
        /// </summary>
        private void AppS()
        {
            InitCharacter();
            App();
            PlayAnim("idle1", 1);
            DOShowCharacter(1f, 0.5f, false)?.OnComplete(() => 
            {
                OpenUIView(UIPanelName.OperatePanel);
            });
        }
        /// <summary>
        /// The decision table works as follows. If flag one is off, the result depends only on
        /// flags three to five: when all three are on, a3 plays and then S; otherwise only idle1
        /// plays. If flag one is on, idle2 plays. Then flag two together with any of three to five
        /// gives a1 and tip 3, flag two alone gives a1 and tip 2, and any of three to five without
        /// flag two gives a2 and tip 1. Flag one alone plays only idle2 and starts no coroutine.
        /// </summary>
        private void Check()
        {
            if (!_T1)
            {
                PlayAnim("idle1", 1);
                if ((_T2 && _T3 && _T4 && _T5) || (_T3 && _T4 && _T5))
                {
                    PlayAnim("a3", 1);
                    // The coroutine is started by name, and the StopAllCoroutines calls elsewhere
                    // cancel it.
                    StartCoroutine("S");
                }
            }
            else
            {
                PlayAnim("idle2", 1);
                if (_T2)
                {
                    if (_T3 || _T4 || _T5)
                    {
                        PlayAnim("a1", 1);
                        StartCoroutine("SS",3);
                    }
                    else
                    {
                        PlayAnim("a1", 1);
                        StartCoroutine("SS", 2);
                    }
                }
                else if(_T3|| _T4 || _T5)
                {
                    PlayAnim("a2", 1);
                    StartCoroutine("SS", 1);
                }
            }
        }
        /// <summary>
        /// Closes the operate panel, waits 15.42 s, shows tip 0, waits 8 s more and then resets
        /// through AppS. The total is 23.42 s.
        /// </summary>
        IEnumerator S()
        {
            CloseUIView(UIPanelName.OperatePanel);
            yield return new WaitForSeconds(15.42f);
            OpenUIView(UIPanelName.TipPanel,0);
            yield return new WaitForSeconds(8f);
            AppS();
        }
        /// <summary>
        /// This is the same sequence as S with a 6 s first wait, showing tip i. The total is 14 s.
        /// </summary>
        IEnumerator SS(int i)
        {
            CloseUIView(UIPanelName.OperatePanel);
            yield return new WaitForSeconds(6f);
            OpenUIView(UIPanelName.TipPanel, i);
            yield return new WaitForSeconds(8f);
            AppS();
        }
        private void Kill()
        {
            // The colour and scale tweens live on different targets (the Text and its transform),
            // so each needs its own DOKill.
            txt1.DOKill();
            txt2.DOKill();
            txt3.DOKill();
            txt4.DOKill();
            txt5.DOKill();
            txt1.transform.DOKill();
            txt2.transform.DOKill();
            txt3.transform.DOKill();
            txt4.transform.DOKill();
            txt5.transform.DOKill();
            // Kill restores each label to full alpha if its toggle is on and to the dim alpha if
            // it is off. Scale goes back to one so that an interrupted pulse does not leave a
            // label mid-animation.
            txt1.color = t1.IsOn ? new Color(0, 1, 1, 1) : new Color(0, 1, 1, 0.5882353f);
            txt2.color = t2.IsOn ? new Color(0, 1, 1, 1) : new Color(0, 1, 1, 0.5882353f);
            txt3.color = t3.IsOn ? new Color(0, 1, 1, 1) : new Color(0, 1, 1, 0.5882353f);
            txt4.color = t4.IsOn ? new Color(0, 1, 1, 1) : new Color(0, 1, 1, 0.5882353f);
            txt5.color = t5.IsOn ? new Color(0, 1, 1, 1) : new Color(0, 1, 1, 0.5882353f);
            txt1.transform.localScale = Vector3.one;
            txt2.transform.localScale = Vector3.one;
            txt3.transform.localScale = Vector3.one;
            txt4.transform.localScale = Vector3.one;
            txt5.transform.localScale = Vector3.one;
        }
    }
}
