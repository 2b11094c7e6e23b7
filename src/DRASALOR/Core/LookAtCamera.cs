/*
 * Each frame turns the object's forward axis toward CurrentCam, or toward Camera.main when
 * CurrentCam is unset.
 */
using UnityEngine;

namespace DRASALOR.Core
{
    /// <summary>
    /// 物体朝向相机
    /// </summary>
    public class LookAtCamera : ApplicationBase
    {
        void Update()
        {
            if (CurrentCam)
            {
                Transform.LookAt(CurrentCam.transform);
            }
            else
            {
                Transform.LookAt(Camera.main.transform);
            }
        }
    }
}
