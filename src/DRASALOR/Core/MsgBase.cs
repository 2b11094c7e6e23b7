/*
 * Base message holding a ushort id that subclasses extend with payloads; the id also yields the
 * owning manager by rounding it down to a multiple of ProConst.MSG_SPAN.
 */
namespace DRASALOR.Core
{
    /// <summary>
    /// 消息控制器中会发送和处理的消息的基类 继而扩展各种附属消息类型
    /// </summary>
    public class MsgBase
    {
        protected ushort m_MsgId;

        public ushort MsgId { get { return m_MsgId; } }

        public ManagerID GetManagerID()
        {
            // Integer division then multiplication rounds down; e.g. if MSG_SPAN were 1000, id
            // 2345 would give 2000, which is cast to ManagerID.
            return (ManagerID)(m_MsgId / ProConst.MSG_SPAN * ProConst.MSG_SPAN);
        }

        public MsgBase()
        {
            m_MsgId = 0;
        }

        public MsgBase(ushort tmpMsg)
        {
            m_MsgId = tmpMsg;
        }
        /// <summary>
        /// 复用
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public MsgBase Changer(ushort id)
        {
            m_MsgId = id;
            return this;
        }
    }
}
