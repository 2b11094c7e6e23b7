/*
 * Shows a pop-up panel whose tip text is picked by an int index from m_TextData.OtherTxtArr, and
 * scales it in with an overshoot when opened. OpenPanel can run before Unity's Start, so a flag
 * keeps Start from hiding a panel that is already open. While registered, message 3006 carries a
 * new index for the tip text. The Again button sends 6013 and closes at once, while the Close
 * button shrinks the panel first and then sends 6072.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine.UI;

namespace DRASALOR.App
{
    public class PhysicsAchievementPanel : PhysicsUIBase
    {
        protected Text m_TipTxt;
        /// <summary>
        /// Set by OpenPanel; Start hides the panel unless this is true.
        /// </summary>
        private bool m_OpenedBeforeStart;

        public override void OpenPanel(params object[] objs)
        {
            // OpenPanel may run before Start has looked up the text, so it is fetched here if
            // missing.
            if (!m_TipTxt)
            {
                m_TipTxt = this.GetAssignChildT<Text>("TipTxt", true);
            }
            if (!objs.IsNullOrEmpty())
            {
                // Only the first argument is used, converted to int as the index into OtherTxtArr.
                SetText(m_TipTxt, m_TextData.OtherTxtArr, objs[0].ChangeType<int>());
            }
            m_OpenedBeforeStart = true;
            SetActive(true);
            // Starting from zero scale lets the tween grow the panel to full size.
            SetScale(UnityEngine.Vector3.zero);
            DOScale(1f, m_OpenDuration, 0f).SetEase(Ease.OutBack);
        }

        protected override void OnAwake()
        {
            BindAndRegist(new ushort[] { 3006 });
        }

        public override void ProcessEvent(MsgBase msg)
        {
            switch (msg.MsgId)
            {
                case 3006:
                    SetText(m_TipTxt, m_TextData.OtherTxtArr, ((MsgInt)msg).Value);
                    break;
            }
        }
        #region Private Methods

        protected override void Start()
        {
            m_TipTxt = this.GetAssignChildT<Text>("TipTxt", true);
            AddBtnClickEvent( "AgainBtn", ClickAgain);
            AddBtnClickEvent( "CloseBtn", ClickClose);

            if (!m_OpenedBeforeStart)
            {
                SetActive(false);
            }
        }

        protected virtual void ClickAgain()
        {
            SendMsg(6013);
            ClosePanel();
        }

        protected virtual void ClickClose()
        {
            // The notify and close steps wait in OnComplete until the shrink tween has finished.
            DOScale(0f, m_OpenDuration, 0f).OnComplete(() =>
            {
                SendMsg(6072);
                ClosePanel();
            }).SetEase(Ease.InBack);
        }

        #endregion
    }
}
