/*
 * Runs a scene where the user picks one of three ci objects, moves a slider, plays open, close and
 * zhan animations, and reads a number on a tip panel. Button and message handlers mostly record a
 * choice and start an animation. The work happens in callbacks that OnStart registers on the guan,
 * zhan, open and close clips. Those callbacks show the chosen ci object and compute the panel
 * number and ValueMsg int from the pair (_Ci, _Slider). They also send the end messages that let
 * the rest of the program continue. _IsZhan remembers whether zhan has fired, so ClickClose can
 * choose between fan and idle.
 */
using HighlightPlus;
using DRASALOR.Core;
using UnityEngine;

namespace DRASALOR.App
{
    public class MagneticStrengthController : PhysicsCharacterBase
    {
        /// <summary>
        /// Message ids sent outward: OpenEndMsg when open ends, SwitchEndMsg when guan or zhan
        /// ends, CloseEndMsg when close ends, and ValueMsg with an int from Zhan.
        /// </summary>
        const ushort OpenEndMsg = 3027;
        const ushort SwitchEndMsg = 3028;
        const ushort CloseEndMsg = 3029;
        const ushort ValueMsg = 3030;

        /// <summary>
        /// Time within the zhan clip at which Zhan runs; guanAnimEvent plays the same role for Guan
        /// in the guan clip. Both are read once in OnStart.
        /// </summary>
        [DRASALOR.Core.Foldout("MagneticStrength Params", true)]
        public float zhanAnimEvent = 1.3f;
        public float guanAnimEvent = 0.12f;
        /// <summary>
        /// Third argument to SetNumTxt for Concept steps 4, 5 and 6.
        /// </summary>
        public float step4Delay = 4;
        public float step5Delay = 10;
        public float step6Delay = 12;
        /// <summary>
        /// Only the object matching _Ci is shown, once guan reaches its event; choosing a new one
        /// hides all three first.
        /// </summary>
        public GameObject ci1, ci2, ci3;
        /// <summary>
        /// Set when Zhan runs and cleared by ClickClose and InitCharacter.
        /// </summary>
        bool _IsZhan;
        GuanType _Ci;
        /// <summary>
        /// Slider position from the last EvvetoVEvent; Zhan sends a value only for OneA or Dot5A.
        /// </summary>
        SliderFlag _Slider = SliderFlag.OneA;
        HighlightEffect _BianZuQiEffect, _CiTieEffect, _KaiGuanEffect;
        MagneticStrengthTipPanel _TipPanel;

        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;
                case BtnState.Concept:
                    // Going back through Concept: progress 2 closes the tip panel that step4 uses.
                    // Progresses 3 and 4 reinitialise the panel before setting the number for
                    // step4 or step5.
                    switch (progress)
                    {
                        case 0:
                            PlayAnim("step1", 0.4f, true);
                            break;
                        case 1:
                            // idle is reset before step2 plays, in both directions.
                            ResetAnim("idle");
                            PlayAnim("step2", 0.7f, true);
                            break;
                        case 2:
                            if (_TipPanel)
                            {
                                _TipPanel.ClosePanel();
                            }
                            PlayAnim("step3", 0.25f, true);
                            break;
                        case 3:
                            if (_TipPanel)
                            {
                                _TipPanel.InitPanel();
                                _TipPanel.SetNumTxt(18, 0.4f, step4Delay);
                            }
                            PlayAnim("step4", 0.25f, true);
                            break;
                        case 4:
                            if (_TipPanel)
                            {
                                _TipPanel.InitPanel();
                                _TipPanel.SetNumTxt(58, 0.4f, step5Delay);
                            }
                            PlayAnim("step5", 0.25f, true);
                            break;
                    }
                    break;
            }
        }

        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            PlayAnim("step1", 0.4f, true);
                            break;
                        case 1:
                            ResetAnim("idle");
                            PlayAnim("step2", 0.7f, true);
                            break;
                        case 2:
                            PlayAnim("step3", 0.25f, true);
                            break;
                        case 3:
                            if (_TipPanel)
                            {
                                _TipPanel.OpenPanel();
                                _TipPanel.SetNumTxt(18, 0.4f, step4Delay);
                            }
                            PlayAnim("step4", 0.25f, true);
                            break;
                        case 4:
                            if (_TipPanel)
                            {
                                _TipPanel.InitPanel();
                                _TipPanel.SetNumTxt(58, 0.4f, step5Delay);
                            }
                            PlayAnim("step5", 0.25f, true);
                            break;
                        case 5:
                            if (_TipPanel)
                            {
                                _TipPanel.InitPanel();
                                _TipPanel.SetNumTxt(82, 0.4f, step6Delay);
                            }
                            PlayAnim("step6", 0.25f, true);
                            break;
                    }
                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        /// <summary>
        /// Returns to the starting setup: ci1 shown, slider flag ZeroA, operate and tip panels
        /// closed and all highlights off. Every animation is reset before idle plays.
        /// </summary>
        public override void InitCharacter()
        {
            base.InitCharacter();
            _IsZhan = false;
            _Ci = GuanType.c1;
            SetObjActive(ci1, true);
            SetObjActive(ci2, false);
            SetObjActive(ci3, false);
            _Slider = SliderFlag.ZeroA;
            CloseUIView(UIPanelName.OperatePanel);
            CloseUIView(UIPanelName.TipPanel);
            SetMonoEnabled(_CiTieEffect, false);
            SetMonoEnabled(_BianZuQiEffect, false);
            SetMonoEnabled(_KaiGuanEffect, false);
            ResetAllAnim();
            ResetAnim("idle");
            PlayAnim("idle", 0);
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();
            PlayAnim("normal", 1, true);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            PlayAnim("step1", 0.4f, true);
        }

        protected override void ClickApp()
        {
            InitCharacter();
            OpenUIView(UIPanelName.OperatePanel);
            OpenUIView(UIPanelName.TipPanel);
        }

        /// <summary>
        /// Choosing a ci object hides all three and replays guan from the start. The chosen one
        /// appears only when guan reaches guanAnimEvent and Guan runs; SwitchEndMsg follows at the
        /// clip's end.
        /// </summary>
        protected override void EvvetoIEvent(MsgBase msg)
        {
            ResetAnim("guan");
            PlayAnim("guan");
            SetObjActive(ci1, false);
            SetObjActive(ci2, false);
            SetObjActive(ci3, false);
            _Ci = GuanType.c1;
        }
        protected override void EvvetoIIEvent(MsgBase msg)
        {
            ResetAnim("guan");
            PlayAnim("guan");
            SetObjActive(ci1, false);
            SetObjActive(ci2, false);
            SetObjActive(ci3, false);
            _Ci = GuanType.c2;
        }
        protected override void EvvetoIIIEvent(MsgBase msg)
        {
            ResetAnim("guan");
            PlayAnim("guan");
            SetObjActive(ci1, false);
            SetObjActive(ci2, false);
            SetObjActive(ci3, false);
            _Ci = GuanType.c3;
        }

        /// <summary>
        /// Buttons I, II and III each set one highlight to b and turn the other two off, so at most
        /// one is lit.
        /// </summary>
        protected override void ClickBtnI(bool b)
        {
            SetMonoEnabled(_CiTieEffect, false);
            SetMonoEnabled(_BianZuQiEffect, false);
            SetMonoEnabled(_KaiGuanEffect, b);
        }
        protected override void ClickBtnII(bool b)
        {
            SetMonoEnabled(_CiTieEffect, b);
            SetMonoEnabled(_BianZuQiEffect, false);
            SetMonoEnabled(_KaiGuanEffect, false);
        }
        protected override void ClickBtnIII(bool b)
        {
            SetMonoEnabled(_CiTieEffect, false);
            SetMonoEnabled(_BianZuQiEffect, b);
            SetMonoEnabled(_KaiGuanEffect, false);
        }
        /// <summary>
        /// Clears every highlight and plays zhan, whose event later runs Zhan and whose end sends
        /// SwitchEndMsg.
        /// </summary>
        protected override void ClickBtnIV(bool b)
        {
            SetMonoEnabled(_CiTieEffect, false);
            SetMonoEnabled(_BianZuQiEffect, false);
            SetMonoEnabled(_KaiGuanEffect, false);
            PlayAnim("zhan");
        }

        /// <summary>
        /// Reads the slider value from a MsgFloat and ignores other message types. The values 1, 2
        /// and 0 map to Dot5A, ZeroA and OneA with their zhen clips, compared with
        /// Mathf.Approximately to allow for float error. Any other value keeps the current flag.
        /// </summary>
        protected override void EvvetoVEvent(MsgBase msg)
        {
            if ((msg as MsgFloat) is MsgFloat value)
            {
                float f = value.Value;
                if (Mathf.Approximately(f, 1))
                {
                    _Slider = SliderFlag.Dot5A;
                    PlayAnim("zhen5");
                }
                else if (Mathf.Approximately(f, 2))
                {
                    _Slider = SliderFlag.ZeroA;
                    PlayAnim("zhen0");
                }
                else if (Mathf.Approximately(f, 0))
                {
                    _Slider = SliderFlag.OneA;
                    PlayAnim("zhen1");
                }
                PlayAnim("slider", 0);
                // The slider is placed at 1 - f/2 of its clip: f = 0 gives 1 (the end), f = 1
                // gives 0.5 and f = 2 gives 0 (the start).
                SetAnimNormalizedTime("slider", 1 - f / 2);
            }
        }

        protected override void ClickOpen()
        {
            PlayAnim("open");
        }
        /// <summary>
        /// Reinitialises the panel and resets the zhen0, zhan and slider clips. It plays fan only
        /// if zhan had fired, otherwise resets idle, then plays close, whose end sends CloseEndMsg.
        /// Afterwards zhan counts as not fired and the flag is ZeroA.
        /// </summary>
        protected override void ClickClose()
        {            
            if (_TipPanel)
            {
                _TipPanel.InitPanel();
            }
            ResetAnim("zhen0");
            ResetAnim("zhan");
            if (_IsZhan)
            {
                PlayAnim("fan");
            }
            else
            {
                ResetAnim("idle");
            }
            ResetAnim("slider");
            PlayAnim("close");
            _IsZhan = false;
            _Slider = SliderFlag.ZeroA;
        }

        protected override void OpenAnim()
        {
            PlayAnim("normal");
            base.OpenAnim();
        }

        protected override void OnStart()
        {
            _TipPanel = this.GetUIViewT<MagneticStrengthTipPanel>(UIPanelName.TipPanel, true);
            _BianZuQiEffect=this.FindChildT<HighlightEffect>("character/huadongbianzuqi");
            _CiTieEffect = this.FindChildT<HighlightEffect>("character/diancetie");
            _KaiGuanEffect = this.FindChildT<HighlightEffect>("character/danzhakaiguan");
            // Clips are spread over layers 1 to 4: slider, then open and close, then the three
            // zhen clips, then zhan and fan.
            SetAnimLayer("slider", 1);
            SetAnimLayer("open", 2);
            SetAnimLayer("close", 2);
            SetAnimLayer("zhen5", 3);
            SetAnimLayer("zhen1", 3);
            SetAnimLayer("zhen0", 3);
            SetAnimLayer("zhan", 4);
            SetAnimLayer("fan", 4);
            // Callbacks are registered once here and removed in Destroy; they fire at the
            // configured times and at clip ends.
            AddAnimEvent("guan", guanAnimEvent, () => Guan());
            AddAnimEvent("zhan", zhanAnimEvent, () => Zhan());
            AddAnimEndEvent("zhan", () => ZhanEnd());
            AddAnimEndEvent("close", () => Close());
            AddAnimEndEvent("open", () => Open());
            AddAnimEndEvent("guan", () => GuanEnd());    
            SetMonoEnabled(_CiTieEffect, false);
            SetMonoEnabled(_BianZuQiEffect, false);
            SetMonoEnabled(_KaiGuanEffect, false);
            SetObjActive(ci1, true);
            SetObjActive(ci2, false);
            SetObjActive(ci3, false);
        }

        protected override void Destroy()
        {
            RemoveAnimAllEvent();
        }

        void GuanEnd()
        {
            SendMsg(SwitchEndMsg);
        }

        /// <summary>
        /// Shows the ci object matching _Ci at the guan event.
        /// </summary>
        void Guan()
        {
            switch (_Ci)
            {
                case GuanType.c1:
                    SetObjActive(ci1, true);
                    break;
                case GuanType.c2:
                    SetObjActive(ci2, true);
                    break;
                case GuanType.c3:
                    SetObjActive(ci3, true);
                    break;
            }
        }

        /// <summary>
        /// Looks up the pair (_Ci, _Slider). c1 gives 22 and 4 for OneA or 7 and 1 for Dot5A; c2
        /// gives 58 and 5 or 18 and 2; c3 gives 82 and 6 or 31 and 3. The first number goes to the
        /// tip panel and the second is sent with ValueMsg. With ZeroA nothing is shown or sent, but
        /// _IsZhan is still set and SwitchAppTxt(3) still runs.
        /// </summary>
        void Zhan()
        {
            _IsZhan = true;
            switch (_Ci)
            {
                case GuanType.c1:
                    if (_Slider==SliderFlag.OneA)
                    {
                        if (_TipPanel)
                        {
                            _TipPanel.SetNumTxt(22, 0.4f);
                        }
                        SendIntMsg(ValueMsg, 4);
                    }
                    else if (_Slider == SliderFlag.Dot5A)
                    {
                        if (_TipPanel)
                        {
                            _TipPanel.SetNumTxt(7, 0.4f);
                        }
                        SendIntMsg(ValueMsg, 1);
                    }
                    break;
                case GuanType.c2:
                    if (_Slider == SliderFlag.OneA)
                    {
                        if (_TipPanel)
                        {
                            _TipPanel.SetNumTxt(58, 0.4f);
                        }
                        SendIntMsg(ValueMsg, 5);
                    }
                    else if (_Slider == SliderFlag.Dot5A)
                    {
                        if (_TipPanel)
                        {
                            _TipPanel.SetNumTxt(18, 0.4f);
                        }
                        SendIntMsg(ValueMsg, 2);
                    }
                    break;
                case GuanType.c3:
                    if (_Slider == SliderFlag.OneA)
                    {
                        if (_TipPanel)
                        {
                            _TipPanel.SetNumTxt(82, 0.4f);
                        }
                        SendIntMsg(ValueMsg, 6);
                    }
                    else if (_Slider == SliderFlag.Dot5A)
                    {
                        if (_TipPanel)
                        {
                            _TipPanel.SetNumTxt(31, 0.4f);
                        }
                        SendIntMsg(ValueMsg, 3);
                    }
                    break;
            }
            SwitchAppTxt(3);
        }

        void ZhanEnd()
        {
            SendMsg(SwitchEndMsg);
        }

        void Open()
        {
            SendMsg(OpenEndMsg);
        }                

        void Close()
        {
            SendMsg(CloseEndMsg);
        }

        /// <summary>
        /// Which of ci1, ci2 and ci3 was chosen last.
        /// </summary>
        enum GuanType : byte
        {
            c1,c2,c3
        }
        /// <summary>
        /// Slider positions set by EvvetoVEvent and read by Zhan.
        /// </summary>
        enum SliderFlag : byte
        {
            ZeroA, Dot5A, OneA
        }
    }
}
