namespace DRASALOR.Legacy
{
    /// <summary>
    /// 消息类型：the step of a lesson that LegacyMsgId.GetDetailMsgId gives the id of
    /// </summary>
    public enum LegacyMsgType
    {
        Start,
    }
}
