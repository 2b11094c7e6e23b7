/*
 * Runs the energized-solenoid experiment by mapping button steps to animation clips and chaining
 * clip ends to messages. SwitchPower sets the polarity in _IsZheng, and an incoming int message
 * sets the trial index in _Index. When the "open" clip ends, Open picks zhenzhuan or fuzhuan by
 * polarity and sends the index with id 3030. The ends of "close", "zhen" and "fu" also send
 * messages, so OnStart registers these end events. The _KaiGuanEffect and _DianYuanEffect
 * highlights are shown one at a time.
 */
using DRASALOR.Core;
using UnityEngine;
using HighlightPlus;
using PlayMode = UnityEngine.PlayMode;

namespace DRASALOR.App
{
    public class EnergizedSolenoidController : PhysicsEXPCharacterBase
    {
        #region 私有字段
        /// <summary>
        /// true:正接
        /// false:负接
        /// </summary>
        private bool _IsZheng = true;
        /// <summary>
        /// 第几次试验
        /// </summary>
        private int _Index = 0;
        /// <summary>
        /// 开关效果
        /// </summary>
        private HighlightEffect _KaiGuanEffect;
        /// <summary>
        /// 电源效果
        /// </summary>
        private HighlightEffect _DianYuanEffect;
        #endregion

        #region 按钮逻辑
        /// <summary>
        /// In Concept, progress 0, 1 and 2 play pack, step1 and step2, and any other progress does
        /// nothing.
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
                            PlayAnim("pack", 1f, PlayMode.StopAll);
                            break;
                        case 1:
                            PlayAnim("step1", 1f, PlayMode.StopAll);
                            break;
                        case 2:
                            PlayAnim("step2", 1f, PlayMode.StopAll);
                            break;
                        default:
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Uses the same mapping as ClickBtnLeft, plus progress 3 playing normal. In App state it
        /// restarts the drag setup through ClickApp.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            PlayAnim("pack", 1f, PlayMode.StopAll);
                            break;
                        case 1:
                            PlayAnim("step1", 1f, PlayMode.StopAll);
                            break;
                        case 2:
                            PlayAnim("step2", 1f, PlayMode.StopAll);
                            break;
                        case 3:
                            PlayAnim("normal", 1f, PlayMode.StopAll);
                            break;
                        default:
                            break;
                    }
                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }
        #endregion

        #region 公开方法
        public override void InitCharacter()
        {
            // The base reset runs first. Then the polarity returns to positive, the index returns
            // to 0 and both highlights are switched off, before all clips are reset and idle
            // plays.
            base.InitCharacter();
            _IsZheng = true;
            _Index = 0;
            SetMonoEnabled(_KaiGuanEffect, false);
            SetMonoEnabled(_DianYuanEffect, false);
            CloseUIView(UIPanelName.OperatePanel);
            ResetAllAnim();
            ResetAnim("idle");
            PlayAnim("idle", 0f, PlayMode.StopSameLayer);
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();
            PlayAnim("normal", 1f, PlayMode.StopAll);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            PlayAnim("pack", 1f, PlayMode.StopAll);
        }

        protected override void ClickApp()
        {
            InitCharacter();
            SetObjActive(m_Character, false);
            // The character is hidden and the drag and replacement objects are shown, so the App
            // step begins from the drag stage.
            SetObjActive(m_Drag, true);
            SetObjActive(m_Replace, true);
            ShowDrag(0.03f);
        }

        /// <summary>
        /// _IsZheng takes b, while "zhen" plays when b is true and "fu" when b is false; both end
        /// by calling ZhenOrFu.
        /// </summary>
        protected override void SwitchPower(bool b)
        {
            // The stored polarity is read later by Open and ClickClose to choose between the zhen
            // and fu variants of their clips.
            _IsZheng = b;
            PlayAnim(b ? "zhen" : "fu", 1f, PlayMode.StopSameLayer);
        }

        private void ZhenOrFu()
        {
            SendMsg(MsgId._3028zbhfb_ZhenbianhuanFanbian);
        }

        private void Close()
        {
            SendMsg(3027);
        }

        private void Open()
        {
            if (_IsZheng)
            {
                PlayAnim("zhenzhuan", 1f, PlayMode.StopAll);
            }
            else
            {
                PlayAnim("fuzhuan", 1f, PlayMode.StopAll);
            }
            // Sent after the rotation clip starts. It carries the trial index last received
            // through EvvetoVEvent, or 0 after InitCharacter.
            SendIntMsg(3030, _Index);
        }

        protected override void ClickBtnI(bool b)
        {
            // The two highlight toggles are exclusive: each turns the other effect off before
            // setting its own to b.
            SetMonoEnabled(_DianYuanEffect, false);
            SetMonoEnabled(_KaiGuanEffect, b);
        }

        protected override void ClickBtnII(bool b)
        {
            SetMonoEnabled(_KaiGuanEffect, false);
            SetMonoEnabled(_DianYuanEffect, b);
        }

        protected override void EvvetoVEvent(MsgBase msg)
        {
            // Only int messages update the index; any other message type leaves it unchanged.
            if (msg is MsgInt mi)
            {
                _Index = mi.Value;
            }
        }

        protected override void ClickOpen()
        {
            PlayAnim("open", 1f, PlayMode.StopSameLayer);
        }

        protected override void ClickClose()
        {
            PlayAnim("close", 1f, PlayMode.StopSameLayer);
            // The back clip follows the stored polarity: zhenBack when positive, fuBack when
            // negative.
            PlayAnim(_IsZheng ? "zhenBack" : "fuBack", 1f, PlayMode.StopSameLayer);
        }

        protected override void FinishAllDrag()
        {
            SwitchAppTxt(1);
        }

        protected override void OpenAnim()
        {
            PlayAnim("normal", 1f, PlayMode.StopSameLayer);
            base.OpenAnim();
        }
        #endregion

        #region 重写方法
        protected override void OnStart()
        {
            _KaiGuanEffect = this.FindChildT<HighlightEffect>("character/danzhakaiguan");
            _DianYuanEffect = this.FindChildT<HighlightEffect>("character/dianchihe");

            // open and close go on layer 2 and zhen and fu on layer 3, so a StopSameLayer play of
            // one pair does not stop the other.
            SetAnimLayer("open", 2);
            SetAnimLayer("close", 2);
            SetAnimLayer("zhen", 3);
            SetAnimLayer("fu", 3);
            AddAnimEndEvent("zhen", ZhenOrFu);
            AddAnimEndEvent("fu", ZhenOrFu);
            AddAnimEndEvent("close", Close);
            AddAnimEndEvent("open", Open);
            SetMonoEnabled(_KaiGuanEffect, false);
            SetMonoEnabled(_DianYuanEffect, false);
        }

        protected override void Destroy()
        {
            RemoveAnimAllEvent();
        }
        #endregion
    }
}
