/*
 * At Start, points the ground shadow and ground materials at shaders looked up by name; the three
 * effect materials are left as assigned.
 */
using UnityEngine;

namespace DALVIDOR
{
    public class Sy_ShaderManager : MonoBehaviour {
        public Material groundShadow;
        public Material ground;
        public Material effect1;
        public Material effect2;
        public Material effect3;
        // Use this for initialization
        void Start () {
            groundShadow.shader = Shader.Find("ChuckLee/ARShadow");
            ground.shader = Shader.Find("DepthMask");
        }

    }
}
