using UnityEngine;
using System;

/// <summary>
/// 值域序列化类 :序列化 两个数之间的范围
/// </summary>

namespace DRASALOR.Core
{
    #region 整数值域序列化类 Int32
    /// <summary>
    /// 整数值域序列化类
    /// </summary>
    [Serializable]
    public class IntRange
    {
        /// <summary>
        /// Private fields marked SerializeField let Unity's inspector edit the bounds while code
        /// reads them through the read-only Min and Max.
        /// </summary>
        [SerializeField]
        private int _Min;
        [SerializeField]
        private int _Max;
        public int Min
        {
            get { return _Min; }
        }
        public int Max
        {
            get { return _Max; }
        }
        public int Range
        {
            // Absolute difference, so Min 5 with Max 2 still reports 3.
            get { return Mathf.Abs(_Max - _Min); }
        }

        public int RandomInclusive
        {
            // Unity's int Random.Range excludes its upper bound. The +1 makes Max reachable, so a
            // range of (1, 3) yields 1, 2 or 3.
            get { return UnityEngine.Random.Range(_Min, _Max + 1); }
        }
        public int RandomExclusive
        {
            // Yields Min through Max-1. If Min equals Max, Unity returns Min.
            get { return UnityEngine.Random.Range(_Min, _Max); }
        }

        //快捷构建
        public IntRange()
        {
            // The default range is [0, 1].
            _Min = 0;
            _Max = 1;
        }
        public IntRange(int from, int to)
        {
            _Min = from;
            _Max = to;
        }

        /// <summary>
        /// 检查值域 返回是不是所属于指定范围内的值
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool IsWithinRange(int value)
        {
            // Both ends are inclusive. If Min is above Max, no value passes.
            return value >= _Min && value <= _Max;
        }

        /// <summary>
        /// 值域限制
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public int ClampRange(int value)
        {
            return Mathf.Clamp(value, _Min, _Max);
        }
        /// <summary>
        /// 限制最大值域 如果传入值大于最大值 那么返回最大值
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public int ClampMax(int value)
        {
            return Mathf.Min(value, _Max);
        }
        /// <summary>
        /// 限制最小值域 如果传入值小于最小值 那么返回最小值
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public int ClampMin(int value)
        {
            return Mathf.Max(value, _Min);
        }
    }
    #endregion


    #region 浮点值域序列化类 Float
    /// <summary>
    /// 浮点值域序列化类
    /// </summary>
    [Serializable]
    public class FloatRange
    {
        [SerializeField]
        private float _Min;
        [SerializeField]
        private float _Max;
        public float Min
        {
            get { return _Min; }
        }
        public float Max
        {
            get { return _Max; }
        }
        public float Range
        {
            get { return Mathf.Abs(_Max - _Min); }
        }

        public float RandomInclusive
        {
            // The float overload of Random.Range includes both ends, so no +1 is needed, unlike
            // IntRange.
            get { return UnityEngine.Random.Range(_Min, _Max); }
        }
        //快捷构建
        public FloatRange()
        {
            // With the default [0, 1], Lerp and InverseLerp return t and value unchanged inside
            // that interval.
            _Min = 0.0f;
            _Max = 1.0f;
        }

        public FloatRange(float from, float to)
        {
            _Min = from;
            _Max = to;
        }

        /// <summary>
        /// 检查值域 返回是不是所属于指定范围内的值
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool IsWithinRange(float value)
        {
            return value >= _Min && value <= _Max;
        }
        /// <summary>
        /// 值域限制
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public float ClampRange(float value)
        {
            return Mathf.Clamp(value, _Min, _Max);
        }
        /// <summary>
        /// 限制最大值域 如果传入值大于最大值 那么返回最大值
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public float ClampMax(float value)
        {
            return Mathf.Min(value, _Max);
        }
        /// <summary>
        /// 限制最小值域 如果传入值小于最小值 那么返回最小值
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public float ClampMin(float value)
        {
            return Mathf.Max(value, _Min);
        }

        /// <summary>
        /// 求取补间运动的当前值 带钳位
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        public float Lerp(float t)
        {
            // t is clamped to [0, 1]. On [2, 6], t = 0.5 gives 4 and t = 2 gives 6.
            return Mathf.Lerp(_Min, _Max, t);
        }

        /// <summary>
        /// 求取补间运动的当前值 无钳位
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        public float LerpUnclamped(float t)
        {
            // t outside [0, 1] extrapolates. On [2, 6], t = 1.5 gives 8.
            return Mathf.LerpUnclamped(_Min, _Max, t);
        }

        /// <summary>
        /// 反解出[0,1]区间的值 带钳位
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public float InverseLerp(float value)
        {
            // Reverses Lerp: value 4 on [2, 6] gives 0.5, and results are clamped to [0, 1]. If
            // Min equals Max, Unity returns 0.
            return Mathf.InverseLerp(_Min, _Max, value);
        }
    }
    #endregion
}
