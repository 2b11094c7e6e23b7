namespace DRASALOR.Legacy.App
{
    /// <summary>
    /// 消息ID of the character moves and drags; the values are the literal ids
    /// LegacyCtrlMoveOperatePanel and LegacyAssemblePanel send, and SolarSystemCharacterBase's
    /// TransformMsgId/ReplaceMsgId
    /// </summary>
    public static class LegacyMsgCode
    {
        public const ushort DgyMove = 6001;
        public const ushort DgyMoveEnd = 6002;
        public const ushort DgyMoveStart = 6003;
        public const ushort DgyTagRotate = 6005;
        public const ushort DgyResetScale = 6006;
        public const ushort SetActive = 6009;
        public const ushort DgyDragStart = 6022;
        public const ushort DgyDragEnd = 6023;
    }
}
