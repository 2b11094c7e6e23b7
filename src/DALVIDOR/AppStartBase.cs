/*
 * Assigns the shaders named "DepthMask" and "ShadowKit/ARShadow" to the ground and shadow
 * materials on Start, skipping either one left unset, and offers an empty virtual StartApp for
 * subclasses to override.
 */
using UnityEngine;

namespace DALVIDOR
{
    /// <summary>
    /// 开始初始的启动App基类
    /// </summary>
    public class AppStartBase : MonoBehaviour
    {

        [Header("地面材质：")]
        public Material ground;
        [Header("阴影材质：")]
        public Material shadow;
        private void Start()
        {
            if (ground != null)
            {
                ground.shader = Shader.Find("DepthMask");
            }

            if (shadow != null)
            {
                shadow.shader = Shader.Find("ShadowKit/ARShadow");
            }
        }
        public virtual void StartApp()
        { }
    }
}
