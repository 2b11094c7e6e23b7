/*
 * Drives an animated character demo in three modes: Introduce, Concept and App. In Concept mode
 * the left and right buttons play numbered step clips chosen by the progress index. In App mode
 * three message handlers play or toggle clips depending on the two flags _IsMaoJin and _IsFaMa.
 * OnStart must run before App mode is used: it fetches the operate panel, puts the toggle clips on
 * animation layers 1 and 2, and registers timed and end-of-clip callbacks that open the tip panel
 * or show the panel's buttons again. InitCharacter resets the flags, the panels and the clips at
 * the start of every mode.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;

namespace DRASALOR.App
{
    public class ForceOfFrictionController : PhysicsCharacterBase
    {
        #region 属性
        /// <summary>
        /// Seconds into "xiaoche" at which the tip panel opens with argument 0. showtime2 and
        /// showtime3 do the same for "xiaochefama" (1) and "maojin" (2), as wired in OnStart.
        /// </summary>
        [Foldout("对象", true)]
        public float showtime1 = 4.1f;
        public float showtime2 = 4.2f;
        public float showtime3 = 4.2f;

        /// <summary>
        /// Both flags are false after InitCharacter and are flipped only by the first two message
        /// handlers. The third handler and the end-of-clip callbacks branch on them.
        /// </summary>
        private bool _IsMaoJin;
        private bool _IsFaMa;
        private ForceOfFrictionOperatePanel _OperatePanel;
        #endregion

        #region Base
        /// <summary>
        /// In Introduce mode this restarts the introduction, and in Concept mode it plays the clip
        /// for the progress index. Indices outside 0 to 3, and other states, do nothing.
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
                            PlayAnim("step1");
                            break;
                        case 1:
                            PlayAnim("step2");
                            break;
                        case 2:
                          PlayAnim("step3");
                            break;
                        // Only index 3 resets the character first, so the flags, the tip panel and
                        // any running clips are cleared before step4 plays.
                        case 3:
                            InitCharacter();
                            PlayAnim("step4");
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Mirrors the left button for Concept steps but without the reset at index 3. In App mode
        /// it restarts the App flow.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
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
                    }
                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        /// <summary>
        /// Called at the start of each mode so every mode begins from the idle pose with no tweens
        /// on m_Character, both flags false, and the operate and tip panels closed.
        /// </summary>
        public override void InitCharacter()
        {
            DOKill(m_Character);
            _IsMaoJin = false;
            _IsFaMa = false;
            // The reference stays null until OnStart's lookup succeeds.
            if (_OperatePanel)
                _OperatePanel.ClosePanel();
            CloseUIView(UIPanelName.TipPanel);
            StopAllAnim();
            ResetAnim("idle");
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();
            PlayAnim("normal");
            DOShowCharacter();
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            PlayAnim("step1");
            DOShowCharacter();
        }

        /// <summary>
        /// The operate panel opens only after the show-character sequence completes. If
        /// DOShowCharacter returns null, the panel is not opened here.
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();
            PlayAnim("idle", 0, PlayMode.StopAll);
            var seq = DOShowCharacter();
            if (seq == null) return;
            seq.OnComplete(() => OpenUIView(UIPanelName.OperatePanel));
        }

        /// <summary>
        /// Flips _IsFaMa and plays the matching layer-2 clip, so two calls in a row play "famafang"
        /// and then "famashou".
        /// </summary>
        protected override void EvvetoIEvent(MsgBase msg)
        {
            _IsFaMa = !_IsFaMa;
            if (_IsFaMa)
            {
                PlayAnim("famafang", 1f);
            }
            else
            {
                PlayAnim("famashou", 1f);
            }
        }

        /// <summary>
        /// Flips _IsMaoJin and picks one of four layer-1 clips by both flags, after stopping the
        /// layer-2 clips. For example, with _IsFaMa true and _IsMaoJin going from false to true,
        /// "maojinfangfama" plays.
        /// </summary>
        protected override void EvvetoIIEvent(MsgBase msg)
        {
            _IsMaoJin = !_IsMaoJin;
            StopAnim("famafang");
            StopAnim("famashou");
            if (_IsMaoJin)
            {
                if (!_IsFaMa)
                {
                    PlayAnim("maojinfang", 1f);
                }
                else
                {
                    PlayAnim("maojinfangfama", 1f);
                }
            }
            else
            {
                if (!_IsFaMa)
                {
                    PlayAnim("maojinshou", 1f);
                }
                else
                {
                    PlayAnim("maojinshoufama", 1f);
                }
            }
        }

        /// <summary>
        /// Plays at most one clip, chosen by the flags: "xiaochefama", "maojin" or "xiaoche". When
        /// _IsMaoJin is true and _IsFaMa is false, no branch matches, so nothing is stopped or
        /// played.
        /// </summary>
        protected override void EvvetoIIIEvent(MsgBase msg)
        {
            if (_IsFaMa && !_IsMaoJin)
            {
                // Every clip is stopped by name before the new one plays, which also clears clips
                // running on layers 1 and 2.
                foreach (AnimationState state in m_Animation)
                {
                    m_Animation.Stop(state.name);
                }
                PlayAnim("xiaochefama", 0.5f, PlayMode.StopAll);
            }

            if (_IsFaMa && _IsMaoJin)
            {
                foreach (AnimationState state in m_Animation)
                {
                    m_Animation.Stop(state.name);
                }
                PlayAnim("maojin", 0.5f, PlayMode.StopAll);
            }

            if (!_IsFaMa && !_IsMaoJin)
            {
                foreach (AnimationState state in m_Animation)
                {
                    m_Animation.Stop(state.name);
                }
                PlayAnim("xiaoche", 0.5f, PlayMode.StopAll);
            }
        }

        /// <summary>
        /// Starts the "normal" clip before the base opening logic runs.
        /// </summary>
        protected override void OpenAnim()
        {
            PlayAnim("normal");
            base.OpenAnim();
        }

        #endregion

        #region MonoBase
        protected override void OnStart()
        {
            // The end-of-clip callbacks registered below use this reference, so it is fetched
            // first.
            _OperatePanel = GetUIViewT<ForceOfFrictionOperatePanel>(UIPanelName.OperatePanel);
            // The four clips here go on layer 1 and the two "fama" clips on layer 2, so the toggle
            // clips sit above the base clip.
            SetAnimLayer("maojinfang", 1);
            SetAnimLayer("maojinfangfama", 1);
            SetAnimLayer("maojinshou", 1);
            SetAnimLayer("maojinshoufama", 1);
            SetAnimLayer("famafang", 2);
            SetAnimLayer("famashou", 2);
            // Each callback fires at its showtime into the clip and opens the tip panel with index
            // 0, 1 or 2, depending on the clip.
            m_Animation.AddClipCallback("maojin",showtime3, ()=> OpenUIView(UIPanelName.TipPanel,2));
            m_Animation.AddClipCallback("xiaoche",showtime1, ()=> OpenUIView(UIPanelName.TipPanel,0));
            m_Animation.AddClipCallback("xiaochefama",showtime2, ()=> OpenUIView(UIPanelName.TipPanel,1));

            // When any run or toggle clip ends, the buttons that the panel's click handlers hid
            // are shown again.
            m_Animation.AddClipEndCallback("maojin", () =>
            {
                if (_OperatePanel)
                {
                    _OperatePanel.ShowBtn1();
                    _OperatePanel.ShowBtn2();
                    _OperatePanel.ShowBtn3();
                }
            });
            m_Animation.AddClipEndCallback("xiaoche", () =>
            {
                if (_OperatePanel)
                {
                    _OperatePanel.ShowBtn1();
                    _OperatePanel.ShowBtn2();
                    _OperatePanel.ShowBtn3();
                }
            });
            m_Animation.AddClipEndCallback("xiaochefama", () =>
            {
                if (_OperatePanel)
                {
                    _OperatePanel.ShowBtn1();
                    _OperatePanel.ShowBtn2();
                    _OperatePanel.ShowBtn3();
                }
            });
            // The third button comes back only in some flag states: after "maojinfang" and
            // "maojinfangfama" it needs _IsFaMa true, and after "famashou" it needs _IsMaoJin
            // false.
            m_Animation.AddClipEndCallback("maojinfang", () =>
            {
                if (_OperatePanel)
                {
                    _OperatePanel.ShowBtn1();
                    _OperatePanel.ShowBtn2();
                    if (_IsFaMa)
                    {
                        _OperatePanel.ShowBtn3();
                    }
                }
            });
            m_Animation.AddClipEndCallback("maojinshou", () =>
            {
                if (_OperatePanel)
                {
                    _OperatePanel.ShowBtn1();
                    _OperatePanel.ShowBtn2();
                    _OperatePanel.ShowBtn3();                
                }
            });
            m_Animation.AddClipEndCallback("maojinfangfama", () =>
            {
                if (_OperatePanel)
                {
                    _OperatePanel.ShowBtn1();
                    _OperatePanel.ShowBtn2();
                    if (_IsFaMa)
                    {
                        _OperatePanel.ShowBtn3();
                    }
                }
            });
            m_Animation.AddClipEndCallback("maojinshoufama", () =>
            {
                if (_OperatePanel)
                {
                    _OperatePanel.ShowBtn1();
                    _OperatePanel.ShowBtn2();
                    _OperatePanel.ShowBtn3();
                }
            });
            m_Animation.AddClipEndCallback("famafang", () =>
            {
                if (_OperatePanel)
                {
                    _OperatePanel.ShowBtn1();
                    _OperatePanel.ShowBtn2();
                    _OperatePanel.ShowBtn3();
                }
            });
            m_Animation.AddClipEndCallback("famashou", () =>
            {
                if (_OperatePanel)
                {
                    _OperatePanel.ShowBtn1();
                    _OperatePanel.ShowBtn2();
                    if (!_IsMaoJin)
                    {
                        _OperatePanel.ShowBtn3();
                    }
                } 
            });
        }

        /// <summary>
        /// Calls RemoveAnimAllEvent when the object is destroyed.
        /// </summary>
        protected override void Destroy()
        {
            RemoveAnimAllEvent();
        }
        #endregion
    }
}
