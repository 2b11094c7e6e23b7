// Stand-in for the EasyTouch asset's Quick* components (plugin stand-in): QuickDrag, QuickSwipe,
// QuickPinch, QuickTwist, QuickTap and QuickEnterOverExist, each holding the UnityEvents that the
// real component raises. A drag follows the mouse pressed on the object's collider (the loop's
// OnMouseDown/Drag/Up), moving the object at its depth from the camera, through DragStart/DragUpdate/
// DragEnd, which follow the real component's order and enabled check; the other events are raised by a test.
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

        void OnMouseDown() => DragStart(new Gesture());

        void OnMouseDrag()
        {
            if (!enabled || !isOnDrag)
            {
                return;
            }
            Camera cam = Camera.main;
            Vector3 mouse = Input.mousePosition;
            mouse.z = cam.WorldToScreenPoint(transform.position).z;
            transform.position = cam.ScreenToWorldPoint(mouse);
            DragUpdate(new Gesture());
        }

        void OnMouseUp() => DragEnd(new Gesture());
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
