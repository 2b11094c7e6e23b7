/*
 * Helpers that return a copy of a Vector2 with one axis replaced (Set) or shifted (Offset),
 * leaving the other axis as it was.
 */
using UnityEngine;

namespace DRASALOR.Core
{
    /// <summary>
    /// Vector2扩展：each method returns a new vector
    /// </summary>
    public static class Vector2Ex
    {
        public static Vector2 SetX(this Vector2 vector, float x) { return new Vector2(x, vector.y); }
        public static Vector2 SetY(this Vector2 vector, float y) { return new Vector2(vector.x, y); }
        /// <summary>
        /// Offset adds to the axis: (1, 2).OffsetX(3) gives (4, 2), while SetX(3) gives (3, 2).
        /// </summary>
        public static Vector2 OffsetX(this Vector2 vector, float x) { return new Vector2(vector.x + x, vector.y); }
        public static Vector2 OffsetY(this Vector2 vector, float y) { return new Vector2(vector.x, vector.y + y); }
    }
}
