/*
 * Lets the mouse drag this object's collider while keeping its depth from the main camera fixed,
 * so it moves in a plane parallel to the screen. OnMouseDown runs as a coroutine that follows the
 * cursor for as long as the left button is held, and OnMouseUp then calls the virtual CallBack for
 * subclasses to handle the drop.
 */
using System.Collections;
using UnityEngine;

namespace DALVIDOR
{
    /// <summary>
    /// 鼠标拖拽物体，在与屏幕平行的平面内移动；松开时调用 CallBack
    /// </summary>
    public class Drag : MonoBehaviour
    {
        private Transform _trans;
        Vector3 _vec3TargetScreenSpace;//物体在屏幕空间中的坐标
        Vector3 _vec3TargetWorldSpace;//物体在世界空间中的坐标
        Vector3 _vec3MouseScreenSpace;//鼠标当前屏幕空间坐标
        Vector3 _vec3Offset;//偏离量

        private void Awake()
        {
            _trans = transform;
        }

        private void OnMouseUp()
        {
            CallBack();
        }

        /// <summary>
        /// 松开后的处理，由子类实现
        /// </summary>
        public virtual void CallBack()
        {
        }

        IEnumerator OnMouseDown()
        {
            // The object's screen-space z, its depth from the camera, is reused for every mouse
            // point, so the world position is always worked out at that same depth.
            _vec3TargetScreenSpace = Camera.main.WorldToScreenPoint(_trans.position);
            _vec3MouseScreenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y, _vec3TargetScreenSpace.z);
            // The offset keeps the point that was grabbed under the cursor; without it the
            // object's centre would jump to the mouse.
            _vec3Offset = _trans.position - Camera.main.ScreenToWorldPoint(_vec3MouseScreenSpace);

            // The loop ends on the first fixed step after the left button is released; it checks
            // button 0 only, whichever button started the drag.
            while (Input.GetMouseButton(0))
            {
                _vec3MouseScreenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y, _vec3TargetScreenSpace.z);
                _vec3TargetWorldSpace = Camera.main.ScreenToWorldPoint(_vec3MouseScreenSpace) + _vec3Offset;
                _trans.position = _vec3TargetWorldSpace;
                yield return new WaitForFixedUpdate();
            }
        }
    }
}
