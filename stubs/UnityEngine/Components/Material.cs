// Stand-in for Unity's UnityEngine.Material and Shader (engine stand-in): a material is a shader name plus a
// real property dictionary (colours, floats, vectors, textures, ints, keywords); shaders are found by name.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, int> s_Ids = new Dictionary<string, int>();
        static readonly List<string> s_Names = new List<string>();
        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        public Shader()
        {
        }

        /// <summary>
        /// Any non-empty name gives a shader here, made and cached on first request, while Unity
        /// returns null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            lock (s_Shaders)
            {
                if (!s_Shaders.TryGetValue(name, out var s) || s == null)
                    s_Shaders[name] = s = new Shader { name = name };
                return s;
            }
        }

        public static int PropertyToID(string name)
        {
            lock (s_Ids)
            {
                if (!s_Ids.TryGetValue(name, out int id))
                {
                    id = s_Names.Count;
                    s_Names.Add(name);
                    s_Ids[name] = id;
                }
                return id;
            }
        }

        internal static string IDToName(int id)
        {
            lock (s_Ids)
                return id >= 0 && id < s_Names.Count ? s_Names[id] : "#" + id;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();
        readonly HashSet<string> m_Keywords = new HashSet<string>();
        Shader m_Shader;
        int m_RenderQueue = -1;

        public Material()
            : this(Shader.Find("Standard"))
        {
        }

        public Material(Shader shader)
        {
            m_Shader = shader;
            name = "";
            m_Props["_Color"] = Color.white;
        }

        public Material(Material source)
        {
            name = source.name;
            CopyPropertiesFromMaterial(source);
        }

        public Shader shader
        {
            get { return m_Shader; }
            set { m_Shader = value; }
        }

        public int renderQueue
        {
            // A value below zero reads as 2000 here whatever the shader, while Unity then reads
            // the shader's own render queue.
            get { return m_RenderQueue >= 0 ? m_RenderQueue : 2000; }
            set { m_RenderQueue = value; }
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public void CopyPropertiesFromMaterial(Material mat)
        {
            m_Shader = mat.m_Shader;
            m_RenderQueue = mat.m_RenderQueue;
            m_Props.Clear();
            foreach (var kv in mat.m_Props)
                m_Props[kv.Key] = kv.Value;
            m_Keywords.Clear();
            m_Keywords.UnionWith(mat.m_Keywords);
        }

        T Get<T>(string name, T fallback)
        {
            return m_Props.TryGetValue(name, out var v) && v is T t ? t : fallback;
        }

        /// <summary>
        /// True here only for names that have been set (or _Color, which the shader constructor
        /// sets), whereas Unity asks whether the shader declares the property.
        /// </summary>
        public bool HasProperty(string name) => m_Props.ContainsKey(name);
        public bool HasProperty(int nameID) => HasProperty(Shader.IDToName(nameID));

        public void SetColor(string name, Color value) => m_Props[name] = value;
        public void SetColor(int nameID, Color value) => SetColor(Shader.IDToName(nameID), value);
        public Color GetColor(string name) => Get(name, new Color(0f, 0f, 0f, 0f));
        public Color GetColor(int nameID) => GetColor(Shader.IDToName(nameID));

        public void SetFloat(string name, float value) => m_Props[name] = value;
        public void SetFloat(int nameID, float value) => SetFloat(Shader.IDToName(nameID), value);
        public float GetFloat(string name) => m_Props.TryGetValue(name, out var v) && v is int i ? i : Get(name, 0f);
        public float GetFloat(int nameID) => GetFloat(Shader.IDToName(nameID));

        public void SetInt(string name, int value) => m_Props[name] = value;
        public void SetInt(int nameID, int value) => SetInt(Shader.IDToName(nameID), value);
        public int GetInt(string name) => m_Props.TryGetValue(name, out var v) && v is float f ? (int)f : Get(name, 0);
        public int GetInt(int nameID) => GetInt(Shader.IDToName(nameID));

        public void SetVector(string name, Vector4 value) => m_Props[name] = value;
        public void SetVector(int nameID, Vector4 value) => SetVector(Shader.IDToName(nameID), value);

        public void SetTexture(string name, Texture value) => m_Props[name] = value;
        public void SetTexture(int nameID, Texture value) => SetTexture(Shader.IDToName(nameID), value);
        public Texture GetTexture(string name) => Get<Texture>(name, null);

        public void SetTextureOffset(string name, Vector2 value) => m_Props[name + "_ST.offset"] = value;

        /// <summary>
        /// Returns true for any pass and prepares nothing for drawing, where Unity activates that
        /// pass of the shader.
        /// </summary>
        public bool SetPass(int pass) => true;

        public void EnableKeyword(string keyword) => m_Keywords.Add(keyword);
        public void DisableKeyword(string keyword) => m_Keywords.Remove(keyword);
    }
}
