using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.Legacy
{
    /// <summary>
    /// 信息面板基类：steps through m_DetailsTxtArr with the left and right arrow buttons; each
    /// subclass sends the tag, animation or character messages of a step
    /// </summary>
    public abstract class LegacyTagInfoPanel : LegacyUIBase
    {
        /// <summary>
        /// One detail text per step, set in the inspector.
        /// </summary>
        [SerializeField]
        protected string[] m_DetailsTxtArr;

        /// <summary>
        /// 进度(当前第几步)
        /// </summary>
        protected int m_Progress;
        protected Selectable m_SwitchLBtn;
        protected Selectable m_SwitchRBtn;
        protected Text m_DetailsTxt;

        protected virtual void ClickLBtn() { }
        protected virtual void ClickRBtn() { }

        /// <summary>
        /// Back to step 0: the left arrow is disabled and the first text shown.
        /// </summary>
        protected void Init()
        {
            m_Progress = 0;
            SetInteractable(m_SwitchLBtn, false);
            SetDetailsTxt(0);
        }

        protected void SetDetailsTxt(int progress)
        {
            SetText(m_DetailsTxt, m_DetailsTxtArr, progress);
        }

        protected override void ResetPanel()
        {
            Init();
        }

        protected override void OnStart()
        {
            SetStrArrFirstLine(m_DetailsTxtArr);
            m_DetailsTxt = this.GetChildT<Text>("DetailsTxt", true);
            Button lBtn = this.GetChildT<Button>("SwitchLBtn", true);
            Button rBtn = this.GetChildT<Button>("SwitchRBtn", true);
            m_SwitchLBtn = lBtn;
            m_SwitchRBtn = rBtn;
            AddBtnClickEvent(lBtn, ClickLBtn);
            AddBtnClickEvent(rBtn, ClickRBtn);
            Init();
        }
    }
}
