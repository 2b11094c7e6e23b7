/*
 * Plays a pointing-hand animation: Show snaps the hand image to a start point and tweens it to a
 * target with DOTween, and Hide pauses that tween and hides the hand's container. Every frame the
 * component turns to match the main camera's rotation, and the first instance to wake is published
 * through a static field. The Transform overload of Show stores its arguments so the parameterless
 * Show can replay the same path later. handImg is looked up in Start, so the Show overloads rely
 * on Start having already run.
 */
using DG.Tweening;
using UnityEngine;

namespace ZENNOTIA
{
    /// <summary>
    /// 手指题目下的手指动画
    /// </summary>
    public class HandTopicUI : MonoBehaviour
    {
        /// <summary>
        /// Assigned only by the first instance to run Awake; later instances leave it pointing at
        /// that first one.
        /// </summary>
        public static HandTopicUI Instance;

        /// <summary>
        /// 手指位置的坐标
        /// </summary>
        [SerializeField,Header("开始坐标位置：")] private Transform startPos;       
        [SerializeField, Header("指向目标点坐标位置：")]  private Transform endPos;

        [Header("是否循环播放：")] public bool isLooping=true;    //是否循环播放
        /// <summary>
        /// Used as the SetLoops count when isLooping is false.
        /// </summary>
        [Header("播放次数：")] private int playCount;
       
        [Header("动画循环一次的时间：")] public float moveTime = 0.5f;     //播放一个周期的时间
        
        /// <summary>
        /// 动画变换类型
        /// </summary>
        [SerializeField, Header("动画轨迹类型：")] private Ease tweenType = Ease.Linear;   
        
        /// <summary>
        /// Kept so the next Show can kill it and Hide can pause it.
        /// </summary>
        Tweener move;    //动画对象
        private Transform handImg;  //手指

        //判断是否为单例类
        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
        }

        private void Start()
        {
            // The first child is the container that Show activates and Hide deactivates; its first
            // child is the image that actually moves.
            handImg = this.transform.GetChild(0).GetChild(0);
        }

        private void Update()
        {
            // Nothing happens while no camera tagged MainCamera exists.
            if (Camera.main == null)
            {
                return;
            }
            transform.forward = (Camera.main.transform.position - transform.position).normalized;
            // This assignment replaces the forward set just above, so the final orientation is
            // exactly the camera's, keeping the widget parallel to the view plane.
            transform.rotation = Camera.main.transform.rotation;
        }

        /// <summary>
        /// 显示内容
        /// </summary>
        public void Show(Transform _startPos,Transform _endPos)
        {           
            startPos = _startPos;
            endPos = _endPos;

            Show(startPos.position,endPos.position);
        } 


        /// <summary>
        /// Every call kills the previous tween before starting a new one, so only one drives the
        /// transform.
        /// </summary>
        public void Show(Vector3 _startPos,Vector3 _endPos)
        {
            // Brings the container back if an earlier Hide switched it off.
            if (this.transform.GetChild(0).gameObject.activeSelf == false)
            { 
                this.transform.GetChild(0).gameObject.SetActive(true); 
            }

            // Snapping to the start first makes every call restart the motion from the beginning,
            // even when a tween is mid-flight.
            handImg.position = _startPos;
            if (move != null)
            {
                move.Kill();
            }
            move = handImg.DOMove(_endPos, moveTime, false);           

            move.SetEase(tweenType);

            if (isLooping == true)
            {
                // -1 repeats forever, and Restart jumps back to the start on each cycle instead of
                // playing in reverse.
                move.SetLoops(-1, LoopType.Restart);
            }
            else
            {
                move.SetLoops(playCount, LoopType.Restart);
            }
        }

        public void Show()
        {
            // Replays with the last stored transforms; if either is missing, only the errors are
            // logged and nothing moves.
            if (IsPosNull() == true)
            {
                Show(startPos.position,endPos.position);
            }
        }

        /// <summary>
        /// 隐藏
        /// </summary>
        /// <param name="_callBack"></param>
        public void Hide(System.Action _callBack = null)
        {            
            // Pausing leaves the tween alive, and the next Show kills it before starting a fresh
            // one.
            move.Pause();  
          
            if (_callBack != null)
            {
                // The callback runs before the container is hidden.
                _callBack();
            }

            this.transform.GetChild(0).gameObject.SetActive(false);          
        }
       

        /// <summary>
        /// 打印坐标为空的提示信息
        /// </summary>
        private bool IsPosNull()
        {
            if (startPos == null)
            {
                Debug.LogError("起始点坐标为空...");
            }

            if (endPos == null)
            {
                Debug.LogError("目标点坐标为空...");
            }

            // Both points must be set to return true; each missing point has already logged its
            // own error above.
            if (startPos != null && endPos != null)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
