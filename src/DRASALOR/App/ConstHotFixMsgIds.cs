namespace DRASALOR.App
{
    /// <summary>
    /// 数学课程手势消息ID (same numbers as MsgIdARModel) and the tip text message of MathByTimeTipPanel.
    /// </summary>
    public static class ConstHotFixMsgIds
    {
        public const ushort kTipPanel_DisableSwipeAndPinch = 6047;
        public const ushort kTipPanel_EnableSwipeAndPinch = 6048;
        public const ushort kTipPanel_DisablePinchAndSwipe = 6054;
        public const ushort kTipPanel_EnablePinchAndSwipe = 6055;
        public const ushort kTipPanel_DisableSwipeAndRightBtn = 6067;
        public const ushort kTipPanel_EnableSwipeAndRightBtn = 6068;
        public const ushort kTipPanel_NotifyTipMsg = 3020;
    }
}
