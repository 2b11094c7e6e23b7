using System;
using System.Globalization;

namespace DRASALOR.Core
{
    /// <summary>
    /// 值或类扩展
    /// </summary>
    public static class ValueOrClassEx
    {
        /// <summary>
        /// Converts with the invariant culture, e.g. "2.5".ChangeType&lt;float&gt;() or a boxed int
        /// to int.
        /// </summary>
        public static T ChangeType<T>(this object obj)
        {
            if (obj is T t)
                return t;
            return (T)Convert.ChangeType(obj, typeof(T), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Inclusive range test; the bounds may be given in either order.
        /// </summary>
        public static bool WithinBounds(this float value, float a, float b)
        {
            return value >= Math.Min(a, b) && value <= Math.Max(a, b);
        }
    }
}
