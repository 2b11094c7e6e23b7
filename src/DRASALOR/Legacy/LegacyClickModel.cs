/*
 * Sends message 6024 carrying id when this collider is pressed and released as a click, unless the
 * pointer is over a UI element. Awake creates the int message that the send uses.
 */
using UnityEngine;
using DRASALOR.Core;

namespace DRASALOR.Legacy
{
    /// <summary>
    /// 子物体模型点击
    /// </summary>
    public class LegacyClickModel : LegacyApplicationBase
    {
        /// <summary>
        /// 子物体的Model_Id
        /// </summary>
        public int id;

        private void Awake()
        {
            m_MsgI = new LegacyMsgInt();
        }

        void OnMouseUpAsButton()
        {
            if (!UITool.IsPointerOverUIObject())
            {
                SendIntMsg(6024, id);
            }
        }
    }
}
