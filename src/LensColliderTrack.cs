/*
 * Handles a lens entering this trigger: a lens whose name starts with trueContains snaps to
 * targetPos1, 2 or 3 according to its final character, while any other lens returns to its
 * recorded start and its name is sent to the object named Character.
 */
using HedgehogTeam.EasyTouch;
using DRASALOR.Core;
using UnityEngine;

public class LensColliderTrack : MonoBehaviour {

    public string trueContains;

    public Transform targetPos1;
    public Transform targetPos2;
    public Transform targetPos3;

    private void OnTriggerEnter(Collider other)
    {
        string name = other.name;

        // Drag stops before the name is checked, so both branches act on a lens that is no longer
        // being dragged.
        other.transform.GetComponent<QuickDrag>().StopDrag();


        if (other.name.StartsWith(trueContains))
        {
            name = trueContains;
            if (other.name.EndsWith("1"))
            {
                other.transform.localPosition = targetPos1.localPosition;
            }
            if (other.name.EndsWith("2"))
            {
                other.transform.localPosition = targetPos2.localPosition;
            }
            if (other.name.EndsWith("3"))
            {
                other.transform.localPosition = targetPos3.localPosition;
            }
        }
        else
        {
            other.GetComponent<LensInitPositionReset>().reset();
            GameObject.Find("Character").SendMessage("triggerIn", name);
        }
    }

    private void OnTriggerExit(Collider other)
    {
    }

    public void reset()
    {
        
    }
}
