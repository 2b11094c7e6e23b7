/*
 * Concrete message types built on MsgBase, each carrying a payload: an int, bool, float, string,
 * Vector2, Vector3, or one to three generic values. Each type has a parameterless constructor, an
 * id-plus-payload constructor, and two Changer overloads that overwrite the payload, and
 * optionally the id, on the same instance and return it. That lets one object be reused and set up
 * in a single chained expression. Payload setters are private, so callers change a message after
 * construction through Changer.
 */
#pragma warning disable 0414
using UnityEngine;

namespace DRASALOR.Core
{
    #region  消息的具体实现
    /// <summary>
    /// 消息 :整数
    /// </summary>
    public class MsgInt : MsgBase
    {
        /// <summary>
        /// Set only by a constructor or Changer; the parameterless constructor leaves it 0.
        /// </summary>
        public int Value { get; private set; }

        /// <summary>
        /// Leaves MsgId 0 through MsgBase() and Value 0; Changer(msgid, value) can fill both later.
        /// </summary>
        public MsgInt() { }

        public MsgInt(ushort msgid, int value) : base(msgid)
        {
            this.Value = value;
        }

        /// <summary>
        /// Replaces only the payload and keeps MsgId; since this same instance is returned, any
        /// code still holding the message sees the new value too.
        /// </summary>
        public MsgInt Changer(int value)
        {
            this.Value = value;
            return this;
        }

        /// <summary>
        /// Writes the protected m_MsgId directly because MsgId has no setter; e.g. new
        /// MsgInt().Changer(5, 3) gives MsgId 5 and Value 3.
        /// </summary>
        public MsgInt Changer(ushort msgid, int value)
        {
            m_MsgId = msgid;
            this.Value = value;
            return this;
        }
    }

    /// <summary>
    /// 消息 :开关
    /// </summary>
    public class MsgBool : MsgBase
    {
        /// <summary>
        /// False when built with the parameterless constructor.
        /// </summary>
        public bool Value { get; private set; }

        public MsgBool() { }

        public MsgBool(ushort msgid, bool value) : base(msgid)
        {
            this.Value = value;
        }

        public MsgBool Changer(bool value)
        {
            this.Value = value;
            return this;
        }

        /// <summary>
        /// Replaces id and flag in place and returns this instance, as MsgInt does.
        /// </summary>
        public MsgBool Changer(ushort msgid, bool value)
        {
            m_MsgId = msgid;
            this.Value = value;
            return this;
        }
    }

    /// <summary>
    /// 消息 :浮点数 
    /// </summary>
    public class MsgFloat : MsgBase
    {
        /// <summary>
        /// 0f when built with the parameterless constructor.
        /// </summary>
        public float Value { get; private set; }

        public MsgFloat() { }

        public MsgFloat(ushort msgid, float value) : base(msgid)
        {
            this.Value = value;
        }

        public MsgFloat Changer(float value)
        {
            this.Value = value; return this;
        }

        public MsgFloat Changer(ushort msgid, float value)
        {
            m_MsgId = msgid;
            this.Value = value;
            return this;
        }
    }

    /// <summary>
    /// 消息 :字符串
    /// </summary>
    public class MsgString : MsgBase
    {
        /// <summary>
        /// May hold null; nothing here checks the string.
        /// </summary>
        public string Value { get; private set; }

        public MsgString() { }

        public MsgString(ushort msgid, string value) : base(msgid)
        {
            this.Value = value;
        }

        public MsgString Changer(string value)
        {
            this.Value = value;
            return this;
        }

        /// <summary>
        /// Reuses the instance with a new id and text; the old string is simply dropped.
        /// </summary>
        public MsgString Changer(ushort msgid, string value)
        {
            m_MsgId = msgid;
            this.Value = value;
            return this;
        }
    }

    /// <summary>
    /// 消息 :2D矢量
    /// </summary>
    public class MsgVector2 : MsgBase
    {
        /// <summary>
        /// Vector2 is a struct, so the message keeps its own copy and later edits to the caller's
        /// variable do not reach it.
        /// </summary>
        public Vector2 Value { get; private set; }

        public MsgVector2() { }

        public MsgVector2(ushort msgid, Vector2 value) : base(msgid)
        {
            Value = value;
        }

        public MsgVector2 Changer(Vector2 value)
        {
            this.Value = value;
            return this;
        }

        public MsgVector2 Changer(ushort msgid, Vector2 value)
        {
            this.Value = value;
            m_MsgId = msgid;
            return this;
        }
    }

    /// <summary>
    /// 消息 :设置3D位置
    /// </summary>
    public class MsgVector3 : MsgBase
    {
        /// <summary>
        /// The payload is exposed as Pos, not Value as in the other single-value messages.
        /// </summary>
        public Vector3 Pos { get; private set; }

        public MsgVector3() { }

        public MsgVector3(ushort msgid, Vector3 pos) : base(msgid)
        {
            this.Pos = pos;
        }

        public MsgVector3 Changer(Vector3 pos)
        {
            this.Pos = pos;
            return this;
        }

        /// <summary>
        /// Sets Pos before the id; the order has no effect since both writes are plain field
        /// assignments.
        /// </summary>
        public MsgVector3 Changer(ushort msgid, Vector3 pos)
        {
            this.Pos = pos;
            m_MsgId = msgid;
            return this;
        }
    }

    /// <summary>
    /// 消息 :泛型参数  可用于任何情况
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class MsgParam<T> : MsgBase
    {
        /// <summary>
        /// 值 
        /// </summary>
        public T Value { get; private set; }

        /// <summary>
        /// 无参构造
        /// </summary>
        public MsgParam() { }

        /// <summary>
        /// 基础构造
        /// </summary>
        /// <param name="msgid"></param>
        /// <param name="value"></param>
        public MsgParam(ushort msgid, T value) : base(msgid)
        {
            // When T is a reference type only the reference is stored, so later changes to that
            // object are visible through Value.
            this.Value = value;
        }

        /// <summary>
        /// 复用
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public MsgParam<T> Changer(T value)
        {
            this.Value = value;
            return this;
        }

        /// <summary>
        /// 复用
        /// </summary>
        /// <param name="msgid"></param>
        /// <returns></returns>
        public MsgParam<T> Changer(ushort msgid, T value)
        {
            // Same in-place reuse as the other Changer overloads, with any T.
            this.Value = value;
            m_MsgId = msgid;
            return this;
        }
    }

    /// <summary>
    /// 消息 :泛型参数 X Y可用于任何情况（类型复合）
    /// </summary>
    /// <typeparam name="X"></typeparam>
    /// <typeparam name="Y"></typeparam>
    public class MsgParam<X, Y> : MsgBase
    {
        /// <summary>
        /// MsgParam&lt;X, Y&gt; is a separate type from MsgParam&lt;T&gt; despite the shared name;
        /// C# tells them apart by the number of type parameters.
        /// </summary>
        public X Value1 { get; private set; }

        // -------泛型参数Y-------
        public Y Value2 { get; private set; }


        public MsgParam() { }

        public MsgParam(ushort msgid, X value1, Y value2) : base(msgid)
        {
            this.Value1 = value1;
            this.Value2 = value2;
        }

        /// <summary>
        /// 复用
        /// </summary>
        /// <returns></returns>
        public MsgParam<X, Y> Changer(X value1, Y value2)
        {
            // Replaces both values together and keeps MsgId; no overload changes just one of them.
            this.Value1 = value1;
            this.Value2 = value2;
            return this;
        }

        public MsgParam<X, Y> Changer(ushort msgid, X value1, Y value2)
        {
            this.Value1 = value1;
            this.Value2 = value2;
            m_MsgId = msgid;
            return this;
        }
    }

    /// <summary>
    /// 消息 :泛型参数 X Y Z可用于任何情况（类型复合）
    /// </summary>
    /// <typeparam name="X"></typeparam>
    /// <typeparam name="Y"></typeparam>
    public class MsgParam<X, Y, Z> : MsgBase
    {
        /// <summary>
        /// X, Y and Z are independent, so a type may repeat, as in MsgParam&lt;int, int, float&gt;.
        /// </summary>
        public X Value1 { get; private set; }

        // -------泛型参数Y-------
        public Y Value2 { get; private set; }

        // -------泛型参数Z-------
        public Z Value3 { get; private set; }


        public MsgParam() { }

        public MsgParam(ushort msgid, X value1, Y value2, Z value3) : base(msgid)
        {
            this.Value1 = value1;
            this.Value2 = value2;
            this.Value3 = value3;
        }

        public MsgParam<X, Y, Z> Changer(X value1, Y value2, Z value3)
        {
            this.Value1 = value1;
            this.Value2 = value2;
            this.Value3 = value3;
            return this;
        }

        /// <summary>
        /// 复用
        /// </summary>
        /// <param name="msgid"></param>
        /// <returns></returns>
        public MsgParam<X, Y, Z> Changer(ushort msgid, X value1, Y value2, Z value3)
        {
            // All three values and the id are replaced, and this instance is returned for
            // chaining.
            this.Value1 = value1;
            this.Value2 = value2;
            this.Value3 = value3;
            m_MsgId = msgid;
            return this;
        }
    }
    #endregion
}
