/*
 * Runs a step-by-step demonstration with two animated models, the main character and a child named
 * "test", and switches between them according to the page (Introduce, Concept, App) and the
 * progress value passed to the left and right button handlers. Both models carry the clips "ci"
 * and "liu". On the Concept pages these clips loop. ClickApp switches them to ClampForever, and in
 * App steps a clip is held back until the operate panel's button has been pressed three times,
 * each press turning a hand transform by 60 degrees. _State records which model and clip the
 * current App step uses, so the press handlers know what to play and AnimCallBack knows which text
 * to send. OnStart has to run first: it finds the test child, records the hands' starting
 * rotations and registers the clip-end callbacks that Destroy removes.
 */
using DRASALOR.Core;
using UnityEngine;
using BtnState = DRASALOR.App.BtnState;
using DG.Tweening;
// ReSharper disable All

namespace DRASALOR.App
{
    public class AmpereRuleController : PhysicsCharacterBase
    {
        /// <summary>
        /// Target uniform scale for every pop-in tween of either model; each tween starts from
        /// Vector3.zero and runs 0.4 seconds with Ease.OutBack.
        /// </summary>
        [Foldout("AmpereRule Params", true)]
        public float characterScale = 1f;
        public float testScale = 1f;

        /// <summary>
        /// Turned about its own right axis in world space: -180 degrees when a TestCi or TestLiu
        /// step starts, then +60 per press of button I, so after the third press it is back at its
        /// saved pose (-180 + 3 × 60 = 0).
        /// </summary>
        public Transform daoxianHand;
        /// <summary>
        /// Handled the same way as daoxianHand, but for the Ci and Liu steps and button II.
        /// </summary>
        public Transform luoxianguanHand;
        private int _DaoXianHandRotateCount = 0;
        private int _LuoXianGuanHandRotateCount = 0;
        /// <summary>
        /// Set once OnStart has captured the hands' rotations, so RestoreHandPose never writes the
        /// default-valued fields before then.
        /// </summary>
        private bool _HandPoseSaved = false;
        private Quaternion _DaoXianHandStartRot;
        private Quaternion _LuoXianGuanHandStartRot;

        /// <summary>
        /// Puts both hands back to the rotations saved in OnStart. Each App step calls it before
        /// its own -180 turn, so turns from earlier steps don't pile up.
        /// </summary>
        private void RestoreHandPose()
        {
            if (!_HandPoseSaved) return;
            if (daoxianHand) daoxianHand.localRotation = _DaoXianHandStartRot;
            if (luoxianguanHand) luoxianguanHand.localRotation = _LuoXianGuanHandStartRot;
        }

        /// <summary>
        /// The child found by name "test" in OnStart. The steps below switch between it and
        /// m_Character, activating one and hiding the other.
        /// </summary>
        private Transform _Test;

        /// <summary>
        /// Which model and clip the current App step is waiting on. TestCi and TestLiu use
        /// _TestAnim and button I, Ci and Liu use the main animation and button II. None, as set by
        /// InitCharacter, makes AnimCallBack send nothing.
        /// </summary>
        private enum RuleState : byte
        {
            None,
            TestCi,
            TestLiu,
            Ci,
            Liu
        }

        private RuleState _State = RuleState.None;

        /// <summary>
        /// Animation found under _Test in OnStart; it stays null when there is no test child.
        /// </summary>
        private Animation _TestAnim;

        private AmpereRuleOperatePanel _OperatePanel;
        #region 实现CharacterBase中的虚方法
        /// <summary>
        /// Left-button handler. For Concept, progress 0 and 1 are the test model with "ci" and
        /// "liu", and 2 and 3 are the main model with "ci" and "liu". For App, progress 0, 1 and 2
        /// are the TestCi, TestLiu and Ci steps. Progress values with no case do nothing.
        /// </summary>
        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                // Pages other than Introduce, Concept and App are ignored.
                default:
                    return;
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;
                case BtnState.Concept:
                    switch (progress)
                    {
                        // Cases 1 and 3 are where the visible model changes, so only they toggle
                        // activity and pop the shown model in from zero scale; cases 0 and 2 only
                        // restart a clip on the model already in use.
                        case 0:
                            ResetAnim(_TestAnim, "ci");
                            PlayAnim(_TestAnim, "ci");
                            break;
                        case 1:
                            SetObjActive(m_Character , false);
                            SetObjActive(_Test);
                            ResetAnim(_TestAnim, "liu");
                            PlayAnim(_TestAnim, "liu");
                            SetScale(_Test, Vector3.zero);
                            DOScale(_Test, characterScale, 0.4f)
                                .SetEase(Ease.OutBack);
                            break;
                        case 2:
                            ResetAnim("ci");
                            PlayAnim("ci");
                            break;
                        case 3:
                            // Re-initialising here returns the wrap modes to Loop and clears any
                            // App state before the main model is shown again.
                            InitCharacter();
                            SetObjActive(_Test, false);
                            SetObjActive(m_Character);
                            SetScale(m_Character, Vector3.zero);
                            DOScale(m_Character, characterScale, 0.4f)
                                .SetEase(Ease.OutBack);
                            ResetAnim("liu");
                            PlayAnim("liu");
                            break;
                    }
                    break;
                case BtnState.App:
                    switch (progress)
                    {
                        case 0:
                            // Stops any pop-in still running on the main model before the test
                            // step takes over.
                            DOKill(m_Character);
                            // Each App step zeroes both counters, sets _State and shows the button
                            // for its hand. The clip is only reset, not played: the press handler
                            // plays it on the third press.
                            _DaoXianHandRotateCount = _LuoXianGuanHandRotateCount = 0;
                            _State = RuleState.TestCi;
                            if (_OperatePanel)
                            {
                                _OperatePanel.ShowBtn1();
                            }

                            ResetAnim(_TestAnim, "ci");
                            RestoreHandPose();
                            if (daoxianHand)
                            {
                                // Starts the hand half a turn back from its saved pose; the three
                                // 60-degree presses in ClickBtnI bring it round again.
                                daoxianHand.Rotate(daoxianHand.right, -180f, Space.World);
                            }
                            break;
                        case 1:
                            // Same pattern as case 0, and because the main model was showing on
                            // the step it comes back from, it also swaps in the test model with a
                            // pop-in.
                            _DaoXianHandRotateCount = _LuoXianGuanHandRotateCount = 0;
                            _State = RuleState.TestLiu;
                            if (_OperatePanel)
                            {
                                _OperatePanel.ShowBtn1();
                            }

                            SetObjActive(m_Character, false);
                            SetObjActive(_Test);
                            SetScale(_Test, Vector3.zero);
                            DOScale(_Test, characterScale, 0.4f)
                                .SetEase(Ease.OutBack);
                            ResetAnim(_TestAnim, "liu");
                            RestoreHandPose();
                            if (daoxianHand)
                            {
                                daoxianHand.Rotate(daoxianHand.right, -180f, Space.World);
                            }
                            break;
                        case 2:
                            _DaoXianHandRotateCount = _LuoXianGuanHandRotateCount = 0;
                            // Button II and luoxianguanHand take over from here, since this step
                            // uses the main model's clip.
                            _State = RuleState.Ci;
                            if (_OperatePanel)
                            {
                                _OperatePanel.ShowBtn2();
                            }
                            ResetAnim("ci");
                            RestoreHandPose();
                            if (luoxianguanHand)
                            {
                                luoxianguanHand.Rotate(luoxianguanHand.right, -180f, Space.World);
                            }
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Right-button handler. Concept progress maps to the same model and clip as in
        /// ClickBtnLeft. App progress 0 starts the App page through ClickApp, and progress 1, 2 and
        /// 3 set up the TestLiu, Ci and Liu steps. Other pages, including Introduce, are ignored.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    switch (progress)
                    {
                        // Moving from the introduction to the first concept step: the main model
                        // is hidden and the test model pops in already playing "ci".
                        case 0:
                            SetObjActive(m_Character, false);
                            SetObjActive(_Test);
                            ResetAnim(_TestAnim, "ci");
                            PlayAnim(_TestAnim, "ci");
                            SetScale(_Test, Vector3.zero);
                            DOScale(_Test, characterScale, 0.4f)
                                .SetEase(Ease.OutBack);
                            break;
                        case 1:
                            ResetAnim(_TestAnim, "liu");
                            PlayAnim(_TestAnim, "liu");
                            break;
                        case 2:
                            // Kills the test model's tween before hiding it, so a pop-in still
                            // running on it stops.
                            DOKill(_Test);
                            SetObjActive(_Test, false);
                            SetObjActive(m_Character);
                            ResetAnim("ci");
                            PlayAnim("ci");
                            SetScale(m_Character, Vector3.zero);
                            DOScale(m_Character, characterScale, 0.4f)
                                .SetEase(Ease.OutBack);
                            break;
                        case 3:
                            ResetAnim("liu");
                            PlayAnim("liu");
                            break;
                    }
                    break;
                case BtnState.App:
                    switch (progress)
                    {
                        // Progress values outside 0 to 3 on the App page do nothing.
                        default:
                            return;
                        case 0:
                            ClickApp();
                            break;
                        case 1:
                            _DaoXianHandRotateCount = _LuoXianGuanHandRotateCount = 0;
                            _State = RuleState.TestLiu;
                            if (_OperatePanel)
                            {
                                _OperatePanel.ShowBtn1();
                            }

                            ResetAnim(_TestAnim, "liu");
                            RestoreHandPose();
                            if (daoxianHand)
                            {
                                daoxianHand.Rotate(daoxianHand.right, -180f, Space.World);
                            }
                            break;
                        case 2:
                            _DaoXianHandRotateCount = _LuoXianGuanHandRotateCount = 0;
                            _State = RuleState.Ci;
                            // The switch back to the main model happens here, so the test model's
                            // tween is stopped and the main model pops in.
                            DOKill(_Test);
                            if (_OperatePanel)
                            {
                                _OperatePanel.ShowBtn2();
                            }
                            SetObjActive(_Test, false);
                            SetObjActive(m_Character);
                            SetScale(m_Character, Vector3.zero);
                            DOScale(m_Character, characterScale, 0.4f)
                                .SetEase(Ease.OutBack);
                            ResetAnim("ci");
                            RestoreHandPose();
                            if (luoxianguanHand)
                            {
                                luoxianguanHand.Rotate(luoxianguanHand.right, -180f, Space.World);
                            }
                            break;
                        case 3:
                            _DaoXianHandRotateCount = _LuoXianGuanHandRotateCount = 0;
                            _State = RuleState.Liu;
                            if (_OperatePanel)
                            {
                                _OperatePanel.ShowBtn2();
                            }
                            ResetAnim("liu");
                            RestoreHandPose();
                            if (luoxianguanHand)
                            {
                                luoxianguanHand.Rotate(luoxianguanHand.right, -180f, Space.World);
                            }
                            break;
                    }

                    break;
            }
        }

        /// <summary>
        /// Returns to the neutral state. It kills tweens on both models, zeroes the counters, sets
        /// None so a clip ending afterwards sends no message, restores the hands, closes the
        /// operate panel and sets all four clips back to Loop, undoing ClickApp's ClampForever.
        /// </summary>
        public override void InitCharacter()
        {
            DOKill(_Test);
            DOKill(m_Character);
            _DaoXianHandRotateCount = _LuoXianGuanHandRotateCount = 0;
            _State = RuleState.None;
            RestoreHandPose();

            if (_OperatePanel)
                _OperatePanel.ClosePanel();

            SetAnimWrapMode("ci", WrapMode.Loop);
            SetAnimWrapMode("liu", WrapMode.Loop);
            SetAnimWrapMode(_TestAnim, "ci", WrapMode.Loop);
            SetAnimWrapMode(_TestAnim, "liu", WrapMode.Loop);
        }

        /// <summary>
        /// Shows the main model and starts "ci" only from OnComplete, so the clip begins once the
        /// 0.4-second pop-in has finished.
        /// </summary>
        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(_Test, false);
            SetObjActive(m_Character);
            ResetAnim("ci");
            SetScale(m_Character, Vector3.zero);
            DOScale(m_Character, characterScale, 0.4f)
                .SetEase(Ease.OutBack)
                .OnComplete(() =>
                {
                    PlayAnim("ci");
                });

        }

        /// <summary>
        /// Same sequence as ClickIntroduce, but with the test model and its "ci" clip.
        /// </summary>
        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(m_Character, false);
            SetObjActive(_Test);
            ResetAnim(_TestAnim, "ci");
            SetScale(_Test, Vector3.zero);
            DOScale(_Test, characterScale, 0.4f)
                .SetEase(Ease.OutBack)
                .OnComplete(() =>
                {
                    PlayAnim(_TestAnim, "ci");
                });
        }

        /// <summary>
        /// Enters the first App step. It does not call InitCharacter, because that would set the
        /// clips back to Loop. ClampForever makes each clip stop on its last frame after one play.
        /// </summary>
        protected override void ClickApp()
        {
            DOKill(m_Character);
            DOKill(_Test);

            SetAnimWrapMode("ci", WrapMode.ClampForever);
            SetAnimWrapMode("liu", WrapMode.ClampForever);
            SetAnimWrapMode(_TestAnim, "ci", WrapMode.ClampForever);
            SetAnimWrapMode(_TestAnim, "liu", WrapMode.ClampForever);

            SetObjActive(m_Character, false);
            SetObjActive(_Test);
            SetScale(_Test, Vector3.zero);
            DOScale(_Test, characterScale, 0.4f)
                .SetEase(Ease.OutBack)
                .OnComplete(() =>
                {
                    // The operate panel opens only after the pop-in completes.
                    if (_OperatePanel)
                    {
                        _OperatePanel.OpenPanel();
                    }
                });

            ResetAnim(_TestAnim, "ci");
            RestoreHandPose();
            if (daoxianHand)
            {
                daoxianHand.Rotate(daoxianHand.right, -180f, Space.World);
            }

            // Set last; ClickBtnI and AnimCallBack read it to choose the test model's "ci" clip.
            _State = RuleState.TestCi;
        }

        /// <summary>
        /// Counts presses of button I. On the third press it hides the panel's button and plays the
        /// test model's clip that _State names, with the argument .45f. In the Ci and Liu states it
        /// plays nothing. The hand turns 60 degrees on every press, including the third.
        /// </summary>
        protected override void ClickBtnI(bool b)
        {
            _DaoXianHandRotateCount++;
            if (_DaoXianHandRotateCount == 3)
            {
                if (_OperatePanel)
                {
                    _OperatePanel.HideBtn();
                }
                switch (_State)
                {
                    case RuleState.TestCi:
                        PlayAnim(_TestAnim, "ci", .45f);
                        break;
                    case RuleState.TestLiu:
                        PlayAnim(_TestAnim, "liu", .45f);
                        break;
                }
            }

            if (daoxianHand)
            {
                daoxianHand.Rotate(daoxianHand.right, 60f, Space.World);
            }
        }

        /// <summary>
        /// Mirror of ClickBtnI for button II, the main model's clips, the Ci and Liu states, and
        /// luoxianguanHand.
        /// </summary>
        protected override void ClickBtnII(bool b)
        {
            _LuoXianGuanHandRotateCount++;
            if (_LuoXianGuanHandRotateCount == 3)
            {
                if (_OperatePanel)
                {
                    _OperatePanel.HideBtn();
                }
                switch (_State)
                {
                    case RuleState.Ci:
                        PlayAnim("ci",.45f);
                        break;
                    case RuleState.Liu:
                        PlayAnim("liu",.45f);
                        break;
                }
            }
            if (luoxianguanHand)
            {
                luoxianguanHand.Rotate(luoxianguanHand.right, 60f, Space.World);
            }
        }

        protected override void OpenAnim()
        {
            // Starts the main model's "ci" clip before the base class runs its own opening.
            PlayAnim("ci");
            base.OpenAnim();
        }

        /// <summary>
        /// The order matters. _TestAnim must be found before end events are added to it, and the
        /// hand rotations must be captured before any App step turns the hands. The test model is
        /// hidden last, so the scene opens on the main model.
        /// </summary>
        protected override void OnStart()
        {
            _Test = GetAssignChild("test");
            if (daoxianHand) _DaoXianHandStartRot = daoxianHand.localRotation;
            if (luoxianguanHand) _LuoXianGuanHandStartRot = luoxianguanHand.localRotation;
            _HandPoseSaved = true;
            _OperatePanel = GetUIViewT<AmpereRuleOperatePanel>(UIPanelName.OperatePanel);

            if (_Test)
            {
                _TestAnim = _Test.GetT<Animation>(true);
            }

            AddAnimEndEvent("ci", AnimCallBack);
            AddAnimEndEvent("liu", AnimCallBack);
            AddAnimEndEvent(_TestAnim, "ci", AnimCallBack);
            AddAnimEndEvent(_TestAnim, "liu", AnimCallBack);

            ResetAnim("ci");
            SetObjActive(_Test, false);
        }

        /// <summary>
        /// Removes all animation events from both animations, including the end callbacks added in
        /// OnStart.
        /// </summary>
        protected override void Destroy()
        {
            RemoveAnimAllEvent(_TestAnim);
            RemoveAnimAllEvent();
        }

        /// <summary>
        /// A single message parameter object reused by every send in AnimCallBack.
        /// </summary>
        MsgParam<TextData, string> _MsgP = new MsgParam<TextData, string>();
        /// <summary>
        /// End callback for both clips on both animations. The text index and key follow _State:
        /// TestCi sends ExtendStrArr[0] with key "Extend0", TestLiu [1] with "Extend1", Ci [2] with
        /// "Extend2", and Liu [3] with "Extend3", all as message 3032.
        /// </summary>
        void AnimCallBack()
        {
            switch (_State)
            {
                default:
                    return;
                case RuleState.TestCi:
                    this.SendParamMsg(_MsgP, (ushort)3032, PhysicsTextData.Instance.ExtendStrArr[0], $"Extend{0}");
                    break;
                case RuleState.TestLiu:
                    this.SendParamMsg(_MsgP, (ushort)3032, PhysicsTextData.Instance.ExtendStrArr[1], $"Extend{1}");
                    break;
                case RuleState.Ci:
                    this.SendParamMsg(_MsgP, (ushort)3032, PhysicsTextData.Instance.ExtendStrArr[2], $"Extend{2}");
                    break;
                case RuleState.Liu:
                    this.SendParamMsg(_MsgP, (ushort)3032, PhysicsTextData.Instance.ExtendStrArr[3], $"Extend{3}");
                    break;
            }
        }
        #endregion
    }
}
