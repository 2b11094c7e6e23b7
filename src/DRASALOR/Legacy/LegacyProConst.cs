/*
 * Collects numeric and string constants: colour channel values on a 0 to 1 scale, floats named as
 * comparison values and time intervals, and two regular-expression patterns.
 */
namespace DRASALOR.Legacy
{
    public class LegacyProConst
    {
        public const int MSG_SPAN = 3000;
        /// <summary>
        /// FIRST_LINE holds two full-width ideographic spaces, not ordinary ASCII spaces.
        /// </summary>
        public const string FIRST_LINE = "　　";
        public const string REPLACESTR = "下一步";
        public const string AUDIO_INFO = "Info";
        public const string AUDIO_FEATURE = "Feature";
        public const string AUDIO_OPERATE = "Operate";
        /// <summary>
        /// \p{P} is the .NET regex class for any Unicode punctuation character.
        /// </summary>
        public const string MATCH_CHAR = "\\p{P}";
        /// <summary>
        /// The pattern is anchored with $, so it matches one character followed by a trailing run
        /// of color tags or punctuation at the very end of the text.
        /// </summary>
        public const string MATCH_MULTCHAR = ".(</color>|<color=#\\\\w{6}>|\\p{P})+$";
        public const string FIRST_ENTER_SCENE = "LegacyFirstEnterScene";
        public const float COLOR_RGB_255 = 1.0f;
        public const float COLOR_RGB_0 = 0.0f;
        public const float COLOR_A_0 = 0.0f;
        /// <summary>
        /// Alpha values are byte values scaled to 0 to 1: here 100/255 ≈ 0.392, below 150/255 ≈
        /// 0.588, and COLOR_RGB_255 is 255/255 = 1.
        /// </summary>
        public const float COLOR_A_100 = 0.39215687f;
        public const float COLOR_A_150 = 0.5882353f;
        public const float COMPORE_VALUE_0DOT01 = 0.01f;
        public const float COMPORE_VALUE_0DOT05 = 0.05f;
        public const float COMPORE_VALUE_0DOT1 = 0.1f;
        public const float COMPORE_VALUE_0DOT9 = 0.9f;
        public const float COMPORE_VALUE_0DOT95 = 0.95f;
        public const float COMPORE_VALUE_1 = 1.0f;
        public const float INTERVAL_TIME_0DOT001 = 0.001f;
        public const float INTERVAL_TIME_0DOT01 = 0.01f;
        public const float INTERVAL_TIME_0DOT05 = 0.05f;
        public const float INTERVAL_TIME_0DOT1 = 0.1f;
        public const float INTERVAL_TIME_0DOT2 = 0.2f;
        public const float INTERVAL_TIME_0DOT3 = 0.3f;
        public const float INTERVAL_TIME_0DOT4 = 0.4f;
        public const float INTERVAL_TIME_0DOT5 = 0.5f;
        public const float INTERVAL_TIME_1 = 1.0f;
        public const float INTERVAL_TIME_1DOT5 = 1.5f;
        public const float INTERVAL_TIME_2 = 2.0f;
        public const float INTERVAL_TIME_2DOT5 = 2.5f;
        public const float INTERVAL_TIME_3 = 3.0f;
        public const float INTERVAL_TIME_3DOT5 = 3.5f;
        public const float INTERVAL_TIME_4 = 4.0f;
    }
}
