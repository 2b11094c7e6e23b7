/*
 * Declares an empty Storage marker base and a protected HashSet subclass that only forwards the
 * default and serialization constructors of System.Collections.Generic.HashSet.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DRASALOR.Core
{
    /// <summary>
    /// 可序列化的哈希集
    /// </summary>
    public abstract class SerializableHashSetBase
    {
        public abstract class Storage
        {

        }

        protected class HashSet<TValue> : System.Collections.Generic.HashSet<TValue>
        {
            public HashSet(){}
            public HashSet(SerializationInfo info, StreamingContext context) : base(info, context)
            {
            }
        }
    }
}
