/*
 * Lists the six kinds of button click effect that a button can be given.
 */
namespace DRASALOR.Legacy
{
    /// <summary>
    /// 按钮点击效果 (LegacyBtnClickHandler)
    /// </summary>
    public enum LegacyClickEffectType
    {
        Big,
        Small,
        Left,
        Right,
        Up,
        Down,
    }
}
