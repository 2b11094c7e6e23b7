/*
 * Extends the UI Image to act as a button. It forwards each pointer event to an optional
 * UnityAction field set from code. On hover it swaps in replaceSprite through overrideSprite, and
 * clears it on exit so the Image's own sprite shows again.
 */
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace DRASALOR.Legacy
{
    /// <summary>
    /// UI按钮图片，可在EventTrigger里添加事件
    /// </summary>
    public class LegacyBtnImage : Image, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
    {
        [SerializeField]
        public Sprite replaceSprite;

        /// <summary>
        /// Each field holds one delegate: assigning replaces earlier listeners, while += chains
        /// them. An unset field means that event is ignored.
        /// </summary>
        public UnityAction<PointerEventData> onPointerClick;
        public UnityAction<PointerEventData> onPointerDown;
        public UnityAction<PointerEventData> onPointerEnter;
        public UnityAction<PointerEventData> onPointerExit;
        public UnityAction<PointerEventData> onPointerUp;



        /// <summary>
        /// Clearing overrideSprite brings back the base sprite without waiting for a pointer exit.
        /// </summary>
        public void ResetImg()
        {
            overrideSprite = null;
        }



        /// <summary>
        /// Unity calls this only if IPointerClickHandler is declared; the class declares it.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (onPointerClick != null)
            {
                onPointerClick.Invoke(eventData);
            }
        }
        public void OnPointerDown(PointerEventData eventData)
        {
            if (onPointerDown != null)
            {
                onPointerDown.Invoke(eventData);
            }
        }
        public void OnPointerEnter(PointerEventData eventData)
        {
            if (replaceSprite)
            {
                overrideSprite = replaceSprite;
            }
            if (onPointerEnter != null)
            {
                onPointerEnter.Invoke(eventData);
            }
        }
        public void OnPointerExit(PointerEventData eventData)
        {
            // This is cleared unconditionally, so an override set by other code is also removed
            // when the pointer leaves.
            overrideSprite = null;
            if (onPointerExit != null)
            {
                onPointerExit.Invoke(eventData);
            }
        }
        public void OnPointerUp(PointerEventData eventData)
        {
            if (onPointerUp != null)
            {
                onPointerUp.Invoke(eventData);
            }
        }
    }
}
