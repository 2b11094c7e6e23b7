/*
 * At start, assigns shaders looked up by name to three materials; the water material is left as it
 * is.
 */
using UnityEngine;

public class DGH_ShaderManager : MonoBehaviour
{
    public Material groundShadow;
    public Material ground;
    public Material bili;
    public Material water;

     private void Start()
    {
        // Shader.Find returns null for a shader not included in the build.
        groundShadow.shader = Shader.Find("ShaderAuthor/ARShadow");
        ground.shader = Shader.Find("DepthMask");
        bili.shader = Shader.Find("LiquidVolume/Default");
    }
}
