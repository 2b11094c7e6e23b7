using System.Collections.Generic;
using UnityEngine;

namespace DRASALOR.Legacy
{
    /// <summary>
    /// msg通信基类：registers with and sends through LegacyAppMgr
    /// </summary>
    public abstract class LegacyApplicationBase : LegacyModuleBase
    {
        protected void RegistSelf(LegacyMonoBase mono, List<ushort> msgs)
        {
            // Without an app manager, registering and sending do nothing and give no error.
            if (LegacyAppMgr.Instance && msgs != null)
                LegacyAppMgr.Instance.RegistMsg(mono, msgs.ToArray());
        }

        protected void UnRegistSelf(LegacyMonoBase mono, List<ushort> msgs)
        {
            if (LegacyAppMgr.Instance && msgs != null)
                LegacyAppMgr.Instance.UnRegistMsg(mono, msgs.ToArray());
        }

        /// <summary>
        /// 显示第id个标签 (the tag panel listens to 3010, as LegacyCharacterBase.SwitchTagSeq sends it)
        /// </summary>
        protected void ShowTagSeq(int id)
        {
            if (m_MsgI == null) m_MsgI = new LegacyMsgInt();
            SendIntMsg(3010, id);
        }

        protected override void SendMsg(LegacyMsgBase msg)
        {
            if (LegacyAppMgr.Instance)
                LegacyAppMgr.Instance.SendMsg(msg);
        }
    }
}
