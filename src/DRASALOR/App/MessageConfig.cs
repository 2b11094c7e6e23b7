namespace DRASALOR.Config
{
    /// <summary>
    /// 排序展示面板消息ID: opened, as the show panels send 6016.
    /// </summary>
    public static class MessageConfig
    {
        public const ushort SEND_OPEN_SORT_PANEL = 6016;
    }
}
