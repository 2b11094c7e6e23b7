/*
 * Routes messages between managers. On Awake it calls AddT for the character and UI manager types.
 * SendMsg then hands each message to the manager its ID names, but only if that manager's instance
 * exists.
 */
using UnityEngine;
using DRASALOR.Core;

namespace DRASALOR.Legacy
{
    /// <summary>
    /// 应用管理器
    /// </summary>
    [ExecutionOrder(-665)] //-665
    public class LegacyAppMgr : LegacyManagerSingletonBase<LegacyAppMgr>
    {
        protected override void Awake()
        {
            base.Awake();

            AddT<LegacyCharacterMgr>(false);
            AddT<LegacyUIMgr>(false);
        }

        /// <summary>
        /// 往总管理器派发事件
        /// </summary>
        public void SendMsg(LegacyMsgBase msg)
        {
            LegacyManagerID managerID = msg.GetManagerID();

            switch (managerID)
            {
                case LegacyManagerID.CharactorMgr:
                    if (LegacyManagerSingletonBase<LegacyCharacterMgr>.Instance)
                    {
                        LegacyManagerSingletonBase<LegacyCharacterMgr>.Instance.SendMsg(msg);
                    }
                    break;
                case LegacyManagerID.UIMgr:
                    if (LegacyManagerSingletonBase<LegacyUIMgr>.Instance)
                    {
                        LegacyManagerSingletonBase<LegacyUIMgr>.Instance.SendMsg(msg);
                    }
                    break;
                // Other IDs, such as SceneMgr or AudioMgr, are dropped here. The character and UI
                // managers pass those IDs up, so forwarding stops here instead of bouncing back
                // down.
                default:
                    break;
            }
        }
    }
}
