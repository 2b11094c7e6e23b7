/*
 * Holds Animation clip names as string constants, so callers do not type the names by hand. The
 * stepN and resetstepN names pair up one for one from 1 to 7. Clip lookups match the exact string,
 * so renaming a clip means changing its constant here as well.
 */
namespace DRASALOR.App
{
    /// <summary>
    /// 动画名：each value is the clip name, letter for letter.
    /// </summary>
    public static class AnimNames
    {
        public const string idle = "idle";
        public const string normal = "normal";
        public const string open = "open";
        public const string step1 = "step1";
        public const string step2 = "step2";
        public const string step3 = "step3";
        public const string step4 = "step4";
        public const string step5 = "step5";
        public const string step6 = "step6";
        public const string step7 = "step7";
        public const string resetstep1 = "resetstep1";
        public const string resetstep2 = "resetstep2";
        public const string resetstep3 = "resetstep3";
        public const string resetstep4 = "resetstep4";
        public const string resetstep5 = "resetstep5";
        public const string resetstep6 = "resetstep6";
        public const string resetstep7 = "resetstep7";
    }
}
