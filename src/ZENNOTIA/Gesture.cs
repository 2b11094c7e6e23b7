/*
 * Scales this object with a two-finger pinch by comparing the distance between the first two
 * touches with the distance stored from the previous frame. The change is divided by factor and
 * added to every axis of localScale, but only when the result stays strictly inside minScale and
 * maxScale. Outside AR mode, on IndexPage 2, it also switches the close-up view and the page
 * buttons through ModeManager and MainUI as the scale nears maxScale.
 */
using UnityEngine;
namespace ZENNOTIA
{
    public class Gesture : MonoBehaviour
    {
        Touch oldTouch1;
        Touch oldTouch2;
        [Header("缩放因子")]
        public float factor = 100f;
        [Header("缩放量,用于鼠标滚轮缩放")]
        public float scale = 0.5f;
        [Header("最小缩放倍数")]
        //最小缩放倍数
        public float minScale;
        [Header("最大缩放倍数")]
        //最大缩放倍数
        public float maxScale;
        public int IndexPage = 0;    // 用于页面判断
        void Update()
        {
            if (Input.touchCount > 1)
            {
                //记录触屏点1
                Touch newTouch1 = Input.GetTouch(0);
                //记录触屏点2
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
                float offset = newDistance - oldDistance;
                //放大因子， 一个像素按 0.01倍来算(100可调整)
                float scaleFactor = offset / factor;
                Vector3 localScale = transform.localScale;
                Vector3 scaleV = new Vector3(localScale.x + scaleFactor, localScale.y + scaleFactor, localScale.z + scaleFactor);
                //在最小和最大缩放倍数之间进行缩放
                if (scaleV.x > minScale && scaleV.y > minScale && scaleV.z > minScale && scaleV.x < maxScale && scaleV.y < maxScale && scaleV.z < maxScale)
                {
                    transform.localScale = scaleV;
                    if (!StartManager.inArMode && IndexPage == 2)
                    {
                        //非AR模式下缩放接近最大时屏蔽切换
                        if (Mathf.Abs(maxScale - transform.localScale.x) < 0.5f
                           && Mathf.Abs(maxScale - transform.localScale.y) < 0.5f
                           && Mathf.Abs(maxScale - transform.localScale.z) < 0.5f)
                        {
                            ModeManager.Instance.isCudianzhi(true);
                            ModeManager.Instance.MainMode.gameObject.SetActive(false);
                            MainUI.Instance.nextBtn.interactable = false;
                            MainUI.Instance.preBtn.interactable = false;
                        }
                        if (Mathf.Abs(maxScale - transform.localScale.x) > 0.5f
                            && Mathf.Abs(maxScale - transform.localScale.y) > 0.5f
                            && Mathf.Abs(maxScale - transform.localScale.z) > 0.5f)
                        {
                            ModeManager.Instance.isCudianzhi(false);
                            ModeManager.Instance.MainMode.gameObject.SetActive(true);
                            MainUI.Instance.nextBtn.interactable = true;
                            MainUI.Instance.preBtn.interactable = true;
                        }
                    }

                }
                //记录上一次手机触摸位置判断用户是在放大还是缩小手势
                oldTouch1 = newTouch1;
                oldTouch2 = newTouch2;
            }
        }
    }
}
