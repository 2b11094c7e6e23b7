namespace DRASALOR.Core
{
    /// <summary>
    /// 路径动画旋转策略 (MeshAnim)
    /// </summary>
    public enum AnimRotateStrategy
    {
        OnChangeAngleRotate,
        OnDirDownRotate,
    }
}
