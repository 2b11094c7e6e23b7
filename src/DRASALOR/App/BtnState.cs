namespace DRASALOR.App
{
    /// <summary>
    /// 主面板按钮状态：the lesson section; clip and text names are built from its name plus the
    /// page index (e.g. "Concept2").
    /// </summary>
    public enum BtnState
    {
        Introduce,
        Concept,
        App,
        Extend,
        Operater,
    }
}
