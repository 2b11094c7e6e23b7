using UnityEngine.UI;

namespace DRASALOR.Legacy
{
    /// <summary>
    /// 主面板：holds the reset button; a click resets the lesson (ClickInit, per app). The operate,
    /// pack and feature buttons, where the lesson has them, send the character its step.
    /// </summary>
    public class LegacyMainPanel : LegacyUIBase
    {
        private const ushort ClickFeatureMsgId = 6014;
        private const ushort ClickOperateMsgId = 6029;
        private const ushort ClickPackMsgId = 6030;

        protected Button m_InitBtn;

        /// <summary>
        /// 重置：closes every panel and resets the character, then opens the introduce panel again.
        /// </summary>
        protected virtual void ClickInit()
        {
            CloseAllPanel();
            InitCharacter(LegacyCharacterName.Character);
            OpenPanel(LegacyUIPanelName.IntroducePanel);
            SetObjActive(m_InitBtn, false);
        }

        /// <summary>
        /// 操作：the character gets ready to be operated and the operate panel opens.
        /// </summary>
        protected virtual void ClickOperate()
        {
            SendMsg(ClickOperateMsgId);
            OpenPanel(LegacyUIPanelName.OperatePanel);
        }

        /// <summary>
        /// 拆解：the character plays its pack step and the pack panel opens.
        /// </summary>
        protected virtual void ClickPack()
        {
            SendMsg(ClickPackMsgId);
            OpenPanel(LegacyUIPanelName.PackPanel);
        }

        /// <summary>
        /// 特征：the character shows its feature step.
        /// </summary>
        protected virtual void ClickFeature()
        {
            SendMsg(ClickFeatureMsgId);
        }

        protected override void Start()
        {
            base.Start();
            // The main panel stays up when CloseAllPanel closes the lesson's panels.
            m_IsFixed = true;
            m_InitBtn = this.GetChildT<Button>("InitBtn", true);
            AddBtnClickEvent(m_InitBtn, ClickInit);
            AddBtnClickEvent(LegacyUIName.BTN_OPERATE, ClickOperate);
            AddBtnClickEvent(LegacyUIName.BTN_PACK, ClickPack);
            AddBtnClickEvent(LegacyUIName.BTN_FEATURE, ClickFeature);
        }
    }
}
