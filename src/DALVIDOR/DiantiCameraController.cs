/*
 * Drives an elevator demo by playing named clips on one Animation component and tweening three
 * cameras with DOTween between waypoint transforms. Each camera-move method first calls
 * ReseCameraPos and then turns on one camera and tweens it toward its second waypoint.
 * ReseCameraPos hides every camera, snaps all three cameras back to their first waypoint, plays
 * Level_1-4 backwards and cancels any pending invokes. PlayAni starts or stops one of three clip
 * sequences, the looping ones through InvokeRepeating, so a later camera move also ends any loop
 * that PlayAni began.
 */
using DG.Tweening;
using UnityEngine;

namespace DALVIDOR
{
    public class DiantiCameraController : MonoBehaviour
    {
        /// <summary>
        /// Only the first instance to run Awake sets this, so any later instance leaves it pointing
        /// at the first one.
        /// </summary>
        public static DiantiCameraController Instance;

        public Animation modelAni;

        //动画播放时间
        public float runTime = 0;

        //三个模拟摄像机
        public Camera cam_1;
        public Camera cam_2;
        public Camera cam_3;
        //相机的移动中心点 第一个点为起始点  第二个点为动画过程 第三个为结束点
        public Transform[] pos1;
        public Transform[] pos2;
        public Transform[] pos3;

        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
        }

        /// <summary>
        /// 控制动画按钮
        /// </summary>
        /// <param name="_index">判读是控制哪个按钮的动画 0为断点 1为安全钳 2 为缓冲器</param>
        public void PlayAni(int _index, bool _isPlay)
        {
            if (_index == 0)
            {
                if (_isPlay)
                {
                    modelAni.Play("DUANDIAN");
                    // Resumes Run where it was last stopped, because the stop branch saves the
                    // time into runTime.
                    modelAni["Run"].time = runTime;
                    modelAni.Play("Run");
                }
                else
                {
                    // Saving the time before Stop keeps the place, so the next start continues
                    // instead of starting again at zero.
                    runTime = modelAni["Run"].time;
                    modelAni.Stop("Run");
                    modelAni.Play("TONGDIAN");
                }
            }
            else if (_index == 1)
            {
                if (_isPlay)
                {
                    // The first delay is one seventh of Level_1-4 plus 0.1 s, about the time
                    // Level_1-4 takes at speed 7 in AqqCameraMove. Both invokes repeat every AQQ
                    // plus zhidong plus 1 s, and the second starts one AQQ length later. With
                    // Level_1-4 at 7 s, AQQ at 2 s and zhidong at 3 s, AqqAnimation1 first runs at
                    // 1.1 s and AqqAnimation2 at 3.1 s, each then every 6 s.
                    InvokeRepeating("AqqAnimation1", modelAni["Level_1-4"].length / 7f + 0.1f, modelAni["AQQ"].clip.length + modelAni["zhidong"].length + 1);
                    InvokeRepeating("AqqAnimation2", modelAni["Level_1-4"].length / 7f + 0.1f + modelAni["AQQ"].length, modelAni["AQQ"].clip.length + modelAni["zhidong"].length + 1);
                }
                else
                {
                    modelAni["zhidong"].speed = 0;
                    modelAni["zhidong"].wrapMode = WrapMode.Default;
                    modelAni.Stop("zhidong");
                    // CancelInvoke with no arguments stops every repeating invoke on this
                    // component, the Hcq loop included.
                    CancelInvoke();
                }
            }
            else
            {
                if (_isPlay)
                {
                    // Repeats every clip length, while Hcq plays the clip at speed -2, so each run
                    // takes half of that and then waits.
                    InvokeRepeating("Hcq", 0.1f, modelAni["Level_1-2"].clip.length);
                }
                else
                {
                    modelAni["Level_1-2"].time = 0;
                    modelAni["Level_1-2"].speed = 0;
                    modelAni["Level_1-2"].wrapMode = WrapMode.Default;
                    modelAni.Stop("Level_1-2");
                    CancelInvoke();
                }
            }
        }

        /// <summary>
        /// 安全钳单次播放
        /// </summary>
        private void AqqAnimation1()
        {
            // Starting at the clip end with speed -1 plays AQQ backwards once.
            modelAni["AQQ"].time = modelAni["AQQ"].clip.length;
            modelAni["AQQ"].speed = -1;
            modelAni.Play("AQQ");
        }

        /// <summary>
        /// 安全钳爆炸循环
        /// </summary>
        private void AqqAnimation2()
        {
            modelAni["zhidong"].speed = 1;
            modelAni.Play("zhidong");
        }

        private void Hcq()
        {
            modelAni["Level_1-2"].time = modelAni["Level_1-2"].clip.length;
            modelAni["Level_1-2"].speed = -2;
            modelAni.Play("Level_1-2");
        }

        /// <summary>
        /// 电磁移动
        /// </summary>
        public void ZdCameraMove()
        {
            // The reset comes first so the other cameras are hidden and earlier loops are
            // cancelled before cam_1 is switched on.
            ReseCameraPos();


            cam_1.gameObject.SetActive(true);
            cam_2.gameObject.SetActive(false);
            cam_3.gameObject.SetActive(false);
            // The chain runs to pos1[1], then huy moves the camera to pos1[2] while it turns to
            // 270 degrees yaw, then huz moves it to pos1[3]: three 1.5 s steps, about 4.5 s in
            // all.
            cam_1.transform.DOLocalMove(pos1[1].localPosition,1.5f).OnComplete(huy);       
        }

        /// <summary>
        /// 安全钳移动
        /// </summary>
        public void AqqCameraMove()
        {
            ReseCameraPos();

            cam_1.gameObject.SetActive(false);
            cam_2.gameObject.SetActive(true);
            cam_3.gameObject.SetActive(false);

            modelAni["Level_1-4"].time = 0;
            modelAni["Level_1-4"].speed = 7;
            modelAni.Play("Level_1-4");

            cam_2.transform.DOLocalMove(pos2[1].localPosition, 1.5f);
        }

        /// <summary>
        /// 缓冲区移动
        /// </summary>
        public void HcqCameraMove()
        {
            ReseCameraPos();

            cam_1.gameObject.SetActive(false);
            cam_2.gameObject.SetActive(false);
            cam_3.gameObject.SetActive(true);

            cam_3.transform.DOLocalMove(pos3[1].localPosition, 1.5f);
        }

        /// <summary>
        /// 若有摄像机位置重复的情况，需要调用
        /// </summary>
        public void ReseCameraPos()
        {
            cam_1.gameObject.SetActive(false);
            cam_2.gameObject.SetActive(false);
            cam_3.gameObject.SetActive(false);

            cam_1.transform.DOLocalMove(pos1[0].localPosition, 0.1f);
            // Cameras 1 and 3 rest at 180 degrees yaw and camera 2 at zero; the 0.1 s tweens make
            // the reset almost instant.
            cam_1.transform.DOLocalRotate(new Vector3(0, 180, 0), 0.1f);
            cam_2.transform.DOLocalMove(pos2[0].localPosition, 0.1f);
            cam_2.transform.DOLocalRotate(new Vector3(0, 0, 0), 0.1f);
            cam_3.transform.DOLocalMove(pos3[0].localPosition, 0.1f);
            cam_3.transform.DOLocalRotate(new Vector3(0, 180, 0), 0.1f);

            // Plays Level_1-4 backward from its end at the same rate that AqqCameraMove plays it
            // forward, which undoes that move.
            modelAni["Level_1-4"].time = modelAni["Level_1-4"].length;
            modelAni["Level_1-4"].speed = -7;
            modelAni.Play("Level_1-4");

            CancelInvoke();
        }

        #region DOTween回调函数

        private void huy()
        {
            cam_1.transform.DOLocalMove(pos1[2].localPosition, 1.5f);
            cam_1.transform.DOLocalRotate(new Vector3(0, 270, 0), 1.5f).OnComplete(huz);
        }

        private void huz()
        {
            cam_1.transform.DOLocalMove(pos1[3].localPosition, 1.5f);
        }
        #endregion
    }
}
