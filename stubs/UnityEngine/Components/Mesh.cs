// Stand-in for Unity's UnityEngine.Mesh (engine stand-in): vertex, index, uv, normal and colour arrays with
// real bounds (recomputed when vertices are set, as Unity does) and real area-weighted normals.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Mesh : Object
    {
        Vector3[] m_Vertices = new Vector3[0];
        int[] m_Triangles = new int[0];
        Vector2[] m_UV = new Vector2[0];
        Vector3[] m_Normals = new Vector3[0];
        Color[] m_Colors = new Color[0];

        public Bounds bounds { get; set; }

        public Mesh()
        {
            name = "";
        }

        internal Mesh Copy()
        {
            return new Mesh
            {
                name = name + " Instance",
                m_Vertices = (Vector3[])m_Vertices.Clone(),
                m_Triangles = (int[])m_Triangles.Clone(),
                m_UV = (Vector2[])m_UV.Clone(),
                m_Normals = (Vector3[])m_Normals.Clone(),
                m_Colors = (Color[])m_Colors.Clone(),
                bounds = bounds
            };
        }

        public Vector3[] vertices
        {
            get { return (Vector3[])m_Vertices.Clone(); }
            set
            {
                m_Vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone();
                RecalculateBounds();
            }
        }

        public int[] triangles
        {
            get { return (int[])m_Triangles.Clone(); }
            set
            {
                var t = value ?? new int[0];
                if (t.Length % 3 != 0)
                    throw new ArgumentException("Mesh.triangles: the number of indices must be a multiple of 3.");
                foreach (int i in t)
                    if (i < 0 || i >= m_Vertices.Length)
                        throw new ArgumentException("Mesh.triangles: some indices reference out of bounds vertices.");
                m_Triangles = (int[])t.Clone();
            }
        }

        /// <summary>
        /// uv, normals and colors keep an array of any length here, while Unity rejects, with an
        /// error, an array whose length differs from the vertex count.
        /// </summary>
        public Vector2[] uv
        {
            get { return (Vector2[])m_UV.Clone(); }
            set { m_UV = value == null ? new Vector2[0] : (Vector2[])value.Clone(); }
        }

        public Vector3[] normals
        {
            get { return (Vector3[])m_Normals.Clone(); }
            set { m_Normals = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
        }

        public Color[] colors
        {
            get { return (Color[])m_Colors.Clone(); }
            set { m_Colors = value == null ? new Color[0] : (Color[])value.Clone(); }
        }

        public void SetVertices(List<Vector3> inVertices) => vertices = inVertices.ToArray();

        public void Clear()
        {
            m_Vertices = new Vector3[0];
            m_Triangles = new int[0];
            m_UV = new Vector2[0];
            m_Normals = new Vector3[0];
            m_Colors = new Color[0];
            bounds = new Bounds(Vector3.zero, Vector3.zero);
        }

        public void RecalculateBounds()
        {
            if (m_Vertices.Length == 0)
            {
                bounds = new Bounds(Vector3.zero, Vector3.zero);
                return;
            }
            var b = new Bounds(m_Vertices[0], Vector3.zero);
            foreach (var v in m_Vertices)
                b.Encapsulate(v);
            bounds = b;
        }

        public void RecalculateNormals()
        {
            var n = new Vector3[m_Vertices.Length];
            for (int i = 0; i + 2 < m_Triangles.Length; i += 3)
            {
                int a = m_Triangles[i], b = m_Triangles[i + 1], c = m_Triangles[i + 2];
                var f = Vector3.Cross(m_Vertices[b] - m_Vertices[a], m_Vertices[c] - m_Vertices[a]);
                n[a] += f;
                n[b] += f;
                n[c] += f;
            }
            for (int i = 0; i < n.Length; i++)
                n[i] = n[i].normalized;
            m_Normals = n;
        }
    }
}
