// Stand-in for Unity's UnityEngine.Animator, AnimatorStateInfo and RuntimeAnimatorController (engine stand-in).
// Controllers are art that is not in the project, so there are no transitions: the parameters are real data
// (bool, int, float, trigger), Play/CrossFade enter the named state of a layer, and the state's normalized time
// advances on the player loop (scaled by speed) over a placeholder length.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        /// <summary>
        /// The clip list is always empty in this stub, whereas Unity returns the clips the
        /// controller uses.
        /// </summary>
        public AnimationClip[] animationClips
        {
            get { return new AnimationClip[0]; }
        }
    }

    public struct AnimatorStateInfo
    {
        internal int m_FullPath;
        internal int m_ShortName;
        internal float m_NormalizedTime;
        internal float m_Length;
        internal float m_Speed;

        public int fullPathHash { get { return m_FullPath; } }
        public int shortNameHash { get { return m_ShortName; } }
        public float normalizedTime { get { return m_NormalizedTime; } }
        public float length { get { return m_Length; } }
        public float speed { get { return m_Speed; } }
        /// <summary>
        /// This is always false in this stub, whereas Unity reports whether the current state
        /// loops.
        /// </summary>
        public bool loop { get { return false; } }

        public bool IsName(string name)
        {
            int hash = Animator.StringToHash(name);
            return hash == m_FullPath || hash == m_ShortName;
        }
    }

    public class Animator : Behaviour, IFrameTicked
    {
        const float StateLength = AnimationClip.PlaceholderLength;

        class LayerState
        {
            public string shortName = "";
            public string fullPath = "";
            public float normalizedTime;
        }

        [NonSerialized] Dictionary<int, object> parameters = new Dictionary<int, object>();
        [NonSerialized] Dictionary<int, LayerState> layers = new Dictionary<int, LayerState>();

        public Animator()
        {
            MediaLoop.Register(this);
        }

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;
        /// <summary>
        /// This is only stored in this stub and moves nothing, unlike Unity, which applies root
        /// motion when it is set.
        /// </summary>
        public bool applyRootMotion { get; set; }

        public static int StringToHash(string name)
        {
            uint hash = 2166136261;
            foreach (byte b in Encoding.UTF8.GetBytes(name ?? ""))
                hash = (hash ^ b) * 16777619;
            return (int)hash;
        }

        T Get<T>(int id)
        {
            // An unknown or mistyped parameter returns the default here with no message, whereas
            // Unity logs a warning.
            return parameters.TryGetValue(id, out object v) && v is T t ? t : default(T);
        }

        public void SetBool(string name, bool value) { parameters[StringToHash(name)] = value; }
        public void SetBool(int id, bool value) { parameters[id] = value; }
        public bool GetBool(string name) { return Get<bool>(StringToHash(name)); }
        public bool GetBool(int id) { return Get<bool>(id); }
        public void SetInteger(string name, int value) { parameters[StringToHash(name)] = value; }
        public void SetInteger(int id, int value) { parameters[id] = value; }
        public int GetInteger(string name) { return Get<int>(StringToHash(name)); }
        public int GetInteger(int id) { return Get<int>(id); }
        public void SetFloat(string name, float value) { parameters[StringToHash(name)] = value; }
        public void SetFloat(int id, float value) { parameters[id] = value; }
        public float GetFloat(string name) { return Get<float>(StringToHash(name)); }
        public float GetFloat(int id) { return Get<float>(id); }
        public void SetTrigger(string name) { parameters[StringToHash(name)] = true; }
        public void SetTrigger(int id) { parameters[id] = true; }
        public void ResetTrigger(string name) { parameters[StringToHash(name)] = false; }
        public void ResetTrigger(int id) { parameters[id] = false; }

        LayerState Layer(int layer)
        {
            if (layer < 0)
                layer = 0;
            if (!layers.TryGetValue(layer, out LayerState s))
                layers[layer] = s = new LayerState();
            return s;
        }

        /// <summary>
        /// Any state name is accepted here, and layer -1 always means layer 0, whereas Unity warns
        /// on an unknown state and searches the layers for it.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            LayerState s = Layer(layer);
            string shortName = stateName ?? "";
            int dot = shortName.LastIndexOf('.');
            string fullPath = dot >= 0 ? shortName : (layer <= 0 ? "Base Layer" : "Layer " + layer) + "." + shortName;
            if (dot >= 0)
                shortName = shortName.Substring(dot + 1);
            bool same = s.fullPath == fullPath;
            s.shortName = shortName;
            s.fullPath = fullPath;
            if (!float.IsNegativeInfinity(normalizedTime))
                s.normalizedTime = normalizedTime;
            else if (!same)
                s.normalizedTime = 0f;
            MediaLoop.Register(this);
        }

        /// <summary>
        /// The transition duration is ignored, so the state switches at once instead of blending as
        /// it does in Unity.
        /// </summary>
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity)
        {
            Play(stateName, layer, normalizedTimeOffset);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            LayerState s = Layer(layerIndex);
            return new AnimatorStateInfo
            {
                m_FullPath = StringToHash(s.fullPath),
                m_ShortName = StringToHash(s.shortName),
                m_NormalizedTime = s.normalizedTime,
                m_Length = StateLength,
                m_Speed = speed
            };
        }

        public void Rebind()
        {
            parameters.Clear();
            layers.Clear();
        }

        public void Update(float deltaTime)
        {
            foreach (LayerState s in layers.Values)
            {
                if (s.shortName.Length > 0)
                    s.normalizedTime += deltaTime * speed / StateLength;
            }
        }

        void IFrameTicked.Tick(float dt)
        {
            if (enabled && gameObject.activeInHierarchy)
                Update(dt);
        }
    }
}
