// Stand-in for Unity's UnityEngine.Resources (engine stand-in): there are no assets, so Load returns a blank
// placeholder named after the asset (an inactive-in-scene prefab GameObject, or a blank instance of the type
// built by reflection), the same one for the same path and type.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(GameObject));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (string.IsNullOrEmpty(path) || systemTypeInstance.IsAbstract || !typeof(Object).IsAssignableFrom(systemTypeInstance))
                return null;
            if (cache.TryGetValue((path, systemTypeInstance), out Object o) && o)
                return o;
            // A path with no asset still gives a blank placeholder here, unlike Unity, where Load
            // returns null when nothing is found at the path.
            o = Placeholder(systemTypeInstance, path);
            cache[(path, systemTypeInstance)] = o;
            return o;
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            return LoadAsync(path, typeof(T));
        }

        public static ResourceRequest LoadAsync(string path, Type type)
        {
            ResourceRequest r = new ResourceRequest();
            r.assetValue = Load(path, type);
            EngineLoop.Post(r.Complete);
            return r;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            // Always empty in this stub, unlike Unity, which returns every asset under the path
            // that fits the type.
            return new T[0];
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            AsyncOperation op = new AsyncOperation();
            EngineLoop.Post(op.Complete);
            return op;
        }

        internal static void ResetCache()
        {
            cache.Clear();
        }

        internal static Object Placeholder(Type type, string path)
        {
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (type == typeof(GameObject))
            {
                GameObject go = new GameObject(name);
                go.isAsset = true;
                go.placeholder = true;
                go.sceneHandle = 0;
                return go;
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = (GameObject)Placeholder(typeof(GameObject), path);
                return go.AddComponent(type);
            }
            Object o;
            try
            {
                o = (Object)Activator.CreateInstance(type, true);
            }
            catch (MissingMethodException)
            {
                o = (Object)RuntimeHelpers.GetUninitializedObject(type);
            }
            o.name = name;
            return o;
        }
    }
}
