// Stand-in for Unity's renderers (engine stand-in): Renderer with per-renderer material instances as Unity
// gives them, world bounds from the mesh or sprite; MeshRenderer, SkinnedMeshRenderer, SpriteRenderer
// and LineRenderer as data; MeshFilter; TextMesh; Light; and UnityEngine.Rendering enums.
using System;
using UnityEngine.Rendering;

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode
    {
        Off,
        On,
        TwoSided,
        ShadowsOnly
    }

    public enum BlendMode
    {
        Zero,
        One,
        DstColor,
        SrcColor,
        OneMinusDstColor,
        SrcAlpha,
        OneMinusSrcColor,
        DstAlpha,
        OneMinusDstAlpha,
        SrcAlphaSaturate,
        OneMinusSrcAlpha
    }

    public enum CompareFunction
    {
        Disabled,
        Never,
        Less,
        Equal,
        LessEqual,
        Greater,
        NotEqual,
        GreaterEqual,
        Always
    }

    public enum CullMode
    {
        Off,
        Front,
        Back
    }
}

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] m_Materials;
        bool[] m_Instanced;

        public bool enabled = true;
        public ShadowCastingMode shadowCastingMode = ShadowCastingMode.On;
        public bool receiveShadows = true;
        public int sortingOrder;
        public int sortingLayerID;

        /// <summary>
        /// Unity sets isVisible only while some camera renders the renderer; here it is true for
        /// any enabled renderer on an active object, whatever the cameras see.
        /// </summary>
        public bool isVisible => enabled && gameObject != null && gameObject.activeInHierarchy;

        Material[] Slots()
        {
            if (m_Materials == null)
            {
                m_Materials = new[] { new Material { name = "Default-Material" } };
                m_Instanced = new bool[1];
            }
            return m_Materials;
        }

        public Material sharedMaterial
        {
            get { var s = Slots(); return s.Length > 0 ? s[0] : null; }
            set
            {
                var s = Slots();
                if (s.Length == 0)
                    sharedMaterials = new[] { value };
                else
                {
                    s[0] = value;
                    m_Instanced[0] = false;
                }
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])Slots().Clone(); }
            set
            {
                m_Materials = value == null ? new Material[0] : (Material[])value.Clone();
                m_Instanced = new bool[m_Materials.Length];
            }
        }

        Material Instance(int i)
        {
            var s = Slots();
            if (!m_Instanced[i] && s[i] != null)
            {
                s[i] = new Material(s[i]) { name = s[i].name + " (Instance)" };
                m_Instanced[i] = true;
            }
            return s[i];
        }

        public Material material
        {
            get { return Slots().Length > 0 ? Instance(0) : null; }
            set { sharedMaterial = value; }
        }

        public Material[] materials
        {
            get
            {
                var s = Slots();
                var r = new Material[s.Length];
                for (int i = 0; i < s.Length; i++)
                    r[i] = Instance(i);
                return r;
            }
            set { sharedMaterials = value; }
        }

        protected virtual Bounds LocalBounds()
        {
            var mf = GetComponent<MeshFilter>();
            var mesh = mf != null ? mf.sharedMesh : null;
            return mesh != null ? mesh.bounds : new Bounds(Vector3.zero, Vector3.zero);
        }

        public Bounds bounds => TransformBounds(transform, LocalBounds());

        internal static Bounds TransformBounds(Transform t, Bounds local)
        {
            var c = local.center;
            var e = local.extents;
            var b = new Bounds(t.TransformPoint(c), Vector3.zero);
            for (int i = 0; i < 8; i++)
                b.Encapsulate(t.TransformPoint(c + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
            return b;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;

        protected override Bounds LocalBounds()
        {
            return sharedMesh != null ? sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.zero);
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;

        protected override Bounds LocalBounds()
        {
            return sprite != null ? sprite.bounds : new Bounds(Vector3.zero, Vector3.zero);
        }
    }

    public class LineRenderer : Renderer
    {
        Vector3[] m_Positions = new Vector3[2];

        public float startWidth = 1f;
        public float endWidth = 1f;
        public Color startColor = Color.white;
        public Color endColor = Color.white;

        public int positionCount
        {
            get { return m_Positions.Length; }
            set { Array.Resize(ref m_Positions, Math.Max(0, value)); }
        }

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= m_Positions.Length)
                throw new ArgumentOutOfRangeException(nameof(index));
            m_Positions[index] = position;
        }

        public void SetPositions(Vector3[] positions)
        {
            Array.Copy(positions, m_Positions, Math.Min(positions.Length, m_Positions.Length));
        }

        protected override Bounds LocalBounds()
        {
            if (m_Positions.Length == 0)
                return new Bounds(Vector3.zero, Vector3.zero);
            var b = new Bounds(m_Positions[0], Vector3.zero);
            foreach (var p in m_Positions)
                b.Encapsulate(p);
            return b;
        }
    }

    public class MeshFilter : Component
    {
        Mesh m_Mesh;
        bool m_Instanced;

        public Mesh sharedMesh
        {
            get { return m_Mesh; }
            set { m_Mesh = value; m_Instanced = false; }
        }

        public Mesh mesh
        {
            get
            {
                if (m_Mesh == null)
                {
                    m_Mesh = new Mesh();
                    m_Instanced = true;
                }
                else if (!m_Instanced)
                {
                    m_Mesh = m_Mesh.Copy();
                    m_Instanced = true;
                }
                return m_Mesh;
            }
            set { sharedMesh = value; m_Instanced = true; }
        }
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
        public int fontSize;
        public Font font;
    }

    public enum LightType
    {
        Spot,
        Directional,
        Point,
        Area
    }

    public class Light : Behaviour
    {
        public LightType type = LightType.Point;
        public Color color = Color.white;
        public float intensity = 1f;
        public float range = 10f;
    }
}
