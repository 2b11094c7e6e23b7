namespace DRASALOR.Legacy
{
    /// <summary>
    /// 路径动画旋转策略 (LegacyMeshAnim)
    /// </summary>
    public enum LegacyAnimRotateStrategy
    {
        OnChangeAngleRotate,
        OnDirDownRotate,
    }
}
