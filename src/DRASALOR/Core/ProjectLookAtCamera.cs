/*
 * Each frame yaws the object so its horizontal forward opposes the camera's, facing the viewer.
 * Under the default LocalAxisAdd, a zero-duration DOTween rotation instantly adds the computed
 * offset, which is 0 when the directions are already opposed.
 */
using DG.Tweening;
using UnityEngine;
namespace DRASALOR.Core
{
    /// <summary>
    /// 基于水平面的图片朝向控制
    /// </summary>
    public class ProjectLookAtCamera : ApplicationBase
    {
        public RotateMode rotateMode = RotateMode.LocalAxisAdd;
        void Update()
        {
            Vector3 camForward = CurrentCam ? Vector3.ProjectOnPlane(CurrentCam.transform.forward, Vector3.up).normalized : Vector3.ProjectOnPlane(Camera.main.transform.forward, Vector3.up).normalized;
            Vector3 tranForward = Vector3.ProjectOnPlane(Transform.forward, Vector3.up).normalized;
            float ang = Vector3.Angle(camForward, tranForward);
            Transform.DOLocalRotate(new Vector3(0, Vector3.Cross(camForward, tranForward).y > 0 ? (180 - ang) : (ang - 180), 0), 0, rotateMode);
        }
    }
}
