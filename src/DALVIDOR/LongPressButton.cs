using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace DALVIDOR
{
    /// <summary>
    /// 长按按钮：按下和抬起时各通知一次，按住期间由接收方持续动作
    /// </summary>
    public class LongPressButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public Action onPressDown;
        public Action onPressUp;
        public bool isPressing;

        public void OnPointerDown(PointerEventData eventData)
        {
            isPressing = true;
            if (onPressDown != null) onPressDown();
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            // Only a press that started here is ended, so a stray up does not stop anything.
            if (!isPressing) return;
            isPressing = false;
            if (onPressUp != null) onPressUp();
        }
    }
}
