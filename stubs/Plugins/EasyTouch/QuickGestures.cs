// Stand-in for the EasyTouch asset's Quick* components (plugin stand-in): QuickDrag, QuickSwipe,
// QuickPinch, QuickTwist, QuickTap and QuickEnterOverExist, each holding the UnityEvents that the
// real component raises. A test raises them through the events or, for a drag, through
// DragStart/DragUpdate/DragEnd, which follow the real component's order and enabled check.
using System;
using UnityEngine;
using UnityEngine.Events;

namespace HedgehogTeam.EasyTouch
{
    [Serializable]
    public class GestureEvent : UnityEvent<Gesture>
    {
    }

    public class QuickBase : MonoBehaviour
    {
    }

    public class QuickDrag : QuickBase
    {
        public GestureEvent onDragStart = new GestureEvent();
        public GestureEvent onDrag = new GestureEvent();
        public GestureEvent onDragEnd = new GestureEvent();
        public bool isOnDrag { get; private set; }
        Gesture lastGesture;

        public void DragStart(Gesture gesture)
        {
            if (!enabled || isOnDrag)
            {
                return;
            }
            isOnDrag = true;
            lastGesture = gesture;
            onDragStart.Invoke(gesture);
        }

        public void DragUpdate(Gesture gesture)
        {
            if (!enabled || !isOnDrag)
            {
                return;
            }
            lastGesture = gesture;
            onDrag.Invoke(gesture);
        }

        public void DragEnd(Gesture gesture)
        {
            if (!isOnDrag)
            {
                return;
            }
            isOnDrag = false;
            lastGesture = gesture;
            onDragEnd.Invoke(gesture);
        }

        public void StopDrag()
        {
            DragEnd(lastGesture ?? new Gesture());
        }
    }

    public class QuickSwipe : QuickBase
    {
        public GestureEvent onSwipeAction = new GestureEvent();
    }

    public class QuickPinch : QuickBase
    {
        public GestureEvent onPinchAction = new GestureEvent();
    }

    public class QuickTwist : QuickBase
    {
        public GestureEvent onTwistAction = new GestureEvent();
    }

    public class QuickTap : QuickBase
    {
    }

    public class QuickEnterOverExist : QuickBase
    {
        public GestureEvent onTouchEnter = new GestureEvent();
        public GestureEvent onTouchOver = new GestureEvent();
        public GestureEvent onTouchExit = new GestureEvent();
    }
}
