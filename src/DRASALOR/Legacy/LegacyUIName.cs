/*
 * Holds user-interface name strings as compile-time constants, grouped by the prefixes TRAN_,
 * SLIDER, CG_, IMG_, TXT_, BTN_ and ETC_. Because they are const, each value is baked into
 * referencing code when it is compiled, so a change here reaches callers only after they are
 * rebuilt. Several members share a value, so a name's prefix does not make its string unique.
 */
namespace DRASALOR.Legacy
{
    public class LegacyUIName
    {
        public const string TRAN_ANIM = "Anim";
        public const string TRAN_RIGHT = "Right";
        public const string TRAN_LEFT = "Left";
        public const string TRAN_GUIDE = "Guide";
        public const string TRAN_SHOW = "Show";
        /// <summary>
        /// TRAN_BG, CG_BG and IMG_BG all equal "BG", so code using any of the three refers to the
        /// same string.
        /// </summary>
        public const string TRAN_BG = "BG";
        public const string TRAN_CLOSEBG = "CloseBgImg";
        public const string TRAN_OPENBG = "OpenBgImg";
        public const string TRAN_CLOSE = "CloseImg";
        public const string TRAN_OPEN = "OpenImg";
        public const string TRAN_HAND = "Hand";
        /// <summary>
        /// The member name ends in a lowercase k while its value is "Click"; callers must use the
        /// member name as spelled.
        /// </summary>
        public const string TRAN_CLICk = "Click";
        public const string TRAN_CIRCLE = "Circle";
        public const string TRAN_LINE = "Line";
        public const string TRAN_SWITCHAR = "SwitchAR";
        public const string TRAN_BANG = "Bang";
        public const string TRAN_PHOTOANDRECORD = "PhotoAndRecord";
        public const string TRAN_MANUSCRIPTSBG = "ManuscriptsBg";

        /// <summary>
        /// The three slider values share the "Slider" stem, and SLIDER_R and SLIDER_L each add one
        /// trailing capital letter.
        /// </summary>
        public const string SLIDER = "Slider";
        public const string SLIDER_R = "SliderR";
        public const string SLIDER_L = "SliderL";

        public const string CG_SHADEL = "ShadeL";
        public const string CG_SHADER = "ShadeR";
        public const string CG_DARKBG = "DarkBG";
        public const string CG_BG = "BG";

        public const string IMG_BG = "BG";
        public const string IMG_AR = "ARImg";
        public const string IMG_NOAR = "NOARImg";
        public const string IMG_RECORD = "RecordingImg";

        /// <summary>
        /// Every TXT_ value ends in "Txt" and every BTN_ value contains "Btn", which keeps text and
        /// button names apart when stems match, e.g. TXT_NEXT "NextTxt" versus BTN_NEXT "NextBtn".
        /// </summary>
        public const string TXT_NUM = "NumTxt";
        public const string TXT_PLAY = "PlayTxt";
        public const string TXT_SHOW = "ShowTxt";
        public const string TXT_STRU = "StruTxt";
        public const string TXT_TIP = "TipTxt";
        public const string TXT_NEXT = "NextTxt";
        public const string TXT_DETAILS = "DetailsTxt";
        public const string TXT_PROGRESS = "ProgressTxt";
        public const string TXT_OPERATE = "OperateTxt";

        public const string BTN_BTN1 = "Btn1";
        public const string BTN_BTN2 = "Btn2";
        public const string BTN_BTN3 = "Btn3";
        public const string BTN_BACK = "BackBtn";
        public const string BTN_NEXT = "NextBtn";
        public const string BTN_PLAY = "PlayBtn";
        public const string BTN_PACK = "PackBtn";
        public const string BTN_OPERATE = "OperateBtn";
        public const string BTN_STRU = "StruBtn";
        public const string BTN_CLOSE = "CloseBtn";
        public const string BTN_AGAIN = "AgainBtn";
        public const string BTN_CLICKR = "ClickRBtn";
        public const string BTN_CLICKL = "ClickLBtn";
        public const string BTN_FEATURE = "FeatureBtn";
        public const string BTN_SHOW = "ShowBtn";
        public const string BTN_SWITCHL = "SwitchLBtn";
        public const string BTN_SWITCHR = "SwitchRBtn";
        public const string BTN_INIT = "InitBtn";
        public const string BTN_MANUSCRIPTS = "ManuscriptsBtn";
        public const string BTN_STARTRECORD = "StartRecordBtn";
        public const string BTN_RECORDING = "RecordingBtn";
        public const string BTN_PAUSERECORD = "PauseRecordBtn";
        /// <summary>
        /// BTN_NOAR's value is "NoBtn", which does not contain "NOAR", unlike IMG_NOAR's "NOARImg".
        /// </summary>
        public const string BTN_NOAR = "NoBtn";
        public const string BTN_AR = "ARBtn";
        public const string BTN_PHOTO = "PhotoBtn";
        public const string BTN_REFRESH = "RefreshBtn";
        public const string BTN_RELOCATION = "RelocationBtn";

        public const string ETC_JOYSTICK = "Joystick";
    }
}
