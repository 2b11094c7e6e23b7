/*
 * Lists the ways a tag item may show, fade or hide: by facing direction, angle change, distance or
 * timeout.
 */
namespace DRASALOR.Core
{
    /// <summary>
    /// 标签隐藏策略 (TagItem)
    /// </summary>
    public enum TagHideStrategy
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
