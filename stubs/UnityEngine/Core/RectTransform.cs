// Stand-in for Unity's UnityEngine.RectTransform (engine stand-in): anchors, pivot, sizeDelta and
// anchoredPosition as data, with rect, offsets and corners computed from them and the parent's rect.
using System;

namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        public enum Axis
        {
            Horizontal,
            Vertical
        }

        /// <summary>
        /// Edge is declared, but unlike Unity's RectTransform this stub has no
        /// SetInsetAndSizeFromParentEdge that takes it.
        /// </summary>
        public enum Edge
        {
            Left,
            Right,
            Top,
            Bottom
        }

        internal RectTransform()
        {
        }

        Vector2 anchorMinValue = new Vector2(0.5f, 0.5f);
        Vector2 anchorMaxValue = new Vector2(0.5f, 0.5f);
        Vector2 pivotValue = new Vector2(0.5f, 0.5f);
        Vector2 sizeDeltaValue = new Vector2(100f, 100f);

        public Vector2 anchorMin
        {
            get { return anchorMinValue; }
            set { Vector2 a = anchoredPosition; anchorMinValue = value; anchoredPosition = a; }
        }

        public Vector2 anchorMax
        {
            get { return anchorMaxValue; }
            set { Vector2 a = anchoredPosition; anchorMaxValue = value; anchoredPosition = a; }
        }

        public Vector2 pivot
        {
            get { return pivotValue; }
            set { Vector2 a = anchoredPosition; pivotValue = value; anchoredPosition = a; }
        }

        public Vector2 sizeDelta
        {
            get { return sizeDeltaValue; }
            set { sizeDeltaValue = value; hasChanged = true; }
        }

        Vector2 ParentSize()
        {
            return parentRef is RectTransform p ? p.rect.size : Vector2.zero;
        }

        // The point in the parent's local space that anchoredPosition is measured from.
        Vector2 AnchorReference()
        {
            if (!(parentRef is RectTransform p))
                return Vector2.zero;
            Rect r = p.rect;
            return new Vector2(r.x + r.width * Mathf.Lerp(anchorMinValue.x, anchorMaxValue.x, pivotValue.x),
                r.y + r.height * Mathf.Lerp(anchorMinValue.y, anchorMaxValue.y, pivotValue.y));
        }

        public Vector2 anchoredPosition
        {
            get
            {
                Vector2 a = AnchorReference();
                return new Vector2(localPos.x - a.x, localPos.y - a.y);
            }
            set
            {
                Vector2 a = AnchorReference();
                localPosition = new Vector3(value.x + a.x, value.y + a.y, localPos.z);
            }
        }

        public Vector3 anchoredPosition3D
        {
            get
            {
                Vector2 a = anchoredPosition;
                return new Vector3(a.x, a.y, localPos.z);
            }
            set
            {
                Vector2 a = AnchorReference();
                localPosition = new Vector3(value.x + a.x, value.y + a.y, value.z);
            }
        }

        public Rect rect
        {
            get
            {
                Vector2 ps = ParentSize();
                float w = ps.x * (anchorMaxValue.x - anchorMinValue.x) + sizeDeltaValue.x;
                float h = ps.y * (anchorMaxValue.y - anchorMinValue.y) + sizeDeltaValue.y;
                return new Rect(-pivotValue.x * w, -pivotValue.y * h, w, h);
            }
        }

        public Vector2 offsetMin
        {
            get { return anchoredPosition - Vector2.Scale(sizeDeltaValue, pivotValue); }
            set
            {
                Vector2 offset = value - offsetMin;
                sizeDelta = sizeDeltaValue - offset;
                anchoredPosition += Vector2.Scale(offset, Vector2.one - pivotValue);
            }
        }

        public Vector2 offsetMax
        {
            get { return anchoredPosition + Vector2.Scale(sizeDeltaValue, Vector2.one - pivotValue); }
            set
            {
                Vector2 offset = value - offsetMax;
                sizeDelta = sizeDeltaValue + offset;
                anchoredPosition += Vector2.Scale(offset, pivotValue);
            }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            Vector2 ps = ParentSize();
            Vector2 s = sizeDeltaValue;
            int i = (int)axis;
            s[i] = size - ps[i] * (anchorMaxValue[i] - anchorMinValue[i]);
            sizeDelta = s;
        }

        /// <summary>
        /// GetLocalCorners is public in Unity's RectTransform but private in this stub, so only
        /// GetWorldCorners can be called from outside.
        /// </summary>
        void GetLocalCorners(Vector3[] fourCornersArray)
        {
            if (fourCornersArray == null || fourCornersArray.Length < 4)
            {
                Debug.LogError("Calling GetLocalCorners with an array that is null or has less than 4 elements.");
                return;
            }
            Rect r = rect;
            fourCornersArray[0] = new Vector3(r.xMin, r.yMin, 0f);
            fourCornersArray[1] = new Vector3(r.xMin, r.yMax, 0f);
            fourCornersArray[2] = new Vector3(r.xMax, r.yMax, 0f);
            fourCornersArray[3] = new Vector3(r.xMax, r.yMin, 0f);
        }

        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            // A null or short array logs the GetLocalCorners message here, while Unity names
            // GetWorldCorners in its error.
            GetLocalCorners(fourCornersArray);
            if (fourCornersArray == null || fourCornersArray.Length < 4)
                return;
            for (int i = 0; i < 4; i++)
                fourCornersArray[i] = TransformPoint(fourCornersArray[i]);
        }
    }
}
