namespace DRASALOR.App
{
    /// <summary>
    /// 棱锥类型 (SolidAndPlaneGraphics)
    /// </summary>
    public enum UType
    {
        SanLengZhui,
        SiLengZhui,
        WuLengZhui,
        LiuLengZhui,
    }
}
