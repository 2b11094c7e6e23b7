/*
 * Tilts the object about the world X axis while exactly one finger is on the screen, turning one
 * degree for each pixel of vertical finger movement since the last frame; other touch counts do
 * nothing.
 */
using UnityEngine;

namespace ZENNOTIA
{
    public class FingerController : MonoBehaviour
    {
        Touch oldTouch1;
        Touch oldTouch2;

        void Update()
        {

            if (Input.touchCount <= 0)
            {
                return;
            }

            if (Input.touchCount == 1)
            {
                Touch touch = Input.GetTouch(0);

                var offset = touch.deltaPosition;

                //旋转度数：角度制
                this.transform.Rotate(Vector3.right * offset.y, Space.World);

           
            }

        }

    }
}
