/*
 * Sets the shaders of two materials by name at Start; Shader.Find returns null when the named
 * shader isn't in the build.
 */
using UnityEngine;
using UnityEngine.XR.ARFoundation;

namespace DALVIDOR {
    public class DiantiShaderManager : MonoBehaviour {
        public Material groundShadow;
        public Material ground;

        public Material effect1;
        public Material effect2;
        public Material effect3;

        void Start() {
            groundShadow.shader = Shader.Find("ExampleAuthor/ARShadow");
            ground.shader = Shader.Find("DepthMask");
        }
    }
}
