/*
 * Keeps the name of the first collider to enter this trigger, stops its QuickDrag, snaps it to
 * this object's position, and tells Character whether that name matches this object's own.
 */
using HedgehogTeam.EasyTouch;
using UnityEngine;

public class TestStoneCardCollider : MonoBehaviour
{
    string curInCardName = "";


    public bool isok()
    {
        return gameObject.name == curInCardName;
    }

    public bool isEmpty()
    {
        return curInCardName == "";
    }

    void OnTriggerEnter(Collider other)
    {
        // An occupied slot ignores further entries until the held object exits or Reset clears it.
        if (curInCardName != "")
        {
            return;
        }
        curInCardName = other.gameObject.name;
        GameObject.Find("Character").SendMessage("triggerIn", gameObject.name == curInCardName);
        other.transform.GetComponent<QuickDrag>().StopDrag();
        other.transform.position = transform.position;

    }


    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.name == curInCardName)
        {
            curInCardName = "";
        }
    }

    public void Reset()
    {
        curInCardName = "";
    }
}
