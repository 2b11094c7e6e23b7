/*
 * Turns mouse presses on this object's collider into messages 6058 and 6059, each carrying the
 * object's name, plus UnityEvents, as filtered by trigger. Presses over UI are ignored.
 */
using UnityEngine;
using UnityEngine.Events;
namespace DRASALOR.Core
{
    /// <summary>
    /// 鼠标按下、抬起物体检测
    /// </summary>
    public class MouseCheck : ApplicationBase
    {
        /// <summary>
        /// 鼠标在物体上的触发方式
        /// </summary>
        public enum MouseEventEnum : byte { None, Down, Up, Both }

        [Foldout("Trigger Params", true)]
        public MouseEventEnum trigger = MouseEventEnum.Down;
        public UnityEvent onMouseDown;
        public UnityEvent onMouseUp;

        void OnMouseDown()
        {
            if (!UITool.IsPointerOverUIObject())
            {
                if (trigger == MouseEventEnum.Down || trigger == MouseEventEnum.Both)
                {
                    SendStringMsg(6058, name);
                    onMouseDown?.Invoke();
                }
            }
        }

        void OnMouseUp()
        {
            // Release has no UI check, so a release over UI still fires when trigger allows it;
            // None disables both handlers.
            if (trigger == MouseEventEnum.Up || trigger == MouseEventEnum.Both)
            {
                SendStringMsg(6059, name);
                onMouseUp?.Invoke();
            }
        }
    }
}
