namespace DRASALOR.Legacy
{
    /// <summary>
    /// 面板名：ToString() is the panel GameObject's name, under which it registers with LegacyUIMgr
    /// </summary>
    public enum LegacyUIPanelName
    {
        AchievementPanel,
        AnimPanel,
        AssemblePanel,
        FeaturePanel,
        GuidePanel,
        GuidePathPanel,
        InfoPanel,
        IntroducePanel,
        OperatePanel,
        PackPanel,
        PopPanel,
        ShowPanel,
        TagPanel,
        TipPanel,
    }
}
