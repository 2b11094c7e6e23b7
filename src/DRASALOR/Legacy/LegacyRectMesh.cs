/*
 * Draws a quad whose near edge stays at the origin and whose far edge sits at Length. Every
 * assignment to Length rebuilds the four vertices, so each tween step reshapes the mesh. Only one
 * tween runs at a time, because each start kills the previous one.
 */
using DG.Tweening;
using UnityEngine;

namespace DRASALOR.Legacy
{
    /// <summary>
    /// 矩形路径：a flat strip m_Width wide in the local XZ plane that grows from the origin along
    /// +z up to m_Length (DoLengthForward) and shrinks back to nothing (DoLengthBack)
    /// </summary>
    public class LegacyRectMesh : LegacyPrimitiveBase
    {
        [SerializeField]
        protected float m_Width = 0.02f;
        [SerializeField]
        protected float m_Length = 1f;

        /// <summary>
        /// Starts at 0, so the strip is flat until a tween or the setter raises it.
        /// </summary>
        private float _Length;
        private Tweener _Tweener;

        public float Length
        {
            get { return _Length; }
            set
            {
                _Length = value;
                UpdateShape();
            }
        }

        public void ResetLength()
        {
            // Kill(false) stops without jumping to the tween's end value, then the length snaps to
            // 0.
            _Tweener?.Kill(false);
            Length = 0;
        }

        public void DoLengthForward()
        {
            _Tweener?.Kill(false);
            _Tweener = DOTween.To(() => Length, x => Length = x, m_Length, m_Duration).SetDelay(m_Delay);
        }

        public void DoLengthBack()
        {
            _Tweener?.Kill(false);
            _Tweener = DOTween.To(() => Length, x => Length = x, 0, m_Duration);
        }

        protected override void InitMesh()
        {
            // Vertices 0 and 1 are the near edge and 2 and 3 the far edge; triangles 0-2-1 and
            // 1-2-3 cover the quad.
            m_Triangles = new int[] { 0, 2, 1, 1, 2, 3 };
            m_UVs = new Vector2[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1) };
            UpdateShape();
        }

        protected override void UpdateShape()
        {
            float w = m_Width / 2;
            m_Vertices = new Vector3[] { new Vector3(-w, 0, 0), new Vector3(w, 0, 0), new Vector3(-w, 0, _Length), new Vector3(w, 0, _Length) };
            UpdateMesh();
        }
    }
}
