namespace DRASALOR.Legacy.App
{
    /// <summary>
    /// 消息ID of ElementHController; the values are the literal ids ElementClController sends at
    /// the same steps
    /// </summary>
    public static class LegacyEventID
    {
        public const ushort ShowFeatureUI = 3001;
        public const ushort ShowTest = 3006;
        public const ushort DragReady = 3016;
        public const ushort CountDown = 3017;
        public const ushort SwitchSceneState = 3023;
    }
}
