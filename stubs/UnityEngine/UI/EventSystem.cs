// Stand-in for Unity's UnityEngine.EventSystems core (engine stand-in): UIBehaviour, EventSystem, the
// event data classes, RaycastResult and the raycasters. Events reach handlers through ExecuteEvents,
// which a test or the host calls; the input module does not poll devices.
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }

        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }

    public class BaseEventData
    {
        protected readonly EventSystem m_EventSystem;

        public BaseEventData(EventSystem eventSystem)
        {
            m_EventSystem = eventSystem;
        }
    }

    public class AxisEventData : BaseEventData
    {
        public AxisEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton
        {
            Left = 0,
            Right = 1,
            Middle = 2
        }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public GameObject pointerEnter { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
        public RaycastResult pointerPressRaycast { get; set; }
        public int pointerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public int clickCount { get; set; }
        public Vector2 scrollDelta { get; set; }
        public bool dragging { get; set; }
        public InputButton button { get; set; }

        public Camera pressEventCamera
        {
            get { return pointerPressRaycast.module != null ? pointerPressRaycast.module.eventCamera : null; }
        }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
        public BaseRaycaster module;
        public float distance;
        public float index;
        public int depth;
        public int sortingOrder;
        public Vector3 worldPosition;
        public Vector3 worldNormal;
        public Vector2 screenPosition;
    }

    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> s_Systems = new List<EventSystem>();
        static EventSystem s_Current;
        [NonSerialized] GameObject m_Selected;
        [NonSerialized] bool m_Selecting;

        // Unity's scenes carry an EventSystem object; scenes are not written here, so the first use of
        // current creates one (with its input module) when none is enabled.
        public static EventSystem current
        {
            get
            {
                if (Active() == null)
                {
                    var go = new GameObject("EventSystem");
                    s_Current = go.AddComponent<EventSystem>();
                    go.AddComponent<StandaloneInputModule>();
                }
                return s_Current;
            }
            set { s_Current = value; }
        }

        // The enabled event system, without creating one.
        internal static EventSystem Active()
        {
            if (s_Current == null)
            {
                s_Systems.RemoveAll(s => s == null);
                s_Current = s_Systems.Count > 0 ? s_Systems[0] : null;
            }
            return s_Current;
        }

        public bool alreadySelecting { get { return m_Selecting; } }

        // The UI object under the pointer, set by a test or the host (there is no device polling).
        public GameObject pointerOverGameObject { get; set; }

        public GameObject currentSelectedGameObject
        {
            get { return m_Selected; }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            s_Systems.Add(this);
            if (s_Current == null)
            {
                s_Current = this;
            }
        }

        protected override void OnDisable()
        {
            s_Systems.Remove(this);
            if (s_Current == this)
            {
                s_Current = null;
            }
            base.OnDisable();
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            SetSelectedGameObject(selected, new BaseEventData(this));
        }

        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            // A call made while another selection is still running returns silently in this stub,
            // where Unity logs an error first and then returns.
            if (m_Selecting || selected == m_Selected)
            {
                return;
            }
            m_Selecting = true;
            ExecuteEvents.Execute(m_Selected, pointer, ExecuteEvents.deselectHandler);
            m_Selected = selected;
            ExecuteEvents.Execute(m_Selected, pointer, ExecuteEvents.selectHandler);
            m_Selecting = false;
        }

        public bool IsPointerOverGameObject()
        {
            return IsPointerOverGameObject(-1);
        }

        public bool IsPointerOverGameObject(int pointerId)
        {
            // The pointer id is ignored and the answer comes only from pointerOverGameObject, so
            // every id, including -1, gives the same result; Unity asks the current input module
            // instead, and answers false when there is none.
            return pointerOverGameObject != null && pointerOverGameObject.activeInHierarchy;
        }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            foreach (var r in BaseRaycaster.s_Raycasters.ToArray())
            {
                if (r != null && r.IsActive())
                {
                    r.Raycast(eventData, raycastResults);
                }
            }
            // Results are ordered only by sortingOrder and depth (higher first), then by distance
            // and index (lower first); Unity's comparer also weighs each raycaster's camera depth,
            // its sort priorities and the sorting layer before these.
            raycastResults.Sort((a, b) =>
            {
                if (a.sortingOrder != b.sortingOrder)
                    return b.sortingOrder.CompareTo(a.sortingOrder);
                if (a.depth != b.depth)
                    return b.depth.CompareTo(a.depth);
                if (a.distance != b.distance)
                    return a.distance.CompareTo(b.distance);
                return a.index.CompareTo(b.index);
            });
        }
    }

    public abstract class BaseRaycaster : UIBehaviour
    {
        internal static readonly List<BaseRaycaster> s_Raycasters = new List<BaseRaycaster>();

        public abstract Camera eventCamera { get; }
        public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);

        protected override void OnEnable()
        {
            base.OnEnable();
            s_Raycasters.Add(this);
        }

        protected override void OnDisable()
        {
            s_Raycasters.Remove(this);
            base.OnDisable();
        }
    }

    public class PhysicsRaycaster : BaseRaycaster
    {
        public LayerMask eventMask { get; set; } = -1;

        public override Camera eventCamera
        {
            get { return GetComponent<Camera>(); }
        }

        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            Camera cam = eventCamera;
            if (cam == null)
            {
                return;
            }
            Ray ray = cam.ScreenPointToRay(eventData.position);
            RaycastHit[] hits = Physics.RaycastAll(ray, cam.farClipPlane, eventMask);
            Array.Sort(hits, (a, b) => a.distance.CompareTo(b.distance));
            for (int i = 0; i < hits.Length; i++)
            {
                resultAppendList.Add(new RaycastResult
                {
                    gameObject = hits[i].collider.gameObject,
                    module = this,
                    distance = hits[i].distance,
                    index = resultAppendList.Count,
                    worldPosition = hits[i].point,
                    worldNormal = hits[i].normal,
                    screenPosition = eventData.position
                });
            }
        }
    }

    public abstract class BaseInputModule : UIBehaviour
    {
    }

    public class StandaloneInputModule : BaseInputModule
    {
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : EventSystems.BaseRaycaster
    {
        Canvas canvas
        {
            get { return GetComponent<Canvas>(); }
        }

        public override Camera eventCamera
        {
            get
            {
                Canvas c = canvas;
                if (c == null || c.renderMode == RenderMode.ScreenSpaceOverlay)
                {
                    return null;
                }
                return c.worldCamera;
            }
        }

        // Hits every active raycast target of this canvas whose rectangle holds the pointer,
        // topmost (last drawn) first.
        public override void Raycast(EventSystems.PointerEventData eventData, List<EventSystems.RaycastResult> resultAppendList)
        {
            Camera cam = eventCamera;
            Graphic[] graphics = GetComponentsInChildren<Graphic>();
            int sortingOrder = canvas != null ? canvas.sortingOrder : 0;
            for (int i = graphics.Length - 1; i >= 0; i--)
            {
                Graphic g = graphics[i];
                if (!g.raycastTarget || !g.IsActive())
                {
                    continue;
                }
                CanvasGroup.Combined(g.transform, out _, out _, out bool blocks);
                if (!blocks)
                {
                    continue;
                }
                if (!RectTransformUtility.RectangleContainsScreenPoint(g.rectTransform, eventData.position, cam))
                {
                    continue;
                }
                // depth here is the graphic's place in this canvas's child traversal, where Unity
                // uses the draw depth the canvas assigns each graphic; hits are also not filtered
                // through raycast filter components such as an Image's alpha test, which Unity
                // applies.
                resultAppendList.Add(new EventSystems.RaycastResult
                {
                    gameObject = g.gameObject,
                    module = this,
                    depth = i,
                    sortingOrder = sortingOrder,
                    index = resultAppendList.Count,
                    worldPosition = g.rectTransform.position,
                    screenPosition = eventData.position
                });
            }
        }
    }
}
