/*
 * Spins the object each frame about world up or its own up. Angle is scaled by frame time, so it
 * acts as a per-second rate.
 */
using UnityEngine;

namespace DRASALOR.Core
{
    /// <summary>
    /// 物体绕自身或世界Y轴持续自转
    /// </summary>
    public class SelfRotate : ApplicationBase
    {
        [Foldout("SelfRotate Params", true)]
        public bool isWorld;
        public Space space;
        public float angle = 10;

        void Update()
        {
            Rotate(isWorld ? Vector3.up : Transform.up, angle * Time.deltaTime, space);
        }
    }
}
