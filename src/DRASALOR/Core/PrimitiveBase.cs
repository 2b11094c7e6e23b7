/*
 * Base for components that build their own procedural mesh, in edit mode as well as play mode.
 * Awake gives the MeshFilter a new Mesh and then calls InitMesh. Subclasses fill the vertex,
 * triangle and UV arrays and then call UpdateMesh to copy them in.
 */
using UnityEngine;

namespace DRASALOR.Core
{
    [ExecuteInEditMode]
    [RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
    public abstract class PrimitiveBase : ApplicationBase
    {
        [UnityEngine.SerializeField] [Foldout("Line Params", true)]
        protected float m_Duration = 0.3f;

        [UnityEngine.SerializeField] protected float m_Delay;

        protected Vector3[] m_Vertices;

        protected int[] m_Triangles;

        protected MeshFilter m_MeshFilter;

        protected Vector2[] m_UVs;
        protected virtual void InitMesh()
        {
        }

        protected virtual void UpdateShape()
        {
        }

        protected void Init()
        {
            m_MeshFilter = GetT<MeshFilter>(true);
            if (m_MeshFilter)
            {
                m_MeshFilter.sharedMesh = new Mesh();
            }
        }

        protected void UpdateMesh()
        {
            if (m_MeshFilter)
            {
                // Recreates the mesh if sharedMesh has become null since Init.
                if (m_MeshFilter.sharedMesh == null)
                {
                    m_MeshFilter.sharedMesh = new Mesh();
                }

                // Vertices are set before triangles because Unity rejects triangle indices outside
                // the current vertex array. The UV array must match the vertex count.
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
    }
}
