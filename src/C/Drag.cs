/*
 * Lets the user drag this object with the mouse. On press it calls ModeManager's Gestrue(false)
 * and TonchFalse and records the grab offset, then moves the object each physics step while the
 * left button is held. On release it passes its transform to ModeManager.HeCheng.
 */
using System.Collections;
using UnityEngine;
/// <summary>
/// 拖动物体
/// </summary>
namespace C
{
    public partial class Drag : MonoBehaviour
    {
        private Transform _trans;
        private Vector3 _vec3TargetScreenSpace, _vec3MouseScreenSpace, _vec3Offset, _vec3TargetWorldSpace;
        private void Awake()
        {
            _trans = transform;//速度快一点
        }
        // Use this for initialization
        void Start()
        {
        
        }

        /// <summary>
        /// 鼠标抬起
        /// </summary>
        private void OnMouseUp()
        {
            ModeManager.Instance.HeCheng(transform);
        }
        /// <summary>
        /// 鼠标按下
        /// </summary>
        IEnumerator OnMouseDown()
        {
            ModeManager.Instance.Gestrue(false);
            ModeManager.Instance.TonchFalse();
            // The object's depth in screen space is reused for every mouse point, so the object
            // moves in a plane parallel to the screen.
            _vec3TargetScreenSpace = Camera.main.WorldToScreenPoint(_trans.position);
            _vec3MouseScreenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y, _vec3TargetScreenSpace.z);
            // The offset keeps the grabbed point under the cursor: an object at x=2 grabbed at
            // x=1.5 gives 0.5, so a cursor at x=3 puts the object at 3.5.
            _vec3Offset = _trans.position - Camera.main.ScreenToWorldPoint(_vec3MouseScreenSpace);

            // This runs as a coroutine until the left button is released, with one step per fixed
            // update.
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
