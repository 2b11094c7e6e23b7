using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;

/// <summary>
/// Sits on the lesson scene's object tagged "Interface". DeviceSupportCheck shows or hides
/// mainShowModel and reports here whether AR runs (with the AR camera) and when the model is placed;
/// both are passed on to the lesson through the events bound in the scene, e.g. the lesson's
/// checkAREnable / groundPlaneFirstUse or SceneMgr.CheckARCallBack / PlacedCallBack.
/// </summary>
public class ARInterface : MonoBehaviour
{
    [Serializable]
    public class CheckEvent : UnityEvent<bool, Camera>
    {
    }

    [Serializable]
    public class ClickEvent : UnityEvent
    {
    }

    public GameObject mainShowModel;

    [SerializeField, FormerlySerializedAs("AR检测结果")]
    CheckEvent checkEvent = new CheckEvent();
    [SerializeField, FormerlySerializedAs("模型被放置后的回调")]
    ClickEvent placedEvent = new ClickEvent();

    public CheckEvent onARCheckAction
    {
        get { return checkEvent; }
        set { checkEvent = value; }
    }

    public ClickEvent onPlacedAction
    {
        get { return placedEvent; }
        set { placedEvent = value; }
    }

    /// <summary>
    /// isAR false comes with a null camera: the lesson then runs in its non-AR (sky box) view.
    /// </summary>
    public void notifyARCheckReuslt(bool isAR, Camera arCamera)
    {
        if (checkEvent != null)
        {
            checkEvent.Invoke(isAR, arCamera);
        }
    }

    public void notifyOnPlaced()
    {
        if (placedEvent != null)
        {
            placedEvent.Invoke();
        }
    }
}
