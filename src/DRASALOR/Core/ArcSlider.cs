/*
 * Drives a UI handle along an arc between startAngle and endAngle from pointer input. Start caches
 * the Image, raycaster, input module and a Handle RectTransform, derives the arc length and handle
 * radius, builds snap nodes, then calls OnStart to hook pointer events. Entering the slider
 * restarts the TrackPointer coroutine. While the pointer is pressed, it turns the pointer position
 * into an angle, clamps it, snaps or smooths it, moves the handle and raises onValueChanged. When
 * the angle stops changing, Update counts stopTimeInterval and raises onMoveStop once; Enable,
 * Init and OnDisable reset this shared press and timer state.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

namespace DRASALOR.Core
{
    public class ArcSlider : ApplicationBase
    {
        #region Params

        /// <summary>
        /// Tolerance passed to UnityTool.Approximately when deciding whether the tracked angle
        /// differs enough from the last reported one to move the handle and raise onValueChanged.
        /// </summary>
        public float threshold = 0.01f;

        /// <summary>
        /// When true, pointer exit stops the tracking coroutine, so a drag that leaves the slider
        /// no longer moves the handle.
        /// </summary>
        [Foldout("ArcSlider Params", true)]
        public bool isValidOutside;

        /// <summary>
        /// 1表示连续，大于1表示指定点存在，小于1表示不存在（通常这里设置0）
        /// </summary>
        public int node;

        /// <summary>
        /// Start and Init clamp this into startAngle..endAngle, e.g. 10 on a 30..150 arc starts the
        /// handle at 30.
        /// </summary>
        [Tooltip("限制在start-end之间")]
        [Range(0, 180)] public float initAngle = 30;
        [Range(0, 180)] public float startAngle = 30;
        [Range(0, 180)] public float endAngle = 150;
        /// <summary>
        /// Seconds the angle must stay unchanged while pressed before onMoveStop fires; at 60
        /// frames per second, 0.5 is about 30 still frames.
        /// </summary>
        public float stopTimeInterval = .5f;

        /// <summary>
        /// Start replaces this with handle radius minus this value, e.g. radius 100 and 10 give 90.
        /// Pointer points no farther than that from the slider's local origin move nothing.
        /// </summary>
        public float ignoreInTouchRadiusHandleOffset = 10;

        #endregion Params

        #region Tween

        [Foldout("Tween", true)]
        public bool isTween = true;

        /// <summary>
        /// Seeded into m_TempAngle by Start, Init and the Progress setter; the smoothing in
        /// TrackPointer averages from whatever m_TempAngle then holds.
        /// </summary>
        public int tweenValue = 30;

        #endregion Tween

        #region Event

        [Foldout("Event", true)]
        public FloatEvent onValueChanged;

        public FloatEvent onMoveStop;
        public UnityEvent onPointerDown;
        public UnityEvent onPointerUp;

        #endregion Event

        #region 变量

        /// <summary>
        /// Set once the first tracked angle seeds m_TempAngle, and until then no averaging happens;
        /// only OnDisable clears it.
        /// </summary>
        protected bool m_IsCal;
        protected bool m_IsPointerDown;
        /// <summary>
        /// True while pressed but the angle is not changing; Update advances m_Timer only while it
        /// is set.
        /// </summary>
        protected bool m_IsExcute;

        protected float m_TempAngle;
        /// <summary>
        /// Arc span in degrees, |endAngle - startAngle|, set in Start; Progress and every event
        /// value divide by it.
        /// </summary>
        protected float m_Length;
        protected float m_CircleRadius;
        protected float m_Angle;
        /// <summary>
        /// Last angle that moved the handle; Init sets it to 0, so the next tracked angle is
        /// compared against zero.
        /// </summary>
        protected float m_Compare;
        protected float m_Timer;

        /// <summary>
        /// Snap angles built in Start when node &gt; 1, evenly spaced from startAngle to endAngle
        /// inclusive.
        /// </summary>
        protected float[] m_Node;

        protected Image m_Image;
        protected RectTransform m_Rect;
        protected GraphicRaycaster m_Ray;
        protected StandaloneInputModule m_Input;

        public virtual float Progress
        {
            get
            {
                // Fraction along the arc, e.g. start 30, end 150 and angle 90 give (90 - 30) / 120
                // = 0.5.
                return (m_Angle - startAngle) / m_Length;
            }
            set
            {
                if (isTween)
                {
                    m_TempAngle = tweenValue;
                }

                // Maps the fraction back to degrees and clamps, so 1.5 on a 30..150 arc lands at
                // 150.
                m_Angle = value * m_Length + startAngle;
                m_Angle = Mathf.Clamp(m_Angle, startAngle, endAngle);

                SetHandlePos(m_Angle);
            }
        }

        public virtual bool Enable
        {
            get
            {
                if (!m_Image)
                {
                    m_Image = GetComponent<Image>();
                }

                return m_Image && m_Image.raycastTarget;
            }
            set
            {
                if (!m_Image)
                {
                    m_Image = GetComponent<Image>();
                }

                // Acts only on a real change. Turning input off stops tracking and clears the
                // press and timer state, so a pending onMoveStop is not raised.
                if (m_Image && m_Image.raycastTarget != value)
                {
                    m_Image.raycastTarget = value;

                    if (!value)
                    {
                        StopCoroutine();

                        m_IsPointerDown = false;
                        m_IsExcute = false;
                        m_Timer = 0;
                    }
                }
            }
        }
        #endregion 变量

        #region Updates

        /// <summary>
        /// Returns the handle to the clamped initAngle without raising events, stopping any
        /// tracking in progress.
        /// </summary>
        public virtual void Init()
        {
            StopCoroutine();

            m_IsPointerDown = false;
            m_Timer = 0;

            m_Compare = 0;

            if (isTween)
            {
                m_TempAngle = tweenValue;
            }

            m_Angle = Mathf.Clamp(initAngle, startAngle, endAngle);

            SetHandlePos(m_Angle);
        }

        protected virtual void Start()
        {
            if (isTween)
            {
                m_TempAngle = tweenValue;
            }

            m_Angle = Mathf.Clamp(initAngle, startAngle, endAngle);
            // Must be set here before Progress, the node table or any event value is computed,
            // since all of them divide by it.
            m_Length = Mathf.Abs(endAngle - startAngle);

            m_Image = GetComponent<Image>();

            m_Ray = GetComponentInParent<GraphicRaycaster>();
            m_Input = FindObjectOfType<StandaloneInputModule>();

            // The handle is fetched with the parent transform and the name Handle. Its starting
            // distance from its parent's origin becomes the radius it keeps.
            m_Rect = this.GetAssignChildT<RectTransform>(Transform.parent, "Handle", true);

            if (m_Rect)
            {
                m_CircleRadius = Mathf.Sqrt(Mathf.Pow(m_Rect.localPosition.x, 2) + Mathf.Pow(m_Rect.localPosition.y, 2));
                ignoreInTouchRadiusHandleOffset = m_CircleRadius - ignoreInTouchRadiusHandleOffset;

                SetHandlePos(m_Angle);
            }

            if (node > 1)
            {
                // Spaces node angles evenly with both ends included: node 5 on a 30..150 arc gives
                // a step of 30 and nodes 30, 60, 90, 120, 150.
                float value = m_Length / (node - 1);
                m_Node = new float[node];
                m_Node[0] = startAngle;
                m_Node[node - 1] = endAngle;

                for (int i = 1; i < node - 1; i++)
                {
                    m_Node[i] = startAngle + i * value;
                }
            }

            // Called last so overrides can rely on m_Rect and m_Image already being resolved.
            OnStart();
        }

        private void Update()
        {
            // The m_Timer < stopTimeInterval guard makes onMoveStop fire once per pause; any angle
            // change resets m_Timer and re-arms it.
            if (m_IsExcute && m_Timer < stopTimeInterval)
            {
                m_Timer += Time.deltaTime;

                if (m_Timer >= stopTimeInterval)
                {
                    onMoveStop?.Invoke((m_Angle - startAngle) / m_Length);
                }
            }
        }

        /// <summary>
        /// Also clears the smoothing seed, so after re-enabling, the first tracked angle is taken
        /// as it is.
        /// </summary>
        protected virtual void OnDisable()
        {
            StopCoroutine();

            m_IsCal = false;
            m_IsPointerDown = false;
            m_IsExcute = false;
            m_Timer = 0;
        }

        protected virtual void OnStart()
        {
            UIEventTrigger trigger1 = UIEventTrigger.Get(Transform);
            trigger1.onPointerDown += (e) =>
            {
                m_IsPointerDown = true;
                m_IsExcute = false;
                m_Timer = 0;

                onPointerDown?.Invoke();
            };

            UIEventTrigger trigger2 = UIEventTrigger.Get(Transform);
            trigger2.onPointerUp += (e) =>
            {
                m_IsPointerDown = false;
                m_IsExcute = false;
                m_Timer = 0;

                onPointerUp?.Invoke();
            };

            UIEventTrigger trigger3 = UIEventTrigger.Get(Transform);
            // Stopping before starting keeps a single TrackPointer loop running however often the
            // pointer re-enters.
            trigger3.onPointerEnter += (e) =>
            {
                StopCoroutine();
                StartCoroutine();
            };

            UIEventTrigger trigger4 = UIEventTrigger.Get(Transform);
            trigger4.onPointerExit += (e) =>
            {
                if (isValidOutside)
                {
                    StopCoroutine();
                }
            };
        }

        /// <summary>
        /// Started by name so that the name-based StopCoroutine below can stop it.
        /// </summary>
        protected void StartCoroutine()
        {
            StartCoroutine("TrackPointer");
        }

        protected void StopCoroutine()
        {
            StopCoroutine("TrackPointer");
        }

        protected void SetHandlePos(float angle)
        {
            if (!m_Rect)
            {
                m_Rect = this.GetAssignChildT<RectTransform>(Transform.parent, "Handle", true);

                m_CircleRadius = Mathf.Sqrt(Mathf.Pow(m_Rect.localPosition.x, 2) + Mathf.Pow(m_Rect.localPosition.y, 2));
            }

            if (m_Rect)
            {
                // Places the handle on a circle of radius m_CircleRadius around its parent's
                // origin. The angle is converted from degrees to radians and negated, so larger
                // angles move the handle clockwise.
                m_Rect.localPosition = new Vector3(Mathf.Cos(-angle / 57.29578f + 141.37167f) * m_CircleRadius, Mathf.Sin(-angle / 57.29578f + 141.37167f) * m_CircleRadius, 0);
            }
        }
        #endregion

        #region Coroutine

        private IEnumerator TrackPointer()
        {
            // Without a raycaster or input module the coroutine ends at once, and pointer input
            // never moves the slider.
            if (m_Ray && m_Input)
            {
                while (Application.isPlaying)
                {
                    // The loop runs every frame while playing but reads the pointer only between
                    // press and release.
                    if (m_IsPointerDown)
                    {
                        Vector2 pos;
                        RectTransformUtility.ScreenPointToLocalPointInRectangle(Transform as RectTransform, Input.mousePosition, m_Ray.eventCamera, out pos);
                        // Mirroring x measures angles clockwise from the left: left gives 0, top
                        // 90, right 180.
                        pos.x = -pos.x;

                        if (Mathf.Sqrt(pos.x * pos.x + pos.y * pos.y) > ignoreInTouchRadiusHandleOffset)
                        {
                            m_Angle = Mathf.Atan2(pos.y, pos.x) * 57.29578f;

                            // Angles below the arc are split at -60: -30 stays and clamps to
                            // startAngle, while -90 becomes 270 and clamps to endAngle.
                            if (m_Angle < -60)
                            {
                                m_Angle = 360 + m_Angle;
                            }

                            m_Angle = Mathf.Clamp(m_Angle, startAngle, endAngle);

                            // Snapping takes priority; tween smoothing applies only when no nodes
                            // are set.
                            if (node > 1)
                            {
                                m_Angle = UnityTool.NearestValue(m_Node, m_Angle);
                            }
                            else if (isTween)
                            {
                                if (m_IsCal)
                                {
                                    // Halves the gap each frame: previous 60 and pointer 100 give
                                    // 80, then 90, easing the handle toward the pointer.
                                    m_TempAngle = m_Angle = (m_TempAngle + m_Angle) / 2;
                                }
                                else
                                {
                                    m_IsCal = true;
                                    m_TempAngle = m_Angle;
                                }
                            }

                            // A change moves the handle, reports progress and restarts the pause
                            // timer; no change arms the stop timer instead.
                            if (!UnityTool.Approximately(m_Angle, m_Compare, threshold))
                            {
                                m_IsExcute = false;
                                m_Timer = 0;

                                m_Compare = m_Angle;

                                SetHandlePos(m_Angle);

                                onValueChanged?.Invoke((m_Angle - startAngle) / m_Length);
                            }
                            else
                            {
                                m_IsExcute = true;
                            }
                        }
                        else
                        {
                            // Pointer inside the dead zone counts as a pause for onMoveStop.
                            m_IsExcute = true;
                        }
                    }

                    yield return null;
                }
            }
        }
        #endregion
    }
}
