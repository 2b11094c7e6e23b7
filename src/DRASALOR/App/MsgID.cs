namespace DRASALOR.App
{
    /// <summary>
    /// 滑轮课程消息ID: switch 6073, lamps 6078/6079, the show panel sound 3031 and its open/close 6016/6017.
    /// </summary>
    public static class MsgID
    {
        public const ushort msg9 = 6073;
        public const ushort msg14 = 6078;
        public const ushort msg15 = 6079;
        public const ushort msg_sys_sound_ui_effect_music3031 = 3031;
        public const ushort msg_sys_ui_event_phy_chara_pulley_open = 6016;
        public const ushort msg_sys_ui_event_phy_chara_pulley_close = 6017;
    }
}
