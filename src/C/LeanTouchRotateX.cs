/*
 * Spins this object about the world vertical axis while a single finger or the mouse drags
 * horizontally. It does nothing while the scene "zz_ForceWaitTime" is loaded or while the pointer
 * is over UI.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace C
{
    public partial class LeanTouchRotateX : MonoBehaviour
    {
        private Vector3 previousPosition, offset;
        void Update()
        {
            if (SceneManager.GetSceneByName("zz_ForceWaitTime").isLoaded)
            {
                return;
            }
            if (EventSystem.current.IsPointerOverGameObject())//UI交互上
                return;
            if (Lean.Touch.LeanTouch.Fingers.Count == 1)
            {
                    if (Input.GetMouseButtonDown(0))
                    {
                        previousPosition = Input.mousePosition;
                    }
                    if (Input.GetMouseButton(0))
                    {
                        // Each frame's angle is the whole drag distance divided by 5, and the sign
                        // of the horizontal move picks the direction: a 10-pixel drag to the right
                        // turns 2 degrees about Vector3.down.
                        offset = Input.mousePosition - previousPosition;
                        previousPosition = Input.mousePosition;
                        if (offset.x > 0)
                        {
                            this.transform.Rotate(Vector3.down, offset.magnitude / 5f, Space.World);
                        }
                        if (offset.x < 0)
                        {
                            this.transform.Rotate(Vector3.up, offset.magnitude / 5f, Space.World);
                        }
                    
                }
            }
        }
    }
}
