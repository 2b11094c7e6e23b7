namespace DRASALOR.App
{
    /// <summary>
    /// 物理课程角色消息ID: rotate by angle (MsgFloat, as TagItem and MeshAnim send 6005), reset and image-target tracking.
    /// </summary>
    public static class MsgIdApp
    {
        public const ushort RotateLocalY = 6005;
        public const ushort ResetScale = 6014;
        public const ushort ResetRotate = 6015;
        public const ushort TrackingFound = 6020;
        public const ushort TrackingLost = 6021;
    }
}
