using DG.Tweening;
using DRASALOR.Core;
using HedgehogTeam.EasyTouch;
using UnityEngine;

namespace DRASALOR.App
{
    /// <summary>
    /// 拖拽项：dragged with QuickDrag onto a slot (a child of the replace node). The slot named like
    /// the item is its match; when no slot has its name, any free slot takes it (free order). On
    /// release over a slot it snaps in and sends FinishDrag, else it goes back. Start, end, enter
    /// and exit are sent as MsgString with the item's name.
    /// </summary>
    [RequireComponent(typeof(QuickDrag))]
    public class PhysicsDragItemByTrigger : ApplicationBase
    {
        [Tooltip("松手后移动时长")]
        public float resetMoveDuration = 0.2f;
        /// <summary>
        /// 匹配名：the symbol this item stands for when the drag order is read
        /// </summary>
        public string matchName;

        private Vector3 _OriginalPos;
        private Quaternion _OriginalRot;

        private QuickDrag _QuickDrag;
        private Transform _Replace;
        private PhysicsDragItemByTrigger[] _All;
        private Transform _Over;
        private bool _IsFree;
        private bool _IsDraging;

        /// <summary>
        /// 所在的槽位：null until the item snapped into one
        /// </summary>
        public Transform Slot { get; private set; }

        public void OnStart(Transform replace, PhysicsDragItemByTrigger[] all)
        {
            _Replace = replace;
            _All = all;
            _QuickDrag = GetT<QuickDrag>();
            _OriginalPos = Transform.localPosition;
            _OriginalRot = Transform.localRotation;
            _IsFree = !(replace && replace.GetAssignChild(name));
            if (string.IsNullOrEmpty(matchName)) matchName = name;
            AddDragStartEvent(_QuickDrag, g =>
            {
                _IsDraging = true;
                ReleaseSlot();
                SendStringMsg(MsgIdAppUI.StartDrag, name);
            });
            AddDragEndEvent(_QuickDrag, g =>
            {
                _IsDraging = false;
                SendStringMsg(MsgIdAppUI.EndDrag, name);
                if (_Over)
                {
                    Slot = _Over;
                    _Over = null;
                    DisableDrag();
                    DOLocalRotateQuaternion(Transform, Slot.localRotation, resetMoveDuration);
                    DOMove(Transform, Slot.position, resetMoveDuration).OnComplete(() =>
                    {
                        SetObjActive(Slot, false);
                        SendStringMsg(MsgIdAppUI.FinishDrag, name);
                    });
                }
                else
                {
                    DOLocalRotateQuaternion(Transform, _OriginalRot, resetMoveDuration);
                    DOLocalMove(Transform, _OriginalPos, resetMoveDuration);
                }
            });
        }

        /// <summary>
        /// Back to the start pose, out of any slot, draggable again.
        /// </summary>
        public void Init()
        {
            DOKill(Transform);
            ReleaseSlot();
            _Over = null;
            _IsDraging = false;
            Transform.localPosition = _OriginalPos;
            Transform.localRotation = _OriginalRot;
            EnableDrag();
        }

        public void DisableDrag()
        {
            SetMonoEnabled(_QuickDrag, false);
        }

        public void EnableDrag()
        {
            SetMonoEnabled(_QuickDrag, true);
        }

        private void ReleaseSlot()
        {
            SetObjActive(Slot, true);
            Slot = null;
        }

        private bool IsMatch(Transform other)
        {
            if (!_Replace || other.parent != _Replace) return false;
            if (!_IsFree) return other.name == name;
            // A free slot is one no other item has snapped into.
            for (int i = 0; _All != null && i < _All.Length; i++)
            {
                if (_All[i] && _All[i] != this && _All[i].Slot == other) return false;
            }
            return true;
        }

        private void OnTriggerEnter(Collider other)
        {
            if (_IsDraging && IsMatch(other.transform))
            {
                _Over = other.transform;
                SendStringMsg(MsgIdAppUI.PackTriggerEnter, name);
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if (_IsDraging && _Over == other.transform)
            {
                _Over = null;
                SendStringMsg(MsgIdAppUI.PackTriggerExit, name);
            }
        }
    }
}
