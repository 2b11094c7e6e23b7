/*
 * Drives a lesson character through introduce, concept and app stages, chosen by left and right
 * button presses, and plays numbered animations at per-step speeds taken from the speed array. In
 * the app stage, two case toggles (t1_1 and t1_2) pick a case through _IsFirstCase. Four answer
 * toggles then each set one flag before Check runs. Check either opens a tip panel by index, or
 * plays an animation and starts SS or SSS, which show a tip after 4 s and reset to the same case 8
 * s later. Kill and StopAllCoroutines run before each new choice so that pulse tweens and pending
 * resets from an earlier choice cannot fire late.
 */
using DG.Tweening;
using DRASALOR.Core;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.App
{
    public class KnowSquareController : MathCharacterBase
    {
        [Foldout("对象", true)]
        public MIIIToggle t1_1;
        public MIIIToggle t1_2;
        public MIIIToggle t2_1;
        public MIIIToggle t2_2;
        public MIIIToggle t2_3;
        public MIIIToggle t2_4;

        /// <summary>
        /// Answer flags for t2_1 to t2_4 in order. Each handler sets its own flag to true only for
        /// one Check call and then clears all four, so between clicks they are all false.
        /// </summary>
        private bool _T1 = false, _T2 = false, _T3 = false, _T4 = false;
        /// <summary>
        /// Labels found under t1_1 and t1_2 in OnStart, pulsed in ClickApp and restored by Kill.
        /// </summary>
        private  Text txt1;
        private Text txt2;
        /// <summary>
        /// True selects the first case (t1_1) in Check and in the SS reset. False selects the
        /// second case, which SSS restores.
        /// </summary>
        private bool _IsFirstCase = true;
        #region 父类方法重写


        /// <summary>
        /// 点击左侧
        /// </summary>
        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;
                case BtnState.Concept:
                    // Concept progress p plays anim(p+2) at speed[p+1]; for example, p=3 plays
                    // anim5 at speed[4]. At p=6, InitCharacter first clears coroutines, tweens and
                    // panels, then anim8 plays at speed[7], the last entry of the default
                    // eight-element array.
                    if(progress == 6)
                    {
                        InitCharacter();
                    }
                    PlayAnim("anim" + (progress + 2), speed[progress + 1]);
                    DOShowCharacter(1f, 0.5f);
                    break;
            }
        }

        /// <summary>
        /// 点击右侧
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    // Progress 0 restarts the concept at anim2 through ClickConcept, which also
                    // clears state. Later steps use the same anim(p+2) and speed[p+1] mapping as
                    // the left button.
                    if (progress == 0)
                    {
                        ClickConcept();
                    }
                    else
                    {
                        PlayAnim("anim" + (progress + 2), speed[progress + 1]);
                        DOShowCharacter(1f, 0.5f);
                    }
                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        public override void InitCharacter()
        {
            // Stopping coroutines here cancels any pending SS or SSS reset, so leaving the app
            // stage during the 12 s answer sequence does not reopen the operate panel later.
            StopAllCoroutines();
            m_Character.DOKill();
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
        /// <summary>
        /// Playback speeds: index 0 is used for anim1, index 1 for anim2, and index p+1 for
        /// anim(p+2) during concept steps.
        /// </summary>
        public float[] speed = new float[8];
        protected override void ClickApp()
        {
            InitCharacter();
            // Enters the app stage in the first case: t1_1 on, every other toggle off, and all
            // answer flags cleared.
            PlayAnim("idle1");

            t1_1.Init(true);
            t1_2.Init(false);
            t2_1.Init(false);
            t2_2.Init(false);
            t2_3.Init(false);
            t2_4.Init(false);

            _IsFirstCase = true;
            _T1 = false;
            _T2 = false;
            _T3 = false;
            _T4 = false;

            // Because of the null-conditional, if DOShowCharacter returns no tween, the operate
            // panel is not opened and the label pulse never starts.
            DOShowCharacter(1f, 0.5f, false)?
                .OnComplete(() =>
                {
                    OpenUIView(UIPanelName.OperatePanel);

                    // Pulses txt1 and then txt2 to full-opacity cyan and back to alpha 150/255,
                    // half a second per step, 2 s in all. The last step calls Kill, which snaps
                    // both labels to their toggle-based colour and unit scale.
                    txt1.DOColor(new Color(0, 1, 1, 1), 0.5f)
                        .OnComplete(() =>
                        {
                            txt1.DOColor(new Color(0, 1, 1, 150f / 255), 0.5f)
                                .OnComplete(() =>
                                {
                                    txt2.DOColor(new Color(0, 1, 1, 1), 0.5f)
                                        .OnComplete(() =>
                                        {
                                            txt2.DOColor(new Color(0, 1, 1, 150f / 255), 0.5f)
                                                .OnComplete(() =>
                                                {
                                                    Kill();
                                                });
                                        });
                                });
                        });

                    // Runs alongside the colour chain: each label grows to 1.2 and shrinks back in
                    // the same half-second steps, so both chains finish together.
                    txt1.transform.DOScale(1.2f, 0.5f)
                        .OnComplete(()=>
                        {
                            txt1.transform.DOScale(1f, 0.5f)
                                .OnComplete(()=>
                                {
                                    txt2.transform.DOScale(1.2f, 0.5f)
                                        .OnComplete(()=>
                                        {
                                            txt2.transform.DOScale(1f, 0.5f);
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
            // PlayAnim relies on m_Animation, which is looked up under the child path
            // character/anim.
            m_Animation = this.FindChildT<Animation>("character/anim");

            if (t1_1)
            {
                txt1 = t1_1.GetComponentInChildren<Text>();
                // Choosing the first case: Kill stops the label pulse, StopAllCoroutines cancels a
                // pending SS or SSS reset, and the answers are cleared so the next Check reads the
                // new case.
                t1_1.onBtnClick.AddListener(() =>
                {
                    Kill();
                    StopAllCoroutines();

                    PlayAnim("idle1");

                    t2_1.Init(false);
                    t2_2.Init(false);
                    t2_3.Init(false);
                    t2_4.Init(false);

                    _IsFirstCase = true;
                    _T1 = false;
                    _T2 = false;
                    _T3 = false;
                    _T4 = false;
                });
            }
            if (t1_2)
            {
                txt2 = t1_2.GetComponentInChildren<Text>();
                // Same as the t1_1 handler, but it switches to the second case and the idle2 pose.
                t1_2.onBtnClick.AddListener(() =>
                {
                    Kill();
                    StopAllCoroutines();

                    PlayAnim("idle2");

                    t2_1.Init(false);
                    t2_2.Init(false);
                    t2_3.Init(false);
                    t2_4.Init(false);

                    _IsFirstCase = false;
                    _T1 = false;
                    _T2 = false;
                    _T3 = false;
                    _T4 = false;
                });
            }

            if (t2_1)
            {
                // Toggles _T1 from false to true so Check sees only this answer, then clears the
                // answer toggles and all flags so the next click starts from the same state.
                t2_1.onBtnClick.AddListener(() =>
                {
                    Kill();
                    StopAllCoroutines();

                    _T1 = !_T1;
                    Check();

                    t2_1.Init(false);
                    t2_2.Init(false);
                    t2_3.Init(false);
                    t2_4.Init(false);

                    _T1 = false;
                    _T2 = false;
                    _T3 = false;
                    _T4 = false;
                });
            }
            if (t2_3)
            {
                t2_3.onBtnClick.AddListener(() =>
                {
                    Kill();
                    StopAllCoroutines();

                    _T3 = !_T3;
                    Check();

                    t2_1.Init(false);
                    t2_2.Init(false);
                    t2_3.Init(false);
                    t2_4.Init(false);

                    _T1 = false;
                    _T2 = false;
                    _T3 = false;
                    _T4 = false;
                });
            }
            if (t2_4)
            {
                t2_4.onBtnClick.AddListener(() =>
                {
                    Kill();
                    StopAllCoroutines();

                    _T4 = !_T4;
                    Check();

                    t2_1.Init(false);
                    t2_2.Init(false);
                    t2_3.Init(false);
                    t2_4.Init(false);

                    _T1 = false;
                    _T2 = false;
                    _T3 = false;
                    _T4 = false;
                });
            }
            if (t2_2)
            {
                t2_2.onBtnClick.AddListener(() =>
                {
                    Kill();
                    StopAllCoroutines();

                    _T2 = !_T2;
                    Check();

                    t2_1.Init(false);
                    t2_2.Init(false);
                    t2_3.Init(false);
                    t2_4.Init(false);

                    _T1 = false;
                    _T2 = false;
                    _T3 = false;
                    _T4 = false;
                });
            }
        }

        private void Check()
        {
            // Any tip left from an earlier answer is closed before the new answer is evaluated.
            CloseUIView(UIPanelName.TipPanel);

            // _IsFirstCase picks the case: true after t1_1 is chosen, false after t1_2. Each answer
            // handler sets only its own flag from false, so exactly one branch runs.
            if (_IsFirstCase)
            {
                if (_T1)
                {
                    // Tip indices encode case and answer: the first case uses 0 to 3 for _T1 to
                    // _T4 and the second case uses 4 to 7. For example, the second case with _T4
                    // plays a7, and SSS shows tip 7.
                    OpenUIView(UIPanelName.TipPanel, 0);
                }
                else if (_T2)
                {
                    // Answers that play an animation hide the operate panel. It is reopened only
                    // after SS finishes its reset.
                    CloseUIView(UIPanelName.OperatePanel);

                    PlayAnim("a2");
                    // Started by name with the tip index as its argument. StopAllCoroutines in
                    // InitCharacter and in every toggle handler still cancels it.
                    StartCoroutine("SS", 1);
                }
                else if (_T3)
                {
                    CloseUIView(UIPanelName.OperatePanel);

                    PlayAnim("a6");
                    StartCoroutine("SS", 2);
                }
                else if (_T4)
                {
                    OpenUIView(UIPanelName.TipPanel, 3);
                }
            }
            else
            {
                if (_T1)
                {
                    CloseUIView(UIPanelName.OperatePanel);

                    PlayAnim("a4");
                    StartCoroutine("SSS", 4);
                }
                else if (_T2)
                {
                    OpenUIView(UIPanelName.TipPanel, 5);
                }
                else if (_T3)
                {
                    OpenUIView(UIPanelName.TipPanel, 6);
                }
                else if (_T4)
                {
                    CloseUIView(UIPanelName.OperatePanel);

                    PlayAnim("a7");
                    StartCoroutine("SSS", 7);
                }
            }
        }

        IEnumerator SS(int i)
        {
            // Timeline: tip i appears 4 s after the animation starts, and the stage resets 8 s
            // later, 12 s in all.
            yield return new WaitForSeconds(4f);
            OpenUIView(UIPanelName.TipPanel, i);
            yield return new WaitForSeconds(8f);
            // InitCharacter closes both the tip and operate panels. The operate panel reopens only
            // when DOShowCharacter completes.
            InitCharacter();
            PlayAnim("idle1");

            t1_1.Init(true);
            t1_2.Init(false);
            t2_1.Init(false);
            t2_2.Init(false);
            t2_3.Init(false);
            t2_4.Init(false);

            _IsFirstCase = true;
            _T1 = false;
            _T2 = false;
            _T3 = false;
            _T4 = false;

            DOShowCharacter(1f, 0.5f, false)?
                .OnComplete(() =>
                {
                    OpenUIView(UIPanelName.OperatePanel);

                });
        }

        /// <summary>
        /// Same timeline as SS, but it resets to the second case: t1_2 on, the idle2 pose and
        /// _IsFirstCase false.
        /// </summary>
        IEnumerator SSS(int i)
        {
            yield return new WaitForSeconds(4f);
            OpenUIView(UIPanelName.TipPanel, i);
            yield return new WaitForSeconds(8f);
            InitCharacter();
            PlayAnim("idle2");

            t1_1.Init(false);
            t1_2.Init(true);
            t2_1.Init(false);
            t2_2.Init(false);
            t2_3.Init(false);
            t2_4.Init(false);

            _IsFirstCase = false;
            _T1 = false;
            _T2 = false;
            _T3 = false;
            _T4 = false;

            DOShowCharacter(1f, 0.5f, false)?
                .OnComplete(() =>
                {
                    OpenUIView(UIPanelName.OperatePanel);
                });
        }

        private void Kill()
        {
            // Stops both the colour and the scale tweens so that no pulse callback from ClickApp
            // fires after a new choice.
            txt1.DOKill();
            txt2.DOKill();
            txt1.transform.DOKill();
            txt2.transform.DOKill();
            // The selected case label stays fully opaque cyan and the other dims to alpha 150/255,
            // which matches where the ClickApp pulse ends.
            txt1.color = t1_1.IsOn ? new Color(0,1,1,1) : new Color(0, 1, 1, 150f / 255);
            txt2.color = t1_2.IsOn ? new Color(0, 1, 1, 1) : new Color(0, 1, 1, 150f / 255);
            txt1.transform.localScale = Vector3.one;
            txt2.transform.localScale = Vector3.one;
        }

        #endregion
    }
}
