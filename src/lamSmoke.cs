/*
 * Stores the transform three levels up and checks the copter's landing flag each frame.
 */
using UnityEngine;

public class lamSmoke : MonoBehaviour
{
    Transform parentT;

    public CopterController cc;

    void Start()
    {
        parentT = transform.parent.parent.parent;
    }

    void Update()
    {
        if (cc.stopFlag)
            return;
    }
}
