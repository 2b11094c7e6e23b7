/*
 * Scales the object the same on all three axes with a two-finger pinch, held strictly between
 * minScale and maxScale. Update compares the finger distance this frame with the one saved in
 * oldTouch1/oldTouch2 from the last handled frame. On page 2 (IndexPage, set by BeMainUI), outside
 * AR mode, reaching near maxScale swaps MainMode for Cudianzhi and locks the three page buttons.
 * Moving back away reverses this. ScrollWheelControl applies the same rules in fixed steps of
 * scale.
 */
using UnityEngine;

public class BeGesture : MonoBehaviour
{
    private Touch oldTouch1;          //上次触摸点1(手指1)
    private Touch oldTouch2;          //上次触摸点2(手指2)
    /// <summary>
    /// 缩放因子
    /// </summary>
    [Header("缩放因子")]
    public float factor = 100;
    [Header("最小缩放倍数")]
    public float minScale = 1;
    [Header("最大缩放倍数")]
    public float maxScale = 4;
    //缩放量
    [Header("缩放量,用于鼠标滚轮缩放")]
    public float scale = 0.5f;


    public int IndexPage;

    private void Update()
    {
        // With fewer than two fingers the saved touches are left as they are. A new second finger
        // then passes through the Began branch below, which refreshes both saved touches before
        // any distance is compared.
        if (Input.touchCount < 2)
        {
            return;
        }
        // GetTouch(1) is read only when at least two fingers are down.
        Touch newTouch1 = Input.GetTouch(0);
        Touch newTouch2 = Input.GetTouch(1);
        //第2点刚开始接触屏幕, 只记录，不做处理
        if (newTouch2.phase == TouchPhase.Began)
        {
            oldTouch2 = newTouch2;
            oldTouch1 = newTouch1;
            return;
        }
        //计算老的两点距离和新的两点间距离，变大要放大模型，变小要缩放模型
        float oldDistance = Vector2.Distance(oldTouch1.position, oldTouch2.position);
        float newDistance = Vector2.Distance(newTouch1.position, newTouch2.position);
        //两个距离之差，为正表示放大手势， 为负表示缩小手势
        float offset = (newDistance - oldDistance) / factor;
        //取出当前物体缩放大小
        Vector3 localScale = transform.localScale;
        //为保证等比例缩放，只计算offset与s1的比值关系。 s1 vs s1+offset;
        //所以 s2 = s1 * (s1 + offset) / s1;
        Vector3 scale = new Vector3(localScale.x + offset, localScale.y + offset, localScale.z + offset);
        //在控制合理范围内进行缩放处理
        if (scale.x > minScale&&scale.y > minScale&&scale.z>minScale && scale.x < maxScale && scale.y < maxScale &&scale.z<maxScale)
        {
            transform.localScale = scale;


            // In AR mode this swap is left to BeModeManager.ARCameraDistance, which uses camera
            // distance instead of scale.
            if (!BeStartManager.inArMode&&IndexPage == 2)
            {
                // With maxScale 4, any scale above 3.5 on every axis switches to Cudianzhi and
                // disables next, previous and play.
                if (Mathf.Abs(maxScale - transform.localScale.x) < 0.5f && Mathf.Abs(maxScale - transform.localScale.y) < 0.5f && Mathf.Abs(maxScale - transform.localScale.z) < 0.5f)
                {
                    BeModeManager.Instance.Cudianzhi.gameObject.SetActive(true);
                    BeModeManager.Instance.MainMode.gameObject.SetActive(false);
                    BeMainUI.Instance.nextBtn.interactable = false;
                    BeMainUI.Instance.preBtn.interactable = false;
                    BeMainUI.Instance.playSceneBtn.interactable = false;
                }
                // This test needs every axis to be more than 0.5 from maxScale. A gap of exactly
                // 0.5 matches neither test, so the current view stays.
                if (Mathf.Abs(maxScale - transform.localScale.x) > 0.5f && Mathf.Abs(maxScale - transform.localScale.y) > 0.5f && Mathf.Abs(maxScale - transform.localScale.z) > 0.5f)
                {
                    BeModeManager.Instance.Cudianzhi.gameObject.SetActive(false);
                    BeModeManager.Instance.MainMode.gameObject.SetActive(true);
                    BeMainUI.Instance.nextBtn.interactable = true;
                    BeMainUI.Instance.preBtn.interactable = true;
                    BeMainUI.Instance.playSceneBtn.interactable = true;
                }
            }

        }


        // The saved touches are updated even when the scale step was rejected, so the next frame
        // measures only new finger movement.
        oldTouch1 = newTouch1;
        oldTouch2 = newTouch2;

    }
    /// <summary>
    /// 滚轮缩放
    /// </summary>
    void ScrollWheelControl()
    {
        // The wheel changes the scale by one step of scale per frame while the axis is non-zero.
        // The bound is tested on the value before the step is added.
        if (Input.GetAxis("Mouse ScrollWheel") > 0) // 前滚 
        {

            if (transform.localScale.x < maxScale&& transform.localScale.y < maxScale && transform.localScale.z < maxScale)
            {
                transform.localScale += new Vector3(1 * scale, 1 * scale, 1 * scale);

                // This path does not check inArMode, and forward scrolling can only switch to
                // Cudianzhi.
                if (IndexPage == 2)
                {
                    if (Mathf.Abs(maxScale - transform.localScale.x) < 0.5f && Mathf.Abs(maxScale - transform.localScale.y) < 0.5f && Mathf.Abs(maxScale - transform.localScale.z) < 0.5f)
                    {
                        BeModeManager.Instance.Cudianzhi.gameObject.SetActive(true);
                        BeModeManager.Instance.MainMode.gameObject.SetActive(false);
                        BeMainUI.Instance.nextBtn.interactable = false;
                        BeMainUI.Instance.preBtn.interactable = false;
                        BeMainUI.Instance.playSceneBtn.interactable = false;
                    }
                }
            }
        }
        else if (Input.GetAxis("Mouse ScrollWheel") < 0) // 后滚 
        {
            if (transform.localScale.x > minScale && transform.localScale.y > minScale && transform.localScale.z > minScale)
            {
                transform.localScale -= new Vector3(1 * scale, 1 * scale, 1 * scale);
                if (IndexPage == 2)
                {
                    // Scrolling back is the only wheel path that restores MainMode and re-enables
                    // the buttons.
                    if (Mathf.Abs(maxScale - transform.localScale.x) > 0.5f && Mathf.Abs(maxScale - transform.localScale.y) > 0.5f && Mathf.Abs(maxScale - transform.localScale.z) > 0.5f)
                    {
                        BeModeManager.Instance.Cudianzhi.gameObject.SetActive(false);
                        BeModeManager.Instance.MainMode.gameObject.SetActive(true);
                        BeMainUI.Instance.nextBtn.interactable = true;
                        BeMainUI.Instance.preBtn.interactable = true;
                        BeMainUI.Instance.playSceneBtn.interactable = true;
                    }
                }
            }
        }
    }
}
