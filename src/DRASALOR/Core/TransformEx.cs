/*
 * Extension helpers for Transform and GameObject. They find named descendants, collect components
 * in child order, toggle activity and change single axes of local position, rotation or scale.
 * Each one checks its target with Unity's bool test, so a null or destroyed object returns null,
 * false or the unchanged input. The setters return their target so calls can be chained.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DRASALOR.Core
{
    /// <summary>
    /// Transform扩展
    /// </summary>
    public static class TransformEx
    {
        /// <summary>
        /// 获取指定名称的子节点：depth-first over all descendants, inactive ones included; null when
        /// none matches.
        /// </summary>
        public static Transform GetAssignChild(this Transform tran, string name)
        {
            // Unity's bool operator also treats a destroyed Transform as null.
            if (!tran) return null;
            for (int i = 0; i < tran.childCount; i++)
            {
                Transform child = tran.GetChild(i);
                // A child is tested before its own subtree, so the search is preorder. If B (child
                // 0) holds C named "x" and sibling D (child 1) is also "x", C is returned.
                if (child.name == name) return child;
                Transform found = child.GetAssignChild(name);
                if (found) return found;
            }
            return null;
        }

        /// <summary>
        /// 获取指定名称的子节点的组件（isAdd为false时，没有该组件将会是null）
        /// </summary>
        public static T GetAssignChildT<T>(this Transform tran, string name, bool isAdd = true) where T : Component
        {
            // A null or destroyed tran falls through GetAssignChild to null, so this also returns
            // null.
            Transform child = tran.GetAssignChild(name);
            return child ? child.gameObject.GetT<T>(isAdd) : null;
        }

        public static T AddAssignChildT<T>(this Transform tran, string name, bool isDestroy = false) where T : Component
        {
            Transform child = tran.GetAssignChild(name);
            // Returns null when no descendant has the name, whatever isDestroy is.
            return child ? child.gameObject.AddT<T>(isDestroy) : null;
        }

        /// <summary>
        /// 获取所有子节点（isExclude 排除自身）
        /// </summary>
        public static Transform[] GetChildren(this Transform tran, bool isExclude = true)
        {
            return tran.GetChildrenT<Transform>(isExclude);
        }

        public static T[] GetChildrenT<T>(this Transform tran, bool isExclude = true) where T : Component
        {
            if (!tran) return null;
            // With true, inactive objects are included, and so is tran's own component if it has
            // one.
            T[] all = tran.GetComponentsInChildren<T>(true);
            if (!isExclude) return all;
            List<T> list = new List<T>(all.Length);
            for (int i = 0; i < all.Length; i++)
            {
                // Only tran's own component is dropped. For Transform this leaves exactly all
                // descendants at every depth.
                if (all[i].transform != tran)
                    list.Add(all[i]);
            }
            return list.ToArray();
        }

        /// <summary>
        /// 获取第一层子节点
        /// </summary>
        public static Transform[] GetLinealChild(this Transform tran)
        {
            if (!tran) return null;
            // With no children the result is an empty array, not null. Null is kept for a missing
            // tran.
            Transform[] children = new Transform[tran.childCount];
            for (int i = 0; i < children.Length; i++)
                children[i] = tran.GetChild(i);
            return children;
        }

        /// <summary>
        /// 获取第一层子节点的组件（isAdd为false时，跳过没有该组件的子节点）
        /// </summary>
        public static T[] GetLinealChildT<T>(this Transform tran, bool isAdd = true) where T : Component
        {
            if (!tran) return null;
            List<T> list = new List<T>(tran.childCount);
            for (int i = 0; i < tran.childCount; i++)
            {
                T t = tran.GetChild(i).gameObject.GetT<T>(isAdd);
                // Children whose lookup gives null are skipped, so the array can be shorter than
                // childCount.
                if (t) list.Add(t);
            }
            return list.ToArray();
        }

        public static T GetT<T>(this Transform tran, bool isAdd = true) where T : Component
        {
            return tran ? tran.gameObject.GetT<T>(isAdd) : null;
        }

        public static bool DestroyT<T>(this Transform tran, bool isAll = true) where T : Component
        {
            return tran ? tran.gameObject.DestroyT<T>(isAll) : false;
        }

        public static CanvasGroup CanvasGroup(this Transform tran, bool isAdd = false)
        {
            return tran ? tran.gameObject.CanvasGroup(isAdd) : null;
        }

        public static GameObject SetObjActive(this GameObject obj, bool isActive = true)
        {
            // Tests activeSelf, not activeInHierarchy. An object that is active itself under an
            // inactive parent counts as already active, and nothing is called.
            if (obj && obj.activeSelf != isActive)
                obj.SetActive(isActive);
            return obj;
        }

        public static Component SetObjActive(this Component component, bool isActive = true)
        {
            // The component itself is returned, not its GameObject, so the chain keeps its type.
            if (component) component.gameObject.SetObjActive(isActive);
            return component;
        }

        public static Transform ResetLocalPosition(this Transform tran)
        {
            if (tran) tran.localPosition = Vector3.zero;
            return tran;
        }

        public static Transform SetLocalPositionY(this Transform tran, float y)
        {
            // Vector3 is a struct, so the changed copy must be assigned back. Setting a field on
            // tran.localPosition directly would not compile.
            if (tran) tran.localPosition = tran.localPosition.SetY(y);
            return tran;
        }

        public static Transform SetLocalPositionZ(this Transform tran, float z)
        {
            if (tran) tran.localPosition = tran.localPosition.SetZ(z);
            return tran;
        }

        public static Transform SetLocalEulerAnglesX(this Transform tran, float x)
        {
            // Unity hands localEulerAngles back as 0–360 angles, so the other two axes may read
            // differently from how they were set. For example, -90 reads back as 270.
            if (tran) tran.localEulerAngles = tran.localEulerAngles.SetX(x);
            return tran;
        }

        public static Transform SetLocalEulerAnglesY(this Transform tran, float y)
        {
            if (tran) tran.localEulerAngles = tran.localEulerAngles.SetY(y);
            return tran;
        }

        public static Transform SetLocalEulerAnglesZ(this Transform tran, float z)
        {
            if (tran) tran.localEulerAngles = tran.localEulerAngles.SetZ(z);
            return tran;
        }

        public static Transform SetScale(this Transform tran, Vector3 scale)
        {
            // Sets the local scale, not the world (lossy) scale.
            if (tran) tran.localScale = scale;
            return tran;
        }

        public static Transform SetScaleZ(this Transform tran, float z)
        {
            if (tran) tran.localScale = tran.localScale.SetZ(z);
            return tran;
        }
    }
}
