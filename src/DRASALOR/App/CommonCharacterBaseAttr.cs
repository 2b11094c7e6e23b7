/*
 * Holds the character display tuning: scale clamp limits for normal and AR modes, durations for
 * opening, rotating and scaling, and the speed and sensitivity factors. Each value sits in a
 * private serialized field behind a get-only property, so it is set in the Inspector and only read
 * by code.
 */
using DG.Tweening;
using DRASALOR.Core;
using System;
using UnityEngine;

namespace DRASALOR.App
{
    /// <summary>
    /// [Serializable] lets Unity store an instance as a nested field of a component and show the
    /// [SerializeField] private fields in the Inspector; the initializers are only defaults, used
    /// until a saved value exists.
    /// </summary>
    [Serializable]
    public class CommonCharacterBaseAttr
    {
        [SerializeField]
        [Tooltip("最小缩放系数")]
        private float _ScaleClampMinFactor = 0.5f;
        public float ScaleClampMinFactor => _ScaleClampMinFactor;

        [SerializeField]
        [Tooltip("非AR模式最大缩放系数")]
        private float _ScaleClampMaxFactor = 3.0f;
        public float ScaleClampMaxFactor => _ScaleClampMaxFactor;

        [SerializeField]
        [Tooltip("AR模式最大缩放系数")]
        private float _ARScaleFactor = 6.0f;
        public float ARScaleFactor => _ARScaleFactor;

        [SerializeField]
        [Tooltip("AR识别成功开场动画时长")]
        private float _OpenAnimDuration = 0.5f;
        public float OpenAnimDuration => _OpenAnimDuration;

        [SerializeField]
        [Tooltip("快进动画速度")]
        private float _FastAnimSpeed = 5;
        public float FastAnimSpeed => _FastAnimSpeed;

        [SerializeField]
        [Tooltip("手指旋转角色Y轴时长")]
        private float _RotateYDuration = 0.6f;
        public float RotateYDuration => _RotateYDuration;

        [SerializeField]
        [Tooltip("缩放角色时长")]
        private float _ScaleDuration = 0.6f;
        public float ScaleDuration => _ScaleDuration;


        [SerializeField]
        [Tooltip("旋转角色系数Y")]
        private float _RotateYFactor = 0.5f;
        public float RotateYFactor => _RotateYFactor;

        [SerializeField]
        [Tooltip("缩放角色系数")]
        private float _ScaleFactor = 0.01f;
        public float ScaleFactor => _ScaleFactor;

        [SerializeField]
        [Tooltip("标签/动画控制角色旋转时长")]
        private float _TagRotateCharacterDuration = 0.3f;
        public float TagRotateCharacterDuration => _TagRotateCharacterDuration;
    }
}
