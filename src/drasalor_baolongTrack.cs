/*
 * When a collider named "root" enters this trigger, asks the "Manager" object to run
 * trackedKonglongInit.
 */
using UnityEngine;

public class drasalor_baolongTrack : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }
    private void OnTriggerEnter(Collider c)
    {
        Debug.Log("collider" + c.gameObject.name);
        if (c.gameObject.name == "root")
        {
            (GameObject.Find("Manager")).SendMessage("trackedKonglongInit", SendMessageOptions.DontRequireReceiver);
        }
    }
}
