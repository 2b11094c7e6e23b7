/*
 * Calls SMPlaneController.ChangedColor(true) when an SMDrag of thisType enters this trigger and
 * ChangedColor(false) on exit, checking the drag cached at the latest enter.
 */
using UnityEngine;
using ZENNOTIA;
using SM;

public class SMOnTrageer : MonoBehaviour
{
    public PlaneType thisType;
    private SMDrag drag;
    public void OnTriggerEnter(Collider other)
    {
        drag = other.GetComponent<SMDrag>();
        if (drag.typeIndex == thisType)
        {
            SMPlaneController.Instance.ChangedColor(true,thisType);
        }
    }

    public void OnTriggerExit(Collider other)
    {
        if (drag.typeIndex == thisType)
        {
            SMPlaneController.Instance.ChangedColor(false, thisType);
        }
    }
}
