/*
 * A part button in the assembly panel that passes its modelName to the callbacks subscribed to
 * dragging and to drag end, as long as dragging is allowed. IsVisible turns dragging and the
 * button on or off together, and Shake gives a horizontal shake to hint that the part can be
 * dragged.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace DALVIDOR
{
    /// <summary>
    /// 组装面板里的零件按钮：拖拽时把零件名交给控制器
    /// </summary>
    public class ModelItemUI : MonoBehaviour, IDragHandler, IEndDragHandler
    {
        public string modelName;

        public Button thisBtn;

        /// <summary>
        /// Raised with the part name on every drag frame, as LockUIModelItem does.
        /// </summary>
        public Action<string> onStartDarg;
        public Action<string> onEndDarg;

        [Header("是否可以拖拽：")]
        public bool isDrag = true;

        public void OnDrag(PointerEventData eventData)
        {
            // A disabled item or a missing subscriber makes a drag do nothing at all.
            if (!isDrag) return;
            if (onStartDarg == null) return;
            onStartDarg(modelName);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (!isDrag) return;
            if (onEndDarg == null) return;
            onEndDarg(modelName);
        }

        /// <summary>
        /// 是否可视化
        /// </summary>
        public void IsVisible(bool _isVisible)
        {
            // isDrag and button interactivity always change together here, so a greyed button
            // cannot be dragged.
            isDrag = _isVisible;
            thisBtn.interactable = _isVisible;
        }

        public void Shake()
        {
            // Shakes for 1.2 seconds with a 50-unit strength on X only.
            transform.DOShakePosition(1.2f, new Vector3(50f, 0, 0));
        }
    }
}
