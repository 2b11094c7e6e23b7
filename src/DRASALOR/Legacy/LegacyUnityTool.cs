/*
 * Extension helpers for Unity objects: logging wrappers compiled in only under ENABLELOG, a
 * squared distance, get-or-add component lookups, child searches and reparenting. Most lookups
 * take isAdd. When it is true, they add the requested component to a found object that lacks it,
 * so they return non-null for any found object. With isAdd false they can return null.
 */
using System.Diagnostics;
using UnityEngine;
namespace DRASALOR.Legacy
{
    public static class LegacyUnityTool
    {
        /// <summary>
        /// Conditional means that calls, including the evaluation of their arguments, are removed
        /// wherever ENABLELOG is not defined. These are called as extensions on any object.
        /// </summary>
        [Conditional("ENABLELOG")]
        public static void Log(this object obj, string message)
        {
            UnityEngine.Debug.Log(message);
        }

        [Conditional("ENABLELOG")]
        public static void Log(this object obj, string format, params object[] args)
        {
            UnityEngine.Debug.Log(string.Format(format, args));
        }

        [Conditional("ENABLELOG")]
        public static void LogWarning(this object obj, string message)
        {
            UnityEngine.Debug.LogWarning(message);
        }

        [Conditional("ENABLELOG")]
        public static void LogWarning(this object obj, string format, params object[] args)
        {
            UnityEngine.Debug.LogWarning(string.Format(format, args));
        }

        [Conditional("ENABLELOG")]
        public static void LogError(this object obj, string message)
        {
            UnityEngine.Debug.LogError(message);
        }

        [Conditional("ENABLELOG")]
        public static void LogError(this object obj, string format, params object[] args)
        {
            UnityEngine.Debug.LogError(string.Format(format, args));
        }

        /// <summary>
        /// Squared distance, computed without the square root, for comparing distances. For
        /// example, (0,0,0) and (3,4,0) give 25.
        /// </summary>
        public static float DistancePow(Vector3 a, Vector3 b)
        {
            return (a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z);
        }

        public static T Get<T>(this GameObject obj, bool isAdd = true) where T : Component
        {
            // Unity's overloaded boolean test also treats a destroyed component as missing, so in
            // that case a new one is added.
            T component = obj.GetComponent<T>();
            if (!component && isAdd)
            {
                component = obj.AddComponent<T>();
            }
            return component;
        }

        public static void ResetLocalPRSEx(this Transform trans)
        {
            trans.localPosition = Vector3.zero;
            trans.localEulerAngles = Vector3.zero;
            trans.localScale = Vector3.one;
        }

        public static T[] GetChildrenTEx<T>(this Transform trans) where T : Component
        {
            // Includes inactive descendants. The component on trans itself is dropped below, so
            // only descendants are returned.
            T[] array = trans.GetComponentsInChildren<T>(true);
            if (array != null && array.Length > 0)
            {
                int count = array.Length;
                System.Collections.Generic.List<T> list = new System.Collections.Generic.List<T>(count);
                for (int i = 0; i < count; i++)
                {
                    if (array[i].transform != trans)
                    {
                        list.Add(array[i]);
                    }
                }
                return list.ToArray();
            }
            // Returns null rather than an empty array when nothing is found. It returns an empty
            // array when only trans itself holds T.
            return null; 
        }

        public static Transform[] GetChildrenEx(this Transform tran)
        {
            return GetChildrenTEx<Transform>(tran);
        }

        /// <summary>
        /// Direct children only, in sibling order; a childless transform gives an empty array.
        /// </summary>
        public static Transform[] GetAllChildEx(this Transform tran)
        {
            int count = tran.childCount;
            System.Collections.Generic.List<Transform> list = new System.Collections.Generic.List<Transform>(count);
            for (int i = 0; i < count; i++)
            {
                list.Add(tran.GetChild(i));
            }
            return list.ToArray();
        }

        public static T[] GetAllChildEx<T>(this Transform tran, bool isAdd = true) where T : Component
        {
            int count = tran.childCount;
            System.Collections.Generic.List<T> list = new System.Collections.Generic.List<T>(count);
            for (int i = 0; i < count; i++)
            {
                // With isAdd true this adds T to every direct child that lacks one; with false,
                // children without T are skipped.
                var t = tran.GetChild(i).GetComponentEx<T>(isAdd);
                if (t)
                {
                    list.Add(t);
                }
            }
            return list.ToArray();
        }

        public static Transform GetChildEx(this Transform parent, string child)
        {
            // Find first matches a direct child name or a slash path. Only if that fails does the
            // search recurse depth-first, returning the first match in child order.
            Transform t = parent.Find(child);
            if (!t)
            {
                foreach (Transform i in parent)
                {
                    t = GetChildEx(i, child);
                    if (t)
                    {
                        return t;
                    }
                }
            }
            return t;
        }

        public static T GetChildTEx<T>(this Transform parent, string child, bool isAdd = true) where T : Component
        {
            Transform t = parent.GetChildEx(child);
            if (t)
            {
                return t.GetComponentEx<T>(isAdd);
            }
            // Null when no descendant has that name, whatever isAdd is.
            return null;
        }

        public static T GetComponentEx<T>(this Transform tran, bool isAdd = true) where T : Component
        {
            T t = tran.GetComponent<T>();
            if (!t && isAdd)
            {
                t = tran.gameObject.AddComponent<T>();
            }
            return t;
        }

        public static T AddChildTEx<T>(this Transform parent, string child, bool isDestroy = false) where T : Component
        {
            Transform t = parent.GetChildEx(child);
            if (t)
            {
                // With isDestroy true, existing T components are destroyed first. Object.Destroy
                // takes effect after the current update, so the old and new components briefly
                // coexist.
                return t.gameObject.AddComponentEx<T>(isDestroy);
            }
            return null;
        }

        public static void SetParentEx(this Transform child, Transform parent, bool worldPositionStays = true)
        {
            if (worldPositionStays)
            {
                child.SetParent(parent, true);
            }
            else
            {
                child.SetParent(parent, false);
                // SetParent keeps the local rotation and scale; only the local position is zeroed
                // here.
                child.localPosition = Vector3.zero;
            }
        }

        /// <summary>
        /// Same get-or-add rule as Get. A component that already exists is returned even when isAdd
        /// is true.
        /// </summary>
        public static T GetComponentEx<T>(this GameObject obj, bool isAdd = true) where T : Component
        {
            T component = obj.GetComponent<T>();
            if (!component && isAdd)
            {
                component = obj.AddComponent<T>();
            }
            return component;
        }

        public static T AddComponentEx<T>(this GameObject obj, bool isDestroy = false) where T : Component
        {
            if (isDestroy)
            {
                T[] comps = obj.GetComponents<T>();
                if (comps != null && comps.Length > 0)
                {
                    for (int i = 0; i < comps.Length; i++)
                    {
                        if (comps[i])
                        {
                            Object.Destroy(comps[i]);
                        }
                    }
                }
            }
            return obj.AddComponent<T>();
        }
    }
}
