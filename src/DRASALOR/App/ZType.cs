namespace DRASALOR.App
{
    /// <summary>
    /// 棱柱类型 (SolidAndPlaneGraphics)
    /// </summary>
    public enum ZType
    {
        SanLengZhu,
        SiLengZhu,
        WuLengZhu,
        LiuLengZhu,
    }
}
