/*
 * Orbits this object every frame around target's position, about the axis angle, at rotateSpeed
 * degrees per second with the sign flipped. With the default 60 and a 0.02 s frame, each step
 * turns 1.2 degrees. Nothing moves while target is unset.
 */
using UnityEngine;

namespace DRASALOR.Legacy
{
    /// <summary>
    /// 绕物体中心旋转
    /// </summary>
    public class LegacyAroundTargetRotate : LegacyApplicationBase
    {
        /// <summary>
        /// 绕旋转中心
        /// </summary>
        public Transform target;

        /// <summary>
        /// 旋转速度
        /// </summary>
        public float rotateSpeed = 60f;
        public Vector3 angle = Vector3.up;

        void Update()
        {
            if (target)
            {
                transform.RotateAround(target.position, angle, -rotateSpeed * Time.deltaTime);
            }
        }
    }
}
