/*
 * Runs a tap-to-place AR flow with prompts. Until a plane is found, it alternates two tracking
 * tips (text and audio clip) every 10 seconds. Each frame, _DrawPlane adds a visualizer for each
 * plane newly reported by the frame, stops the tips and switches to the placed prompt. While
 * tracking, a new touch goes to _DrawARLogo, which hit-tests the frame, anchors mainObj on a plane
 * hit, sets m_IsPlaced and raises the placed event. From then on, Update only silences the prompts
 * and hides the plane visualizers.
 */
using HuaweiARInternal;
using HuaweiARUnitySDK;
using System;
using System.Collections.Generic;
using Common;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Preview
{
    public class WorldARController : MonoBehaviour
    {
        /// <summary>
        /// 点击事件的定义
        /// </summary>
        [Serializable]
        public class ClickEvent : UnityEngine.Events.UnityEvent { }

        [Tooltip("plane visualizer")]
        public GameObject planePrefabs;

        [Tooltip("green logo visualizer")]
        public GameObject mainObj;

        /// <summary>
        /// Set only in _DrawARLogo and never cleared, so once true, Update takes the early-return
        /// path on every later frame and no further taps are handled.
        /// </summary>
        private bool m_IsPlaced;

        // 被添加到planes queue的节点
        private List<ARAnchor> addedAnchors = new List<ARAnchor>();

        /// <summary>
        /// Reused buffer, cleared before each query so it holds only this frame's newly reported
        /// planes.
        /// </summary>
        private List<ARPlane> newPlanes = new List<ARPlane>();

        // 当前planes queue内的planes
        private List<GameObject> m_NewPlanesObj = new List<GameObject>();

        /// <summary>
        /// 供外部访问，设置和修改检测到平面时执行的事件
        /// </summary>
        public ClickEvent onPlacedAction
        {
            get { return placedEvent; }
            set { placedEvent = value; }
        }

        [FormerlySerializedAs("触发事件")]
        [SerializeField]
        private ClickEvent placedEvent = new ClickEvent();

        public GameObject findAni;

        public GameObject placedAni;

        public DeviceSupportCheck audio;

        // Start is called before the first frame update
        void Start()
        {
            findAni.SetActive(true);
            placedAni.SetActive(false);
            audio.trackTipText.text = audio.trackString1;
            audio.tipAudioPlayer.clip = audio.trackAudio1;
            audio.tipAudioPlayer.Play();
            // The first switch comes after 10 s and then every 10 s. It is cancelled by the method
            // name string in _DrawPlane and Update, so that string must match the method.
            InvokeRepeating("playTip1", 10.0f, 10.0f);
        }

        void playTip1()
        {
            // Toggles on the current text. If it shows the first tip, the second text and clip are
            // used; any other text, including the second tip, goes back to the first pair.
            if (audio.trackTipText.text == audio.trackString1)
            {
                audio.trackTipText.text = audio.trackString2;
                audio.tipAudioPlayer.clip = audio.trackAudio2;
            }
            else
            {
                audio.trackTipText.text = audio.trackString1;
                audio.tipAudioPlayer.clip = audio.trackAudio1;
            }

            audio.tipAudioPlayer.Play();
        }

        /// <summary>
        /// Unity update method.
        /// </summary>
        public void Update()
        {
            // 如果放好了就不在绘制水波效果
            if (m_IsPlaced)
            {
                CancelInvoke("playTip1");
                audio.tipAudioPlayer.Stop();
                // The prompt animations are hidden inside this loop, so they change only when at
                // least one plane visualizer exists.
                for (int i = 0; i < m_NewPlanesObj.Count; i++)
                {
                    findAni.SetActive(false);
                    placedAni.SetActive(false);
                    m_NewPlanesObj[i].SetActive(false);
                }

                return;
            }

            // 没放好就绘制水波效果
            _DrawPlane();

            // 检测平面的状态，这里是检测到了
            if (ARFrame.GetTrackingState() == ARTrackable.TrackingState.TRACKING)
            {
                // 单指点击屏幕进行放置
                if (Input.touchCount >= 1 && Input.GetTouch(0) is var touch && touch.phase == TouchPhase.Began)
                {
                    _DrawARLogo(touch);
                }
            }
        }

        // 判断是否已经放置了继续播放动画
        public bool isPalced()
        {
            return m_IsPlaced;
        }

        /// <summary>
        /// 画出水波动画
        /// </summary>
        private void _DrawPlane()
        {
            newPlanes.Clear();
            // The NEW filter returns planes first reported this frame, which keeps a plane from
            // getting a second visualizer on later frames.
            ARFrame.GetTrackables(newPlanes, ARTrackableQueryFilter.NEW);
            for (int i = 0; i < newPlanes.Count; i++)
            {
                GameObject planeObject = Instantiate(planePrefabs, Vector3.zero, Quaternion.identity,
                    transform);
                planeObject.GetComponent<TrackedPlaneVisualizer>().Initialize(newPlanes[i]);
                m_NewPlanesObj.Add(planeObject);
                findAni.SetActive(false);
                placedAni.SetActive(true);
                CancelInvoke("playTip1");
                // Several new planes can arrive in one frame or across frames; the clip check
                // starts the placed audio once instead of restarting it for each plane.
                if (audio.tipAudioPlayer.clip != audio.placedAudio)
                {
                    audio.tipAudioPlayer.clip = audio.placedAudio;
                    audio.tipAudioPlayer.Play();
                }
            }
        }

        /// <summary>
        /// 判断屏幕点击的位置射线是否有碰撞检测到的平面，如果有就绘制出 LOGO
        /// </summary>
        /// <param name="touch">玩家点击的位置</param>
        private void _DrawARLogo(Touch touch)
        {
            List<ARHitResult> hitResults = ARFrame.HitTest(touch);
            ARHitResult hit = null;
            ARTrackable trackable = null;
            var hasHit = false;

            ARDebug.LogInfo("_DrawARLogo hitResults count {0}", hitResults.Count);


            ARAnchor anchor;
            // The first qualifying plane hit wins by breaking out of the loop. Otherwise the last
            // qualifying point hit is kept. For hits [point, plane-in-polygon] the plane is
            // chosen; for [point A, point B], B is kept.
            foreach (ARHitResult hit0 in hitResults)
            {
                trackable = hit0.GetTrackable();

                ARDebug.LogInfo("_DrawARLogo GetTrackable {0}", hit0.GetTrackable());

                //  如果检测到了平面且点击位置在平面内，
                //  或者检测到了特征点，则进入
                if ((trackable is ARPlane &&
                     ((ARPlane) trackable).IsPoseInPolygon(hit0.HitPose)) ||
                    trackable is ARPoint)
                {
                    hit = hit0;
                    hasHit = true;
                    if (trackable is ARPlane)
                    {
                        // 如果点击位置为ARPlane面片，优先使用该平面的结果
                        break;
                    }
                }
            }

            if (!hasHit)
            {
                ARDebug.LogInfo("_DrawARLogo can't hit!");
                return;
            }

            // 超出显示的logo个数，最先进入的删除
            if (addedAnchors.Count > 16)
            {
                addedAnchors[0].Detach();
                addedAnchors.RemoveAt(0);
            }

            trackable = hit.GetTrackable();
            // A point-only hit passes the hasHit check but stops here with no anchor and
            // m_IsPlaced still false, so another tap is needed.
            if (!(trackable is ARPlane))
                return;

            // 创建Anchor，logo 的跟元素
            anchor = hit.CreateAnchor();
            // 把用于显示logo的对象放到创建的anchor位置上
            mainObj.SetActive(true);
            mainObj.transform.position = anchor.GetPose().position;
            mainObj.transform.rotation = anchor.GetPose().rotation;
            //添加ARDiscoveryLogoVisualizer 脚本
            mainObj.AddComponent<ARDiscoveryLogoVisualizer>().Initialize(anchor);
            addedAnchors.Add(anchor);
            // the logo has already placed
            // 放好后就不再绘制水波了
            m_IsPlaced = true;

            // The field starts non-null, but the public setter can assign null, hence the check.
            if (onPlacedAction != null)
            {
                onPlacedAction.Invoke();
            }
        }

        private void OnDestroy()
        {
            // Unity's null check also covers a mainObj that was never assigned or was already
            // destroyed.
            if (mainObj != null)
            {
                mainObj.transform.parent = transform.parent;
                Destroy(mainObj);
            }
        }
    }
}
