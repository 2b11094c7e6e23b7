using System.Collections.Generic;
using UnityEngine;

namespace DRASALOR.Core
{
    /// <summary>
    /// 管理器单例基类
    /// <para>Holds the one instance of T and the message ids that monos registered with this
    /// manager; ProcessEvent hands a message to every mono registered for its id.</para>
    /// </summary>
    public abstract class MgrSingletonBase<T> : MonoBase where T : MgrSingletonBase<T>
    {
        private static T _Instance;

        /// <summary>
        /// Set in Awake. Before that, or when Awake order puts a caller first, the scene is searched
        /// once; it stays null (false) when no such manager exists.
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
        /// 消息ID对应的注册者
        /// </summary>
        private Dictionary<ushort, List<MonoBase>> _MsgDict = new Dictionary<ushort, List<MonoBase>>();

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
        /// 注册消息（同一个mono对同一个ID只注册一次）
        /// </summary>
        public void RegistMsg(MonoBase mono, params ushort[] msgs)
        {
            if (!mono || msgs.IsNullOrEmpty())
                return;
            for (int i = 0; i < msgs.Length; i++)
            {
                List<MonoBase> monos;
                if (!_MsgDict.TryGetValue(msgs[i], out monos))
                    _MsgDict.Add(msgs[i], monos = new List<MonoBase>());
                if (!monos.Contains(mono))
                    monos.Add(mono);
            }
        }

        /// <summary>
        /// 注销消息
        /// </summary>
        public void UnRegistMsg(MonoBase mono, params ushort[] msgs)
        {
            if (msgs.IsNullOrEmpty())
                return;
            for (int i = 0; i < msgs.Length; i++)
            {
                List<MonoBase> monos;
                if (_MsgDict.TryGetValue(msgs[i], out monos))
                {
                    monos.Remove(mono);
                    if (monos.Count == 0)
                        _MsgDict.Remove(msgs[i]);
                }
            }
        }

        /// <summary>
        /// 派发消息给注册了该ID的mono；没人注册的ID被丢弃
        /// </summary>
        public override void ProcessEvent(MsgBase msg)
        {
            List<MonoBase> monos;
            if (msg == null || !_MsgDict.TryGetValue(msg.MsgId, out monos))
                return;
            // A copy, so a handler may register or unregister while the message is handed out.
            MonoBase[] arr = monos.ToArray();
            for (int i = 0; i < arr.Length; i++)
            {
                if (arr[i])
                    arr[i].ProcessEvent(msg);
            }
        }
    }
}
