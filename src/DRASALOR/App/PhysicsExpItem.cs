using DRASALOR.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.App
{
    /// <summary>
    /// 实验报告条目：one row of the lab report, with its number ("IndexTxt"), its text
    /// ("DetailTxt") and a done mark ("OverImg") shown once the experiment was done.
    /// </summary>
    public class PhysicsExpItem : MonoBase
    {
        protected Text m_IndexTxt;
        protected Text m_DetailTxt;
        protected Transform m_OverImg;

        /// <summary>
        /// True until the experiment of this row is reported done.
        /// </summary>
        public bool IsNew { get; protected set; } = true;

        public void Init()
        {
            IsNew = true;
            Find();
            SetObjActive(m_OverImg, false);
        }

        public void OnStart(string detail, bool hasSummary)
        {
            Find();
            if (m_DetailTxt) m_DetailTxt.text = detail;
            Init();
            SetIndex();
        }

        public void ExpOver()
        {
            IsNew = false;
            Find();
            SetObjActive(m_OverImg, true);
        }

        /// <summary>
        /// The number follows the row's place in the list, 1 for the top row.
        /// </summary>
        public void SetIndex()
        {
            Find();
            if (m_IndexTxt) m_IndexTxt.text = (Transform.GetSiblingIndex() + 1).ToString();
        }

        private void Find()
        {
            if (!m_IndexTxt) m_IndexTxt = GetAssignChildT<Text>("IndexTxt", false);
            if (!m_DetailTxt) m_DetailTxt = GetAssignChildT<Text>("DetailTxt", false);
            if (!m_OverImg) m_OverImg = GetAssignChild("OverImg");
        }
    }
}
