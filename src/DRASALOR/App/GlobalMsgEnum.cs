namespace DRASALOR.App
{
    /// <summary>
    /// 化学课程角色消息ID (same numbers as MsgIdApp and MsgIdAppUI).
    /// </summary>
    public enum GlobalMsgEnum : ushort
    {
        AddRotate = 6005,
        ResetScale = 6014,
        ResetRotate = 6015,
        TrackingFound = 6020,
        TrackingLost = 6021,
        ClickIntroduce = 6064,
        ClickConcept = 6065,
        ClickApp = 6066,
        ClickBtnLeft = 6010,
        ClickBtnRight = 6011,
    }
}
