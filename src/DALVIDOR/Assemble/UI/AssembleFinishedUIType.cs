namespace DALVIDOR.Assemble.UI
{
    /// <summary>
    /// 完成弹窗的类型：Normal 弹出动画，Once 只切换面板
    /// </summary>
    public enum AssembleFinishedUIType
    {
        Normal,
        Once
    }
}
