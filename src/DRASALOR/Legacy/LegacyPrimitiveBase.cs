/*
 * Base for components that build their own mesh, also in edit mode. Awake gives the MeshFilter a
 * fresh mesh and calls InitMesh, and OnValidate calls InitMesh again when inspector values change.
 * Subclasses fill m_Vertices, m_Triangles and m_UVs and push them with UpdateMesh.
 */
using UnityEngine;

namespace DRASALOR.Legacy
{
    [RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
    [ExecuteInEditMode]
    public partial class LegacyPrimitiveBase : LegacyApplicationBase
    {
        [SerializeField]
        protected float m_Duration = 0.3f;
        [SerializeField]
        protected float m_Delay;

        protected int[] m_Triangles;
        protected MeshFilter m_MeshFilter;
        protected Transform m_CacheTransform;
        protected Vector2[] m_UVs;
        protected Vector3[] m_Vertices;

        protected virtual void InitMesh() { }
        protected virtual void UpdateShape() { }

        protected void Init()
        {
            m_CacheTransform = transform;
            m_MeshFilter = GetT<MeshFilter>(true);
            if (m_MeshFilter)
            {
                // A new mesh per instance keeps one object's edits from touching a mesh asset
                // shared with others.
                m_MeshFilter.sharedMesh = new Mesh();
            }
        }

        protected void UpdateMesh()
        {
            if (m_MeshFilter)
            {
                if (m_MeshFilter.sharedMesh == null)
                {
                    m_MeshFilter.sharedMesh = new Mesh();
                }
                // Vertices go first because Unity checks triangle indices and UV count against the
                // mesh's current vertex array.
                m_MeshFilter.sharedMesh.vertices = m_Vertices;
                m_MeshFilter.sharedMesh.triangles = m_Triangles;
                m_MeshFilter.sharedMesh.uv = m_UVs;
            }
        }

        protected virtual void Awake()
        {
            Init();
            InitMesh();
        }

        private void OnValidate()
        {
            InitMesh();
        }
    }
}
