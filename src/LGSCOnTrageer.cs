/*
 * Calls LGSCPlaneController.ChangedColor(true) when an LGSCDrag of thisType enters this trigger
 * and ChangedColor(false) on exit, checking the drag cached at the latest enter.
 */
using UnityEngine;
using ZENNOTIA;
using LGSC;

public class LGSCOnTrageer : MonoBehaviour
{
    public ShuiNianPlaneType thisType;
    private LGSCDrag drag;
    public void OnTriggerEnter(Collider other)
    {
        drag = other.GetComponent<LGSCDrag>();
        if (drag.typeIndex == thisType)
        {
            LGSCPlaneController.Instance.ChangedColor(true,thisType);
        }
    }

    public void OnTriggerExit(Collider other)
    {
        if (drag.typeIndex == thisType)
        {
            LGSCPlaneController.Instance.ChangedColor(false, thisType);
        }
    }
}
