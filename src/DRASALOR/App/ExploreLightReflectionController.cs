/*
 * Runs a light reflection lesson on PhysicsCharacterBase: the left and right buttons step through
 * concept clips, and in app mode a value picks one of three clips, r5, r10 or r20. Guang stores
 * that value and poses the guang clip, and OnClickUp reads the value back to choose which clip
 * plays. Callbacks registered once in OnStart pause each chosen clip at t5, t10 or t20 for three
 * seconds through a coroutine that writes its label to the show panel. At the clip's end they set
 * the matching flag. The three flags are state shared by OnClickUp and those callbacks: a clip
 * whose flag is set is not replayed, and setting the last flag opens the tip panel. InitCharacter
 * clears the flags, and the panel lookups and callbacks only exist after OnStart, so OnStart must
 * run before any of this works.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;

namespace DRASALOR.App
{
    public class ExploreLightReflectionController : PhysicsCharacterBase
    {
        [Core.Foldout("对象", true)]
        public float t5 = 11.25f;
        public float t10 = 11.85f;
        public float t20 =11.85f;


        /// <summary>
        /// Shown only in concept mode; OnStart and InitCharacter hide it.
        /// </summary>
        public GameObject heiban;

        /// <summary>
        /// Each flag is set the first time its clip reaches the end and is cleared only by
        /// InitCharacter.
        /// </summary>
        private bool _Flag5 = false;
        private bool _Flag10 = false;
        private bool _Flag20 = false;
        /// <summary>
        /// Last value given to Guang; OnClickUp maps 0 or below to r5, 1 or above to r20 and
        /// anything in between to r10, so 0.4 plays r10.
        /// </summary>
        private float _F = 0;


        /// <summary>
        /// Both panels are fetched in OnStart and null-checked at every use.
        /// </summary>
        PhysicsSortShowPanel _ShowPanel = null;
        LightRefractionOperatePanel _OperatePanel = null;

        #region 点击的事件
        /// <summary>
        /// Plays guang with 0 as the second argument, then sets its normalized time to f, so the
        /// clip is held at the pose for fraction f rather than left to run.
        /// </summary>
        public void Guang(float f)
        {
            _F = f;
            PlayAnim("guang", 0);
            SetAnimNormalizedTime("guang", f);
        }

        public void OnClickUp()
        {
            // Hides the operate panel while a clip runs; that clip's end callback shows it again
            // unless the clip completes the set of three.
            if (_OperatePanel)
            {
                _OperatePanel.Show(false);
            }
            if (_F <= 0f)
            {
                // If r5 has not finished before, it gets layer 6 and the other two get 4 and 5, so
                // the clip about to play always has the highest of the three values; if it has
                // finished, nothing plays, so the tip panel opens with 1 and the operate panel
                // comes back at once.
                if (!_Flag5)
                {
                    SetAnimLayer("r10", 4);
                    SetAnimLayer("r20", 5);
                    SetAnimLayer("r5", 6);
                    PlayAnim("r5");
                }
                else
                {
                    OpenUIView(Core.UIPanelName.TipPanel, 1);
                    if (_OperatePanel)
                    {
                        _OperatePanel.Show(true);
                    }
                }
            }
            else if (_F >=1f)
            {
                // Same pattern for r20, chosen when the value is 1 or above.
                if (!_Flag20)
                {
                    SetAnimLayer("r5", 4);
                    SetAnimLayer("r10", 5);
                    SetAnimLayer("r20", 6);
                    PlayAnim("r20");
                }
                else
                {
                    OpenUIView(Core.UIPanelName.TipPanel, 1);
                    if (_OperatePanel)
                    {
                        _OperatePanel.Show(true);
                    }
                }
            }
            else
            {
                // Same pattern for r10, chosen for any value strictly between 0 and 1.
                if (!_Flag10)
                {
                    SetAnimLayer("r20", 4);
                    SetAnimLayer("r5", 5);
                    SetAnimLayer("r10", 6);
                    PlayAnim("r10");
                }
                else
                {
                    OpenUIView(Core.UIPanelName.TipPanel, 1);
                    if (_OperatePanel)
                    {
                        _OperatePanel.Show(true);
                    }
                }
            }
        }
        #endregion

        #region 点击事件
        /// <summary>
        /// 点击转的左按钮
        /// </summary>
        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            // Introduce restarts the intro; in Concept, progress picks the step clip. There is no
            // App case, so the left button does nothing in app mode.
            switch (btnState)
            {
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            PlayAnim("step1");
                            break;
                        case 1:
                            PlayAnim("step2");
                            break;
                        case 2:
                            PlayAnim("step3");
                            break;
                        case 3:
                            PlayAnim("step4");
                            break;
                        case 4:
                            // Unlike the right button's case 4, this stops every clip first,
                            // clearing a later step still playing.
                            StopAllAnim();
                            PlayAnim("step5");
                            break;
                        case 5:
                            // step5 is posed at its end, normalized time 1, before step6 plays, so
                            // step6 starts over step5's final state rather than its start.
                            StopAllAnim();
                            PlayAnim("step5", 0);
                            SetAnimNormalizedTime("step5", 1);
                            PlayAnim("step6");
                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }

        }

        /// <summary>
        /// 点击转的右按钮
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            // Progress 0 starts from a clean idle state and shows heiban before
                            // step1.
                            StopAllAnim();
                            ResetAnim("idle");
                            SetObjActive(heiban, true);
                            PlayAnim("step1");
                            break;
                        case 1:
                            PlayAnim("step2");
                            break;
                        case 2:
                            PlayAnim("step3");
                            break;
                        case 3:
                            PlayAnim("step4");
                            break;
                        case 4:
                            PlayAnim("step5");
                            break;
                        case 5:
                            StopAllAnim();
                            PlayAnim("step5", 0);
                            SetAnimNormalizedTime("step5", 1);
                            PlayAnim("step6");
                            break;
                        case 6:
                            // Returns to idle and plays step7, the clip ClickIntroduce and
                            // OpenAnim also use.
                            StopAllAnim();
                            ResetAnim("idle");
                            PlayAnim("step7");

                            break;
                        default:
                            break;
                    }
                    break;
                case BtnState.App:
                    ClickApp();
                    break;

                default:
                    break;
            }
        }

        #endregion

        #region 动画的统一管理

        /// <summary>
        /// Common reset for every mode entry: stopping coroutines drops a pending R5, R10 or R20
        /// resume, clearing the flags lets all three clips be played and counted again, and the
        /// operate panel is closed before returning to idle.
        /// </summary>
        public override void InitCharacter()
        {
            StopAllCoroutines();
            DOKill(m_Character);
            SetObjActive(heiban, false);
            _Flag5 = false;
            _Flag10 = false;
            _Flag20 = false;
            if (_OperatePanel)
            {
                _OperatePanel.ClosePanel();
            }
            StopAllAnim();
            ResetAnim("idle");
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();
            PlayAnim("step7");
            DOShowCharacter(scale: 1f, isKill: false);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(heiban, true);
            PlayAnim("step1");
            DOShowCharacter(scale: 1f, isKill: false);
        }

        /// <summary>
        /// The end callback for app, set in OnStart, opens the operate panel once this clip
        /// finishes.
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();
            PlayAnim("app");
            DOShowCharacter(scale: 1f, isKill: false);
        }

        protected override void OpenAnim()
        {
            StopAllAnim();
            ResetAnim("idle");
            PlayAnim("step7");
            base.OpenAnim();
        }

        protected override void OnStart()
        {
            _ShowPanel = this.GetUIViewT<PhysicsSortShowPanel>(Core.UIPanelName.ShowPanel);
            _OperatePanel = this.GetUIViewT<LightRefractionOperatePanel>(Core.UIPanelName.OperatePanel);
            //开始的时候的layer排序
            SetAnimLayer("step6", 1);
            SetAnimLayer("step7", 2);
            SetAnimLayer("guang", 3);
            // r5 starts with the top value 6, the same order OnClickUp sets before playing r5.
            SetAnimLayer("r10", 4);
            SetAnimLayer("r20", 5);
            SetAnimLayer("r5", 6);
            // Registrations chain on m_Animation and are made once here; InitCharacter does not
            // remove them.
            m_Animation.AddClipEndCallback("app", () => 
            {
                if (_OperatePanel)
                {
                    _OperatePanel.OpenPanel();
                }
            })
                 .AddClipEndCallback("r5", () =>
                 {
                     // Each end callback acts only the first time: it sets its flag, then either
                     // opens the tip panel with 0 when all three are set or shows the operate
                     // panel for another choice. If r5 and r20 are done and r10 ends, all flags
                     // are true, so the tip opens and the operate panel stays hidden.
                     if (!_Flag5)
                     {
                         _Flag5 = true;
                         if (_Flag10 && _Flag20 && _Flag5)
                         {
                             OpenUIView(Core.UIPanelName.TipPanel, 0);
                         }
                         else
                         {
                             if (_OperatePanel)
                             {
                                 _OperatePanel.Show( true);
                             }
                         }
                     }

                 })
                .AddClipEndCallback("r10", () =>
                {
                    if (!_Flag10)
                    {
                        _Flag10 = true;
                        if (_Flag10 && _Flag20 && _Flag5)
                        {
                            OpenUIView(Core.UIPanelName.TipPanel, 0);
                        }
                        else
                        {
                            if (_OperatePanel)
                            {
                                _OperatePanel.Show(true);
                            }
                        }
                    }

                })
                .AddClipEndCallback("r20", () =>
                {
                    if (!_Flag20)
                    {
                        _Flag20 = true;
                        if (_Flag10 && _Flag20 && _Flag5)
                        {
                            OpenUIView(Core.UIPanelName.TipPanel, 0);
                        }
                        else
                        {
                            if (_OperatePanel)
                            {
                                _OperatePanel.Show(true);
                            }
                        }
                    }
                })
                .AddClipCallback("r5", t5, () =>
                {
                    // Starts R5 by string name, so the method must keep that name; InitCharacter's
                    // StopAllCoroutines can stop it.
                    if (!_Flag5)
                    {
                        StartCoroutine("R5");
                    }
                })
                .AddClipCallback("r10", t10, () =>
                {
                    if (!_Flag10)
                    {
                        StartCoroutine("R10");
                    }
                })
                .AddClipCallback("r20", t20, () =>
                {
                    if (!_Flag20)
                    {
                        StartCoroutine("R20");
                    }
                })
            ;
            // Hidden at start; only concept mode turns it on.
            SetObjActive(heiban, false);
        }

        protected override void Destroy()
        {
            RemoveAnimAllEvent("step6", "step7");
        }

        #endregion

        #region 协程动画
        /// <summary>
        /// Freezes r5 by setting its speed to 0, holds three seconds, writes 5° into both show
        /// panel fields, then resumes at 0.5 whatever speed r5 had before.
        /// </summary>
        System.Collections.IEnumerator R5()
        {
            SetAnimSpeed("r5", 0);
            yield return new WaitForSeconds(3f);
            if (_ShowPanel)
            {
                _ShowPanel.SetString("5°", "5°");
            }
            SetAnimSpeed("r5", 0.5f);
        }
        /// <summary>
        /// Same as R5 for r10 with 10°.
        /// </summary>
        System.Collections.IEnumerator R10()
        {
            SetAnimSpeed("r10", 0);
            yield return new WaitForSeconds(3f);
            if (_ShowPanel)
            {
                _ShowPanel.SetString("10°", "10°");
            }
            SetAnimSpeed("r10", 0.5f);
        }
        /// <summary>
        /// Same as R5 for r20 with 20°.
        /// </summary>
        System.Collections.IEnumerator R20()
        {
            SetAnimSpeed("r20", 0);
            yield return new WaitForSeconds(3f);
            if (_ShowPanel)
            {
                _ShowPanel.SetString("20°", "20°");
            }
            SetAnimSpeed("r20", 0.5f);
        }

        #endregion
    }
}
