namespace DRASALOR.App
{
    /// <summary>
    /// 物理课程界面消息ID: the main panel and operate panels to the lesson character (6000 block); BtnEvent goes to the main panel (3008). Numbers are those the panels send as literals.
    /// </summary>
    public static class MsgIdAppUI
    {
        public const ushort BtnEvent = 3008;
        public const ushort BtnLeft = 6010;
        public const ushort BtnRight = 6011;
        public const ushort ClickIntro = 6064;
        public const ushort ClickConcept = 6065;
        public const ushort ClickApp = 6066;
        public const ushort ClickRefresh = 6034;
        public const ushort ClickShow = 6037;
        public const ushort StartDrag = 6022;
        public const ushort EndDrag = 6023;
        public const ushort FinishDrag = 6038;
        public const ushort PackTriggerEnter = 6032;
        public const ushort PackTriggerExit = 6033;
        public const ushort BtnPower = 6069;
        public const ushort BtnNS = 6070;
        public const ushort ClickOpen = 6071;
        public const ushort ClickClose = 6072;
        public const ushort IS = 6073;
        public const ushort IIS = 6074;
        public const ushort IIIS = 6075;
        public const ushort IVS = 6076;
        public const ushort VS = 6077;
        public const ushort MsIBtn = 6078;
        public const ushort MsIIBtn = 6079;
        public const ushort MsIIIBtn = 6080;
        public const ushort MsIVBtn = 6081;
        public const ushort MsVBtn = 6082;
    }
}
