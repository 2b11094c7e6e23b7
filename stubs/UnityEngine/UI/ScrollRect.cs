// Stand-in for Unity's UnityEngine.UI.ScrollRect (engine stand-in): the content is moved inside the
// viewport for real by drags, scrolling, inertia and the normalized positions, clamped to the bounds,
// and onValueChanged reports the normalized position once per frame in which it moved.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler
    {
        public enum MovementType
        {
            Unrestricted,
            Elastic,
            Clamped
        }

        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        public RectTransform content { get; set; }
        public RectTransform viewport { get; set; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public MovementType movementType { get; set; } = MovementType.Elastic;
        public bool inertia { get; set; } = true;
        public float decelerationRate { get; set; } = 0.135f;
        public float scrollSensitivity { get; set; } = 1f;
        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();
        public Vector2 velocity { get; set; }

        [NonSerialized] Vector2 m_PointerStartLocal;
        [NonSerialized] Vector2 m_ContentStartPosition;
        [NonSerialized] Vector2 m_PrevPosition;
        [NonSerialized] bool m_Dragging;

        RectTransform viewRect
        {
            get { return viewport != null ? viewport : (RectTransform)transform; }
        }

        // The content's rectangle in the viewport's local space.
        Rect ContentBounds()
        {
            var corners = new Vector3[4];
            content.GetWorldCorners(corners);
            float xMin = float.MaxValue, yMin = float.MaxValue, xMax = float.MinValue, yMax = float.MinValue;
            foreach (var c in corners)
            {
                Vector3 p = viewRect.InverseTransformPoint(c);
                xMin = Mathf.Min(xMin, p.x);
                yMin = Mathf.Min(yMin, p.y);
                xMax = Mathf.Max(xMax, p.x);
                yMax = Mathf.Max(yMax, p.y);
            }
            return new Rect(xMin, yMin, xMax - xMin, yMax - yMin);
        }

        float GetNormalized(int axis)
        {
            if (content == null)
            {
                return 0f;
            }
            Rect cb = ContentBounds(), vb = viewRect.rect;
            float hidden = cb.size[axis] - vb.size[axis];
            if (hidden <= 0f)
            {
                return vb.min[axis] > cb.min[axis] ? 1f : 0f;
            }
            return (vb.min[axis] - cb.min[axis]) / hidden;
        }

        void SetNormalized(float value, int axis)
        {
            if (content == null)
            {
                return;
            }
            Rect cb = ContentBounds(), vb = viewRect.rect;
            float hidden = cb.size[axis] - vb.size[axis];
            float newMin = vb.min[axis] - value * hidden;
            Vector2 pos = content.anchoredPosition;
            pos[axis] += newMin - cb.min[axis];
            content.anchoredPosition = pos;
        }

        public float horizontalNormalizedPosition
        {
            get { return GetNormalized(0); }
            set { SetNormalized(value, 0); }
        }

        public float verticalNormalizedPosition
        {
            get { return GetNormalized(1); }
            set { SetNormalized(value, 1); }
        }

        public Vector2 normalizedPosition
        {
            get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
            set
            {
                SetNormalized(value.x, 0);
                SetNormalized(value.y, 1);
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (content != null)
            {
                m_PrevPosition = content.anchoredPosition;
            }
        }

        public void StopMovement()
        {
            velocity = Vector2.zero;
        }

        // How far the content must move to sit inside the viewport again (zero when it does).
        Vector2 CalculateOffset(Vector2 delta)
        {
            Vector2 offset = Vector2.zero;
            if (movementType == MovementType.Unrestricted || content == null)
            {
                return offset;
            }
            Rect cb = ContentBounds(), vb = viewRect.rect;
            Vector2 min = cb.min + delta, max = cb.max + delta;
            for (int axis = 0; axis < 2; axis++)
            {
                if (axis == 0 ? !horizontal : !vertical)
                {
                    continue;
                }
                if (cb.size[axis] <= vb.size[axis])
                {
                    offset[axis] = vb.min[axis] - min[axis];
                }
                else if (min[axis] > vb.min[axis])
                {
                    offset[axis] = vb.min[axis] - min[axis];
                }
                else if (max[axis] < vb.max[axis])
                {
                    offset[axis] = vb.max[axis] - max[axis];
                }
            }
            return offset;
        }

        void SetContentAnchoredPosition(Vector2 position)
        {
            if (!horizontal)
            {
                position.x = content.anchoredPosition.x;
            }
            if (!vertical)
            {
                position.y = content.anchoredPosition.y;
            }
            content.anchoredPosition = position;
        }

        public virtual void OnInitializePotentialDrag(PointerEventData eventData)
        {
            velocity = Vector2.zero;
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || content == null)
            {
                return;
            }
            RectTransformUtility.ScreenPointToLocalPointInRectangle(viewRect, eventData.position, eventData.pressEventCamera, out m_PointerStartLocal);
            m_ContentStartPosition = content.anchoredPosition;
            m_Dragging = true;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!m_Dragging || eventData.button != PointerEventData.InputButton.Left || !IsActive())
            {
                return;
            }
            if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(viewRect, eventData.position, eventData.pressEventCamera, out Vector2 local))
            {
                return;
            }
            Vector2 position = m_ContentStartPosition + (local - m_PointerStartLocal);
            // During a drag the full offset is added, so the content never leaves the bounds;
            // Unity lets Elastic content be pulled past them with a damped rubber-band delta and
            // adds the full offset only for Clamped.
            position += CalculateOffset(position - content.anchoredPosition);
            SetContentAnchoredPosition(position);
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                m_Dragging = false;
            }
        }

        public virtual void OnScroll(PointerEventData data)
        {
            if (!IsActive() || content == null)
            {
                return;
            }
            Vector2 delta = data.scrollDelta;
            delta.y *= -1;
            if (vertical && !horizontal && Mathf.Abs(delta.x) > Mathf.Abs(delta.y))
            {
                delta.y = delta.x;
            }
            if (horizontal && !vertical && Mathf.Abs(delta.y) > Mathf.Abs(delta.x))
            {
                delta.x = delta.y;
            }
            Vector2 position = content.anchoredPosition + delta * scrollSensitivity;
            // Unity's OnScroll applies this offset only for Clamped; here Elastic content is also
            // held inside the bounds while scrolling.
            position += CalculateOffset(position - content.anchoredPosition);
            SetContentAnchoredPosition(position);
        }

        protected virtual void LateUpdate()
        {
            if (content == null)
            {
                return;
            }
            float dt = Time.unscaledDeltaTime;
            Vector2 position = content.anchoredPosition;
            if (!m_Dragging && dt > 0f)
            {
                Vector2 v = velocity;
                Vector2 offset = CalculateOffset(Vector2.zero);
                for (int axis = 0; axis < 2; axis++)
                {
                    // Unity eases Elastic content back with SmoothDamp over its elasticity time;
                    // this stub adds the whole offset in one frame, so Elastic returns to the
                    // bounds just as abruptly as Clamped.
                    if (offset[axis] != 0f)
                    {
                        // Elastic and clamped content both settle back inside the bounds.
                        position[axis] += offset[axis];
                        v[axis] = 0f;
                    }
                    else if (inertia)
                    {
                        v[axis] *= Mathf.Pow(decelerationRate, dt);
                        if (Mathf.Abs(v[axis]) < 1f)
                        {
                            v[axis] = 0f;
                        }
                        position[axis] += v[axis] * dt;
                    }
                    else
                    {
                        v[axis] = 0f;
                    }
                }
                velocity = v;
                if (v != Vector2.zero)
                {
                    position += CalculateOffset(position - content.anchoredPosition);
                }
                SetContentAnchoredPosition(position);
            }
            if (m_Dragging && inertia && dt > 0f)
            {
                velocity = Vector2.Lerp(velocity, (content.anchoredPosition - m_PrevPosition) / dt, dt * 10f);
            }
            // Unity also raises onValueChanged when the viewport or content bounds change; here
            // only a moved anchored position counts.
            if (content.anchoredPosition != m_PrevPosition)
            {
                m_PrevPosition = content.anchoredPosition;
                onValueChanged.Invoke(normalizedPosition);
            }
        }
    }
}
