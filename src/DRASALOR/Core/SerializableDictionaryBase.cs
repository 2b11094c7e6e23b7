/*
 * The two SerializableDictionary classes differ only in how a value is read from and written to
 * slot i of a storage array, through their GetValue and SetValue overrides. The two-parameter form
 * stores TValue itself, while the three-parameter form wraps each value in a TValueStorage object
 * whose data field holds it. Storage and Storage<T> give such wrappers a common base, and the
 * nested protected Dictionary forwards the constructors of System.Collections.Generic.Dictionary,
 * including the serialization one.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DRASALOR.Core
{
    /// <summary>
    /// 序列化 可序列化的字典基础类
    /// </summary>
    public abstract class SerializableDictionaryBase
    {
        /// <summary>
        /// Empty non-generic base so wrappers for any value type share one type.
        /// </summary>
        public abstract class Storage
        {
        }
        /// <summary>
        /// Inside SerializableDictionaryBase and types nested in or derived from it, the name
        /// Dictionary refers to this subclass, which only forwards constructors.
        /// </summary>
        protected class Dictionary<TKey, TValue> : System.Collections.Generic.Dictionary<TKey, TValue>
        {
            public Dictionary() { }
            public Dictionary(IDictionary<TKey, TValue> dict) : base(dict) { }
            /// <summary>
            /// Forwards the constructor that runtime deserialization of a Dictionary calls.
            /// </summary>
            public Dictionary(SerializationInfo info, StreamingContext context) : base(info, context) { }
        }
    }


    /// <summary>
    /// 序列化 可序列化的字典类的数据域
    /// </summary>
    public static class SerializableDictionary
    {
        public class Storage<T> : SerializableDictionaryBase.Storage
        {
            /// <summary>
            /// Public field so the engine's serializer writes it; it holds the wrapped value.
            /// </summary>
            public T data;
        }
    }

    /// <summary>
    /// 序列化 可序列化的字典类
    /// </summary>
    /// <typeparam name="TKey"></typeparam>
    /// <typeparam name="TValue"></typeparam>
    public class SerializableDictionary<TKey, TValue> : SerializableDictionaryBase<TKey, TValue, TValue>
    {
        public SerializableDictionary() { }
        public SerializableDictionary(IDictionary<TKey, TValue> dict) : base(dict) { }
        protected SerializableDictionary(SerializationInfo info, StreamingContext context) : base(info, context) { }
        protected override TValue GetValue(TValue[] storage, int i)
        {
            // Values sit in the array as they are, so here the storage type is TValue itself.
            return storage[i];
        }
        protected override void SetValue(TValue[] storage, int i, TValue value)
        {
            storage[i] = value;
        }
    }

    /// <summary>
    /// 序列化 可序列化的字典类
    /// </summary>
    /// <typeparam name="TKey">Unity can not Serialized TKey</typeparam>
    /// <typeparam name="TValue">Unity can not Serialized TValue</typeparam>
    /// <typeparam name="TValueStorage"></typeparam>
    public class SerializableDictionary<TKey, TValue, TValueStorage> : SerializableDictionaryBase<TKey, TValue, TValueStorage> where TValueStorage : SerializableDictionary.Storage<TValue>, new()
    {
        public SerializableDictionary() { }
        public SerializableDictionary(IDictionary<TKey, TValue> dict) : base(dict) { }
        protected SerializableDictionary(SerializationInfo info, StreamingContext context) : base(info, context) { }
        protected override TValue GetValue(TValueStorage[] storage, int i)
        {
            // Slot i must already hold a wrapper, as written by SetValue.
            return storage[i].data;
        }
        protected override void SetValue(TValueStorage[] storage, int i, TValue value)
        {
            // Allocates a new wrapper on every write rather than updating storage[i].data, so an
            // empty slot needs no special handling.
            storage[i] = new TValueStorage() { data = value };
        }
    }
}
