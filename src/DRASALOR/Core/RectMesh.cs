/*
 * Builds a four-vertex quad that starts at zero length and grows or shrinks along local +Z. The
 * length is tweened with DOTween over m_Duration after m_Delay, and the vertices are rebuilt on
 * every tween step. InitMesh sets the fixed UVs and triangles once and resets the length, so
 * UpdateShape only moves vertices.
 */
using DG.Tweening;
using UnityEngine;

namespace DRASALOR.Core
{
    /// <summary>
    /// 矩形网格：a flat strip along local +Z of the given width; its length tweens from 0 to
    /// m_Length (forward) and back.
    /// </summary>
    public class RectMesh : PrimitiveBase
    {
        [SerializeField]
        protected float m_Length = 1f;
        [SerializeField]
        protected float m_Width = 0.05f;

        protected float m_CurLength;

        public void ResetLength()
        {
            // Tweens targeted at this object are killed first; otherwise a running tween would
            // overwrite the reset length on its next step.
            DOKill(this);
            m_CurLength = 0;
            UpdateShape();
        }

        public void DoLengthForward() { DoLength(m_Length); }
        public void DoLengthBack() { DoLength(0); }

        private void DoLength(float to)
        {
            // Every tween starts from the current length, so calling DoLengthBack midway shrinks
            // the strip from wherever it is.
            DOTween.To(() => m_CurLength, v =>
            {
                m_CurLength = v;
                UpdateShape();
            }, to, m_Duration).SetDelay(m_Delay).SetTarget(this);
        }

        protected override void InitMesh()
        {
            m_Vertices = new Vector3[4];
            m_UVs = new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1) };
            // Triangles 0-2-1 and 1-2-3 cover the quad, and their winding decides which face is
            // visible.
            m_Triangles = new[] { 0, 2, 1, 1, 2, 3 };
            ResetLength();
        }

        protected override void UpdateShape()
        {
            // Returns early if InitMesh has not yet created the vertex array.
            if (m_Vertices == null) return;
            float w = m_Width * 0.5f;
            m_Vertices[0] = new Vector3(-w, 0, 0);
            m_Vertices[1] = new Vector3(w, 0, 0);
            m_Vertices[2] = new Vector3(-w, 0, m_CurLength);
            m_Vertices[3] = new Vector3(w, 0, m_CurLength);
            UpdateMesh();
        }
    }
}
