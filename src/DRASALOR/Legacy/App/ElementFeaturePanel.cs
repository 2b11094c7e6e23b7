namespace DRASALOR.Legacy.App
{
    /// <summary>
    /// 特征面板 of the element lessons (ElementCharacterBase), which the feature step opens: each
    /// button sends the character its message, where the lesson has the button. The flight buttons
    /// are one per value the flight takes (0 and 1 the two balloons, 2 the throw); the slider
    /// sends its value (Water). The back button returns to the info steps (InitElementCharacter).
    /// </summary>
    public class ElementFeaturePanel : LegacyUIBase
    {
        private const ushort ClickAgainMsgId = 6015;
        private const ushort ChongMsgId = 6031;
        private const ushort FangMsgId = 6032;
        private const ushort ExplodeMsgId = 6033;
        private const ushort SlowFlyMsgId = 6034;
        private const ushort QuickFlyMsgId = 6068;
        private const ushort WaterMsgId = 6069;
        private const ushort InitElementMsgId = 6070;
        private static readonly int[] FlyValues = { 0, 1, 2 };

        protected override void OnStart()
        {
            AddBtnClickEvent(LegacyUIName.BTN_AGAIN, () => SendMsg(ClickAgainMsgId));
            AddBtnClickEvent(LegacyUIName.BTN_BACK, () => SendMsg(InitElementMsgId));
            AddBtnClickEvent("ChongBtn", () => SendMsg(ChongMsgId));
            AddBtnClickEvent("FangBtn", () => SendMsg(FangMsgId));
            AddBtnClickEvent("ExplodeBtn", () => SendMsg(ExplodeMsgId));
            foreach (int value in FlyValues)
            {
                AddBtnClickEvent("SlowFlyBtn" + value, () => SendIntMsg(SlowFlyMsgId, value));
                AddBtnClickEvent("QuickFlyBtn" + value, () => SendIntMsg(QuickFlyMsgId, value));
            }
            AddSliderChangedEvent(LegacyUIName.SLIDER, v => SendFloatMsg(WaterMsgId, v));
            SetActive(false);
        }
    }
}
