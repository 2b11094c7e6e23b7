/*
 * Rotates this object in world space from single-finger or mouse drags, turning about the vertical
 * axis when the frame's horizontal movement dominates and about the horizontal axis otherwise,
 * each direction switchable in the inspector.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public partial class LeanTouchRotate : MonoBehaviour
{
    [Header("是否开启左右旋转")]
    public bool horizontal_rotate = true;

    [Header("是否开启上下旋转")]
    public bool vertical_rotate = true;
    private Vector3 offset, previousPosition;

    /// <summary>
    /// Use this function to update this component.
    /// </summary>
    void Update()
    {
        //若处于遮罩状态，则不允许拖拽
        if (SceneManager.GetSceneByName("zz_ForceWaitTime").isLoaded)
            return;

        if (Lean.Touch.LeanTouch.Fingers.Count == 1)
        {//一个手指头
            if (Input.GetMouseButtonDown(0)) {
                // Setting the anchor on the press frame makes the first delta zero, so a new press
                // never jumps.
                previousPosition = Input.mousePosition;
            }
            if (Input.GetMouseButton(0)) //只有鼠标按下才相应拖动
            {
                offset = Input.mousePosition - previousPosition;
                previousPosition = Input.mousePosition;

                float mouse_X = Mathf.Abs(offset.x);
                float mouse_Y = Mathf.Abs(offset.y);

                // Ties go to the vertical branch, and a zero delta rotates nothing in either.
                if (mouse_X > mouse_Y)
                {//x轴旋转优先
                    if(horizontal_rotate)//左右转动
                    {
                        if (offset.x > 0)
                        {
                            // The angle uses the whole delta length: offset (10, 3) gives about
                            // 10.44 / 5 ≈ 2.09 degrees about the down axis.
                            transform.Rotate(Vector3.down, offset.magnitude / 5, Space.World);
                        }

                        if (offset.x < 0)
                        {
                            transform.Rotate(Vector3.up, offset.magnitude / 5, Space.World);
                        }
                    }
                }
                else
                {//y轴旋转
                    if (vertical_rotate)//上下转动
                    {
                        if (offset.y > 0)
                        {
                            // Half the horizontal rate: offset (2, -20) gives about 20.1 / 10 ≈
                            // 2.01 degrees about the left axis.
                            transform.Rotate(Vector3.right, offset.magnitude / 10, Space.World);
                        }

                        if (offset.y < 0)
                        {
                            transform.Rotate(Vector3.left, offset.magnitude / 10, Space.World);
                        }
                    }
                }
            }
        }
    }
}
