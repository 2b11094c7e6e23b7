/*
 * Sets playback speed on the sibling legacy Animation, either for its default clip (from animSpeed
 * in Awake) or for a clip named explicitly.
 */
using UnityEngine;

namespace DRASALOR.Core
{
    /// <summary>
    /// 设置动画播放速度
    /// </summary>
    [RequireComponent(typeof(Animation))]
    public class SetAnimParam : MonoBehaviour
    {
        public float animSpeed = 1;

        AnimationClip _DefaultClip;
        Animation _Anim;

        void Awake()
        {
            SetAnimSpeed(animSpeed);
        }

        public void SetAnimSpeed(float speed)
        {
            // The Animation and its default clip are fetched on first use and then kept, so this
            // overload does not pick up a later change of Animation.clip.
            if (!_Anim)
            {
                _Anim = GetComponent<Animation>();
                _DefaultClip = _Anim.clip;
            }
            if (_Anim && _DefaultClip)
            {
                _Anim[_DefaultClip.name].speed = speed;
            }
        }

        public void SetAnimSpeed(string animName, float speed)
        {
            if (!_Anim)
            {
                _Anim = GetComponent<Animation>();
            }
            // Names not found on the Animation are ignored.
            if (IsContain(_Anim, animName, out AnimationState state))
            {
                state.speed = speed;
            }
        }

        bool IsContain(Animation anim, string clipName, out AnimationState state)
        {
            state = null;
            if (anim && anim[clipName])
            {
                state = anim[clipName];
                return true;
            }
            return false;
        }
    }
}
