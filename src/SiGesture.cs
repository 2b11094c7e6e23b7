/*
 * Scales this object with a two-finger pinch by adding the change in finger spread, divided by
 * factor, to every axis of the local scale. The frame in which the second touch begins only
 * records a baseline; later frames compare against the touches saved at the end of the previous
 * frame. Outside AR mode, on pages 2 and 3, coming within 0.5 of maxScale swaps the model for a
 * close-up object and locks the SiMainUI navigation buttons, and shrinking back unlocks them.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SiGesture : MonoBehaviour
{
    [Header("缩放因子")]
    public float factor = 100.0f;

    [Header("缩放量,用于鼠标滚轮缩放")]
    public float scale = 0.5f;

    private Touch oldTouch1;  //上次触摸点1(手指1)  
    private Touch oldTouch2;  //上次触摸点2(手指2) 

    [Header("最小缩放倍数")]
    public float minScale;
    [Header("最大缩放倍数")]
    public float maxScale;



    public int IndexPage;// index 1 =just show ,indexpage==2,只允许水晶，index2==3，允许化合化合物。

    void Update()
    {

        if (Input.touchCount < 2)
        {
            return;
        }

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


        // Example: fingers moving from 200 to 300 pixels apart with factor 100 give 1.0, which is
        // added to each of x, y and z; pinching closer gives a negative value.
        float hitDistance = (newDistance - oldDistance) / factor;

        Vector3 localScale = transform.localScale;
        Vector3 scale = new Vector3(localScale.x + hitDistance, localScale.y + hitDistance, localScale.z + hitDistance);

        // The new scale is applied only if every axis lies strictly between minScale and maxScale;
        // otherwise this frame's change is dropped, although the baseline touches are still
        // updated below.
        if (scale.x > minScale && scale.y > minScale && scale.z > minScale && scale.x < maxScale && scale.y < maxScale && scale.z < maxScale)
        {

            transform.localScale = scale;
            if (BeStartManager.inArMode == false)
            {
                if (IndexPage == 2)
                {
                    // Because the scale stays below maxScale, this holds when every axis lies in
                    // (maxScale - 0.5, maxScale); e.g. maxScale 5 and scale 4.6 give a gap of 0.4
                    // and trigger it.
                    if (Mathf.Abs(maxScale - transform.localScale.x) < 0.5f && Math.Abs(maxScale - transform.localScale.y) < 0.5f && Math.Abs(maxScale - transform.localScale.z) < 0.5f)
                    {
                        SiModeManager.Instance.Cudianzhi.gameObject.SetActive(true);
                        SiModeManager.Instance.MainMode.game_xiaoqiu.SetActive(false);

                        SiMainUI.Instance.nextBtn.interactable = false;
                        SiMainUI.Instance.preBtn.interactable = false;
                        SiMainUI.Instance.playSceneBtn.interactable = false;

                    }
                    // Unlocks only when every axis is more than 0.5 below maxScale; a gap of
                    // exactly 0.5 matches neither branch and keeps the current state.
                    if (Mathf.Abs(maxScale - transform.localScale.x) > 0.5f && Math.Abs(maxScale - transform.localScale.y) > 0.5f && Math.Abs(maxScale - transform.localScale.z) > 0.5f)
                    {
                        SiModeManager.Instance.Cudianzhi.gameObject.SetActive(false);
                        SiModeManager.Instance.MainMode.game_xiaoqiu.SetActive(true);
                        SiMainUI.Instance.nextBtn.interactable = true;
                        SiMainUI.Instance.preBtn.interactable = true;
                        SiMainUI.Instance.playSceneBtn.interactable = true;

                    }
                }


                if (IndexPage == 3)
                {
                    if (Mathf.Abs(maxScale - transform.localScale.x) < 0.5f && Math.Abs(maxScale - transform.localScale.y) < 0.5f && Math.Abs(maxScale - transform.localScale.z) < 0.5f)
                    {
                        SiModeManager.Instance.game_SIO2.gameObject.SetActive(true);
                        SiModeManager.Instance.guangHuan.gameObject.SetActive(false);
                        SiModeManager.Instance.MainMode.game_xiaoqiu.SetActive(false);
                        SiMainUI.Instance.nextBtn.interactable = false;
                        SiMainUI.Instance.preBtn.interactable = false;
                        SiMainUI.Instance.playSceneBtn.interactable = false;

                    }
                    if (Mathf.Abs(maxScale - transform.localScale.x) > 0.5f && Math.Abs(maxScale - transform.localScale.y) > 0.5f && Math.Abs(maxScale - transform.localScale.z) > 0.5f)
                    {
                        SiModeManager.Instance.game_SIO2.gameObject.SetActive(false);
                        SiModeManager.Instance.MainMode.game_xiaoqiu.SetActive(true);
                        SiMainUI.Instance.nextBtn.interactable = true;
                        SiMainUI.Instance.preBtn.interactable = true;
                        SiMainUI.Instance.playSceneBtn.interactable = true;
                    }

                }

            }
           

        }


        // Saved on every frame with two touches, so the next distance is measured from this frame,
        // not from where the pinch began.
        oldTouch1 = newTouch1;
        oldTouch2 = newTouch2;

    }



    void ScrollWheelControl()
    {
    }
}
