namespace DRASALOR.App
{
    /// <summary>
    /// 汽化和液化课程消息ID: its two buttons, the switch ids 6073/6074.
    /// </summary>
    public static class UIMsg
    {
        public const ushort VaporizationAndLiquefactionController_app3 = 6073;
        public const ushort VaporizationAndLiquefactionController_app4 = 6074;
    }
}
