/*
 * Snapshots a Transform's local position, Euler rotation and scale when constructed, and the Reset
 * methods write chosen parts of that snapshot back; the letters P, R and S in each name mark which
 * of position, rotation and scale are restored. RectTransformRecord also captures anchors, pivot,
 * size and anchored position, but has no method that writes them back.
 */
using UnityEngine;

namespace DRASALOR.Core
{
    public class TransformRecord
    {
        public Transform Trans { get; protected set; }
        public Vector3 LocalPosition { get; protected set; }
        public Vector3 LocalRotate { get; protected set; }
        public Vector3 LocalScale { get; protected set; }

        /// <summary>
        /// The values are read once here; Vector3 is a struct, so later changes to the transform do
        /// not alter the record.
        /// </summary>
        public TransformRecord(Transform tran)
        {
            Trans = tran;
            LocalPosition = tran.localPosition;
            // Stored as Euler angles, so restoring goes through localEulerAngles, not a
            // quaternion.
            LocalRotate = tran.localEulerAngles;
            LocalScale = tran.localScale;
        }

        public void ResetRS()
        {
            // Unity's bool conversion is false for a destroyed Transform as well as null, so a
            // reset after the object is gone does nothing.
            if (Trans)
            {
                Trans.localEulerAngles = LocalRotate;
                Trans.localScale = LocalScale;
            }
        }
        public void ResetPS()
        {
            if (Trans)
            {
                Trans.localPosition = LocalPosition;
                Trans.localScale = LocalScale;
            }
        }
        public void ResetPR()
        {
            if (Trans)
            {
                Trans.localPosition = LocalPosition;
                Trans.localEulerAngles = LocalRotate;
            }
        }
        /// <summary>
        /// Restores all three parts; the other Reset methods each leave one of them as it is now.
        /// </summary>
        public void ResetPRS()
        {
            if (Trans)
            {
                Trans.localPosition = LocalPosition;
                Trans.localEulerAngles = LocalRotate;
                Trans.localScale = LocalScale;
            }
        }
    }

    public class RectTransformRecord : TransformRecord
    {
        public Vector2 AnchorMax { get; private set; }
        public Vector2 AnchorMin { get; private set; }
        public Vector2 Pivot { get; private set; }
        public Vector2 SizeDelta { get; private set; }
        public Vector3 AnchoredPosition3D { get; private set; }
        /// <summary>
        /// base(rect) records the Transform values first, and the rect-specific ones are read
        /// afterwards.
        /// </summary>
        public RectTransformRecord(RectTransform rect) : base(rect)
        {
            AnchoredPosition3D = rect.anchoredPosition3D;
            AnchorMin = rect.anchorMin;
            AnchorMax = rect.anchorMax;
            SizeDelta = rect.sizeDelta;
            Pivot = rect.pivot;
        }
    }
}
