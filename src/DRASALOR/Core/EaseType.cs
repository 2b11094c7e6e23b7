namespace DRASALOR.Core
{
    /// <summary>
    /// 缓动类型 (EaseAnimationDrive)
    /// </summary>
    public enum EaseType
    {
        Linear,
        EaseIn,
        EaseOut,
        EaseInOut,
    }
}
