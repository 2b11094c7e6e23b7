/*
 * Null-safe extension helpers for plain arrays: emptiness and bounds checks, membership, a random
 * pick, indexed iteration, copy-based removal and insertion, first and last access, casting a
 * Unity object array to a derived type, and a bracketed string dump. Almost every method checks
 * IsNullOrEmpty first. A null or zero-length array then yields false, default, null or the input,
 * depending on the method, instead of throwing. RemoveAt and InsertAt never change the source
 * array; they return a new array one shorter or longer, so callers must use the return value.
 */
using System.Text;
using System;
using UnityEngine;

namespace DRASALOR.Core
{
    public static class ArrayEx
    {
        /// <summary>
        /// 获取数组是否为 null 或者 为空
        /// </summary>
        public static bool IsNullOrEmpty<T>(this T[] arr)
        {
            return arr == null || arr.Length == 0;
        }

        public static bool Contain<T>(this T[] arr, T obj)
        {
            // Array.IndexOf compares with the element type's default equality. A null or empty
            // array gives false without searching.
            return !arr.IsNullOrEmpty() && Array.IndexOf(arr, obj) >= 0;
        }

        /// <summary>
        /// 获取索引index是否越界
        /// </summary>
        public static bool IsIndexOutOfBounds<T>(this T[] arr, int index)
        {
            // An empty array treats every index as out of bounds, so index 0 is reported as
            // outside; the valid range is 0 to Length-1.
            return arr.IsNullOrEmpty() || index < 0 || index > arr.Length - 1;
        }

        /// <summary>
        /// 获取数组随机对象
        /// </summary>
        public static T GetRandom<T>(this T[] arr)
        {
            if (arr.IsNullOrEmpty())
                return default;

            // The int overload of Random.Range excludes its upper bound, so for Length 3 the index
            // is 0, 1 or 2.
            return arr[UnityEngine.Random.Range(0, arr.Length)];
        }

        /// <summary>
        /// 遍历数组
        /// </summary>
        public static T[] ForEach<T>(this T[] arr, Action<int, T> action)
        {
            // Nothing to visit returns null rather than the empty array, so a call chained after
            // ForEach must handle null.
            if (arr.IsNullOrEmpty())
                return null;

            for (int i = 0; i < arr.Length; i++)
            {
                action(i, arr[i]);
            }

            return arr;
        }

        /// <summary>
        /// 移除指定下标arr[index]的对象
        /// 如果 index 为 -1, 则移除数组最后一个对象
        /// </summary>
        public static T[] RemoveAt<T>(this T[] arr, int index = -1)
        {
            if (arr.IsNullOrEmpty())
                return null;

            // -1 is the only negative value given a meaning; any other negative or past-the-end
            // index returns the original array, and no copy is made.
            if (index == -1)
            {
                index = arr.Length-1;
            }
            else
            {
                if (index < 0)  return arr;
                if (index >= arr.Length)    return arr;
            }

            int tmp = 0;
            int count = arr.Length;
            // The result is one shorter, and for a one-element array it is empty rather than null.
            // With [a,b,c] and index 1, i=0 copies a to slot 0, i=1 is skipped, and i=2 copies c
            // to slot 1, giving [a,c].
            T[] result = new T[count-1];
            for (int i = 0; i < count; i++)
            {
                if (i != index)
                    result[tmp++] = arr[i];
            }

            return result;
        }

        /// <summary>
        /// 将对象 value 插入到 arr 数组的 index 位置
        /// 如果 index 为 -1, 则插入到最后一个对象之前
        /// </summary>
        public static T[] InsertAt<T>(this T[] arr, T value, int index = 0)
        {
            // A null or empty source returns null, so nothing is ever inserted into an empty
            // array.
            if (arr.IsNullOrEmpty())
                return null;

            // -1 maps to Length-1, so the value lands before the current last element: [a,b,c]
            // becomes [a,b,v,c]. An index equal to Length is rejected below, so value is never
            // placed after the last element.
            if (index == -1)
            {
                index = arr.Length - 1;
            }
            else
            {
                if (index < 0) return arr;
                if (index >= arr.Length) return arr;
            }

            int tmp = 0;
            int count = arr.Length + 1;
            T[] result = new T[count];
            // tmp advances through the source only on slots that are not the insert slot. With
            // [a,b,c] and index 1, the result fills as a, v, b, c.
            for (int i = 0; i < count; i++)
            {
                if (i == index) result[i] = value;
                else            result[i] = arr[tmp++];
            }

            return result;
        }

        /// <summary>
        /// 返回数组第一个位置的对象
        /// </summary>
        public static T First<T>(this T[] arr)
        {
            if (arr.IsNullOrEmpty())
                return default;

            return arr[0];
        }

        /// <summary>
        /// 返回数组最后一个位置的对象
        /// </summary>
        public static T Last<T>(this T[] arr)
        {
            if (arr.IsNullOrEmpty())
                return default;

            return arr[arr.Length-1];
        }

        /// <summary>
        /// 通过 Object 创建其他类型的数组
        /// </summary>
        public static T[] To<T>(this UnityEngine.Object[] arr) where T : UnityEngine.Object
        {
            if (arr.IsNullOrEmpty())
                return null;

            int count = arr.Length;
            T[] result = new T[count];
            for (int i = 0; i < count; i++)
            {
                // The as cast stores null for any element that is not a T. The result keeps the
                // source length and positions but may contain nulls.
                result[i] = arr[i] as T;
            }

            return result;
        }

        /// <summary>
        /// 返回数组的内容
        /// </summary>
        public static string ConvertString<T>(this T[] arr)
        {
            // Null and empty give the distinct literals "null" and "[]".
            if (arr == null)
                return "null";

            if (arr.Length == 0)
                return "[]";

            StringBuilder sb = new StringBuilder();
            sb.Append("[ ");
            // The loop stops one element short so that the last element is appended without a
            // trailing separator: [1,2,3] becomes "[ 1, 2, 3 ]".
            for (int i = 0; i < arr.Length - 1; i++)
            {
                sb.Append(arr[i].ToString());
                sb.Append(", ");
            }
            sb.Append(arr[arr.Length - 1].ToString());
            sb.Append(" ]");
            return sb.ToString();
        }
    }
}
