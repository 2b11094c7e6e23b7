/*
 * TagItem's label hide options; OnDirDownHide is sixth (value 5) here, not last as in
 * GarbeTecTagHideStrategy.
 */
namespace TagLineItem
{
    // 标签隐藏策略 (TagItem)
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
