/*
 * Builds a ring sector out of m_Segments quads. Each quad joins an inner and an outer vertex at
 * one angle to the pair at the next angle. The triangle and UV layout is fixed once in InitMesh.
 * UpdateShape only moves the vertices along the current angles. The begin and end angles have
 * separate tweens, so they can animate together or alone. Each tween step writes its angle and
 * rebuilds the shape, and starting a tween kills the earlier one on the same angle.
 */
using DG.Tweening;
using UnityEngine;

namespace DRASALOR.Legacy
{
    /// <summary>
    /// 圆环路径：a ring sector in the local XZ plane between the begin and the end angle (degrees,
    /// from +x towards +z). Forward tweens each angle from its x to its y value, back returns it.
    /// </summary>
    public class LegacyRingMesh : LegacyPrimitiveBase
    {
        [SerializeField]
        protected float m_InnerRadius = 0.95f;
        [SerializeField]
        protected float m_OuterRadius = 1f;
        [SerializeField]
        protected int m_Segments = 60;
        /// <summary>
        /// x: the angle at rest, y: the angle after the forward tween.
        /// </summary>
        [SerializeField]
        protected Vector2 m_BeginAngle = new Vector2(0, 0);
        [SerializeField]
        protected Vector2 m_EndAngle = new Vector2(0, 360);

        /// <summary>
        /// Both are 0 until ResetAngle or a tween sets them, which gives a sector with no span.
        /// </summary>
        private float _Begin;
        private float _End;
        private Tweener _BeginTweener;
        private Tweener _EndTweener;

        public void ResetAngle()
        {
            // Both tweens stop where they are, then the angles snap to their rest (x) values.
            _BeginTweener?.Kill(false);
            _EndTweener?.Kill(false);
            _Begin = m_BeginAngle.x;
            _End = m_EndAngle.x;
            UpdateShape();
        }

        public void DoBeginAngleForward()
        {
            _BeginTweener?.Kill(false);
            // The setter redraws on every step; the forward tween waits m_Delay, while the back
            // tween starts at once.
            _BeginTweener = DOTween.To(() => _Begin, x => { _Begin = x; UpdateShape(); }, m_BeginAngle.y, m_Duration).SetDelay(m_Delay);
        }

        public void DoBeginAngleBack()
        {
            _BeginTweener?.Kill(false);
            _BeginTweener = DOTween.To(() => _Begin, x => { _Begin = x; UpdateShape(); }, m_BeginAngle.x, m_Duration);
        }

        public void DoEndAngleForward()
        {
            _EndTweener?.Kill(false);
            _EndTweener = DOTween.To(() => _End, x => { _End = x; UpdateShape(); }, m_EndAngle.y, m_Duration).SetDelay(m_Delay);
        }

        public void DoEndAngleBack()
        {
            _EndTweener?.Kill(false);
            _EndTweener = DOTween.To(() => _End, x => { _End = x; UpdateShape(); }, m_EndAngle.x, m_Duration);
        }

        protected override void InitMesh()
        {
            // Clamped to at least one segment, so a zero or negative setting still gives a valid
            // quad.
            int n = Mathf.Max(1, m_Segments);
            m_Triangles = new int[n * 6];
            m_UVs = new Vector2[(n + 1) * 2];
            for (int i = 0; i < n; i++)
            {
                // Vertex pairs alternate inner (even) and outer (odd); segment i uses pairs i and
                // i+1, e.g. segment 0 uses vertices 0,2,1 and 1,2,3.
                int v = i * 2;
                m_Triangles[i * 6] = v;
                m_Triangles[i * 6 + 1] = v + 2;
                m_Triangles[i * 6 + 2] = v + 1;
                m_Triangles[i * 6 + 3] = v + 1;
                m_Triangles[i * 6 + 4] = v + 2;
                m_Triangles[i * 6 + 5] = v + 3;
            }
            for (int i = 0; i <= n; i++)
            {
                // u runs from 0 to 1 along the sector, v is 0 on the inner edge and 1 on the
                // outer.
                m_UVs[i * 2] = new Vector2((float)i / n, 0);
                m_UVs[i * 2 + 1] = new Vector2((float)i / n, 1);
            }
            UpdateShape();
        }

        protected override void UpdateShape()
        {
            int n = Mathf.Max(1, m_Segments);
            // Reallocates only when the segment count no longer matches the vertex array, so tween
            // steps reuse the array.
            if (m_Vertices == null || m_Vertices.Length != (n + 1) * 2)
                m_Vertices = new Vector3[(n + 1) * 2];
            for (int i = 0; i <= n; i++)
            {
                // The sector is split evenly: with begin 0, end 360 and 60 segments, pair i sits
                // at 6·i degrees, so the last pair meets the first.
                float a = Mathf.Lerp(_Begin, _End, (float)i / n) * Mathf.Deg2Rad;
                Vector3 dir = new Vector3(Mathf.Cos(a), 0, Mathf.Sin(a));
                m_Vertices[i * 2] = dir * m_InnerRadius;
                m_Vertices[i * 2 + 1] = dir * m_OuterRadius;
            }
            UpdateMesh();
        }
    }
}
