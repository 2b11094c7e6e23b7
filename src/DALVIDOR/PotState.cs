/*
 * Its three values run from empty (0) through half (1) to full (2).
 */
namespace DALVIDOR
{
    /// <summary>
    /// 倒灌壶中的水量状态
    /// </summary>
    public enum PotState
    {
        NoWater,
        HalfWater,
        FullWater
    }
}
