/*
 * Drives a circuit demonstration scene by choosing which of dianchi, shiyan1, shiyan2 and liu are
 * shown and which clips play, and keeps a CircuitOperatePanel in step with each stage. The base
 * class calls the overridden button and message callbacks. Lamp state is held in _IsL1, _IsL2 and
 * _IsOpen. The clip-end handlers L1, L2 and Open set these flags when the "l1", "l2" and "open"
 * clips finish, and the message handlers, ClickClose and InitCharacter clear them. OnStart must
 * run before any of this, since it fetches the panel and registers the clip layers and end events.
 */
using HighlightPlus;
using DRASALOR.Core;
using DG.Tweening;
using UnityEngine;

namespace DRASALOR.App
{
    public class CircuitController : PhysicsCharacterBase
    {
        [Foldout("角色", true)]
        public GameObject dianchi;
        public GameObject shiyan1;
        public GameObject shiyan2;
        public GameObject liu;

        [Foldout("发光", true)]
        public HighlightEffect kaiguan;
        public Light l1;
        public Light l2;

        [Foldout("Circuit Params", true)]
        public float characterScale = 1f;

        /// <summary>
        /// The lamp flags are set to true only by the clip-end handlers, and each handler clears
        /// the other flag, so _IsL1 and _IsL2 are never both true; _IsOpen becomes true only in
        /// Open.
        /// </summary>
        private bool _IsL1;
        private bool _IsL2;
        private bool _IsOpen;

        /// <summary>
        /// Stays null until OnStart fetches it; every use in this class is guarded by a null check.
        /// </summary>
        private CircuitOperatePanel _OperatePanel;

        #region Override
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
                            PlayAnim("step1", 1, PlayMode.StopAll);
                            break;
                        case 1:
                            PlayAnim("step2", 1, PlayMode.StopAll);
                            break;
                        // Unlike the same progress value in ClickBtnRight, this case also hides
                        // dianchi and shows shiyan1, so the scene matches whichever path led here.
                        case 2:
                            if (_OperatePanel) _OperatePanel.InitPanel();
                            SetObjActive(dianchi, false);
                            SetObjActive(shiyan1, true);
                            PlayAnim("step3", 0.35f, PlayMode.StopAll);
                            DOShowCharacter(characterScale, 0.5f);
                            break;
                        case 3:
                            if (_OperatePanel)
                            {
                                // InitPanel must come before EnableSun because InitPanel calls
                                // DisableSun, which would kill the fill tween that EnableSun
                                // starts.
                                _OperatePanel.InitPanel();
                                _OperatePanel.EnableSun();
                            }
                            SetObjActive(shiyan2, false);
                            SetObjActive(dianchi, true);
                            PlayAnim("step4", 0.5f, PlayMode.StopAll);
                            DOShowCharacter(characterScale, 0.5f);
                            break;
                        case 4:
                            // InitCharacter hides every object and kills tweens on m_Character, so
                            // the scale is set straight to one instead of tweened in, and shiyan2
                            // is shown again afterwards.
                            InitCharacter();
                            SetScale(m_Character, Vector3.one);
                            SetObjActive(shiyan2, true);
                            PlayAnim("step5", 1, PlayMode.StopAll);
                            break;
                    }
                    break;
            }
        }
        /// <summary>
        /// Right-button counterpart of ClickBtnLeft. Case 4 here hides dianchi and scales the
        /// character in, instead of resetting it as the left branch does.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            if (_OperatePanel) _OperatePanel.InitPanel();
                            PlayAnim("step1", 1, PlayMode.StopAll);
                            break;
                        case 1:
                            PlayAnim("step2", 1, PlayMode.StopAll);
                            break;
                        case 2:
                            PlayAnim("step3", 0.35f, PlayMode.StopAll);
                            break;
                        case 3:
                            if (_OperatePanel)
                            {
                                _OperatePanel.InitPanel();
                                _OperatePanel.EnableSun();
                            }
                            SetObjActive(shiyan1, false);
                            SetObjActive(dianchi, true);
                            PlayAnim("step4", 0.5f, PlayMode.StopAll);
                            DOShowCharacter(characterScale, 0.5f);
                            break;
                        case 4:
                            if (_OperatePanel) _OperatePanel.InitPanel();
                            SetObjActive(dianchi, false);
                            SetObjActive(shiyan2, true);
                            PlayAnim("step5", 1, PlayMode.StopAll);
                            DOShowCharacter(characterScale, 0.5f);
                            break;
                    }
                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }
        /// <summary>
        /// Returns the scene to a baseline. It clears the flags, turns the highlight and both
        /// lights off, hides all four objects, resets the panel, and stops and resets every clip
        /// before "idle" plays. ClickIntroduce, ClickConcept and ClickApp each call it first.
        /// </summary>
        public override void InitCharacter()
        {
            DOKill(m_Character);

            _IsL1 = false;
            _IsL2 = false;
            _IsOpen = false;

            SetMonoEnabled(kaiguan, false);
            SetMonoEnabled(l1, false);
            SetMonoEnabled(l2, false);

            SetObjActive(dianchi, false);
            SetObjActive(shiyan1, false);
            SetObjActive(shiyan2, false);
            SetObjActive(liu, false);

            if (_OperatePanel) _OperatePanel.InitPanel();

            StopAllAnim();
            ResetAllAnim();
            PlayAnim("idle", 0, PlayMode.StopSameLayer);
        }
        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(shiyan1, true);
            PlayAnim("normal", 0.5f, PlayMode.StopAll);
            // EnableDian runs from OnComplete, so the draining readout starts only after the show
            // tween ends; until then it stays hidden by the InitPanel call inside InitCharacter.
            DOShowCharacter(characterScale, 0.5f).OnComplete(() => { if (_OperatePanel) _OperatePanel.EnableDian(); });
        }
        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(shiyan1, true);
            PlayAnim("step1", 1, PlayMode.StopAll);
            DOShowCharacter(characterScale, 0.5f);
        }
        protected override void ClickApp()
        {
            InitCharacter();
            SetObjActive(shiyan2, true);
            StopAllAnim();
            ResetAnim("idle");
            DOShowCharacter(characterScale, 0.5f).OnComplete(() =>
            {
                // The switch controls appear only once the character has finished scaling in.
                if (_OperatePanel) _OperatePanel.EnableKai();
            });
        }
        protected override void EvvetoIEvent(MsgBase msg)
        {
            // Messages that are not MsgBool are ignored. A true value plays "l1" and lights only
            // l2 (if open) in the meantime; the flags for that state are set later, when the clip
            // ends and L1 runs. A false value clears both flags and, if open, lights both lamps
            // before "dao1" plays.
            if (msg is MsgBool msg_bool)
            {
                if (msg_bool.Value)
                {
                    _IsL2 = false;
                    if (_IsOpen) SetMonoEnabled(l2, true);
                    SetObjActive(liu, false);
                    PlayAnim("l1", 1, PlayMode.StopSameLayer);
                }
                else
                {
                    _IsL1 = false;
                    _IsL2 = false;
                    if (_IsOpen)
                    {
                        SetMonoEnabled(l1, true);
                        SetMonoEnabled(l2, true);
                    }
                    SetObjActive(liu, false);
                    PlayAnim("dao1", 1, PlayMode.StopSameLayer);
                }
            }
        }
        /// <summary>
        /// Same as EvvetoIEvent for lamp 2, using the "l2" and "dao2" clips.
        /// </summary>
        protected override void EvvetoIIEvent(MsgBase msg)
        {
            if (msg is MsgBool msg_bool)
            {
                if (msg_bool.Value)
                {
                    _IsL1 = false;
                    if (_IsOpen) SetMonoEnabled(l1, true);
                    PlayAnim("l2", 1, PlayMode.StopSameLayer);
                    SetObjActive(liu, false);
                }
                else
                {
                    _IsL1 = false;
                    _IsL2 = false;
                    if (_IsOpen)
                    {
                        SetMonoEnabled(l1, true);
                        SetMonoEnabled(l2, true);
                    }
                    SetObjActive(liu, false);
                    PlayAnim("dao2", 1, PlayMode.StopSameLayer);
                }
            }
        }
        protected override void ClickBtnI(bool b)
        {
            SetMonoEnabled(kaiguan, b);
        }
        protected override void ClickBtnII(bool b)
        {
            SetMonoEnabled(kaiguan, false);
        }
        protected override void ClickOpen()
        {
            // _IsOpen is not set here; it turns true only when the "open" clip ends and Open runs.
            PlayAnim("open", 1, PlayMode.StopSameLayer);
        }
        protected override void ClickClose()
        {
            // Closing takes effect at once, unlike opening. _IsOpen is cleared, both lights and
            // liu are turned off and "liu" is stopped, all before "close" plays.
            _IsOpen = false;
            SetMonoEnabled(l1, false);
            SetMonoEnabled(l2, false);
            SetObjActive(liu, false);
            StopAnim("liu");
            PlayAnim("close", 1, PlayMode.StopSameLayer);
        }
        protected override void OpenAnim()
        {
            if (_OperatePanel)
            {
                _OperatePanel.OpenPanel();
                // InitPanel calls DisableDian, so it must come before EnableDian or it would stop
                // the looping drain.
                _OperatePanel.InitPanel();
                _OperatePanel.EnableDian();
            }
            PlayAnim("normal", 0.5f);
            base.OpenAnim();
        }
        protected override void OnStart()
        {
            _OperatePanel = this.GetUIViewT<CircuitOperatePanel>(UIPanelName.OperatePanel, true);

            // These layers decide which clips each StopSameLayer call replaces. "open" and "close"
            // share layer 2, the four lamp clips share layer 3 and "liu" is alone on layer 4, so
            // playing "l1" stops a running "dao2" but not "open" or "liu".
            SetAnimLayer("open", 2);
            SetAnimLayer("close", 2);

            SetAnimLayer("dao1", 3);
            SetAnimLayer("dao2", 3);
            SetAnimLayer("l1", 3);
            SetAnimLayer("l2", 3);
            SetAnimLayer("liu", 4);

            // Open, L1 and L2 run when their clips finish; Destroy removes these events through
            // RemoveAnimAllEvent.
            AddAnimEndEvent("open", Open);
            AddAnimEndEvent("l1", L1);
            AddAnimEndEvent("l2", L2);

            SetMonoEnabled(kaiguan, false);
            SetMonoEnabled(l1, false);
            SetMonoEnabled(l2, false);
            SetObjActive(dianchi, false);
            SetObjActive(shiyan2, false);
        }

        protected override void Destroy()
        {
            RemoveAnimAllEvent();
        }

        #endregion

        #region Anim
        /// <summary>
        /// While open, l1 is lit, l2 goes dark and liu shows; while closed, only the flags change
        /// and Open applies them later.
        /// </summary>
        private void L2()
        {
            _IsL1 = false;
            _IsL2 = true;
            if (_IsOpen)
            {
                SetMonoEnabled(l1, true);
                SetMonoEnabled(l2, false);
                SetObjActive(liu, true);
            }
        }
        private void L1()
        {
            _IsL1 = true;
            _IsL2 = false;
            if (_IsOpen)
            {
                SetMonoEnabled(l1, false);
                SetMonoEnabled(l2, true);
                SetObjActive(liu, true);
            }
        }
        /// <summary>
        /// Applies the stored lamp state once "open" ends. For example, if "l1" finished earlier
        /// while closed, _IsL1 is true, so liu shows, l1 stays off and l2 comes on. With neither
        /// flag set, both lights come on and liu stays hidden.
        /// </summary>
        private void Open()
        {
            _IsOpen = true;
            PlayAnim("liu", 1, PlayMode.StopSameLayer);
            if (_IsL1)
            {
                SetObjActive(liu, true);
                SetMonoEnabled(l1, false);
                SetMonoEnabled(l2, true);
            }
            else if (_IsL2)
            {
                SetObjActive(liu, true);
                SetMonoEnabled(l1, true);
                SetMonoEnabled(l2, false);
            }
            else
            {
                SetObjActive(liu, false);
                SetMonoEnabled(l1, true);
                SetMonoEnabled(l2, true);
            }
        }
        #endregion
    }
}
