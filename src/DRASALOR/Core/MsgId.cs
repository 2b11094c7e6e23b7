namespace DRASALOR.Core
{
    /// <summary>
    /// 消息ID (named twins of the literal ids): 3008 page text switch, 3010 tag, 3012 mesh anim, 3028 operate panel button 2, 6071-6073 operate open/close/switch.
    /// </summary>
    public static class MsgId
    {
        public const ushort MSG_Btn_ExtendDisplay = 3008;
        public const ushort UPDATE_PROGRESS = 3008;
        public const ushort MSG_Btn_TagClick = 3010;
        public const ushort MSG_SWITCH_MESH_ANIM = 3012;
        public const ushort _3028zbhfb_ZhenbianhuanFanbian = 3028;
        public const ushort _6071iou_BtnOpen = 6071;
        public const ushort _6072ici_BtnClose = 6072;
        public const ushort _6073ici_BtnSwitch = 6073;
    }
}
