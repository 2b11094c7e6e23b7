/*
 * Each frame points the forward axis at target's position; with no target, the rotation is left
 * unchanged.
 */
using UnityEngine;

namespace DRASALOR.Core
{
    /// <summary>
    /// 一个物体始终朝向目标target物体
    /// </summary>
    public class LookAtTarget : MonoBehaviour
    {
        public Transform target;

        void Update()
        {
            if (target)
            {
                transform.LookAt(target.position);
            }
        }
    }
}
