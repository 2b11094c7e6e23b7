/*
 * Moves a RectTransform along a path between two world-space anchors. MoveTo projects statrPos and
 * endPos to screen points with the main camera, places the element at the first point and tweens
 * it to the second in a repeating 1.5-second linear loop. OffMove and StopAndHide pause that tween
 * and hide the element.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
namespace ZENNOTIA
{
    public partial class HintUI : MonoBehaviour
    {
        /// <summary>
        /// UGUI节点消失声，屏幕适配一定要有
        /// </summary>
        public Transform statrPos;
        public Transform endPos;
        public float speed = 120;
        private RectTransform rectTrans;
        public Camera mCamera;
        public bool isStart;
        Tweener move;
        Vector3 startPosToScreen, endPosToScreen;
        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.A))
            {
                Debug.LogError("transform.position" + this.transform.position);
                Debug.LogError("endPosToScreen" + endPosToScreen + mCamera.transform.position);
            }
        }
        //保存屏幕位置
        public void MoveTo()
        {
            this.gameObject.SetActive(true);
            rectTrans = this.GetComponent<RectTransform>();
            mCamera = Camera.main;
            isStart = true;
            // Screen points are taken once per call, so the path does not follow later camera
            // movement until MoveTo runs again.
            startPosToScreen = Camera.main.WorldToScreenPoint(statrPos.position);
            endPosToScreen = Camera.main.WorldToScreenPoint(endPos.position);
            rectTrans.position = startPosToScreen;



          // Killing the previous tween keeps two loops from competing over the position when
          // MoveTo is called again.
          if (move != null) move.Kill();
          move =   rectTrans.DOMove(endPosToScreen, 1.5f).SetEase(Ease.Linear).SetLoops(-1);
            move.OnComplete(() =>
            {
                move.Pause();
                this.gameObject.SetActive(false);
            }
              );
        }
        private void StopAndHide()
        {
            move.Pause();
            this.gameObject.SetActive(false);
        }
        public void OffMove() {
            move.Pause();
            this.gameObject.SetActive(false);
        }
    }
}
