namespace DRASALOR.App
{
    /// <summary>
    /// 化学课程手势消息ID (same numbers as MsgIdARModel).
    /// </summary>
    public enum EventMsgEnum : ushort
    {
        DisableSwipeAndPinch = 6047,
        EnableSwipeAndPinch = 6048,
        DisablePinch = 6054,
        EnablePinch = 6055,
        DisableSwipe = 6067,
        EnableSwipe = 6068,
    }
}
