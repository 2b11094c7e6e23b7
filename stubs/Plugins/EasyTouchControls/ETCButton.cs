// Stand-in for the EasyTouch Controls asset's ETCButton (plugin stand-in): pointer down and up set
// its pressed state and axis and raise onDown and onUp; while held it raises onPressed every frame.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class ETCButton : ETCBase, IPointerDownHandler, IPointerUpHandler
{
    [Serializable] public class OnDownHandler : UnityEvent { }
    [Serializable] public class OnPressedHandler : UnityEvent { }
    [Serializable] public class OnUPHandler : UnityEvent { }

    public ETCAxis axis = new ETCAxis("Button");
    public OnDownHandler onDown = new OnDownHandler();
    public OnPressedHandler onPressed = new OnPressedHandler();
    public OnUPHandler onUp = new OnUPHandler();

    public bool isPressed { get; private set; }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (!activated || isPressed)
        {
            return;
        }
        isPressed = true;
        axis.axisValue = 1;
        onDown.Invoke();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        ReleaseControl();
    }

    protected override void ReleaseControl()
    {
        if (!isPressed)
        {
            return;
        }
        isPressed = false;
        axis.axisValue = 0;
        onUp.Invoke();
    }

    void Update()
    {
        if (activated && isPressed)
        {
            onPressed.Invoke();
        }
    }
}
