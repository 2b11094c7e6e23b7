using UnityEngine;
using UnityEngine.UI;

public class progressBar : MonoBehaviour
{
    private RawImage mUISpinner;

    // Use this for initialization
    void Start()
    {
        mUISpinner = this.GetComponentInChildren<RawImage>();
    }

    // Update is called once per frame
    void Update()
    {
        // Skips frames where Start found no RawImage child.
        if (mUISpinner)
        {
            // Turns at 90 degrees per second whatever the frame rate, so one full turn takes 4
            // seconds.
            mUISpinner.rectTransform.Rotate(Vector3.forward, 90 * Time.deltaTime);
        }
    }
}
