/*
 * At Start, looks up three shaders by name and assigns them to the three materials; Shader.Find
 * returns null for a shader that is not included in the build.
 */
using UnityEngine;

namespace DALVIDOR
{
    public class ZNC_ShaderManager : MonoBehaviour
    {
        public Material groundShadow;
        public Material ground;
        public Material imgMat;
        private void Start()
        {
            groundShadow.shader = Shader.Find("Custom/ARShadow");
            ground.shader = Shader.Find("DepthMask");
            imgMat.shader = Shader.Find("Unlit/Texture");
        }
    }
}
