/*
 * Scales this object with a two-finger pinch. Each frame with at least two touches, the change in
 * distance between the first two, divided by factor, is added to all three scale axes. The new
 * scale is kept only when every axis stays strictly between minScale and maxScale.
 */
using UnityEngine;
namespace C
{
    public class Gesture : MonoBehaviour
    {
        private Touch oldTouch1;
        private Touch oldTouch2;
        // Update is called once per frame
        void Update()
        {
            if (Input.touchCount > 1)
            {
                //触控缩放
                #region
                Touch newTouch1 = Input.GetTouch(0);
                Touch newTouch2 = Input.GetTouch(1);
                //第2点刚开始接触屏幕, 只记录，不做处理  
                if (newTouch2.phase == TouchPhase.Began)
                {
                    // A second finger that has just landed has no earlier pair to compare with, so
                    // both touches are stored and the frame ends.
                    oldTouch2 = newTouch2;
                    oldTouch1 = newTouch1;
                    return;
                }

                //计算老的两点距离和新的两点间距离，变大要放大模型，变小要缩放模型  
                float oldDistance = Vector2.Distance(oldTouch1.position, oldTouch2.position);
                float newDistance = Vector2.Distance(newTouch1.position, newTouch2.position);

                //两个距离之差，为正表示放大手势， 为负表示缩小手势  
                float offset = (newDistance - oldDistance)/factor;

                //放大因子， 一个像素按 0.01倍来算(100可调整)  
                Vector3 scal = this.transform.localScale;
                // For example, a finger distance that grows from 200 to 300 pixels with factor 100
                // adds 1 to each axis; a shrinking distance gives a negative offset.
                Vector3 scallAll = new Vector3(scal.x + offset, scal.y + offset, scal.z + offset);
                // A rejected scale leaves the object as it was, but the touches are still stored
                // below, so the next frame compares against this one.
                if (scallAll.x > minScale && scallAll.y > minScale && scallAll.z > minScale && scallAll.x < maxScale && scallAll.y < maxScale && scallAll.z < maxScale)
                {
                    this.transform.localScale = scallAll;
                }

                
                //记住最新的触摸点，下次使用  
                oldTouch1 = newTouch1;
                oldTouch2 = newTouch2;
                #endregion
            }
        }
        /// <summary>
        /// 滚轮缩放
        /// </summary>
        private void ScrollWheelControl()
        {
            // The limits are checked before the step, so a single step of scale can carry an axis
            // past a limit.
            if (Input.GetAxis("Mouse ScrollWheel") > 0.0f)
            {
                if (this.transform.localScale.x < maxScale && this.transform.localScale.y < maxScale && this.transform.localScale.z < maxScale)
                {
                    this.transform.localScale += new Vector3(1.0f * scale, 1.0f * scale, 1.0f * scale);
                }
            }
            else if (Input.GetAxis("Mouse ScrollWheel") < 0.0f)//back
            {
                if (this.transform.localScale.x > minScale && this.transform.localScale.y > minScale && this.transform.localScale.z > minScale)
                {
                    this.transform.localScale -= new Vector3(1.0f * scale, 1.0f * scale, 1.0f * scale);
                }
            }
        }
        [Header("缩放因子")]
        public float factor = 100.0f;
        [Header("缩放量,用于鼠标滚轮缩放")]
        public float scale = 0.5f;
        [Header("最小缩放倍数")]
        public float minScale;
        [Header("最大缩放倍数")]
        public float maxScale;
    }
}
