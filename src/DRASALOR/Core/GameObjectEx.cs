/*
 * Null-safe GameObject helpers for destroying objects, getting or adding components, activating
 * and deactivating, setting layers, and fetching common UI components. Unity's bool conversion
 * treats a destroyed object like null, so each method returns default, null or false in both
 * cases. GetT is the shared lookup behind the UI shortcuts. Those shortcuts default to only
 * reading, while GetT itself defaults to adding a missing component.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.Core
{
    public static class GameObjectEx
    {
        public static void Destroy(this GameObject obj)
        {
            if (obj)
                Object.Destroy(obj);
        }

        public static void DestroyImmediate(this GameObject obj)
        {
            if (obj)
                Object.DestroyImmediate(obj);
        }

        public static T GetT<T>(this GameObject obj, bool isAdd = true) where T : Component
        {
            if (!obj)
                return default;

            T t = obj.GetComponent<T>();
            // With isAdd true, a missing component is created. With isAdd false, a missing
            // component gives null.
            if (isAdd && !t)
                t = obj.AddComponent<T>();

            return t;
        }

        public static T AddT<T>(this GameObject obj, bool isDestroy = false) where T : Component
        {
            if (!obj)
                return default;

            // Existing T components are only marked by Object.Destroy, which acts at the end of
            // the frame. For the rest of this frame the old instances and the new one are present
            // together.
            if (isDestroy)
            {
                T[] ts = obj.GetComponents<T>();
                if (!ts.IsNullOrEmpty())
                {
                    for (int i = 0; i < ts.Length; i++)
                    {
                        if (ts[i])
                            Object.Destroy(ts[i]);
                    }
                }
            }

            return obj.AddComponent<T>();
        }

        /// <summary>
        /// Unlike AddT, this never adds a second instance and never destroys anything; an existing
        /// T is returned as it is.
        /// </summary>
        public static T AddTIfNotExist<T>(this GameObject obj) where T : Component
        {
            if (!obj)
                return default;

            T t = obj.GetComponent<T>();
            if (t)
                return t;

            return obj.AddComponent<T>();
        }

        /// <summary>
        /// Returns true whenever at least one T was found, even when isAll is false and only the
        /// first is destroyed. False means the object was null or destroyed, or had no T.
        /// </summary>
        public static bool DestroyT<T>(this GameObject obj, bool isAll = true) where T : Component
        {
            if (obj)
            {
                T[] ts = obj.GetComponents<T>();
                if (!ts.IsNullOrEmpty())
                {
                    if (isAll)
                    {
                        for (int i = 0; i < ts.Length; i++)
                        {
                            Object.Destroy(ts[i]);
                        }
                    }
                    else
                    {
                        Object.Destroy(ts[0]);
                    }
                    return true;
                }
            }
            return false;
        }

        public static GameObject Show(this GameObject obj)
        {
            if (!obj)
                return null;

            // Checking activeSelf first skips the SetActive call when the state already matches.
            if (!obj.activeSelf)
                obj.SetActive(true);
            return obj;
        }

        public static GameObject Hide(this GameObject obj)
        {
            if (!obj)
                return null;

            if (obj.activeSelf)
                obj.SetActive(false);
            return obj;
        }

        public static GameObject Layer(this GameObject obj, int layer)
        {
            if (!obj)
                return null;

            obj.layer = layer;
            return obj;
        }

        public static GameObject Layer(this GameObject obj, string layerName)
        {
            if (!obj)
                return null;

            obj.layer = LayerMask.NameToLayer(layerName);
            return obj;
        }

        public static Image Image(this GameObject obj, bool isAdd = false)
        {
            if (!obj)
                return null;

            // Only reads by default; pass isAdd true to create the Image when it is absent. The
            // shortcuts below behave the same way for their own types.
            return obj.GetT<Image>(isAdd);
        }

        public static Text Text(this GameObject obj, bool isAdd = false)
        {
            if (!obj)
                return null;

            return obj.GetT<Text>(isAdd);
        }

        public static Button Button(this GameObject obj, bool isAdd = false)
        {
            if (!obj)
                return null;

            return obj.GetT<Button>(isAdd);
        }

        public static Slider Slider(this GameObject obj, bool isAdd = false)
        {
            if (!obj)
                return null;

            return obj.GetT<Slider>(isAdd);
        }

        public static RectTransform RectTransform(this GameObject obj, bool isAdd = false)
        {
            if (!obj)
                return null;

            return obj.GetT<RectTransform>(isAdd);
        }

        public static CanvasGroup CanvasGroup(this GameObject obj, bool isAdd = false)
        {
            if (!obj)
                return null;

            return obj.GetT<CanvasGroup>(isAdd);
        }


    }
}
