/*
 * Builds a ring sector out of m_Segments quads lying between radius m_Radius and m_Radius +
 * m_Width, sweeping from the current begin angle to the current end angle. InitMesh sizes the
 * arrays and sets the fixed triangles once from the segment count. UpdateShape recomputes vertex
 * positions and UVs whenever an angle tween steps. Angles are measured from local +X towards +Z.
 */
using DG.Tweening;
using UnityEngine;

namespace DRASALOR.Core
{
    /// <summary>
    /// 圆环网格：a flat ring sector in the local XZ plane from the begin angle to the end angle (in
    /// degrees); the Do* methods tween either angle between its start and target value.
    /// </summary>
    public class RingMesh : PrimitiveBase
    {
        [SerializeField]
        protected float m_Radius = 1f;
        [SerializeField]
        protected float m_Width = 0.05f;
        /// <summary>
        /// Read only in InitMesh, so changing it later takes effect only after InitMesh runs again
        /// and resizes the arrays.
        /// </summary>
        [SerializeField]
        protected int m_Segments = 36;
        [SerializeField]
        protected float m_BeginAngle;
        [SerializeField]
        protected float m_BeginAngleTarget;
        [SerializeField]
        protected float m_EndAngle;
        [SerializeField]
        protected float m_EndAngleTarget = 360f;

        protected float m_CurBeginAngle;
        protected float m_CurEndAngle;

        public void ResetAngle()
        {
            DOKill(this);
            m_CurBeginAngle = m_BeginAngle;
            m_CurEndAngle = m_EndAngle;
            UpdateShape();
        }

        public void DoBeginAngleForward() { DoAngle(true, m_BeginAngleTarget); }
        public void DoBeginAngleBack() { DoAngle(true, m_BeginAngle); }
        public void DoEndAngleForward() { DoAngle(false, m_EndAngleTarget); }
        public void DoEndAngleBack() { DoAngle(false, m_EndAngle); }

        private void DoAngle(bool isBegin, float to)
        {
            // isBegin is captured by the lambdas, so one helper drives either angle, and each
            // tween starts from that angle's current value.
            DOTween.To(() => isBegin ? m_CurBeginAngle : m_CurEndAngle, v =>
            {
                if (isBegin) m_CurBeginAngle = v; else m_CurEndAngle = v;
                UpdateShape();
            }, to, m_Duration).SetDelay(m_Delay).SetTarget(this);
        }

        protected override void InitMesh()
        {
            // Uses at least one segment. For example, 36 segments give 37 vertex pairs, 74
            // vertices and 216 triangle indices.
            int count = Mathf.Max(1, m_Segments) + 1;
            m_Vertices = new Vector3[count * 2];
            m_UVs = new Vector2[count * 2];
            m_Triangles = new int[(count - 1) * 6];
            for (int i = 0; i < count - 1; i++)
            {
                int v = i * 2, t = i * 6;
                // Each segment joins pair i (inner v, outer v+1) with pair i+1 (v+2, v+3) as two
                // triangles.
                m_Triangles[t] = v; m_Triangles[t + 1] = v + 2; m_Triangles[t + 2] = v + 1;
                m_Triangles[t + 3] = v + 1; m_Triangles[t + 4] = v + 2; m_Triangles[t + 5] = v + 3;
            }
            ResetAngle();
        }

        protected override void UpdateShape()
        {
            if (m_Vertices == null) return;
            int count = m_Vertices.Length / 2;
            for (int i = 0; i < count; i++)
            {
                // k runs from 0 to 1 across the pairs and doubles as the U coordinate. With begin
                // 0, end 360 and 36 segments, pair 9 sits at 90 degrees, on +Z.
                float k = (float)i / (count - 1);
                float rad = Mathf.Lerp(m_CurBeginAngle, m_CurEndAngle, k) * Mathf.Deg2Rad;
                Vector3 dir = new Vector3(Mathf.Cos(rad), 0, Mathf.Sin(rad));
                m_Vertices[i * 2] = dir * m_Radius;
                m_Vertices[i * 2 + 1] = dir * (m_Radius + m_Width);
                m_UVs[i * 2] = new Vector2(k, 0);
                m_UVs[i * 2 + 1] = new Vector2(k, 1);
            }
            UpdateMesh();
        }
    }
}
