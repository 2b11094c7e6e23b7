namespace DRASALOR.App
{
    /// <summary>
    /// 手势开关消息ID: both gestures off/on, pinch off/on, swipe off/on.
    /// </summary>
    public static class MsgIdARModel
    {
        public const ushort OperateState = 6047;
        public const ushort MoveState = 6048;
        public const ushort RotateState = 6054;
        public const ushort MaxScale = 6055;
        public const ushort OriGin = 6067;
        public const ushort WorldSpace = 6068;
    }
}
