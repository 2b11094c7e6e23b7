namespace DRASALOR.Core
{
    /// <summary>
    /// UI界面名：ToString() is the GameObject name the panel registers under in UIMgr
    /// </summary>
    public enum UIPanelName
    {
        MainPanel,
        TipPanel,
        TipPanelBg,
        TipSuccessPanel,
        OperatePanel,
        OperatePanelI,
        OperatePanelII,
        TagPanel,
        ShowPanel,
        GuidePanel,
        AnimPanel,
        AnimationPanel,
        PlaneTipPanel,
        AchievementPanel,
        PackPanel,
        AssemblePanel,
        BubbleTextPanel,
        ResultPanel,
        AR平面展示,
    }
}
