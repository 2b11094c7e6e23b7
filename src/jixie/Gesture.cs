/*
 * Scales the object uniformly from a two-finger pinch. When the second touch begins, both touches
 * are only stored; on each later frame with two touches, the change in finger distance divided by
 * factor is added to every scale axis and the stored touches are replaced. The new scale is
 * applied only when all three axes stay strictly between minScale and maxScale. ScrollWheelControl
 * steps the scale by scale for each wheel direction.
 */
using UnityEngine;
//功能:双指缩放
namespace jixie
{
    public class Gesture : MonoBehaviour
    {
        [Header("缩放因子")]
        public float factor = 100f;   //缩放因子，越大缩放越快
        [Header("最小缩放倍数")]
        public float minScale;         //最小缩放倍数
        [Header("最大缩放倍数")]
        public float maxScale;         //最大缩放倍数
        private Touch oldTouch1;      //上次触摸点1(手指1)
        private Touch oldTouch2;     //上次触摸点2(手指2)
        [Header("缩放量,用于鼠标滚轮缩放")]
        public float scale = 0.5f;  //鼠标中键缩放缩放量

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


            //两个距离之差，为正表示放大手势， 为负表示缩小手势  
            float offset = (newDistance - oldDistance) / factor;

            Vector3 changeVec3 = transform.localScale;
            Vector3 s = new Vector3(changeVec3.x + offset, changeVec3.y + offset, changeVec3.z + offset);
            if (s.x > minScale && s.y > minScale && s.z > minScale && s.x < maxScale && s.y < maxScale && s.z < maxScale)
            {
                transform.localScale = s;
            }
           
            //记住最新的触摸点，下次使用  
            oldTouch1 = newTouch1;
            oldTouch2 = newTouch2;
        }
        /// <summary>
        /// 鼠标滚轮缩放
        /// </summary>
        private void ScrollWheelControl()
        {
            if (Input.GetAxis("Mouse ScrollWheel") > 0)
            {
                // The bound is checked before the step, so an x of 1.8 with maxScale 2 and scale
                // 0.5 becomes 2.3.
                if (transform.localScale.x < maxScale && transform.localScale.y < maxScale && transform.localScale.z < maxScale)
                {
                    transform.localScale += new Vector3(1 * scale, 1 * scale, 1 * scale);
                }
            }
            else if (Input.GetAxis("Mouse ScrollWheel") < 0)
            {
                if (transform.localScale.x > minScale && transform.localScale.y > minScale && transform.localScale.z > minScale)
                {
                    transform.localScale -= new Vector3(1 * scale, 1 * scale, 1 * scale);
                }
            }
        }
    }
}
