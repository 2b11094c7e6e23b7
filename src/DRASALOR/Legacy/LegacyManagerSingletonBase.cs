using System.Collections.Generic;
using UnityEngine;

namespace DRASALOR.Legacy
{
    /// <summary>
    /// 管理器单例基类
    /// <para>Holds the one instance of T and, per message id, a chain of the monos registered for
    /// it; ProcessEvent hands a message to every mono in the chain of its id.</para>
    /// </summary>
    public abstract class LegacyManagerSingletonBase<T> : LegacyMonoBase where T : LegacyManagerSingletonBase<T>
    {
        private static T _Instance;

        /// <summary>
        /// Set in Awake. Before that the scene is searched once; it stays null (false) when no such
        /// manager exists.
        /// </summary>
        public static T Instance
        {
            get
            {
                if (!_Instance)
                    _Instance = FindObjectOfType<T>();
                return _Instance;
            }
        }

        /// <summary>
        /// 消息ID对应的注册者链表
        /// </summary>
        private Dictionary<ushort, LegacyEventNode> _NodeDict = new Dictionary<ushort, LegacyEventNode>();

        protected virtual void Awake()
        {
            if (!_Instance || _Instance == this)
                _Instance = this as T;
        }

        protected virtual void OnDestroy()
        {
            if (_Instance == this)
                _Instance = null;
        }

        /// <summary>
        /// 注册消息（同一个mono对同一个ID只注册一次，新注册者接在链尾）
        /// </summary>
        public void RegistMsg(LegacyMonoBase mono, params ushort[] msgs)
        {
            if (!mono || msgs == null)
                return;
            for (int i = 0; i < msgs.Length; i++)
            {
                LegacyEventNode node;
                if (!_NodeDict.TryGetValue(msgs[i], out node))
                {
                    _NodeDict.Add(msgs[i], new LegacyEventNode(mono));
                    continue;
                }
                while (node.data != mono && node.next != null)
                    node = node.next;
                if (node.data != mono)
                    node.next = new LegacyEventNode(mono);
            }
        }

        /// <summary>
        /// 注销消息
        /// </summary>
        public void UnRegistMsg(LegacyMonoBase mono, params ushort[] msgs)
        {
            if (msgs == null)
                return;
            for (int i = 0; i < msgs.Length; i++)
            {
                LegacyEventNode node;
                if (!_NodeDict.TryGetValue(msgs[i], out node))
                    continue;
                if (node.data == mono)
                {
                    if (node.next == null)
                        _NodeDict.Remove(msgs[i]);
                    else
                        _NodeDict[msgs[i]] = node.next;
                    continue;
                }
                while (node.next != null && node.next.data != mono)
                    node = node.next;
                if (node.next != null)
                    node.next = node.next.next;
            }
        }

        /// <summary>
        /// 派发消息给注册了该ID的mono；没人注册的ID被丢弃
        /// </summary>
        public override void ProcessEvent(LegacyMsgBase msg)
        {
            LegacyEventNode node;
            if (msg == null || !_NodeDict.TryGetValue(msg.MsgId, out node))
                return;
            // A copy of the chain, so a handler may register or unregister while the message is
            // handed out.
            List<LegacyMonoBase> monos = new List<LegacyMonoBase>();
            for (; node != null; node = node.next)
                monos.Add(node.data);
            for (int i = 0; i < monos.Count; i++)
            {
                if (monos[i])
                    monos[i].ProcessEvent(msg);
            }
        }
    }
}
