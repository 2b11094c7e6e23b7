// Part of the engine stand-in's Object.Instantiate: deep copy of a GameObject hierarchy with its components.
// Serialized fields are copied (all fields of engine types except [NonSerialized] ones; public or
// [SerializeField] fields of script types), and references into the copied hierarchy point to the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    static class Cloner
    {
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            if (original is null || original.destroyed)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObjectRef;
            if (srcGo == null)
            {
                Object copy = (Object)NewInstance(original.GetType());
                var map0 = new Dictionary<object, object>(ReferenceEqualityComparer.Instance) { { original, copy } };
                CopyFields(original, copy, map0);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CreateTree(srcGo, map);
            foreach (var pair in new List<KeyValuePair<object, object>>(map))
            {
                if (pair.Key is Component sc)
                    CopyFields(sc, pair.Value, map);
            }
            root.name = srcGo.name + "(Clone)";
            Transform rt = root.transformRef;
            Transform st = srcGo.transformRef;
            if (position.HasValue)
            {
                rt.SetParent(parent, false);
                rt.position = position.Value;
                rt.rotation = rotation.Value;
            }
            else if (parent == null || worldStays)
            {
                rt.localPos = st.position;
                rt.localRot = st.rotation;
                rt.localScl = st.lossyScale;
                rt.SetParent(parent, true);
            }
            else
                rt.SetParent(parent, false);
            if (root.activeInHierarchy)
                Lifecycle.Activate(root);
            return original is GameObject ? (Object)root : (Object)map[original];
        }

        static GameObject CreateTree(GameObject src, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(src.name);
            map[src] = go;
            go.activeSelfFlag = src.activeSelfFlag;
            go.placeholder = src.placeholder;
            go.tag = src.tag;
            go.layer = src.layer;
            go.isStatic = src.isStatic;
            if (src.transformRef is RectTransform)
                go.ToRectTransform();
            map[src.transformRef] = go.transformRef;
            go.activeSelfFlag = false;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed)
                    continue;
                Component nc = (Component)NewInstance(c.GetType());
                nc.gameObjectRef = go;
                if (c is Behaviour b)
                    ((Behaviour)nc).enabledFlag = b.enabledFlag;
                go.components.Add(nc);
                map[c] = nc;
            }
            foreach (Transform child in src.transformRef.children)
            {
                GameObject cg = CreateTree(child.gameObjectRef, map);
                cg.transformRef.parentRef = go.transformRef;
                go.transformRef.children.Add(cg.transformRef);
            }
            go.activeSelfFlag = src.activeSelfFlag;
            return go;
        }

        static object NewInstance(Type t)
        {
            try
            {
                return Activator.CreateInstance(t, true);
            }
            catch (MissingMethodException)
            {
                return RuntimeHelpers.GetUninitializedObject(t);
            }
        }

        static bool EngineType(Type t)
        {
            return t.Assembly == typeof(Object).Assembly;
        }

        static FieldInfo[] Fields(Type type)
        {
            lock (fieldCache)
            {
                if (fieldCache.TryGetValue(type, out FieldInfo[] fs))
                    return fs;
                var list = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsNotSerialized || f.IsInitOnly && !EngineType(t))
                            continue;
                        if (!EngineType(t) && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false))
                            continue;
                        list.Add(f);
                    }
                }
                fs = list.ToArray();
                fieldCache[type] = fs;
                return fs;
            }
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in Fields(src.GetType()))
            {
                object v = f.GetValue(src);
                if (CloneValue(v, EngineType(f.DeclaringType), map, 0, out object nv))
                    f.SetValue(dst, nv);
            }
        }

        internal static bool Serializable(Type t)
        {
            return EngineType(t) || t.IsSerializable && t.Assembly != typeof(object).Assembly && !t.Assembly.GetName().Name.StartsWith("System");
        }

        static bool CloneValue(object v, bool engine, Dictionary<object, object> map, int depth, out object result)
        {
            result = v;
            // A null field value stays null in the copy, whereas Unity's serializer keeps no null
            // for a field of a serializable custom class and gives the clone a new instance of it.
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum)
                return true;
            if (v is Object o)
            {
                result = map.TryGetValue(o, out object mapped) ? mapped : o;
                return true;
            }
            if (v is Delegate)
                return false;
            Type t = v.GetType();
            if (t.IsValueType)
                return true;
            if (depth > 8)
                return false;
            if (map.TryGetValue(v, out object seen))
            {
                result = seen;
                return true;
            }
            if (v is Array arr)
            {
                Type et = t.GetElementType();
                Array na = Array.CreateInstance(et, typeof(Delegate).IsAssignableFrom(et) ? 0 : arr.Length);
                map[v] = na;
                for (int i = 0; i < na.Length; i++)
                {
                    if (CloneValue(arr.GetValue(i), engine, map, depth + 1, out object e))
                        na.SetValue(e, i);
                }
                result = na;
                return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type et = t.GetGenericArguments()[0];
                IList nl = (IList)Activator.CreateInstance(t);
                map[v] = nl;
                if (!typeof(Delegate).IsAssignableFrom(et))
                {
                    foreach (object item in (IList)v)
                        nl.Add(CloneValue(item, engine, map, depth + 1, out object e) ? e : null);
                }
                result = nl;
                return true;
            }
            if (!Serializable(t) || t.IsGenericType && !EngineType(t))
                return engine;
            object copy = NewInstance(t);
            map[v] = copy;
            foreach (FieldInfo f in Fields(t))
            {
                if (CloneValue(f.GetValue(v), engine || EngineType(f.DeclaringType), map, depth + 1, out object fv))
                    f.SetValue(copy, fv);
            }
            result = copy;
            return true;
        }
    }
}
