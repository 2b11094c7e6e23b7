namespace DRASALOR.Core
{
    /// <summary>
    /// 消息中心
    /// <para>Routes a message to the manager of its id block (id / 3000 * 3000): 0 App, 3000 UI,
    /// 6000 Character. Ids of other blocks, or of a manager that is missing, are dropped.</para>
    /// </summary>
    public class MgrCenter : MgrSingletonBase<MgrCenter>
    {
        public void SendMsg(MsgBase msg)
        {
            if (msg == null) return;
            switch (msg.GetManagerID())
            {
                case ManagerID.AppMgr:
                    if (AppMgr.Instance) AppMgr.Instance.ProcessEvent(msg);
                    break;
                case ManagerID.UIMgr:
                    if (UIMgr.Instance) UIMgr.Instance.ProcessEvent(msg);
                    break;
                case ManagerID.CharacterMgr:
                    if (CharacterMgr.Instance) CharacterMgr.Instance.ProcessEvent(msg);
                    break;
            }
        }
    }
}
