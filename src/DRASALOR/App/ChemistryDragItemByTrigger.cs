/*
 * A draggable item that other code prepares by calling OnStart with all the draggable items of the
 * step. While this item is dragged, it locks the other items and sends DisableSwipeAndPinch, and
 * touching a collider whose name is in matchs marks it as matched. On release it re-enables the
 * unmatched peers and swipe and pinch. It then either fires onMatchSuccess and stays locked, or
 * tweens back to its starting pose and becomes draggable again. Init returns it to that pose for a
 * new run.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using HedgehogTeam.EasyTouch;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.Events;

namespace DRASALOR.App
{
    /// <summary>
    /// Trigger实现的可拖拽物体
    /// </summary>
    [RequireComponent(typeof(QuickDrag))]
    [RequireComponent(typeof(Rigidbody))]
    public class ChemistryDragItemByTrigger : ApplicationBase
    {
        [Foldout("Drag Params", true)]
        [Tooltip("松手后还原位置移动时长")]
        public float resetMoveDuration = 0.2f;
        /// <summary>
        /// This rest pose is captured in OnStart, and both the return tween and Init go back to it.
        /// </summary>
        private Vector3 _LocalPos;
        private Vector3 _LocalRot;

        public string[] matchs;

        public StringEvent onDragStart;
        public StringEvent onDragEnd;
        public MatchEvent onMatchSuccess;
        private bool _IsMatch;
        private bool _IsDraging;
        private string _MatchName;
        private QuickDrag _QuickDrag;
        /// <summary>
        /// OnStart fills this list with the other items of the step, leaving out this item and any
        /// item sharing its name.
        /// </summary>
        private List<ChemistryDragItemByTrigger> _DragItems = new List<ChemistryDragItemByTrigger>();

        /// <summary>
        /// 禁用拖拽组件（供外部调用来控制实验步骤中每一个物体是否可操作，在拖拽前禁用，拖拽后启用）
        /// </summary>
        public void DisableDrag()
        {
            enabled = false;
            SetMonoEnabled(_QuickDrag, false);
        }

        /// <summary>
        /// 启用拖拽组件
        /// </summary>
        public void EnableDrag()
        {
            enabled = true;
            SetMonoEnabled(_QuickDrag, true);
        }
        /// <summary>
        /// 供外部调用初始化方法
        /// </summary>
        public void Init()
        {
            // Init depends on OnStart having run first: before that, _LocalPos and _LocalRot are
            // zero vectors and _QuickDrag is unset.
            enabled = true;
            DOKill();
            _IsMatch = false;
            _IsDraging = false;
            _MatchName = null;
            SetLocalPos(_LocalPos);
            SetLocalRotate(_LocalRot);
            SetMonoEnabled(_QuickDrag, true);
        }

        public void OnStart(ChemistryDragItemByTrigger[] triggers)
        {
            _LocalPos = Transform.localPosition;
            _LocalRot = Transform.localEulerAngles;

            _QuickDrag = this.GetT<QuickDrag>();
            if (!ArrayEx.IsNullOrEmpty(triggers))
            {
                for (int i = 0; i < triggers.Length; i++)
                {
                    // Peers are told apart by GameObject name, so items need distinct names to
                    // lock one another.
                    if (triggers[i].name != name)
                        _DragItems.Add(triggers[i]);
                }
            }
            AddDragStartEvent(_QuickDrag, (Gesture g) =>
            {
                onDragStart?.Invoke(name);
                _IsDraging = true;
                TouchStart();
                SendMsg((ushort)EventMsgEnum.DisableSwipeAndPinch);
            });
            AddDragEndEvent(_QuickDrag, (Gesture g) =>
            {
                onDragEnd?.Invoke(name);
                _IsDraging = false;
                TouchEnd();
                SendMsg((ushort)EventMsgEnum.EnableSwipeAndPinch);
                // _IsMatch reflects the last trigger enter or exit that happened during this drag.
                if (_IsMatch)
                {
                    onMatchSuccess?.Invoke(name, _MatchName);
                    // A matched item stays locked until Init runs, and TouchEnd on the other items
                    // also leaves it locked.
                    SetMonoEnabled(_QuickDrag,false);
                    enabled = false;
                }
                else
                {
                    SetMonoEnabled(_QuickDrag,false);
                    // Dragging stays off during the return, and each of the two equal-length
                    // tweens turns it back on when it completes.
                    DOLocalMove(_LocalPos, resetMoveDuration, 0).onComplete+=() => { SetMonoEnabled(_QuickDrag, true); };
                    DOLocalRotate(_LocalRot, resetMoveDuration, RotateMode.FastBeyond360,0).onComplete += () => { SetMonoEnabled(_QuickDrag, true); };
                }
            });
        }


        private void TouchStart()
        {
            if (!ListEx.IsNullOrEmpty(_DragItems))
            {
                for (int i = 0; i < _DragItems.Count; i++)
                {
                    _DragItems[i].DisableDrag();
                }
            }
        }

        private void TouchEnd()
        {
            if (!ListEx.IsNullOrEmpty(_DragItems))
            {
                for (int i = 0; i < _DragItems.Count; i++)
                {
                    // Matched peers stay disabled, so an item that has already been placed cannot
                    // be dragged again.
                    if (!_DragItems[i]._IsMatch)
                        _DragItems[i].EnableDrag();
                }
            }
        }

        //碰撞进入事件 碰撞的时候强转判断 编辑里设置的角色，如果都不相等则不强转
        private void OnTriggerEnter(Collider other)
        {
            // Contacts count only while dragging, so touches during the return tween never set a
            // match.
            if (_IsDraging)
            {
                if (matchs.Contain(other.name))
                {
                    _IsMatch = true;
                    _MatchName = other.name;
                }
            }
        }

        //碰撞离开事件 离开碰撞的时候强转设置为false
        private void OnTriggerExit(Collider other)
        {
            if (_IsDraging)
            {
                if (matchs.Contain(other.name))
                {
                    _IsMatch = false;
                    _MatchName = null;
                }   
            }
        }
        /// <summary>
        /// The event carries this item's name first and the matched collider's name second.
        /// </summary>
        [Serializable]
        public class MatchEvent : UnityEvent<string, string>
        {
        }
    }

}
