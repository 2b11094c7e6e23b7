using System;
using UnityEngine;
using Vuforia;

/// <summary>
/// Vuforia's default handler on an image target, with two static events added for the app: every
/// target found raises onfoundEvent with its name and every target lost raises onlostEvent. The
/// target's renderers, colliders and canvases are shown while it is tracked and hidden otherwise.
/// </summary>
public class DefaultTrackableEventHandler : MonoBehaviour, ITrackableEventHandler
{
    public static event Action<string> onfoundEvent;
    public static event Action onlostEvent;

    protected TrackableBehaviour mTrackableBehaviour;

    protected virtual void Start()
    {
        mTrackableBehaviour = GetComponent<TrackableBehaviour>();
        if (mTrackableBehaviour)
        {
            mTrackableBehaviour.RegisterTrackableEventHandler(this);
        }
    }

    protected virtual void OnDestroy()
    {
        if (mTrackableBehaviour)
        {
            mTrackableBehaviour.UnregisterTrackableEventHandler(this);
        }
    }

    /// <summary>
    /// Detected, tracked and extended tracking all count as found; a change to any other status
    /// from one of those counts as lost, so the start-up NO_POSE report raises nothing.
    /// </summary>
    public void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus)
    {
        if (isFound(newStatus))
        {
            OnTrackingFound();
        }
        else if (isFound(previousStatus))
        {
            OnTrackingLost();
        }
        else
        {
            setContentVisible(false);
        }
    }

    private static bool isFound(TrackableBehaviour.Status status)
    {
        return status == TrackableBehaviour.Status.DETECTED || status == TrackableBehaviour.Status.TRACKED
            || status == TrackableBehaviour.Status.EXTENDED_TRACKED;
    }

    protected virtual void OnTrackingFound()
    {
        setContentVisible(true);
        if (onfoundEvent != null)
        {
            string targetName = mTrackableBehaviour != null && !string.IsNullOrEmpty(mTrackableBehaviour.TrackableName)
                ? mTrackableBehaviour.TrackableName : gameObject.name;
            onfoundEvent(targetName);
        }
    }

    protected virtual void OnTrackingLost()
    {
        setContentVisible(false);
        if (onlostEvent != null)
        {
            onlostEvent();
        }
    }

    private void setContentVisible(bool visible)
    {
        foreach (Renderer r in GetComponentsInChildren<Renderer>(true))
        {
            r.enabled = visible;
        }
        foreach (Collider c in GetComponentsInChildren<Collider>(true))
        {
            c.enabled = visible;
        }
        foreach (Canvas c in GetComponentsInChildren<Canvas>(true))
        {
            c.enabled = visible;
        }
    }
}
