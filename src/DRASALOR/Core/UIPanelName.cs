namespace DRASALOR.Core
{
    /// <summary>
    /// UI界面名：ToString() is the GameObject name the panel registers under in UIMgr; AnimationPanel is 15, the
    /// number InscribedQuadrilateral opens it by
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
        PlaneTipPanel,
        AchievementPanel,
        PackPanel,
        AssemblePanel,
        AnimationPanel,
        BubbleTextPanel,
        ResultPanel,
        AR平面展示,
    }
}
