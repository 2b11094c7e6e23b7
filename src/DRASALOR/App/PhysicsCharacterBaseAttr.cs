/*
 * Holds the tuning numbers for a character's scaling, rotation and timing as Unity-serialized
 * fields, so they can be edited in the Inspector, while the getter-only properties below let other
 * code read but not change them.
 */
using System;
using UnityEngine;

namespace DRASALOR.App
{
    [Serializable]
    public class PhysicsCharacterBaseAttr
    {
        public float ScaleClampMinFactor => _ScaleClampMinFactor;
        public float ScaleClampMaxFactor => _ScaleClampMaxFactor;
        public float ARScaleFactor => _ARScaleFactor;
        public float OpenAnimDuration => _OpenAnimDuration;
        public float RotateYDuration => _RotateYDuration;
        public float ScaleDuration => _ScaleDuration;
        public float RotateYFactor => _RotateYFactor;
        public float ScaleFactor => _ScaleFactor;
        public float TagRotateCharacterDuration => _TagRotateCharacterDuration;

        /// <summary>
        /// These initializers are only defaults for a newly created instance; values saved with a
        /// scene or prefab replace them when Unity deserializes the object.
        /// </summary>
        [SerializeField, Tooltip("最小缩放系数")] private float _ScaleClampMinFactor = 0.5f;
        [SerializeField, Tooltip("非AR模式最大缩放系数")] private float _ScaleClampMaxFactor = 2.5f;
        [SerializeField, Tooltip("AR模式最大缩放系数")] private float _ARScaleFactor = 6f;
        [SerializeField, Tooltip("AR识别成功开场动画时长")] private float _OpenAnimDuration = 0.5f;
        [SerializeField, Tooltip("手指旋转角色Y轴时长")] private float _RotateYDuration = 0.6f;
        [SerializeField, Tooltip("缩放角色时长")] private float _ScaleDuration = 0.6f;
        [SerializeField, Tooltip("旋转角色系数Y")] private float _RotateYFactor = 0.5f;
        [SerializeField, Tooltip("缩放角色系数")] private float _ScaleFactor = 0.01f;
        [SerializeField, Tooltip("标签/动画控制角色旋转时长")] private float _TagRotateCharacterDuration = 0.3f;
    }
}
