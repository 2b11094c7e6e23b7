using UnityEngine;

namespace DRASALOR.Core
{
    /// <summary>
    /// 动画模板：on enable the animation restarts; after delay seconds AnimUpdate gets the
    /// normalized time 0..1 over duration each frame, until it reaches 1 or AnimUpdate returns
    /// false.
    /// </summary>
    public abstract class AnimationTemplate : MonoBase
    {
        [Foldout("Anim Params", true)]
        public EaseType easetype = EaseType.Linear;
        public float duration = 1f;
        public float delay = 0f;

        protected EaseAnimationDrive m_EaseDrive;

        private float _Timer;
        private bool _IsPlaying;

        protected virtual void AnimEnable() { }

        protected abstract bool AnimUpdate(float time);

        public virtual void AnimReset() { }

        protected virtual void OnEnable()
        {
            _Timer = 0;
            _IsPlaying = true;
            AnimEnable();
        }

        protected virtual void Update()
        {
            if (!_IsPlaying)
                return;
            _Timer += Time.deltaTime;
            if (_Timer < delay)
                return;
            float time = duration > 0 ? Mathf.Clamp01((_Timer - delay) / duration) : 1f;
            if (!AnimUpdate(time) || time >= 1f)
                _IsPlaying = false;
        }
    }
}
