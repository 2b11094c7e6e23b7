// Stand-in for Unity's UnityEngine.SceneManagement (engine stand-in): Scene, SceneManager and LoadSceneMode.
// Scenes are not files here: SceneTable (filled by the host) says how to build each one. Loads run at the
// start of the next frame; roots get blank placeholders in their null serialized fields before Awake.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public static class SceneTable
    {
        internal class Entry
        {
            public string name;
            public int index;
            public Action build;
        }

        static readonly List<Entry> entries = new List<Entry>();

        public static void Register(string scene, params Type[] roots)
        {
            Register(scene, () =>
            {
                foreach (Type t in roots)
                    new GameObject(t.Name).AddComponent(t);
            });
        }

        public static void Register(string scene, Action build)
        {
            Entry e = entries.FirstOrDefault(x => x.name == scene);
            if (e == null)
            {
                e = new Entry { name = scene, index = entries.Count };
                entries.Add(e);
            }
            e.build = build;
        }

        internal static Entry Get(string scene)
        {
            return entries.FirstOrDefault(x => x.name == scene);
        }

        internal static Entry Get(int index)
        {
            return index >= 0 && index < entries.Count ? entries[index] : null;
        }

        internal static int Count
        {
            get { return entries.Count; }
        }
    }

    public struct Scene
    {
        readonly int handleValue;

        internal Scene(int handle)
        {
            handleValue = handle;
        }

        internal int Handle
        {
            get { return handleValue; }
        }

        internal SceneManager.SceneData Data
        {
            get { return SceneManager.Lookup(handleValue); }
        }

        public string name
        {
            get { return Data?.name; }
        }

        public string path
        {
            // Built from the name in a fixed folder, unlike Unity, which gives the scene asset's
            // real project path.
            get { return Data == null ? "" : "Assets/Scenes/" + Data.name + ".unity"; }
        }

        public int buildIndex
        {
            get { return Data == null ? -1 : Data.buildIndex; }
        }

        public bool isLoaded
        {
            get { return Data != null && Data.isLoaded; }
        }

        public bool IsValid()
        {
            return Data != null;
        }

        public GameObject[] GetRootGameObjects()
        {
            int h = handleValue;
            return EngineLoop.AllGameObjects().Where(g => g.transformRef.parentRef == null && g.sceneHandle == h).ToArray();
        }

        public static bool operator ==(Scene lhs, Scene rhs)
        {
            return lhs.handleValue == rhs.handleValue;
        }

        public static bool operator !=(Scene lhs, Scene rhs)
        {
            return lhs.handleValue != rhs.handleValue;
        }

        public override bool Equals(object other)
        {
            return other is Scene s && s.handleValue == handleValue;
        }

        public override int GetHashCode()
        {
            return handleValue;
        }
    }

    public static class SceneManager
    {
        internal class SceneData
        {
            public int handle;
            public string name;
            public int buildIndex;
            public bool isLoaded;
        }

        class Request
        {
            public string name;
            public int index = -1;
            public LoadSceneMode mode;
            public AsyncOperation op;
            public int readyFrame;
            public Scene unload;
        }

        static readonly List<SceneData> loaded = new List<SceneData>();
        static readonly List<Request> pending = new List<Request>();
        static SceneData ddol;
        static int nextHandle;
        static int activeHandle;
        static int buildingHandle;

        static SceneManager()
        {
            ResetScenes();
        }

        internal static void ResetScenes()
        {
            loaded.Clear();
            pending.Clear();
            ddol = new SceneData { handle = ++nextHandle, name = "DontDestroyOnLoad", buildIndex = -1, isLoaded = true };
            SceneData first = new SceneData { handle = ++nextHandle, name = "", buildIndex = -1, isLoaded = true };
            loaded.Add(first);
            activeHandle = first.handle;
            buildingHandle = 0;
        }

        internal static int DontDestroyScene
        {
            get { return ddol.handle; }
        }

        internal static int SceneForNewObjects()
        {
            return buildingHandle != 0 ? buildingHandle : activeHandle;
        }

        internal static SceneData Lookup(int handle)
        {
            if (ddol != null && handle == ddol.handle)
                return ddol;
            return loaded.FirstOrDefault(s => s.handle == handle);
        }

        public static int sceneCount
        {
            get { return loaded.Count; }
        }

        public static Scene GetActiveScene()
        {
            return new Scene(activeHandle);
        }

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded || scene.Handle == ddol.handle)
                return false;
            activeHandle = scene.Handle;
            return true;
        }

        public static Scene GetSceneAt(int index)
        {
            if (index < 0 || index >= loaded.Count)
                throw new ArgumentException("Index out of bounds");
            return new Scene(loaded[index].handle);
        }

        public static Scene GetSceneByName(string name)
        {
            SceneData d = loaded.FirstOrDefault(s => s.name == name);
            return new Scene(d == null ? 0 : d.handle);
        }

        /// <summary>
        /// Private in this stub, unlike Unity, where SceneManager.GetSceneByBuildIndex is public.
        /// </summary>
        static Scene GetSceneByBuildIndex(int buildIndex)
        {
            SceneData d = loaded.FirstOrDefault(s => s.buildIndex == buildIndex);
            return new Scene(d == null ? 0 : d.handle);
        }

        [Obsolete]
        public static Scene[] GetAllScenes()
        {
            return loaded.Select(s => new Scene(s.handle)).ToArray();
        }

        public static void LoadScene(string sceneName)
        {
            LoadScene(sceneName, LoadSceneMode.Single);
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            pending.Add(new Request { name = sceneName, mode = mode });
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            LoadScene(sceneBuildIndex, LoadSceneMode.Single);
        }

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
        {
            pending.Add(new Request { index = sceneBuildIndex, mode = mode });
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return LoadSceneAsync(sceneName, LoadSceneMode.Single);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            Request r = new Request { name = sceneName, mode = mode, op = new AsyncOperation(), readyFrame = EngineLoop.frame + 1 };
            pending.Add(r);
            return r.op;
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            return LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single);
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode)
        {
            Request r = new Request { index = sceneBuildIndex, mode = mode, op = new AsyncOperation(), readyFrame = EngineLoop.frame + 1 };
            pending.Add(r);
            return r.op;
        }

        [Obsolete]
        public static bool UnloadScene(string sceneName)
        {
            return Unload(GetSceneByName(sceneName));
        }

        [Obsolete]
        public static bool UnloadScene(int sceneBuildIndex)
        {
            return Unload(GetSceneByBuildIndex(sceneBuildIndex));
        }

        [Obsolete]
        public static bool UnloadScene(Scene scene)
        {
            return Unload(scene);
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            return UnloadSceneAsync(GetSceneByName(sceneName));
        }

        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex)
        {
            return UnloadSceneAsync(GetSceneByBuildIndex(sceneBuildIndex));
        }

        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            if (!scene.isLoaded || loaded.Count <= 1)
                return null;
            Request r = new Request { unload = scene, op = new AsyncOperation(), readyFrame = EngineLoop.frame + 1 };
            pending.Add(r);
            return r.op;
        }

        static bool Unload(Scene scene)
        {
            SceneData d = scene.Data;
            if (d == null || d == ddol || !loaded.Contains(d))
                return false;
            foreach (GameObject go in scene.GetRootGameObjects())
                EngineLoop.DestroyNow(go);
            d.isLoaded = false;
            loaded.Remove(d);
            if (activeHandle == d.handle)
                activeHandle = loaded.Count > 0 ? loaded[0].handle : 0;
            return true;
        }

        internal static void ProcessLoads()
        {
            foreach (Request r in pending.ToArray())
            {
                if (r.op != null)
                {
                    if (EngineLoop.frame < r.readyFrame)
                        continue;
                    if (!r.op.allowSceneActivation)
                    {
                        r.op.progressValue = 0.9f;
                        continue;
                    }
                }
                pending.Remove(r);
                if (r.name == null && r.index < 0)
                    Unload(r.unload);
                else
                    Load(r);
                r.op?.Complete();
            }
        }

        static void Load(Request r)
        {
            SceneTable.Entry e = r.name != null ? SceneTable.Get(r.name) : SceneTable.Get(r.index);
            string name = e?.name ?? r.name ?? ("Scene" + r.index);
            // An unregistered scene still gets logged here and then becomes an empty loaded scene,
            // after the Single-mode unload and as the new active scene, unlike Unity, which logs
            // the error and loads nothing.
            if (e == null)
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
            if (r.mode == LoadSceneMode.Single)
            {
                foreach (SceneData old in loaded.ToArray())
                    Unload(new Scene(old.handle));
            }
            SceneData d = new SceneData { handle = ++nextHandle, name = name, buildIndex = e?.index ?? -1 };
            loaded.Add(d);
            if (r.mode == LoadSceneMode.Single || activeHandle == 0)
                activeHandle = d.handle;
            int prevBuilding = buildingHandle;
            List<MonoBehaviour> prevHeld = Lifecycle.held;
            List<MonoBehaviour> held = new List<MonoBehaviour>();
            buildingHandle = d.handle;
            Lifecycle.held = held;
            try
            {
                try
                {
                    e?.build?.Invoke();
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                }
                // Every script built by the scene has its still-null serialized fields given blank
                // values before Awake runs; Unity has no such step, since it restores the saved
                // field values from the scene file.
                foreach (MonoBehaviour mb in held.ToArray())
                    Placeholders.Fill(mb, 0);
            }
            finally
            {
                Lifecycle.held = prevHeld;
                buildingHandle = prevBuilding;
            }
            d.isLoaded = true;
            foreach (MonoBehaviour mb in held)
            {
                if (!mb.destroyed && mb.gameObjectRef.activeInHierarchy)
                    Lifecycle.Awake(mb);
            }
        }
    }

    // A placeholder object stands for a scene object whose data was lost: asked for a component it
    // lacks, it gets a blank one (Renderer and Collider as their plainest kinds), and asked for a child
    // by name, a placeholder child, as the scene object would have had them.
    static class Placeholders
    {
        const int MaxDepth = 2;

        internal static Component OnDemand(GameObject go, Type type)
        {
            if (type == typeof(Renderer))
                type = typeof(MeshRenderer);
            else if (type == typeof(Collider))
                type = typeof(BoxCollider);
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.ContainsGenericParameters || !adding.Add((go, type)))
                return null;
            Component c;
            try
            {
                c = go.AddComponent(type);
            }
            finally
            {
                adding.Remove((go, type));
            }
            if (c != null)
                Fill(c, 1);
            return c;
        }

        // AddComponent looks the type up itself (the one-per-object rule): that lookup must not add it again.
        static readonly HashSet<(GameObject, Type)> adding = new HashSet<(GameObject, Type)>();

        internal static Transform Child(Transform parent, string name)
        {
            GameObject go = new GameObject(name);
            go.placeholder = true;
            go.transformRef.SetParent(parent, false);
            return go.transformRef;
        }

        static bool EngineType(Type t)
        {
            return t.Assembly == typeof(Object).Assembly;
        }

        internal static void Fill(Component c, int depth)
        {
            if (EngineType(c.GetType()))
                return;
            FillObject(c, c.GetType(), c.gameObjectRef, depth, 0);
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object) && !EngineType(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized)
                        continue;
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                        yield return f;
                }
            }
        }

        static void FillObject(object target, Type type, GameObject owner, int depth, int classDepth)
        {
            foreach (FieldInfo f in SerializedFields(type))
            {
                if (f.GetValue(target) != null)
                    continue;
                Type ft = f.FieldType;
                object v = null;
                if (ft == typeof(string))
                    v = "";
                else if (ft.IsArray)
                    v = Array.CreateInstance(ft.GetElementType(), 0);
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                    v = Activator.CreateInstance(ft);
                else if (ft == typeof(GameObject))
                {
                    if (depth >= MaxDepth)
                        continue;
                    GameObject go = new GameObject(f.Name);
                    go.transformRef.SetParent(owner.transformRef, false);
                    go.placeholder = true;
                    v = go;
                }
                else if (typeof(Component).IsAssignableFrom(ft))
                {
                    if (ft.IsAbstract || depth >= MaxDepth)
                        continue;
                    // A field of the holder's own class (the same script on sibling objects) gets
                    // the holder; one of a scene's root class (a scene is named after its root class)
                    // gets the scene's own instance, or stays null: never a second lesson or set.
                    if (ft == target.GetType() || SceneTable.Get(ft.Name) != null)
                    {
                        v = ft == target.GetType() ? target
                            : Object.FindAll(ft, true).OfType<Component>().FirstOrDefault(c => !c.gameObjectRef.placeholder);
                        if (v != null)
                            f.SetValue(target, v);
                        continue;
                    }
                    GameObject go = new GameObject(f.Name);
                    go.transformRef.SetParent(owner.transformRef, false);
                    go.placeholder = true;
                    Component added = go.AddComponent(ft);
                    if (added != null)
                        Fill(added, depth + 1);
                    v = added;
                }
                else if (typeof(Events.UnityEventBase).IsAssignableFrom(ft) && !ft.IsAbstract)
                    v = Activator.CreateInstance(ft);
                else if (ft.IsClass && !ft.IsAbstract && !ft.IsGenericType && ft.IsSerializable && !EngineType(ft)
                    && !typeof(Object).IsAssignableFrom(ft) && !typeof(Delegate).IsAssignableFrom(ft)
                    && ft.Assembly != typeof(object).Assembly && classDepth < 3 && ft.GetConstructor(Type.EmptyTypes) != null)
                {
                    try
                    {
                        v = Activator.CreateInstance(ft);
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                    FillObject(v, ft, owner, depth, classDepth + 1);
                }
                if (v != null)
                    f.SetValue(target, v);
            }
        }
    }
}
