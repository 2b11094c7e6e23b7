/*
 * Holds object and state name strings as compile-time constants, copied into callers when they are
 * built.
 */
namespace DRASALOR.Legacy
{
    public class LegacyObjName
    {
        public const string LOST = "lostState";
        public const string FOUND = "foundState";
        public const string CHARACTER = "Character";
        /// <summary>
        /// CHARACTER and character differ only in the case of the first letter, so they are two
        /// distinct values under case-sensitive comparison.
        /// </summary>
        public const string character = "character";
        public const string CONTAINER = "container";
        public const string DRAG = "drag";
        public const string REPLACE = "replace";
        public const string OTHER = "other";
        public const string TEST = "test";
        public const string PLANE = "shadowPlane";
        public const string MAINCAMERA = "Main Camera";
        public const string ARCAMERA = "ARCamera";
        public const string DRAGITEM = "DragItem";
        public const string DIQIU = "diqiu";
        public const string Earth = "earth";
        public const string GUIDAO = "guidao";
        public const string OPENANIM = "OpenAnim";
    }
}
