/*
 * Moves this UI element in screen space from the screen point of statrPos to the screen point of
 * endPos. Each pass takes 1.5 seconds with linear easing and repeats with no end, until OffMove
 * pauses the tween and hides the object.
 */
using DG.Tweening;
using UnityEngine;

namespace C
{
    public partial class HintUI : MonoBehaviour
    {
        public Transform statrPos;//起始点的Transform
        public Transform endPos;//结束点的Transform

        private RectTransform rectTrans;
        public Camera mCamera;
        public bool isStart = false;
        public float speed = 120f;

        private Tweener move;
        private Vector3 startPosToScreen, endPosToScreen;
        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.A))
            {
                Debug.LogError("transform.position"+transform.position);
                Debug.LogError("endPosToScreen"+endPosToScreen+mCamera.transform.position);
            }
        }
        /// <summary>
        /// 开始移动
        /// </summary>
        public void MoveTo()
        {
            this.gameObject.SetActive(true);
            rectTrans = GetComponent<RectTransform>();
            mCamera = Camera.main;
            isStart = true;
           
            // Both points are converted once, when the move starts, so later movement of the
            // camera or the targets does not change the path.
            startPosToScreen = Camera.main.WorldToScreenPoint(statrPos.position);
            endPosToScreen = Camera.main.WorldToScreenPoint(endPos.position);
            rectTrans.position = startPosToScreen;
            // Killing the previous tween first means a repeated MoveTo call leaves only one
            // movement running.
            if (move != null) move.Kill();
            move = rectTrans.DOMove(endPosToScreen, 1.5f).SetEase(Ease.Linear).SetLoops(-1).OnComplete(()=>
            {
                move.Pause();
                this.gameObject.SetActive(false);
            });
        }
        /// <summary>
        /// 停止移动
        /// </summary>
        public void OffMove()
        {
            move.Pause();
            this.gameObject.SetActive(false);
        }
    }
}
