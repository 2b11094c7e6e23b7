/*
 * String helpers for enum parsing, Unity rich-text wrapping, numeric conversion that maps null or
 * empty text to zero, and a formatted AppendLine on StringBuilder.
 */
using System;
using System.Text;

namespace DRASALOR.Core
{
    public static class StringEx
    {
        /// <summary>
        /// Enum.Parse throws when no member name matches; matching ignores case by default.
        /// </summary>
        public static T ToEnum<T>(this string s, bool ignoreCase = true) => (T)Enum.Parse(typeof(T), s, ignoreCase);
        public static bool IsNullOrEmpty(this string s) => string.IsNullOrEmpty(s);

        /// <summary>
        /// The color code is inserted as given, for example "#FF0000", inside a Unity rich-text
        /// tag.
        /// </summary>
        public static string Colored(this string s, string colorCode) => $"<color={colorCode}>" + s + "</color>";
        public static string Sized(this string s, int size) => $"<size={size}>{s}</size>";
        public static string Bold(this string s) => $"<b>" + s + "</b>";
        public static string Italic(this string s) => $"<i>" + s + "</i>";

        /// <summary>
        /// Only null or "" short-circuits to 0; any other text, whitespace included, goes to
        /// ValueOrClassEx.ChangeType.
        /// </summary>
        public static byte ToByte(this string s) => s.IsNullOrEmpty() ? (byte)0 : ValueOrClassEx.ChangeType<byte>(s);
        public static int ToInt32(this string s) => s.IsNullOrEmpty() ? 0 : ValueOrClassEx.ChangeType<int>(s);
        public static float ToFloat(this string s) => s.IsNullOrEmpty() ? 0f : ValueOrClassEx.ChangeType<float>(s);
        public static long ToInt64(this string s) => s.IsNullOrEmpty() ? 0 : ValueOrClassEx.ChangeType<long>(s);

        public static StringBuilder AppendLineFormat(this StringBuilder sb, string format, params object[] args)
        {
            if (sb == null) return null;
            // The arguments fill the format first, then a line terminator is appended.
            return sb.AppendLine(string.Format(format, args));
        }
    }
}
