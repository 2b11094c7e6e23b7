/*
 * Fluent helpers for a UI RectTransform's anchored position and size, each returning null when the
 * rect is missing and the same rect otherwise so calls chain. Position and sizeDelta helpers
 * change one component through the Vector2 helpers SetX, SetY, OffsetX and OffsetY, while SetSize
 * works on the edge offsets so it also fits stretched anchors.
 */
using UnityEngine;

namespace DRASALOR.Core
{
    public static class RectTransformEx
    {
        public static RectTransform SetPositionX(this RectTransform rect, float x)
        {
            // Unity's object bool test is also false for a destroyed component, not only for null.
            if (!rect) return null;
            rect.anchoredPosition = rect.anchoredPosition.SetX(x);
            return rect;
        }

        public static RectTransform SetPositionY(this RectTransform rect, float y)
        {
            if (!rect) return null;
            rect.anchoredPosition = rect.anchoredPosition.SetY(y);
            return rect;
        }

        public static RectTransform OffsetPositionX(this RectTransform rect, float x)
        {
            if (!rect) return null;
            rect.anchoredPosition = rect.anchoredPosition.OffsetX(x);
            return rect;
        }

        public static RectTransform OffsetPositionY(this RectTransform rect, float y)
        {
            if (!rect) return null;
            rect.anchoredPosition = rect.anchoredPosition.OffsetY(y);
            return rect;
        }

        public static RectTransform SetSize(this RectTransform rect, float width, float height)
        {
            if (!rect) return null;
            Vector2 newSize = new Vector2(width, height);
            // The gap between target and current size is split between offsetMin and offsetMax by
            // pivot, keeping the pivot still: widening from 100 to 160 with pivot x 0.5 moves the
            // left edge by -30 and the right by +30, while pivot x 0 puts all 60 on the right
            // edge.
            Vector2 deltaSize = newSize - rect.rect.size;
            rect.offsetMin = rect.offsetMin - new Vector2(deltaSize.x * rect.pivot.x, deltaSize.y * rect.pivot.y);
            rect.offsetMax = rect.offsetMax + new Vector2(deltaSize.x * (1f - rect.pivot.x), deltaSize.y * (1f - rect.pivot.y));
            return rect;
        }

        public static RectTransform SetSizeDeltaX(this RectTransform rect, float x)
        {
            if (!rect) return null;
            rect.sizeDelta = rect.sizeDelta.SetX(x);
            return rect;
        }

        public static RectTransform SetSizeDeltaY(this RectTransform rect, float y)
        {
            if (!rect) return null;
            rect.sizeDelta = rect.sizeDelta.SetY(y);
            return rect;
        }

        public static RectTransform SetSizeDelta(this RectTransform rect, float x, float y)
        {
            if (!rect) return null;
            // sizeDelta is size relative to the anchor rectangle, so it equals the real size only
            // when the anchors meet at one point.
            rect.sizeDelta = new Vector2(x, y);
            return rect;
        }
    }
}
