using UnityEngine;


namespace DALVIDOR
{
    /// <summary>
    /// Scales this transform uniformly with a two-finger pinch while isCheck is set; reaching
    /// maxScale shows the selected model, and falling back past 80% of it hides the models.
    /// </summary>
    public class ModelZoom : MonoBehaviour
    {
        Touch oldTouch1;//上次触摸点1(手指1)
        Touch oldTouch2;//上次触摸点2(手指2)

        [Header("最小缩放倍数")]
        public float minScale;
        [Header("最大缩放倍数")]
        public float maxScale;
        [Header("缩放因子")]
        public float factor = 100.0f;
        [Header("缩放量,用于鼠标滚轮缩放")]
        public float scale = 0.5f;
        [Header("是否需要开启缩放检测：")]
        public bool isCheck;

        [Header("需要显示的模型组：")]
        public GameObject[] models;
        [Header("需要显示的模型索引：")]
        public int Index;

        /// <summary>
        /// Zoom runs only while isCheck is true. OnOffCheck and DGH_Controller.OnOffModelZoom set
        /// it.
        /// </summary>
        private void Update()
        {
            if (isCheck == true)
            {
                DisZoom();

            }
        }


        /// <summary>
        /// 双指缩放
        /// </summary>
        private void DisZoom()
        {
            //少于两个触摸点
            if (Input.touchCount < 2) return;

            //多点触摸, 放大缩小
            Touch newTouch1 = Input.GetTouch(0);
            Touch newTouch2 = Input.GetTouch(1);

            //第2点刚开始接触屏幕, 只记录，不做处理
            if (newTouch2.phase == TouchPhase.Began)
            {
                // On the first frame of the second finger, only positions are stored. The next
                // frame then measures the distance change from a real baseline instead of from old
                // touches.
                oldTouch2 = newTouch2;
                oldTouch1 = newTouch1;
                return;
            }

            //计算老的两点距离和新的两点间距离，变大要放大模型，变小要缩放模型
            float oldDis = Vector2.Distance(oldTouch1.position, oldTouch2.position);
            float newDis = Vector2.Distance(newTouch1.position, newTouch2.position);
            //两个距离之差，为正表示放大手势， 为负表示缩小手势
            float offset = newDis - oldDis;
            //放大因子， 一个像素按 1/factor 倍来缩放
            float scaleFactor = offset / factor;
            // Every pixel of pinch change adds 1/factor to each axis. With factor 100, spreading
            // the fingers 50 pixels wider adds 0.5.
            Vector3 localScale = transform.localScale;
            Vector3 scale = new Vector3(localScale.x + scaleFactor,
            localScale.y + scaleFactor,
            localScale.z + scaleFactor);
            // The new scale is applied only when it is above minScale and at most maxScale on
            // every axis. A step that would go past a limit is dropped whole, not clamped.
            if (scale.x > minScale && scale.y > minScale && scale.z > minScale
            && scale.x <= maxScale && scale.y <= maxScale && scale.z <= maxScale)
            {
                transform.localScale = scale;
                if (transform.localScale == new Vector3(maxScale, maxScale, maxScale))
                {
                    ShowModel();
                }

                // Zooming out past 80% of maxScale hides the models again.
                if (localScale.x > maxScale - maxScale * 0.2f && transform.localScale.x <= maxScale - maxScale * 0.2f)
                {
                    HideAllModel();
                }
            }
            else if (scale.x > maxScale)
            {
                // A zoom-in step that would pass maxScale counts as reaching it.
                ShowModel();
            }

            //记住最新的触摸点，下次使用
            oldTouch1 = newTouch1;
            // Stored even when the scale was rejected, so the next frame measures from the current
            // finger positions.
            oldTouch2 = newTouch2;
        }

        /// <summary>
        /// 开关检测
        /// </summary>
        /// <param name="_flag"></param>
        public void OnOffCheck(bool _flag, int _index)
        {
            // Index only picks which model ShowModel activates. It is not range-checked here.
            isCheck = _flag;
            this.Index = _index;
        }

        /// <summary>
        /// 隐藏所有的模型
        /// </summary>
        private void HideAllModel()
        {
            for (int i = 0; i < models.Length; i++)
            {
                models[i].SetActive(false);
            }
        }

        /// <summary>
        /// 显示模型
        /// </summary>
        private void ShowModel()
        {
            // All models are hidden first, so at most one is active. An Index past the array end
            // leaves them all hidden.
            HideAllModel();
            if (Index > models.Length - 1)
            {
                return;
            }
            models[Index].SetActive(true);
        }



        /// <summary>
        /// Steps by a fixed amount per wheel notch. It checks the current scale before the step, so
        /// one step can pass minScale or maxScale.
        /// </summary>
        private void ScrollWheelControl()
        {
            //放大这个物体
            if (Input.GetAxis("Mouse ScrollWheel") > 0)
            {
                if (transform.localScale.x < maxScale && transform.localScale.y < maxScale && transform.localScale.z < maxScale)
                {
                    transform.localScale += new Vector3(1 * scale, 1 * scale, 1 * scale);
                }
            }

            //缩小这个物体
            if (Input.GetAxis("Mouse ScrollWheel") < 0)
            {
                if (transform.localScale.x > minScale && transform.localScale.y > minScale && transform.localScale.z > minScale)
                {
                    transform.localScale -= new Vector3(1 * scale, 1 * scale, 1 * scale);
                }
            }
        }
    }
}
