/*
 * Relays every pointer, drag, scroll, selection, submit, cancel and move event that the
 * EventSystem sends to this object into public delegate fields. Other code subscribes with += and
 * never has to implement the handler interfaces. Get returns the component on a Transform, with
 * isAdd set to true, or null for a missing Transform. Each handler only checks its delegate for
 * null and calls it with the event data unchanged.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace DRASALOR.Core
{
    /// <summary>
    /// UI事件监听：Get adds (or finds) the component on a UI object; each handler passes the event
    /// on to the delegate of the same name, when one was added with +=.
    /// </summary>
    public class UIEventTrigger : MonoBehaviour,
        IPointerDownHandler, IPointerUpHandler, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler,
        IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IDropHandler, IScrollHandler,
        ISelectHandler, IDeselectHandler, IUpdateSelectedHandler, ISubmitHandler, ICancelHandler, IMoveHandler
    {
        /// <summary>
        /// Public delegate fields, not events: assigning with = drops every earlier listener, and
        /// any code can invoke or clear them. Null means nobody listens.
        /// </summary>
        public UnityAction<PointerEventData> onPointerDown;
        public UnityAction<PointerEventData> onPointerUp;
        public UnityAction<PointerEventData> onPointerClick;
        public UnityAction<PointerEventData> onPointerEnter;
        public UnityAction<PointerEventData> onPointerExit;
        /// <summary>
        /// Because this class implements the drag interfaces, the EventSystem delivers drags to
        /// this object and not to a ScrollRect or other drag handler further up the hierarchy.
        /// </summary>
        public UnityAction<PointerEventData> onInitializePotentialDrag;
        public UnityAction<PointerEventData> onBeginDrag;
        public UnityAction<PointerEventData> onDrag;
        public UnityAction<PointerEventData> onEndDrag;
        public UnityAction<PointerEventData> onDrop;
        public UnityAction<PointerEventData> onScroll;
        /// <summary>
        /// These fire only while the object is the EventSystem's selected object.
        /// </summary>
        public UnityAction<BaseEventData> onSelect;
        public UnityAction<BaseEventData> onDeselect;
        public UnityAction<BaseEventData> onUpdateSelected;
        public UnityAction<BaseEventData> onSubmit;
        public UnityAction<BaseEventData> onCancel;
        /// <summary>
        /// Carries the navigation direction of keyboard or gamepad movement while the object is
        /// selected.
        /// </summary>
        public UnityAction<AxisEventData> onMove;

        /// <summary>
        /// Returns null for a null or destroyed Transform. Otherwise isAdd is passed as true.
        /// </summary>
        public static UIEventTrigger Get(Transform tran)
        {
            return tran ? tran.gameObject.GetT<UIEventTrigger>(true) : null;
        }

        /// <summary>
        /// An unset delegate means the event is simply ignored. No handler stops the event from
        /// reaching anything else.
        /// </summary>
        public void OnPointerDown(PointerEventData eventData) { if (onPointerDown != null) onPointerDown(eventData); }
        public void OnPointerUp(PointerEventData eventData) { if (onPointerUp != null) onPointerUp(eventData); }
        public void OnPointerClick(PointerEventData eventData) { if (onPointerClick != null) onPointerClick(eventData); }
        public void OnPointerEnter(PointerEventData eventData) { if (onPointerEnter != null) onPointerEnter(eventData); }
        public void OnPointerExit(PointerEventData eventData) { if (onPointerExit != null) onPointerExit(eventData); }
        public void OnInitializePotentialDrag(PointerEventData eventData) { if (onInitializePotentialDrag != null) onInitializePotentialDrag(eventData); }
        public void OnBeginDrag(PointerEventData eventData) { if (onBeginDrag != null) onBeginDrag(eventData); }
        public void OnDrag(PointerEventData eventData) { if (onDrag != null) onDrag(eventData); }
        public void OnEndDrag(PointerEventData eventData) { if (onEndDrag != null) onEndDrag(eventData); }
        public void OnDrop(PointerEventData eventData) { if (onDrop != null) onDrop(eventData); }
        public void OnScroll(PointerEventData eventData) { if (onScroll != null) onScroll(eventData); }
        public void OnSelect(BaseEventData eventData) { if (onSelect != null) onSelect(eventData); }
        public void OnDeselect(BaseEventData eventData) { if (onDeselect != null) onDeselect(eventData); }
        public void OnUpdateSelected(BaseEventData eventData) { if (onUpdateSelected != null) onUpdateSelected(eventData); }
        public void OnSubmit(BaseEventData eventData) { if (onSubmit != null) onSubmit(eventData); }
        public void OnCancel(BaseEventData eventData) { if (onCancel != null) onCancel(eventData); }
        public void OnMove(AxisEventData eventData) { if (onMove != null) onMove(eventData); }
    }
}
