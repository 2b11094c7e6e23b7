namespace DRASALOR.App
{
    /// <summary>
    /// 主面板消息ID: the 3000 block is what the main panel receives (3008 page text, 3032 given text, 3025/3026 UI audio pause/resume as AudioMgr sends), the 6000 block what it sends to the lesson.
    /// </summary>
    public enum PhysicsUIEvent : ushort
    {
        IntroduceEvent = 3021,
        ConceptEvent = 3022,
        AppEvent = 3024,
        SwitchBtnState = 3008,
        ShowTipImg = 3033,
        SwitchBtnState2 = 3032,
        EnableLeftBtn = 3034,
        EnableRightBtn = 3036,
        EnableAllBtn = 3037,
        PauseBtnImgPlay = 3025,
        PlayBtnImgPlay = 3026,
        ClickIntroduce = 6064,
        ClickConcept = 6065,
        ClickApp = 6066,
        ClickLeftBtn = 6010,
        ClickRightBtn = 6011,
    }
}
