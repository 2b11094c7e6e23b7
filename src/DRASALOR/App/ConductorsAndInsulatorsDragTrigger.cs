/*
 * Makes one item draggable onto a shared collider named "check". While it is dragged, entering or
 * leaving that collider sets _IsMatch and tints the check object's renderer. On release, a matched
 * item tweens into the check object's local pose, and an unmatched one is handed back to
 * PhysicsResetModel. The item coordinates with its sibling triggers: it blocks their dragging
 * while it moves, and stops them from checking after a match until it is dragged out again.
 * OnStart has to be called once, with the check transform and the full trigger array, before Init
 * or any drag.
 */
using System.Collections.Generic;
using DG.Tweening;
using HedgehogTeam.EasyTouch;
using DRASALOR.Core;
using UnityEngine;

namespace DRASALOR.App
{
    [RequireComponent(typeof(QuickDrag), typeof(PhysicsResetModel))]
    public class ConductorsAndInsulatorsDragTrigger : ApplicationBase
    {
        /// <summary>
        /// Seconds taken by the rotate and move tweens that carry a matched item to the check pose.
        /// </summary>
        [Tooltip("松手后还原位置移动时长")]public float resetMoveDuration = 0.2f;

        /// <summary>
        /// Set by entering "check" during a drag and cleared on exit. It decides which release
        /// branch runs.
        /// </summary>
        private bool _IsMatch = false;
        /// <summary>
        /// Copied once in OnStart from the check object's local transform, then used directly as
        /// this item's local tween target.
        /// </summary>
        private Vector3 _MovePos;
        private Vector3 _MoveRot;
        /// <summary>
        /// Cleared on the siblings when this item matches. It is set again when this item leaves
        /// "check" or when Init runs.
        /// </summary>
        private bool _IsCanCheck = true;
        private bool _IsDraging = false;

        private PhysicsResetModel _ResetModel;
        private Renderer _Mesh;

        /// <summary>
        /// Every other trigger, chosen by name in OnStart. Two triggers that share a name would
        /// leave each other out.
        /// </summary>
        private List<ConductorsAndInsulatorsDragTrigger> _DragItems = new List<ConductorsAndInsulatorsDragTrigger>();

        private QuickDrag _QuickDrag;

        public void DisableCheck()
        {
            _IsCanCheck = false;
        }

        public void EnableCheck()
        {
            _IsCanCheck = true;
        }

        public void DisableDrag()
        {
            enabled = false;
            SetMonoEnabled(_QuickDrag, false);
        }

        public void EnableDrag()
        {
            enabled = true;
            SetMonoEnabled(_QuickDrag, true);
        }

        /// <summary>
        /// Full reset: kills tweens, clears every flag, re-enables dragging, makes the check
        /// renderer transparent, and puts the model back through PhysicsResetModel.
        /// </summary>
        public void Init()
        {
            DOKill();
            enabled = true;
            _IsMatch = false;
            _IsCanCheck = true;
            _IsDraging = false;
            SetMonoEnabled(_QuickDrag, true);
            SetMonoEnabled(_Mesh, true);
            SetSharedMaterialsColor(_Mesh, new Color(0, 0, 0, 0));
            if (_ResetModel)
            {
                _ResetModel.ResetModel();
                _ResetModel.OnDragEnd();
            }
        }

        public void OnStart(Transform matchObj, ConductorsAndInsulatorsDragTrigger[] triggers)
        {
            _ResetModel = GetT<PhysicsResetModel>();
            _QuickDrag = GetT<QuickDrag>();
            if (!triggers.IsNullOrEmpty())
            {
                for (int i = 0; i < triggers.Length; i++)
                {
                    // Exclusion is by GameObject name, not by reference.
                    if (triggers[i].name != name) _DragItems.Add(triggers[i]);
                }
            }

            if (matchObj)
            {
                _MovePos = matchObj.localPosition;
                _MoveRot = matchObj.localEulerAngles;
                _Mesh = matchObj.GetT<Renderer>();
                // The check object starts fully transparent, so it shows only when tinted.
                SetMaterialsColor(_Mesh, new Color(0, 0, 0, 0));
            }

            AddDragStartEvent(_QuickDrag, (g) =>
            {
                _IsDraging = true;
                // An already matched item picked up again is tinted green at once, since it starts
                // the drag inside "check".
                if (_IsMatch)
                {
                    SetMonoEnabled(_Mesh, true);
                    // Alpha 100/255 is about 0.39, giving a translucent green.
                    SetSharedMaterialsColor(_Mesh, new Color(0, 1, 0, 100f / 255));
                }

                if (_ResetModel) _ResetModel.OnDragStart();
                if (!_DragItems.IsNullOrEmpty())
                {
                    foreach (var item in _DragItems)
                    {
                        // Only the dragged item stays draggable until DragEnd re-enables the
                        // others.
                        item.DisableDrag();
                    }
                }

                SendStringMsg(MessageID.ConductorsAndInsulatorsDragStart, name);
            });
            AddDragEndEvent(_QuickDrag, (g) =>
            {
                _IsDraging = false;
                if (_IsMatch)
                {
                    // Dragging is off during the tween so the item cannot be grabbed mid-move.
                    // Siblings stop checking so they cannot also claim the check.
                    SetMonoEnabled(_QuickDrag, false);
                    if (!_DragItems.IsNullOrEmpty())
                    {
                        for (int i = 0; i < _DragItems.Count; i++)
                        {
                            _DragItems[i].DisableCheck();
                        }
                    }

                    DOLocalRotate(_MoveRot, resetMoveDuration);
                    DOLocalMove(_MovePos, resetMoveDuration).OnComplete(() =>
                    {
                        SetSharedMaterialsColor(_Mesh, new Color(0, 0, 0, 0));
                        SetMonoEnabled(_Mesh, false);
                        SetMonoEnabled(_QuickDrag, true);
                        // Match is sent only after the tween completes, while DragEnd below is
                        // sent immediately, so listeners receive DragEnd before Match.
                        SendStringMsg(MessageID.ConductorsAndInsulatorsMatch, name);
                    });
                }
                else
                {
                    if (_ResetModel) _ResetModel.OnDragEnd();
                }

                // Siblings get dragging back in both the matched and the unmatched branch.
                if (!_DragItems.IsNullOrEmpty())
                {
                    foreach (var item in _DragItems)
                    {
                        item.EnableDrag();
                    }
                }

                SendStringMsg(MessageID.ConductorsAndInsulatorsDragEnd, name);
            });
        }

        private void OnTriggerEnter(Collider other)
        {
            // Contacts are ignored unless this item is being dragged, for example while it tweens
            // into place.
            if (!_IsDraging) return;
            // The target is identified only by the exact GameObject name "check".
            if (_IsCanCheck && other.gameObject.name.Equals("check"))
            {
                _IsMatch = true;
                SetSharedMaterialsColor(_Mesh, new Color(0, 1, 0, 100f / 255));
                SendStringMsg(MessageID.ConductorsAndInsulatorsCheckEnter, name);
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if (!_IsDraging) return;
            if (_IsCanCheck && other.gameObject.name.Equals("check"))
            {
                // Leaving the check lets the siblings check again, reversing the DisableCheck
                // calls made on a match.
                if (!_DragItems.IsNullOrEmpty())
                {
                    for (int i = 0; i < _DragItems.Count; i++)
                    {
                        _DragItems[i].EnableCheck();
                    }
                }

                _IsMatch = false;
                SetSharedMaterialsColor(_Mesh, new Color(0, 0, 0, 0));
                SendStringMsg(MessageID.ConductorsAndInsulatorsCheckExit, name);
            }
        }
    }
}
