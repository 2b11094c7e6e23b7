/*
 * Lists the ways a tag item can stay visible, fade, or hide by direction, angle, distance or
 * timeout.
 */
namespace DRASALOR.Legacy
{
    /// <summary>
    /// 标签隐藏策略 (LegacyTagItem)
    /// </summary>
    public enum LegacyTagHideStrategy
    {
        AlwaysShow,
        OnOppositeDirHide,
        OnOppositeDirChangeAlpha,
        OnChangeAngleHide,
        AlwaysShowAndOnChangeAngleHide,
        OnDirDownHide,
        OnOverDistanceHide,
        OnTimeOutHide,
    }
}
