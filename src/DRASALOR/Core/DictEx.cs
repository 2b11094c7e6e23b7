/*
 * Null-safe Dictionary helpers that match the array ones: emptiness and index checks, guarded add
 * and remove that return the dictionary for chaining, key-value iteration, and a braced string
 * dump. Add and remove change the given dictionary in place. For a null dictionary or null
 * arguments they return null instead of throwing.
 */
using System.Collections.Generic;
using System.Text;
using System;

namespace DRASALOR.Core
{
    public static class DictEx
    {
        public static bool IsNullOrEmpty<T, V>(this Dictionary<T, V> dict)
        {
            return dict == null || !(dict.Count > 0);
        }

        public static bool IsIndexOutOfBounds<T, V>(this Dictionary<T, V> dict, int index)
        {
            // Compares the index only with Count, giving true when it lies outside 0 to Count-1.
            // An empty dictionary counts every index as outside.
            return dict.IsNullOrEmpty() || index < 0 || index > dict.Count - 1;
        }

        public static Dictionary<T, V> AddT<T, V>(this Dictionary<T, V> dict, T t, V v)
        {
            // A null dictionary, key or value returns null. An existing key keeps its old value,
            // so a duplicate add is ignored and still returns the dictionary.
            if (dict == null || t == null || v == null)
                return null;

            if (!dict.ContainsKey(t))
                dict.Add(t, v);
            return dict;
        }

        public static Dictionary<T, V> RemoveT<T, V>(this Dictionary<T, V> dict, T t)
        {
            // An empty dictionary returns null, while a missing key returns the dictionary
            // unchanged.
            if (dict.IsNullOrEmpty() || t == null) 
                return null;

            if (dict.ContainsKey(t))
                dict.Remove(t);
            return dict;
        }

        public static Dictionary<K, V> ForEach<K, V>(this Dictionary<K, V> dict, Action<K, V> action)
        {
            if (dict.IsNullOrEmpty())
                return null;

            var enumerator = dict.GetEnumerator();
            // The action must not add or remove entries, because Dictionary's enumerator throws if
            // the collection changes during the walk.
            while (enumerator.MoveNext())
            {
                KeyValuePair<K, V> current = enumerator.Current;
                action(current.Key, current.Value);
            }
            enumerator.Dispose();
            return dict;
        }

        public static string ConvertString<K, V>(this Dictionary<K, V> dict)
        {
            if (dict == null)
                return "null";

            if (dict.Count <= 0)
                return "{}";

            StringBuilder sb = new StringBuilder();
            sb.Append("{ ");
            var enumerator = dict.GetEnumerator();
            while (enumerator.MoveNext())
            {
                sb.Append(enumerator.Current.Key.ToString());
                sb.Append("=");
                sb.Append(enumerator.Current.Value.ToString());
                sb.Append(", ");
            }
            // Removes the ", " left after the last pair, so two entries print as "{ a=1, b=2 }".
            sb.Remove(sb.Length - 2, 2);
            sb.Append(" }");
            return sb.ToString();
        }
    }
}
