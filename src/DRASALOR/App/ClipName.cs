/*
 * Collects a second set of clip-name constants, including the open variants and the s-prefixed
 * clips. idle and open have the same values as in AnimNames, so either constant reaches the same
 * clip. Lookups match the exact string.
 */
namespace DRASALOR.App
{
    /// <summary>
    /// 动画片段名：each value is the clip name, letter for letter.
    /// </summary>
    public static class ClipName
    {
        public const string idle = "idle";
        public const string xian = "xian";
        public const string hua = "hua";
        public const string liu = "liu";
        public const string lu = "lu";
        public const string bian = "bian";
        public const string close = "close";
        public const string open = "open";
        public const string open1 = "open1";
        public const string open2 = "open2";
        public const string open3 = "open3";
        public const string s1 = "s1";
        public const string s3 = "s3";
        public const string s14 = "s14";
        public const string s25 = "s25";
        public const string zhuang = "zhuang";
    }
}
