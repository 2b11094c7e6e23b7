namespace DRASALOR.Core
{
    /// <summary>
    /// 轴向 (CircleSlider)
    /// </summary>
    public enum XYZDirection
    {
        x,
        y,
        z,
    }
}
