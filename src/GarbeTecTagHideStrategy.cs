/// <summary>
/// 标签隐藏策略 (GarbeTecTagLine)
/// </summary>
public enum GarbeTecTagHideStrategy
{
    /// <summary>
    /// Same names as TagLineItem.TagHideStrategy, but OnDirDownHide is last here, so the numeric
    /// values of the two enums differ.
    /// </summary>
    AlwaysShow,
    OnOppositeDirHide,
    OnOppositeDirChangeAlpha,
    OnChangeAngleHide,
    AlwaysShowAndOnChangeAngleHide,
    OnOverDistanceHide,
    OnTimeOutHide,
    OnDirDownHide
}
