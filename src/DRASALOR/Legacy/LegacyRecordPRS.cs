/*
 * Snapshots a Transform's local position, Euler rotation and scale when constructed, then writes
 * chosen subsets of that snapshot back. The Reset methods differ only in which of the three values
 * they restore.
 */
using UnityEngine;

namespace DRASALOR.Legacy
{
    public partial class LegacyRecordPRS
    {
        private Transform _Tran;
        private Vector3 _OriginalPos;
        private Vector3 _OriginalRot;
        private Vector3 _OriginalScale;

        /// <summary>
        /// Pos, Rot and Scale return the construction-time snapshot, not the transform's current
        /// values.
        /// </summary>
        public Vector3 Pos
        {
            get { return _OriginalPos; }
        }

        public Vector3 Rot
        {
            get { return _OriginalRot; }
        }

        public Vector3 Scale
        {
            get { return _OriginalScale; }
        }

        /// <summary>
        /// Vector3 is a struct, so the three fields hold copies that later moves of the transform
        /// leave unchanged; a null tran throws here.
        /// </summary>
        public LegacyRecordPRS(Transform tran)
        {
            _Tran = tran;
            _OriginalPos = tran.localPosition;
            _OriginalRot = tran.localEulerAngles;
            _OriginalScale = tran.localScale;
        }

        public void ResetRS()
        {
            // Unity's bool conversion is false for a null or destroyed Transform, so every Reset
            // does nothing once the object is gone.
            if (_Tran)
            {
                _Tran.localEulerAngles = _OriginalRot;
                _Tran.localScale = _OriginalScale;
            }
        }

        public void ResetPS()
        {
            if (_Tran)
            {
                _Tran.localPosition = _OriginalPos;
                _Tran.localScale = _OriginalScale;
            }
        }

        public void ResetPR()
        {
            if (_Tran)
            {
                _Tran.localPosition = _OriginalPos;
                _Tran.localEulerAngles = _OriginalRot;
            }
        }
        public void ResetPRS()
        {
            if (_Tran)
            {
                _Tran.localPosition = _OriginalPos;
                _Tran.localEulerAngles = _OriginalRot;
                _Tran.localScale = _OriginalScale;
            }
        }
    }
}
