/*
 * Gives derived modules a de-duplicated list of message ids and passes registration,
 * unregistration and sending through AppMgr.Instance, doing nothing while no AppMgr instance
 * exists. Call Bind to collect ids, or BindAndRegist to collect them and then register this object
 * with every id gathered so far.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DRASALOR.Core
{
    /// <summary>
    /// msg通信基类
    /// </summary>
    public abstract class ApplicationBase : ModuleBase
    {
        protected void Bind(params ushort[] msgs) {
            if (msgs.IsNullOrEmpty()) {
                return;
            }
            var len = msgs.Length;
            if (m_MsgIds == null) {
                m_MsgIds = new List<ushort>(len);
            }
            for (int i = 0; i < len; i++)
            {
                // Contains is a linear scan of the list, so each new id is kept at most once and
                // the list stays in first-bound order.
                if (!m_MsgIds.Contains(msgs[i]))
                {
                    m_MsgIds.Add(msgs[i]);
                }
            }
        }

        protected void BindAndRegist(params ushort[] msgs) {
            Bind(msgs);
            // This passes the whole accumulated m_MsgIds, not only msgs, so ids bound by earlier
            // calls are sent to RegistMsg again.
            RegistSelf(this, m_MsgIds);
        }

        protected void RegistSelf(MonoBase mono, List<ushort> msgs) {
            if (AppMgr.Instance) {
                AppMgr.Instance.RegistMsg(mono, msgs.ToArray());
            }
        }


        protected void UnRegistSelf(MonoBase mono, List<ushort> msgs) {
            if (AppMgr.Instance) {
                AppMgr.Instance.UnRegistMsg(mono, msgs.ToArray());
            }
        }

        protected override void SendMsg(MsgBase msg) {
            if (AppMgr.Instance) {
                AppMgr.Instance.SendMsg(msg);
            }
        }
    }
}
