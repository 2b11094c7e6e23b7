namespace DRASALOR.App
{
    /// <summary>
    /// 导体和绝缘体拖拽消息ID (MsgString, same numbers as the drag ids of MsgIdAppUI).
    /// </summary>
    public static class MessageID
    {
        public const ushort ConductorsAndInsulatorsDragStart = 6022;
        public const ushort ConductorsAndInsulatorsDragEnd = 6023;
        public const ushort ConductorsAndInsulatorsMatch = 6038;
        public const ushort ConductorsAndInsulatorsCheckEnter = 6032;
        public const ushort ConductorsAndInsulatorsCheckExit = 6033;
    }
}
