/*
 * Gives the object pinch zoom and switches which model is shown at the top of the zoom range.
 * While isCheck is on, Update runs DisZoom each frame. DisZoom turns the change in two-finger
 * spread since the last frame into an equal step on all three scale axes. The step is applied only
 * while every axis stays strictly between minScale and maxScale. A step that would reach maxScale
 * shows the model picked by Index through OnOffCheck, and dropping below 80% of maxScale hides all
 * models.
 */
using UnityEngine;


namespace ZENNOTIA
{
    public class EngineModelZoom : MonoBehaviour
    {
        Touch oldTouch1;
        Touch oldTouch2;
       
        [Header("缩放因子")]
        public float factor = 100f;
        [Header("最小缩放倍数")]
        public float minScale;
        [Header("最大缩放倍数")]
        public float maxScale;
        [Header("缩放量,用于鼠标滚轮缩放")]
        public float scale = 0.5f;

        [Header("是否需要开启缩放检测：")]
        public bool isCheck;

        //模型数组
        [Header("需要显示的模型组：")]
        public GameObject []models;
        //当前应该显示的模型
        [Header ("需要显示的模型索引：")]
        public int Index;
        void Update()
        {
            if(isCheck ==true)
                DisZoom(); 
            
        }

      

        // 引擎自身的缩放控制  
        void DisZoom()
        {
            if (Input.touchCount < 2)
            {
                return;
            }
            Touch newTouch1 = Input.GetTouch(0);
            Touch newTouch2 = Input.GetTouch(1);

            // A newly landed second finger has no previous spread, so the touches become the
            // baseline and nothing scales this frame.
            if (newTouch2.phase == TouchPhase.Began)
            {
                oldTouch2 = newTouch2;
                oldTouch1 = newTouch1;
                return;
            }

            float oldDistance = Vector2.Distance(oldTouch1.position, oldTouch2.position);
            float newDistance = Vector2.Distance(newTouch1.position, newTouch2.position);

            float offset = newDistance - oldDistance;

            float scaleFactor = offset / factor;
            Vector3 localScale = transform.localScale;
            Vector3 scale = new Vector3(localScale.x + scaleFactor,
             localScale.y + scaleFactor, localScale.z + scaleFactor);
            // A step that leaves the range is dropped; only a growing step that fails the upper
            // test reaches ShowModel.
            if (scale.x > minScale && scale.y > minScale && scale.z > minScale)
            {
                if (scale.x < maxScale && scale.y < maxScale && scale.z < maxScale)
                {


                    transform.localScale = scale;

                    // Zooming back out past 80% of maxScale hides the models again.
                    if (localScale.x > maxScale - (maxScale * 0.2f) && transform.localScale.x <= maxScale - (maxScale * 0.2f))
                    {
                        HideAllModel();
                    }
                }
                else if (scaleFactor > 0)
                {
                    // A zoom-in step that would reach maxScale shows the selected model.
                    ShowModel();
                }
            }



            // Stored even when no step was applied, so each offset is measured against the frame
            // before.
            oldTouch1 = newTouch1;
            oldTouch2 = newTouch2;
        }

        /// <summary>
        /// 设置模型索引
        /// </summary>
        /// <param name="_flag">是否进行缩放检测</param>
        /// <param name="_index"></param>
        public void OnOffCheck(bool _flag ,int _index)
        {
            isCheck = _flag;
            Index = _index;
        }
        /// <summary>
        /// 关闭所有模型组显示脚本
        /// </summary>
        void HideAllModel()
        {
    
            for (int i = 0; i < models.Length; i++)
            {
                models[i].SetActive(false);
            }

        }
        /// <summary>
        /// 打开模型组中的指定模型显示脚本
        /// </summary>
        void ShowModel()
        {
      
            // Hiding first leaves at most one model active; an Index past the end leaves none
            // active.
            HideAllModel();
            if (Index > models.Length-1)
            {
                return;
            }
            models[Index].SetActive(true);

        }



        // 滑动鼠标滑轮缩放逻辑
        void ScrollWheelControl()
        {
            //鼠标缩放
            if (Input.GetAxis("Mouse ScrollWheel") > 0)
            {
                // Bounds are tested before the step, so from 2.8 with maxScale 3 and scale 0.5 the
                // result is 3.3.
                if (transform.localScale.x < maxScale && transform.localScale.y < maxScale && transform.localScale.z < maxScale)
                {
                    transform.localScale += new Vector3(1 * scale, 1 * scale, 1 * scale);

                }
            }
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
