/// <summary>
/// 标准着色器的渲染模式（与材质的 _Mode 值一致）
/// </summary>
public enum RenderingMode
{
    Opaque = 0,
    Fade = 2
}
