using UnityEngine;
using DRASALOR.Core;

namespace DRASALOR.Core
{
    /// <summary>
    /// 应用程序管理类
    /// </summary>
    public class AppMgr : MgrSingletonBase<AppMgr>
    {
        #region Function
        protected override void Awake()
        {
            base.Awake();
            // The message centre lives with the app manager (as the Legacy app manager adds its
            // managers) unless the scene has one.
            if (!MgrCenter.Instance) AddT<MgrCenter>(false);
        }

        public void SendMsg(MsgBase msg)
        {
            if (msg == null) { return; }
            // Manager ID 0 is an App message: it is processed here and never forwarded to
            // MgrCenter.
            if (msg.GetManagerID() == 0)        { this.ProcessEvent(msg); return; }     // 必须先处理一下App消息
            if (MgrSingletonBase<MgrCenter>.Instance) { MgrSingletonBase<MgrCenter>.Instance.SendMsg(msg); }
        }
        #endregion
    }
}
