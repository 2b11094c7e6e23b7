namespace DRASALOR.EVVETO
{
    /// <summary>
    /// 伏安法课程消息ID: the page text switch of the main panel (MsgParam<BtnState, int>, 3008).
    /// </summary>
    public static class CustomerMsgType
    {
        public const ushort ChangeButtonSate = 3008;
    }
}
