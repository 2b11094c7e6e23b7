// Stand-in for Unity's UnityEngine.GameObject (engine stand-in): the hierarchy node with its components,
// tag, layer, activation (running Awake/OnEnable/OnDisable), Find*, SendMessage and BroadcastMessage.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum PrimitiveType
    {
        Sphere,
        Capsule,
        Cylinder,
        Cube,
        Plane,
        Quad
    }

    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal List<Component> components = new List<Component>();
        [NonSerialized] internal Transform transformRef;
        [NonSerialized] internal bool activeSelfFlag = true;
        [NonSerialized] internal bool isAsset;
        [NonSerialized] internal bool placeholder;
        [NonSerialized] internal int sceneHandle;
        string tagValue = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, null)
        {
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = components != null && components.Any(t => t == typeof(RectTransform));
            transformRef = rect ? new RectTransform() : new Transform();
            transformRef.gameObjectRef = this;
            this.components.Add(transformRef);
            sceneHandle = SceneManager.SceneForNewObjects();
            EngineLoop.Register(this);
            if (components != null)
            {
                foreach (Type t in components)
                {
                    if (!typeof(Transform).IsAssignableFrom(t))
                        AddComponent(t);
                }
            }
        }

        public Transform transform
        {
            get { return transformRef; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        /// <summary>
        /// Any int is stored here. Unity allows only layers 0 to 31 and reports an error for a
        /// value outside that range.
        /// </summary>
        public int layer { get; set; }

        public bool isStatic { get; set; }

        public string tag
        {
            get { return tagValue; }
            // Any string is accepted as a tag here, and null or empty is stored as "Untagged".
            // Unity rejects a tag that is not defined in its tag list with an error.
            set { tagValue = string.IsNullOrEmpty(value) ? "Untagged" : value; }
        }

        public Scene scene
        {
            get { return new Scene(transformRef.root.gameObject.sceneHandle); }
        }

        public bool activeSelf
        {
            get { return activeSelfFlag; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed)
                    return false;
                for (Transform t = transformRef; t != null; t = t.parentRef)
                {
                    GameObject g = t.gameObjectRef;
                    if (!g.activeSelfFlag || g.isAsset)
                        return false;
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (destroyed || activeSelfFlag == value)
                return;
            bool wasActive = activeInHierarchy;
            List<MonoBehaviour> leaving = wasActive && !value ? Lifecycle.Enabled(this) : null;
            activeSelfFlag = value;
            if (leaving != null)
                Lifecycle.Deactivated(leaving);
            else if (!wasActive && activeInHierarchy)
                Lifecycle.Activate(this);
        }

        public bool CompareTag(string tag)
        {
            // This is a plain string comparison, so a tag that was never defined just gives false.
            // Unity logs an error that the tag is not defined.
            return tagValue == tag;
        }

        internal void MoveToScene(int handle)
        {
            sceneHandle = handle;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (destroyed)
                return null;
            if (componentType == typeof(Transform))
                return transformRef;
            if (componentType == typeof(RectTransform))
                return ToRectTransform();
            if (componentType.IsAbstract || !typeof(Component).IsAssignableFrom(componentType))
            {
                Debug.LogError("AddComponent: cannot add " + componentType.Name);
                return null;
            }
            if (componentType.IsDefined(typeof(DisallowMultipleComponent), true))
            {
                Component existing = GetComponent(componentType);
                if (existing != null)
                    return existing;
            }
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                {
                    if (t != null && GetComponent(t) == null && !t.IsAbstract)
                        AddComponent(t);
                }
            }
            if (NeedsRect(componentType))
                ToRectTransform();
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.gameObjectRef = this;
            components.Add(c);
            Lifecycle.Added(c);
            return c;
        }

        // UI components (not the event system, its input modules and raycasters) live on a RectTransform.
        static bool NeedsRect(Type t)
        {
            return typeof(EventSystems.UIBehaviour).IsAssignableFrom(t) && !typeof(EventSystems.EventSystem).IsAssignableFrom(t)
                && !typeof(EventSystems.BaseInputModule).IsAssignableFrom(t) && !typeof(EventSystems.BaseRaycaster).IsAssignableFrom(t);
        }

        internal RectTransform ToRectTransform()
        {
            if (transformRef is RectTransform rt)
                return rt;
            Transform old = transformRef;
            rt = new RectTransform();
            rt.gameObjectRef = this;
            rt.TakeOver(old);
            components[components.IndexOf(old)] = rt;
            transformRef = rt;
            old.destroyed = true;
            return rt;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c))
                    return c;
            }
            return placeholder ? SceneManagement.Placeholders.OnDemand(this, type) : null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in components)
            {
                if (!c.destroyed && c.GetType().Name == type)
                    return c;
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            return components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray();
        }

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            results.AddRange(GetComponents<T>());
        }

        public Component[] GetComponents(Type type)
        {
            return components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        }

        public Component GetComponentInChildren(Type type)
        {
            return GetComponentInChildren(type, false);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            return ComponentsInChildren(type, includeInactive).FirstOrDefault() ?? (placeholder ? SceneManagement.Placeholders.OnDemand(this, type) : null);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return ComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result)
        {
            result.Clear();
            result.AddRange(GetComponentsInChildren<T>(includeInactive));
        }

        public void GetComponentsInChildren<T>(List<T> result)
        {
            GetComponentsInChildren(false, result);
        }

        public Component[] GetComponentsInChildren(Type type)
        {
            return GetComponentsInChildren(type, false);
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            return ComponentsInChildren(type, includeInactive).ToArray();
        }

        internal IEnumerable<Component> ComponentsInChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
                yield break;
            foreach (Component c in components.ToArray())
            {
                if (!c.destroyed && type.IsInstanceOfType(c))
                    yield return c;
            }
            foreach (Transform child in transformRef.children.ToArray())
            {
                foreach (Component c in child.gameObjectRef.ComponentsInChildren(type, includeInactive))
                    yield return c;
            }
        }

        public T GetComponentInParent<T>()
        {
            return (T)(object)GetComponentInParent(typeof(T));
        }

        public T GetComponentInParent<T>(bool includeInactive)
        {
            return (T)(object)ComponentsInParent(typeof(T), includeInactive).FirstOrDefault();
        }

        public Component GetComponentInParent(Type type)
        {
            return ComponentsInParent(type, false).FirstOrDefault();
        }

        public T[] GetComponentsInParent<T>()
        {
            return GetComponentsInParent<T>(false);
        }

        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            return ComponentsInParent(typeof(T), includeInactive).Cast<T>().ToArray();
        }

        public Component[] GetComponentsInParent(Type type, bool includeInactive = false)
        {
            return ComponentsInParent(type, includeInactive).ToArray();
        }

        internal IEnumerable<Component> ComponentsInParent(Type type, bool includeInactive)
        {
            for (Transform t = transformRef; t != null; t = t.parentRef)
            {
                GameObject g = t.gameObjectRef;
                if (!includeInactive && !g.activeInHierarchy)
                    continue;
                foreach (Component c in g.components.ToArray())
                {
                    if (!c.destroyed && type.IsInstanceOfType(c))
                        yield return c;
                }
            }
        }

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            if (name.Contains("/"))
            {
                string path = name.TrimStart('/');
                int cut = path.IndexOf('/');
                string first = cut < 0 ? path : path.Substring(0, cut);
                foreach (GameObject go in EngineLoop.AllGameObjects())
                {
                    if (go.transformRef.parentRef != null || go.name != first)
                        continue;
                    Transform t = cut < 0 ? go.transformRef : go.transformRef.Find(path.Substring(cut + 1));
                    if (t != null && t.gameObjectRef.activeInHierarchy)
                        return t.gameObjectRef;
                }
                return null;
            }
            foreach (GameObject go in EngineLoop.AllGameObjects())
            {
                if (go.name == name && go.activeInHierarchy)
                    return go;
            }
            return null;
        }

        public static GameObject FindWithTag(string tag)
        {
            return FindGameObjectWithTag(tag);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return FindGameObjectsWithTag(tag).FirstOrDefault();
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // An unknown tag gives an empty array here, so FindWithTag and FindGameObjectWithTag
            // return null. Unity throws a UnityException for a tag that is not defined.
            return EngineLoop.AllGameObjects().Where(g => g.tagValue == tag && g.activeInHierarchy).ToArray();
        }

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            GameObject go = new GameObject(type.ToString());
            // The Cylinder gets a MeshCollider here, like Plane and Quad, while Unity gives its
            // cylinder primitive a CapsuleCollider. A listed type that is not found in this
            // assembly is skipped without any message.
            foreach (string n in new[] { "MeshFilter", "MeshRenderer", type == PrimitiveType.Sphere ? "SphereCollider" :
                type == PrimitiveType.Capsule ? "CapsuleCollider" : type == PrimitiveType.Cube ? "BoxCollider" : "MeshCollider" })
            {
                Type t = typeof(GameObject).Assembly.GetType("UnityEngine." + n);
                if (t != null)
                    go.AddComponent(t);
            }
            return go;
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Messages.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void BroadcastMessage(string methodName)
        {
            BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void BroadcastMessage(string methodName, object parameter)
        {
            BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver);
        }

        public void BroadcastMessage(string methodName, SendMessageOptions options)
        {
            BroadcastMessage(methodName, null, options);
        }

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            bool any = false;
            foreach (Transform t in transformRef.SelfAndDescendants())
                any |= Messages.Send(t.gameObjectRef, methodName, parameter);
            if (!any && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }
    }

    static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

        internal static MethodInfo Find(Type type, string name, int maxParams)
        {
            MethodInfo[] ms;
            lock (cache)
            {
                if (!cache.TryGetValue((type, name), out ms))
                {
                    var list = new List<MethodInfo>();
                    for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                    {
                        list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                            .Where(m => m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1));
                    }
                    ms = list.ToArray();
                    cache[(type, name)] = ms;
                }
            }
            return ms.FirstOrDefault(m => m.GetParameters().Length <= maxParams);
        }

        internal static bool Send(GameObject go, string methodName, object value)
        {
            if (go == null || !go.activeInHierarchy)
                return false;
            bool any = false;
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.destroyed)
                    continue;
                MethodInfo m = Find(c.GetType(), methodName, 1);
                if (m == null)
                    continue;
                any = true;
                object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
                object result = Lifecycle.Call(c, m, args);
                if (result is System.Collections.IEnumerator e)
                    ((MonoBehaviour)c).StartCoroutine(e);
            }
            return any;
        }
    }
}
