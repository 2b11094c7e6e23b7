/*
 * Holds animation-name strings as public const members of a class with no other members. Each
 * value is copied into calling code at compile time, so a changed value only takes effect where
 * callers are rebuilt. Values are lowercase text except a few mixed-case ones. Ordinal string
 * equality is case-sensitive, so every value must be kept exactly as written.
 */
namespace DRASALOR.Legacy
{
    public class LegacyAnimName
    {
        /// <summary>
        /// STEP1 through STEP6 form a numbered run whose values differ only in the final digit,
        /// from 1 to 6.
        /// </summary>
        public const string STEP1 = "step1";
        public const string STEP2 = "step2";
        public const string STEP3 = "step3";
        public const string STEP4 = "step4";
        public const string STEP5 = "step5";
        public const string STEP6 = "step6";
        public const string IDLE = "idle";
        public const string OPEN = "open";
        public const string CLOSE = "close";
        public const string MOVE = "move";
        public const string STARTMOVE = "startmove";
        public const string ENDMOVE = "endmove";
        public const string WALK = "walk";
        public const string NORMAL = "normal";
        public const string PACK = "pack";
        public const string LEFT = "left";
        public const string RIGHT = "right";
        public const string ROTATE = "rotate";
        public const string YUNXING = "yunxing";
        public const string GAIZI = "gaizi";
        public const string TIAOZHENG = "tiaozheng";
        public const string FANGZHI = "fangzhi";
        public const string UP = "up";
        public const string DOWN = "down";
        public const string ATTACK = "attack";
        public const string UPATTACK = "upattack";
        /// <summary>
        /// WANI's value is "wa", not its own name in lowercase, so code matching the value must use
        /// "wa".
        /// </summary>
        public const string WANI = "wa";
        public const string XULI = "xuli";
        public const string FLY1 = "fly1";
        public const string FLY2 = "fly2";
        public const string DIQIAO = "diqiao";
        public const string DIMAN = "diman";
        public const string WAIHE = "waihe";
        public const string NEIHE = "neihe";
        /// <summary>
        /// The Back values keep the base word in lowercase and add a capital B, e.g. "diman"
        /// becomes "dimanBack".
        /// </summary>
        public const string DIMANBACK = "dimanBack";
        public const string WAIHEBACK = "waiheBack";
        public const string NEIHEBACK = "neiheBack";
        public const string YAOSHI1 = "yaoshi1";
        public const string YAOSHIR1 = "yaoshiR1";
        public const string YAOSHIR2 = "yaoshiR2";
        public const string UNLOCKING = "unlocking";
        public const string ZHUAN = "zhuan";
        /// <summary>
        /// ZHUAN0 to ZHUAN3 extend the ZHUAN value with the digits 0 to 3, and ZHUAN itself stays a
        /// separate value.
        /// </summary>
        public const string ZHUAN0 = "zhuan0";
        public const string ZHUAN1 = "zhuan1";
        public const string ZHUAN2 = "zhuan2";
        public const string ZHUAN3 = "zhuan3";
        public const string CITIE = "citie";
        /// <summary>
        /// CITIEBACK and DIANCHIBACK follow the same base-plus-"Back" pattern as the three values
        /// above.
        /// </summary>
        public const string CITIEBACK = "citieBack";
        public const string DIANCHI = "dianchi";
        public const string DIANCHIBACK = "dianchiBack";
        public const string UPCLOSE = "upclose";
        public const string DOWNCLOSE = "downclose";
        public const string CHOUTIOPEN = "choutiopen";
        public const string CHOUTICLOSE = "chouticlose";
        public const string SHACHE = "shache";
        public const string CHONG = "chong";
        public const string FANG = "fang";
        public const string MOVECHONG = "movechong";
        public const string ENDFANG = "endfang";
        public const string MOVEFANG = "movefang";
        public const string SHAJUN = "shajun";
        public const string EXPLODE = "explode";
    }
}
