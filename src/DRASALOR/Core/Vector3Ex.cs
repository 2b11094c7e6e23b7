/*
 * Extension methods for Vector3 that replace, offset, clamp or negate single axes or axis pairs,
 * plus rounding to Vector3Int and a per-axis tolerance comparison.
 */
using UnityEngine;

namespace DRASALOR.Core
{
    /// <summary>
    /// Vector3扩展
    /// </summary>
    public static class Vector3Ex
    {
        /// 设置指定坐标
        public static Vector3 SetX(this Vector3 vector, float x) { return new Vector3(x, vector.y, vector.z); }
        /// <summary>
        /// Every method here but Invert returns a new vector and leaves the receiver as it was, so assign
        /// the result back, e.g. transform.position = transform.position.SetY(0). Invert negates the
        /// caller's own vector variable.
        /// </summary>
        public static Vector3 SetY(this Vector3 vector, float y) { return new Vector3(vector.x, y, vector.z); }
        public static Vector3 SetZ(this Vector3 vector, float z) { return new Vector3(vector.x, vector.y, z); }
        public static Vector3 SetXY(this Vector3 vector, float x, float y) { return new Vector3(x, y, vector.z); }
        public static Vector3 SetXZ(this Vector3 vector, float x, float z) { return new Vector3(x, vector.y, z); }
        public static Vector3 SetYZ(this Vector3 vector, float y, float z) { return new Vector3(vector.x, y, z); }
        /// 指定偏移
        public static Vector3 OffsetX(this Vector3 vector, float x) { return new Vector3(vector.x + x, vector.y, vector.z); }
        public static Vector3 OffsetY(this Vector3 vector, float y) { return new Vector3(vector.x, vector.y + y, vector.z); }
        public static Vector3 OffsetZ(this Vector3 vector, float z) { return new Vector3(vector.x, vector.y, vector.z + z); }
        public static Vector3 OffsetXY(this Vector3 vector, float x, float y) { return new Vector3(vector.x + x, vector.y + y, vector.z); }
        public static Vector3 OffsetXZ(this Vector3 vector, float x, float z) { return new Vector3(vector.x + x, vector.y, vector.z + z); }
        public static Vector3 OffsetYZ(this Vector3 vector, float y, float z) { return new Vector3(vector.x, vector.y + y, vector.z + z); }
        public static Vector3 Offset(this Vector3 vector, float x, float y, float z) { return new Vector3(vector.x + x, vector.y + y, vector.z + z); }
        /// 范围限制
        public static Vector3 ClampX(this Vector3 vector, float min, float max) { return SetX(vector, Mathf.Clamp(vector.x, min, max)); }
        public static Vector3 ClampY(this Vector3 vector, float min, float max) { return SetY(vector, Mathf.Clamp(vector.y, min, max)); }
        public static Vector3 ClampZ(this Vector3 vector, float min, float max) { return SetZ(vector, Mathf.Clamp(vector.z, min, max)); }
        /// 某轴反转
        public static Vector3 InvertX(this Vector3 vector) { return new Vector3(-vector.x, vector.y, vector.z); }
        public static Vector3 InvertY(this Vector3 vector) { return new Vector3(vector.x, -vector.y, vector.z); }
        public static Vector3 InvertZ(this Vector3 vector) { return new Vector3(vector.x, vector.y, -vector.z); }
        /// <summary>
        /// Mathf.RoundToInt rounds halves to the even integer, so (2.5, 3.5, -0.5) becomes (2, 4,
        /// 0).
        /// </summary>
        public static Vector3Int ToVector3Int(this Vector3 vector)
        {
            return new Vector3Int(Mathf.RoundToInt(vector.x), Mathf.RoundToInt(vector.y), Mathf.RoundToInt(vector.z));
        }
        #region Other
        /// <summary>
        /// Compares each axis separately with an inclusive bound instead of measuring distance, so
        /// (0.01,0.01,0.01) matches the origin at the default threshold although its length is
        /// about 0.017.
        /// </summary>
        public static bool Approximately(this Vector3 vector, Vector3 compared, float threshold = 0.01f)
        {
            var x = Mathf.Abs(vector.x - compared.x);
            var y = Mathf.Abs(vector.y - compared.y);
            var z = Mathf.Abs(vector.z - compared.z);
            return x <= threshold && y <= threshold && z <= threshold;
        }
        /// <summary>
        /// Takes the vector by ref, so it works on local variables and fields but cannot be called
        /// on a property such as transform.position.
        /// </summary>
        public static void Invert(ref this Vector3 vector)
        {
            vector.x = -vector.x;
            vector.y = -vector.y;
            vector.z = -vector.z;
        }
        #endregion
    }
}
