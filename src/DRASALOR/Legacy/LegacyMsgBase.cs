/*
 * Defines the message objects passed around the program: a base carrying a ushort id, and one
 * subclass per payload type (int, bool, float, string, Vector2, Vector3). Each subclass has an
 * empty constructor, one taking an id and a value, and Changer overloads that overwrite the value,
 * or both id and value, in place, so one instance can carry successive messages.
 */
using UnityEngine;

namespace DRASALOR.Legacy
{
    /// <summary>
    /// 信息接口类，提供消息的基本功能
    /// </summary>
    public class LegacyMsgBase
    {
        /// <summary>
        /// 消息标记
        /// </summary>
        protected ushort m_MsgId;
        /// <summary>
        /// 获得消息标记
        /// </summary>
        public ushort MsgId { get { return m_MsgId; } }

        /// <summary>
        /// 返回当前信息段所属的manager
        /// </summary>
        /// <returns></returns>
        public LegacyManagerID GetManagerID()
        {
            // Integer division then multiplication rounds the id down to a multiple of MSG_SPAN,
            // so every id inside one span maps to the same manager: with a span of 100, id 257
            // gives 200. The enum cast does not check that the result names a defined member.
            return (LegacyManagerID)(m_MsgId / LegacyProConst.MSG_SPAN * LegacyProConst.MSG_SPAN);
        }

        /// <summary>
        /// Subclass empty constructors chain here, so id is 0 and the value keeps its type default,
        /// null for strings.
        /// </summary>
        public LegacyMsgBase()
        {
            m_MsgId = 0;
        }
        public LegacyMsgBase(ushort tmpMsg)
        {
            m_MsgId = tmpMsg;
        }
        /// <summary>
        /// Changes only the id; the payload is kept.
        /// </summary>
        public void Changer(ushort id)
        {
            m_MsgId = id;
        }
    }

    public class LegacyMsgInt : LegacyMsgBase
    {
        private int _Value;
        /// <summary>
        /// 消息内容
        /// </summary>
        public int Value { get { return _Value; } }
        public LegacyMsgInt()
        {
        }

        public LegacyMsgInt(ushort msgid, int value) : base(msgid)
        {
            _Value = value;
        }

        /// <summary>
        /// C# prefers an applicable method from the most derived class, so a ushort argument
        /// through a LegacyMsgInt reference lands here and sets the value, not the id; go through a
        /// LegacyMsgBase reference to change only the id.
        /// </summary>
        public void Changer(int value)
        {
            _Value = value;
        }

        public void Changer(ushort msgid, int value)
        {
            m_MsgId = msgid;
            _Value = value;
        }
    }

    public class LegacyMsgBool : LegacyMsgBase
    {
        private bool _Value;
        /// <summary>
        /// 消息内容
        /// </summary>
        public bool Value { get { return _Value; } }

        public LegacyMsgBool()
        {
        }

        public LegacyMsgBool(ushort msgid, bool value) : base(msgid)
        {
            _Value = value;
        }

        public void Changer(bool value)
        {
            _Value = value;
        }

        public void Changer(ushort msgid, bool value)
        {
            m_MsgId = msgid;
            _Value = value;
        }
    }


    public class LegacyMsgFloat : LegacyMsgBase
    {
        private float _Value;
        /// <summary>
        /// 消息内容
        /// </summary>
        public float Value { get { return _Value; } }

        public LegacyMsgFloat()
        {
        }

        public LegacyMsgFloat(ushort msgid, float value) : base(msgid)
        {
            _Value = value;
        }

        /// <summary>
        /// The same rule applies: ushort converts implicitly to float, so a lone ushort argument
        /// sets the value.
        /// </summary>
        public void Changer(float value)
        {
            _Value = value;
        }

        public void Changer(ushort msgid, float value)
        {
            m_MsgId = msgid;
            _Value = value;
        }
    }

    public class LegacyMsgString : LegacyMsgBase
    {
        private string _Value;
        /// <summary>
        /// 消息内容
        /// </summary>
        public string Value { get { return _Value; } }
        public LegacyMsgString()
        {
        }

        public LegacyMsgString(ushort msgid, string value) : base(msgid)
        {
            _Value = value;
        }

        public void Changer(string value)
        {
            _Value = value;
        }

        public void Changer(ushort msgid, string value)
        {
            m_MsgId = msgid;
            _Value = value;
        }

    }

    public class LegacyMsgVector2 : LegacyMsgBase
    {
        private Vector2 _Value;
        /// <summary>
        /// 消息内容
        /// </summary>
        public Vector2 Value { get { return _Value; } }

        public LegacyMsgVector2()
        {
        }

        public LegacyMsgVector2(ushort msgid, Vector2 value) : base(msgid)
        {
            _Value = value;
        }

        public void Changer(Vector2 value)
        {
            _Value = value;
        }

        /// <summary>
        /// Sets the value before the id; both are plain field writes, so the order has no effect.
        /// </summary>
        public void Changer(ushort msgid, Vector2 value)
        {
            _Value = value;
            m_MsgId = msgid;
        }

    }

    public partial class LegacyMsgVector3 : LegacyMsgBase
    {
        /// <summary>
        /// Unlike the other payload types, the value is exposed as Pos.
        /// </summary>
        private Vector3 _Pos;

        public Vector3 Pos { get { return _Pos; } }

        public LegacyMsgVector3()
        {
        }

        public LegacyMsgVector3(ushort msgid, Vector3 pos) : base(msgid)
        {
            _Pos = pos;
        }

        public void Changer(Vector3 pos)
        {
            _Pos = pos;
        }

        public void Changer(ushort msgid, Vector3 pos)
        {
            _Pos = pos;
            m_MsgId = msgid;
        }

    }
}
