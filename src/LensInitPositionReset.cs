/*
 * Remembers a transform's local position when onStart is called and restores it on reset.
 */
using UnityEngine;

public partial class LensInitPositionReset : MonoBehaviour {
    private Vector3 initPosition;

    public void onStart()
    {
        initPosition = transform.localPosition;
    }

    public void reset()
    {
        transform.localPosition = initPosition;
    }
}
