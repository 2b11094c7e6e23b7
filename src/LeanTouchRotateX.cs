/*
 * Spins this object about the world vertical axis from single-finger or mouse drags, at one degree
 * per five pixels of movement.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public partial class LeanTouchRotateX : MonoBehaviour
{
    private Vector3 offset, previousPosition;
    /// <summary>
    /// Use this function to update this component.
    /// </summary>
    void Update()
    {
        //若处于遮罩状态，则不允许拖拽
        if (SceneManager.GetSceneByName("zz_ForceWaitTime").isLoaded)
            return;

        //点击到ui不允许拖拽
        if (EventSystem.current.IsPointerOverGameObject())
            return;

        if (Lean.Touch.LeanTouch.Fingers.Count == 1)
        {//一个手指头
            if (Input.GetMouseButtonDown(0))
            {
                // Anchoring on the press frame keeps the first delta at zero.
                previousPosition = Input.mousePosition;
            }
            if (Input.GetMouseButton(0)) //只有鼠标按下才相应拖动
            {
                offset = Input.mousePosition - previousPosition;
                previousPosition = Input.mousePosition;

                // The direction comes from x but the angle from the full delta: offset (1, 30)
                // turns about 30.02 / 5 ≈ 6 degrees, while (0, 30) turns nothing.
                if (offset.x > 0)
                {
                    transform.Rotate(Vector3.down, offset.magnitude / 5, Space.World);
                }

                if (offset.x < 0)
                {
                    transform.Rotate(Vector3.up, offset.magnitude / 5, Space.World);
                }
            }
        }
    }
}
