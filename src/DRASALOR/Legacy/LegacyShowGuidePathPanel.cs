using UnityEngine;

namespace DRASALOR.Legacy
{
    /// <summary>
    /// 引导路径面板：a hand (child "Hand") moves over and over along the screen path from the
    /// start target, the object to drag, to the end target, where it is to be dropped
    /// </summary>
    public class LegacyShowGuidePathPanel : LegacyUIBase
    {
        [SerializeField]
        protected Transform m_EndTarget;
        [SerializeField]
        protected float m_PathDuration = 1f;

        protected Transform m_StartTarget;
        protected Transform m_Hand;
        private float _Timer;

        /// <summary>
        /// 切换起点 (the path starts again from the new target)
        /// </summary>
        public void ChangeStartTarget(Transform target)
        {
            m_StartTarget = target;
            _Timer = 0;
        }

        protected override void OnStart()
        {
            m_Hand = GetChild(LegacyUIName.TRAN_HAND);
        }

        private void Update()
        {
            Camera cam = LegacySceneMgr.Instance ? LegacySceneMgr.Instance.CurrentCam : Camera.main;
            if (!m_Hand || !m_StartTarget || !m_EndTarget || !cam || m_PathDuration <= 0)
                return;
            _Timer = (_Timer + Time.deltaTime) % m_PathDuration;
            Vector3 start = cam.WorldToScreenPoint(m_StartTarget.position);
            Vector3 end = cam.WorldToScreenPoint(m_EndTarget.position);
            m_Hand.position = Vector3.Lerp(start, end, _Timer / m_PathDuration);
        }
    }
}
