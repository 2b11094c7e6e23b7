/*
 * Switches a Standard-style material between opaque and faded drawing by writing _Mode, blend
 * factors, depth write, alpha keywords and render queue together. The actual render state comes
 * from those other properties, not from _Mode. Only Opaque and Fade are handled; any other
 * RenderingMode value updates _Mode and nothing else.
 */
using UnityEngine;

/// <summary>
/// 运行时切换标准材质的渲染模式（不透明 / 淡入淡出），同 xitongController.SetMaterialRenderingMode
/// </summary>
public static class UtilsRenderingSetting
{
    public static void SetMaterialRenderingMode(Material material, RenderingMode renderingMode)
    {
        material.SetFloat("_Mode", (float)renderingMode);
        switch (renderingMode)
        {
            case RenderingMode.Opaque:
                material.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.One);
                material.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.Zero);
                material.SetInt("_ZWrite", 1);
                material.DisableKeyword("_ALPHATEST_ON");
                material.DisableKeyword("_ALPHABLEND_ON");
                material.DisableKeyword("_ALPHAPREMULTIPLY_ON");
                // -1 makes the material use its shader's own queue again.
                material.renderQueue = -1;
                break;
            case RenderingMode.Fade:
                material.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.SrcAlpha);
                material.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
                material.SetInt("_ZWrite", 0);
                material.DisableKeyword("_ALPHATEST_ON");
                material.EnableKeyword("_ALPHABLEND_ON");
                material.DisableKeyword("_ALPHAPREMULTIPLY_ON");
                // 3000 is the Transparent queue, so faded objects draw after opaque ones; ZWrite 0
                // keeps them from hiding what lies behind.
                material.renderQueue = 3000;
                break;
        }
    }
}
