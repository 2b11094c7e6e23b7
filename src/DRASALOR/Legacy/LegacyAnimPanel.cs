/*
 * Listens for messages 3012 and 3013. For each one it tells every LegacyMeshAnim in meshAnim
 * whether its id equals the received value, walking the array forward for 3012 and backward for
 * 3013. Start calls OnStart on every entry and caches the count that InitPanel and both switch
 * methods loop over. A received value that matches no id, such as the -1 the info panels send for
 * filtered indexes, passes false to every entry.
 */
namespace DRASALOR.Legacy
{
    public class LegacyAnimPanel : LegacyUIBase
    {
        public LegacyMeshAnim[] meshAnim;
        /// <summary>
        /// Set in Start. Until then it is 0, and the loops in InitPanel and in the switch methods
        /// do nothing.
        /// </summary>
        protected int m_Len = 0;
        #region 重写
        protected override void Awake()
        {
            m_IsFixed = true;
            if (LegacyUIMgr.Instance)
            {
                LegacyUIMgr.Instance.AddPanel(name, this);
            }
            // Subscribes to the forward and backward step messages that ProcessEvent dispatches.
            m_MsgIds = new System.Collections.Generic.List<ushort>(2) { LegacyMsgId.MSGID_3012, LegacyMsgId.MSGID_3013 };
            RegistSelf(this, m_MsgIds);
        }

        protected override void Start()
        {
            if (meshAnim != null && meshAnim.Length > 0)
            {
                m_Len = meshAnim.Length;
                for (int i = 0; i < m_Len; i++)
                {
                    meshAnim[i].OnStart();
                }
            }
        }

        public override void ProcessEvent(LegacyMsgBase msg)
        {
            switch (msg.MsgId)
            {
                case LegacyMsgId.MSGID_3012:
                    SwitchAnimSeq(((LegacyMsgInt)msg).Value);
                    break;
                case LegacyMsgId.MSGID_3013:
                    SwitchAnimBack(((LegacyMsgInt)msg).Value);
                    break;
                default:
                    break;
            }
        }

        public override void InitPanel()
        {
            if (meshAnim != null && meshAnim.Length > 0)
            {
                for (int i = 0; i < m_Len; i++)
                {
                    meshAnim[i].Init();
                }
            }
        }
        #endregion


        /// <summary>
        /// 顺序执行动画
        /// </summary>
        /// <param name="tagId"></param>
        protected virtual void SwitchAnimSeq(int tagId)
        {
            if (meshAnim != null && meshAnim.Length > 0)
            {
                for (int i = 0; i < m_Len; i++)
                {
                    meshAnim[i].PlayAnim(meshAnim[i].id == tagId);
                }
            }
        }

        /// <summary>
        /// 逆序执行动画
        /// </summary>
        /// <param name="tagId"></param>
        protected virtual void SwitchAnimBack(int tagId)
        {
            if(meshAnim != null && meshAnim.Length > 0)
            {
                // Walks in reverse order, so entries later in the array receive PlayAnim first
                // when stepping back.
                for (int i = m_Len - 1; i >= 0; i--)
                {
                    meshAnim[i].PlayAnim(meshAnim[i].id == tagId);
                }
            }
        }
    }
}
