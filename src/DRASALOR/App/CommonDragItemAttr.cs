/*
 * Inspector settings for drag-and-assemble play. Init copies the configured item count and
 * animation play count into mutable runtime counters, and the speed and scale values are
 * read-only.
 */
using System;
using UnityEngine;

namespace DRASALOR.App
{
    [Serializable]
    public class CommonDragItemAttr
    {
        [SerializeField, Tooltip("可拖拽总数")] private int _DragItemCount = 3;

        /// <summary>
        /// 拼装动画播放多少次才完成拼图
        /// 如果该属性值大于1 则需要播放多次动画才可完成拼图
        /// 播放次数越多 可以实现布料类拖拽与非布料类拖拽结合的效果
        /// </summary>
        [Tooltip("拼装动画播放次数"), SerializeField]
        private int _PackAnimPlayCount = 1;

        [Tooltip("拼装动画速度"), SerializeField]
        private float _PackAnimSpeed = 0.5f;

        [SerializeField, Tooltip("拖拽完成缩放角色时长")]
        private float _DragFinishScaleDuration = 0.3f;

        [SerializeField, Tooltip("拖拽完成缩放最小系数")]
        private float _DragFinishScaleMinFactor = 0.8f;

        [SerializeField, Tooltip("拖拽完成缩放最大系数")]
        private float _DragFinishScaleMaxFactor = 1.2f;

        public float PackAnimSpeed => _PackAnimSpeed;

        public float DragFinishScaleDuration => _DragFinishScaleDuration;

        public float DragFinishScaleMinFactor => _DragFinishScaleMinFactor;

        public float DragFinishScaleMaxFactor => _DragFinishScaleMaxFactor;

        public bool IsPalyBackRun { get; set; } = false;

        public int DragCount { get; set; }

        public int PackAnimPlayCount { get; set; } = 1;


        /// <summary>
        /// Restarts a round: clears the backward-play flag and refills both counters from the
        /// inspector values; for example, with defaults, DragCount becomes 3 and PackAnimPlayCount
        /// becomes 1.
        /// </summary>
        public void Init()
        {
            IsPalyBackRun = false;
            DragCount = _DragItemCount;
            PackAnimPlayCount = _PackAnimPlayCount;
        }
    }
}
