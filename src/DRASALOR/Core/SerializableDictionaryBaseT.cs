/*
 * Wraps a private Dictionary and sends every IDictionary member straight to it, so lookups, adds
 * and removals behave exactly as Dictionary's do. Subclasses add one thing: GetValue and SetValue,
 * which read and write the value at one index of a TValueStorage array.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DRASALOR.Core
{
    /// <summary>
    /// 序列化 可序列化的字典基础类（泛型）
    /// <para>A dictionary whose subclasses say how a value sits in its storage slot
    /// (GetValue/SetValue), for Unity's key and value arrays.</para>
    /// </summary>
    public abstract class SerializableDictionaryBase<TKey, TValue, TValueStorage> : SerializableDictionaryBase, IDictionary<TKey, TValue>
    {
        /// <summary>
        /// Holds every entry. A missing key makes the getter throw KeyNotFoundException, a
        /// duplicate key makes Add throw ArgumentException, and a null key throws
        /// ArgumentNullException.
        /// </summary>
        private Dictionary<TKey, TValue> m_Dict;

        public SerializableDictionaryBase() { m_Dict = new Dictionary<TKey, TValue>(); }
        /// <summary>
        /// Copies the entries of the given dictionary, so later changes to either one do not reach
        /// the other.
        /// </summary>
        public SerializableDictionaryBase(IDictionary<TKey, TValue> dict) { m_Dict = new Dictionary<TKey, TValue>(dict); }
        protected SerializableDictionaryBase(SerializationInfo info, StreamingContext context) { m_Dict = new Dictionary<TKey, TValue>(info, context); }

        /// <summary>
        /// Subclasses define how value i is taken from, and put into, a storage array, for example
        /// when the value type needs a wrapper slot.
        /// </summary>
        protected abstract TValue GetValue(TValueStorage[] storage, int i);
        protected abstract void SetValue(TValueStorage[] storage, int i, TValue value);

        /// <summary>
        /// The setter adds the key or overwrites its value. The getter throws when the key is
        /// missing, so use TryGetValue when the key may be absent.
        /// </summary>
        public TValue this[TKey key] { get { return m_Dict[key]; } set { m_Dict[key] = value; } }
        public ICollection<TKey> Keys { get { return m_Dict.Keys; } }
        public ICollection<TValue> Values { get { return m_Dict.Values; } }
        public int Count { get { return m_Dict.Count; } }
        public bool IsReadOnly { get { return false; } }
        public void Add(TKey key, TValue value) { m_Dict.Add(key, value); }
        public void Add(KeyValuePair<TKey, TValue> item) { m_Dict.Add(item.Key, item.Value); }
        public void Clear() { m_Dict.Clear(); }
        /// <summary>
        /// Dictionary implements the pair overloads only explicitly, hence the cast. They match the
        /// key and also the value, compared with the default equality comparer.
        /// </summary>
        public bool Contains(KeyValuePair<TKey, TValue> item) { return ((ICollection<KeyValuePair<TKey, TValue>>)m_Dict).Contains(item); }
        public bool ContainsKey(TKey key) { return m_Dict.ContainsKey(key); }
        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex) { ((ICollection<KeyValuePair<TKey, TValue>>)m_Dict).CopyTo(array, arrayIndex); }
        public bool Remove(TKey key) { return m_Dict.Remove(key); }
        /// <summary>
        /// Removes the entry only when the stored value also equals item.Value. If the key matches
        /// but the value differs, nothing is removed and the result is false.
        /// </summary>
        public bool Remove(KeyValuePair<TKey, TValue> item) { return ((ICollection<KeyValuePair<TKey, TValue>>)m_Dict).Remove(item); }
        public bool TryGetValue(TKey key, out TValue value) { return m_Dict.TryGetValue(key, out value); }
        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator() { return m_Dict.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return m_Dict.GetEnumerator(); }
    }
}
