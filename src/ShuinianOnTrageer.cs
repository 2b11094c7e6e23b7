/*
 * Highlights this slot while a piece of the matching type is inside its trigger, and clears the
 * highlight when it leaves.
 */
using UnityEngine;

public class ShuinianOnTrageer : MonoBehaviour
{
    public Shuinian.ShuiNianPlaneType thisType;
    ShuinianDrag drag;
    public void OnTriggerEnter(Collider other)
    {
        drag = other.GetComponent<ShuinianDrag>();

        if ((Shuinian.ShuiNianPlaneType)drag.typeIndex == thisType)
        {
            Shuinian.ShuinianPlaneController.Instance.ChangedColor(true, thisType);
        }



    }
    public void OnTriggerExit(Collider other)
    {
        // Tests drag saved at the last entry rather than the collider leaving, so it checks the
        // type of whichever piece entered last.
        if ((Shuinian.ShuiNianPlaneType)drag.typeIndex == thisType)
        {
            Shuinian.ShuinianPlaneController.Instance.ChangedColor(false, thisType);
        }
    }
}
