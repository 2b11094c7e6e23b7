/*
 * Shared compile-time constants: layer, tag and audio names as strings, special whitespace and a
 * punctuation regex for text handling, colour channel values on the 0 to 1 scale, comparison
 * thresholds, and interval values. Being const, each value is compiled into the code that uses it,
 * so a change takes effect only after that code is rebuilt.
 */
using UnityEngine;

namespace DRASALOR.Core
{
    public class ProConst
    {
        public const int MAX_POS        = 9999;
        public const int MSG_SPAN       = 3000;

        /// <summary>
        /// U+00A0 is the no-break space. U+3000 is the full-width ideographic space, and two of
        /// them make up the indentation string.
        /// </summary>
        public const string NON_BREAKING_SPACE      = "\u00A0";
        public const string INDENTASTION            = "\u3000\u3000";
        /// <summary>
        /// Verbatim regex: \p{P} matches any Unicode punctuation. The character class adds
        /// superscript and subscript 1 to 3 and the degree sign, which are not in the punctuation
        /// category.
        /// </summary>
        public const string MATCH_CHAR              = @"\p{P}|[\¹\²\³\₁\₂\₃\°]";

        public const string FIRST_ENTER_SCENE       = "FirstEnterScene";
        public const string TAG_MAINCAMERA          = "MainCamera";
        public const string TAG_UNTAGGED            = "Untagged";

        /// <summary>
        /// These strings must match layer names in the project's layer settings, or
        /// LayerMask.NameToLayer returns -1. "Ignore Raycast" is one of Unity's built-in layers.
        /// </summary>
        public const string LAYER_DRAGITEMRAYCAST   = "DragItemRaycast";
        public const string LAYER_DRAGITEMMATCH     = "DragItemMatch";
        public const string LAYER_NODISPLAY         = "NoDisplay";
        public const string LAYER_FILTER            = "Filter";
        public const string LAYER_IGNORERAYCAST     = "Ignore Raycast";

        public const string AUDIO_INFO              = "Info";
        public const string AUDIO_STEP              = "Step";
        public const string AUDIO_INTRODUCE         = "Introduce";
        public const string AUDIO_CONCEPT           = "Concept";
        public const string AUDIO_APP               = "App";
        public const string AUDIO_FEATURE           = "Feature";
        public const string AUDIO_OPERATE           = "Operate";
        public const string AUDIO_PACK              = "Pack";
        public const string AUDIO_EXTEND            = "Extend";

        /// <summary>
        /// Unity Color channels run from 0 to 1, so full intensity is 1.0 and alpha 100 becomes
        /// 100/255, about 0.392. Dividing by 255.0f keeps the fraction instead of truncating it to
        /// 0.
        /// </summary>
        public const float COLOR_RGB_255            = 1.0f;
        public const float COLOR_RGB_0              = 0.0f;
        public const float COLOR_A_0                = 0 / 255.0f;
        public const float COLOR_A_100              = 100 / 255.0f;
        public const float COLOR_A_150              = 150 / 255.0f;

        /// <summary>
        /// Thresholds named by their value; DOT stands for the decimal point, so
        /// COMPORE_VALUE_0DOT05 is 0.05f.
        /// </summary>
        public const float COMPORE_VALUE_0DOT01     = 0.01f;
        public const float COMPORE_VALUE_0DOT05     = 0.05f;
        public const float COMPORE_VALUE_0DOT1      = 0.1f;
        public const float COMPORE_VALUE_0DOT5      = 0.5f;
        public const float COMPORE_VALUE_0DOT9      = 0.9f;
        public const float COMPORE_VALUE_0DOT95     = 0.95f;
        public const float COMPORE_VALUE_1          = 1.0f;

        /// <summary>
        /// Named the same way, so INTERVAL_TIME_1DOT5 is 1.5f.
        /// </summary>
        public const float INTERVAL_TIME_0DOT001    = 0.001f;
        public const float INTERVAL_TIME_0DOT01     = 0.01f;
        public const float INTERVAL_TIME_0DOT05     = 0.05f;
        public const float INTERVAL_TIME_0DOT1      = 0.1f;
        public const float INTERVAL_TIME_0DOT2      = 0.2f;
        public const float INTERVAL_TIME_0DOT3      = 0.3f;
        public const float INTERVAL_TIME_0DOT4      = 0.4f;
        public const float INTERVAL_TIME_0DOT5      = 0.5f;
        public const float INTERVAL_TIME_1          = 1.0f;
        public const float INTERVAL_TIME_1DOT5      = 1.5f;
        public const float INTERVAL_TIME_2          = 2.0f;
        public const float INTERVAL_TIME_2DOT5      = 2.5f;
        public const float INTERVAL_TIME_3          = 3.0f;
        public const float INTERVAL_TIME_3DOT5      = 3.5f;
        public const float INTERVAL_TIME_4          = 4.0f;
    }
}
