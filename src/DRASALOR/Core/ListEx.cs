/*
 * Extension helpers on List<T> that treat a null list like an empty one: getters and removers then
 * return default(T), while mutating helpers return null, and otherwise each hands back the same
 * list instance so calls can chain. IsNullOrEmpty is the shared guard most other members call
 * first. AddT and RemoveT keep the list free of repeats unless AddT is asked to allow them.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace DRASALOR.Core
{
    public static class ListEx
    {
        public static bool IsNullOrEmpty<T>(this List<T> list)
        {
            // True when the list is null or has no items.
            return list == null || (!(list.Count > 0));
        }

        public static bool IsIndexOutOfBounds<T>(this List<T> list, int index)
        {
            // Valid indices run from 0 to Count-1, so a list of 3 accepts 0, 1 and 2 and rejects
            // -1 and 3; a null or empty list rejects every index.
            return list.IsNullOrEmpty() || index < 0 || index > list.Count - 1;
        }

        public static T GetRandom<T>(this List<T> list)
        {
            if (list.IsNullOrEmpty()) return default(T);
            // Unity's integer Range excludes its upper bound, so a Count of 4 picks an index from
            // 0 to 3.
            return list[UnityEngine.Random.Range(0, list.Count)];
        }

        /// <summary>
        /// Returns null when the list is null or t.IsNullOrEmpty() holds. With isRepeat the whole
        /// array is appended as is; otherwise each item is added only if not already present, which
        /// also collapses repeats inside t, so adding [1, 1, 2] to an empty list gives [1, 2].
        /// </summary>
        public static List<T> AddT<T>(this List<T> list, T[] t, bool isRepeat = false)
        {
            if (list == null || t.IsNullOrEmpty()) return null;
            if (isRepeat) list.AddRange(t);
            else for (int i = 0; i < t.Length; i++)
                    if (!list.Contains(t[i]))
                        list.Add(t[i]);
            return list;
        }

        public static List<T> AddT<T>(this List<T> list, T t)
        {
            // A null list or null item gives null; an item already present leaves the list
            // unchanged.
            if (list == null || t == null) return null;
            if (!list.Contains(t)) list.Add(t);
            return list;
        }

        public static List<T> RemoveT<T>(this List<T> list, T t)
        {
            if (list.IsNullOrEmpty() || t == null) return null;
            // List.Remove drops only the first match, so a value stored twice keeps one copy.
            if (list.Contains(t)) list.Remove(t);
            return list;
        }

        public static List<T> ForEach<T>(this List<T> list, Action<int, T> action)
        {
            if (list.IsNullOrEmpty()) return null;
            // The action receives each index with its item, in list order.
            for (int i = 0; i < list.Count; i++) action.Invoke(i, list[i]);
            return list;
        }

        public static List<T> Reversal<T>(this List<T> list)
        {
            if (list == null || list.IsNullOrEmpty()) return null;
            // Swaps mirrored pairs in place up to count/2; with 5 items, i takes 0 and 1, swapping
            // 0 with 4 and 1 with 3, and the middle item stays.
            for (int i = 0, count = list.Count; i < count / 2; i++)
            {
                T temp = list[i];
                list[i] = list[count - i - 1];
                list[count - i - 1] = temp;
            }
            return list;
        }

        public static T First<T>(this List<T> list)
        {
            if (list.IsNullOrEmpty()) return default(T);
            return list[0];
        }

        public static T Last<T>(this List<T> list)
        {
            if (list.IsNullOrEmpty()) return default(T);
            return list[list.Count - 1];
        }

        public static T RemoveFirst<T>(this List<T> list)
        {
            if (list.IsNullOrEmpty()) return default(T);
            // The item is read before RemoveAt(0), which shifts every remaining item down by one.
            T temp = list.First();
            list.RemoveAt(0);
            return temp;
        }

        public static T RemoveLast<T>(this List<T> list)
        {
            if (list.IsNullOrEmpty()) return default(T);
            T temp = list.Last();
            list.RemoveAt(list.Count - 1);
            return temp;
        }

        public static T RemoveByIndex<T>(this List<T> list, int index)
        {
            if (list.IsNullOrEmpty()) return default(T);
            // The index must lie in 0..Count-1, since only the empty case is checked here and List
            // indexing throws otherwise.
            T temp = list[index];
            list.RemoveAt(index);
            return temp;
        }

        public static string ConvertString<T>(this List<T> list)
        {
            // Null and empty lists give distinct text, "null" and "[]".
            if (list == null) return "null";
            if (list.Count <= 0) return "[]";
            StringBuilder sb = new StringBuilder();
            sb.Append("[ ");
            // The loop stops before the last item so no separator trails it; [1, 2, 3] becomes "[
            // 1, 2, 3 ]".
            for (int i = 0; i < list.Count - 1; i++)
            {
                sb.Append(list[i].ToString());
                sb.Append(", ");
            }
            sb.Append(list[list.Count - 1].ToString());
            sb.Append(" ]");
            return sb.ToString();
        }
    }
}
