/*
 * Adds an optional tip text, found as "TipTxt", which is hidden unless this is the first entry
 * into the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using DRASALOR.Core;

namespace DRASALOR.App
{
    public abstract class CommonShowUIBase : CommonUIBase
    {
        [Tooltip("是否显示提示信息")]
        [SerializeField]
        protected bool m_IsShowTip = true;

        protected Text m_TipTxt;

        protected override void Start()
        {
            if (m_IsShowTip)
            {
                m_TipTxt = this.GetAssignChildT<Text>("TipTxt");
                if (!IsFirstEnterScene)
                {
                    SetObjActive(m_TipTxt, false);
                }
            }

            // Called last, so m_TipTxt is already set when base.Start runs the OnStart hook.
            base.Start();
        }
    }
}
