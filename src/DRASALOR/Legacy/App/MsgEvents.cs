namespace DRASALOR.Legacy.App
{
    /// <summary>
    /// 消息ID of ElementOController; the values are the literal ids ElementClController sends at
    /// the same steps
    /// </summary>
    public static class MsgEvents
    {
        public const ushort LegacyGuidePanel = 3001;
        public const ushort LegacyHasJudgeCombination = 3006;
        public const ushort LegacyStartDash = 3016;
        public const ushort LegacyHideGuidePanel = 3017;
        public const ushort LegacyGapDashedActive = 3023;
    }
}
