/*
 * Keeps a guide pointer pinned to the screen projection of a world target plus an offset. The
 * pointer is placed again in every LateUpdate, so it follows both camera and target movement.
 * OpenPanel and ChangeStartTarget store the target and place the pointer at once.
 */
using DRASALOR.Core;
using UnityEngine;

namespace DRASALOR.App
{
    /// <summary>
    /// 引导面板：a pointer ("Guide", or the panel itself) kept on the screen position of a target
    /// plus an offset; OpenPanel(target, offset) sets both.
    /// </summary>
    public class PhysicsGuidePanel : PhysicsUIBase
    {
        protected Transform m_Target;
        protected Vector2 m_Offset;
        protected RectTransform m_Guide;

        public override void OpenPanel(params object[] objs)
        {
            if (!objs.IsNullOrEmpty())
            {
                // Arguments are read by position and type: the first counts only if it is a
                // Transform and the second only if it is a Vector2. Any other type leaves the
                // earlier value unchanged.
                if (objs[0] is Transform target) m_Target = target;
                if (objs.Length > 1 && objs[1] is Vector2 offset) m_Offset = offset;
            }
            base.OpenPanel(objs);
            Follow();
        }

        public void ChangeStartTarget(Transform target)
        {
            m_Target = target;
            Follow();
        }

        protected void Follow()
        {
            // Falls back to the main camera. Placement is skipped silently whenever the target,
            // pointer or camera is missing, e.g. before OnStart has found the pointer.
            Camera cam = CurrentCam ? CurrentCam : Camera.main;
            if (m_Target && m_Guide && cam)
                m_Guide.position = (Vector2)cam.WorldToScreenPoint(m_Target.position) + m_Offset;
        }

        protected virtual void LateUpdate()
        {
            Follow();
        }

        protected override void OnStart()
        {
            m_Guide = this.GetAssignChildT<RectTransform>("Guide", false);
            // Without a child named Guide, the panel's own RectTransform becomes the pointer that
            // moves.
            if (!m_Guide) m_Guide = Transform as RectTransform;
        }
    }
}
