// Stand-in for the EasyTouch Controls asset's ETCJoystick (plugin stand-in): pointer down, drag and
// up on the joystick set its two axes (thumb offset over the joystick's radius, clamped to 1) and
// raise its events; while off-centre it raises onMove and the OnPress* events every frame.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// Only the first press is tracked until release, and the handlers do nothing while the control is
/// not activated. SetAxes fires onMoveStart, onMoveEnd and the OnDown events when a change crosses
/// zero or the 0.5 threshold. Update fires onMove and the OnPress events every frame.
/// </summary>
public class ETCJoystick : ETCBase, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    [Serializable] public class OnMoveStartHandler : UnityEvent { }
    [Serializable] public class OnMoveHandler : UnityEvent<Vector2> { }
    [Serializable] public class OnMoveEndHandler : UnityEvent { }
    [Serializable] public class OnTouchStartHandler : UnityEvent { }
    [Serializable] public class OnTouchUpHandler : UnityEvent { }
    [Serializable] public class OnDownHandler : UnityEvent { }
    [Serializable] public class OnPressHandler : UnityEvent { }

    const float threshold = 0.5f;

    public ETCAxis axisX = new ETCAxis("Horizontal");
    public ETCAxis axisY = new ETCAxis("Vertical");

    public OnMoveStartHandler onMoveStart = new OnMoveStartHandler();
    public OnMoveHandler onMove = new OnMoveHandler();
    public OnMoveEndHandler onMoveEnd = new OnMoveEndHandler();
    public OnTouchStartHandler onTouchStart = new OnTouchStartHandler();
    public OnTouchUpHandler onTouchUp = new OnTouchUpHandler();
    public OnDownHandler OnDownUp = new OnDownHandler();
    public OnDownHandler OnDownDown = new OnDownHandler();
    public OnDownHandler OnDownLeft = new OnDownHandler();
    public OnDownHandler OnDownRight = new OnDownHandler();
    public OnPressHandler OnPressUp = new OnPressHandler();
    public OnPressHandler OnPressDown = new OnPressHandler();
    public OnPressHandler OnPressLeft = new OnPressHandler();
    public OnPressHandler OnPressRight = new OnPressHandler();

    bool isTouched;
    Vector2 pressPosition;

    Vector2 Value => new Vector2(axisX.axisValue, axisY.axisValue);

    public void OnPointerDown(PointerEventData eventData)
    {
        if (!activated || isTouched)
        {
            return;
        }
        isTouched = true;
        pressPosition = eventData.position;
        onTouchStart.Invoke();
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!activated || !isTouched)
        {
            return;
        }
        RectTransform rt = transform as RectTransform;
        float radius = rt != null && rt.rect.width > 0 ? rt.rect.width / 2 : 100f;
        SetAxes(Vector2.ClampMagnitude((eventData.position - pressPosition) / radius, 1f));
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        ReleaseControl();
    }

    protected override void ReleaseControl()
    {
        if (!isTouched)
        {
            return;
        }
        isTouched = false;
        SetAxes(Vector2.zero);
        onTouchUp.Invoke();
    }

    void SetAxes(Vector2 v)
    {
        Vector2 old = Value;
        axisX.axisValue = v.x;
        axisY.axisValue = v.y;
        if (old == Vector2.zero && v != Vector2.zero)
        {
            onMoveStart.Invoke();
        }
        if (old.y < threshold && v.y >= threshold) OnDownUp.Invoke();
        if (old.y > -threshold && v.y <= -threshold) OnDownDown.Invoke();
        if (old.x > -threshold && v.x <= -threshold) OnDownLeft.Invoke();
        if (old.x < threshold && v.x >= threshold) OnDownRight.Invoke();
        if (old != Vector2.zero && v == Vector2.zero)
        {
            onMoveEnd.Invoke();
        }
    }

    void Update()
    {
        Vector2 v = Value;
        if (!activated || v == Vector2.zero)
        {
            return;
        }
        onMove.Invoke(v);
        if (v.y >= threshold) OnPressUp.Invoke();
        if (v.y <= -threshold) OnPressDown.Invoke();
        if (v.x <= -threshold) OnPressLeft.Invoke();
        if (v.x >= threshold) OnPressRight.Invoke();
    }
}
