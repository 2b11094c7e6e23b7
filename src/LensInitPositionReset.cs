using UnityEngine;

public partial class LensInitPositionReset : MonoBehaviour {

    public void onStart()
    {
        // Must run before reset, or reset moves the object to the default position.
        initPosition = transform.localPosition;
    }

    public void reset()
    {
        transform.localPosition = initPosition;
    }
}
