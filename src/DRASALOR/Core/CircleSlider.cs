/*
 * Turns a UI handle around a full circle from pointer input and reports the angle relative to
 * initAngle. Start caches the Image, raycaster, input module and a Handle RectTransform, builds
 * optional snap angles, wires onDirChanged to rotate rotateObj on one axis, then calls OnStart to
 * hook pointer events. Entering the slider restarts TrackPointer, which while pressed reads the
 * pointer angle, snaps it, moves the handle, and raises onDirChanged and onValueChanged. Update
 * then times a still pause of stopTimeInterval and raises onMoveStop once. Enable, Init and
 * OnDisable clear the shared press and timer state.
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
    public class CircleSlider : ApplicationBase
    {
        #region Params

        /// <summary>
        /// Tolerance passed to UnityTool.Approximately when comparing the new absolute angle with
        /// the last one that moved the handle.
        /// </summary>
        public float threshold = 0.01f;

        [Foldout("CircleSlider Params", true)]
        public bool isValidOutside;

        /// <summary>
        /// 1表示连续，大于1表示指定点存在，小于1表示不存在（通常这里设置0）
        /// </summary>
        public int node;

        /// <summary>
        /// Zero point for reported values and the handle's starting angle; it is not clamped.
        /// </summary>
        [Range(0, 360)]
        public float initAngle = 0;
        public float stopTimeInterval = .5f;

        /// <summary>
        /// Start replaces this with handle radius minus this value, e.g. radius 80 and 5 give 75.
        /// Pointer points no farther than that from the slider's local origin are ignored.
        /// </summary>
        public float ignoreInTouchRadiusHandleOffset = 5;

        #endregion Params

        #region Rotate

        [Foldout("Rotate Ctrl", true)]
        public XYZDirection direction = XYZDirection.y;

        public Transform rotateObj;

        #endregion Rotate


        #region Event

        [Foldout("Event", true)]
        public FloatEvent onValueChanged;

        /// <summary>
        /// Receives degrees past initAngle, from 0 up to below 360.
        /// </summary>
        public FloatEvent onDirChanged;
        public FloatEvent onMoveStop;
        public UnityEvent onPointerDown;
        public UnityEvent onPointerUp;

        #endregion Event

        #region 变量

        /// <summary>
        /// Full turn in degrees; Progress and the event fractions divide by it.
        /// </summary>
        protected float m_Length = 360;
        protected bool m_IsPointerDown;
        protected bool m_IsExcute;

        protected float m_TempAngle;
        protected float m_CircleRadius;
        /// <summary>
        /// After tracking, this holds the angle relative to initAngle rather than the absolute
        /// pointer angle, so Progress and onMoveStop are relative too.
        /// </summary>
        protected float m_Angle;
        /// <summary>
        /// Last absolute angle that moved the handle; Init resets it to 0.
        /// </summary>
        protected float m_Compare;
        protected float m_Timer;

        protected float[] m_Node;

        protected Image m_Image;
        protected RectTransform m_Rect;
        protected GraphicRaycaster m_Ray;
        protected StandaloneInputModule m_Input;

        public virtual float Progress
        {
            get
            {
                // Fraction of a turn, e.g. relative angle 90 gives 0.25.
                return m_Angle / m_Length;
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

        public virtual void Init()
        {
            StopCoroutine();

            m_IsPointerDown = false;
            m_IsExcute = false;
            m_Timer = 0;

            m_Compare = 0;

            // The handle is placed at the raw initAngle, which tracking treats as relative 0.
            m_Angle = initAngle;

            SetHandlePos(m_Angle);
        }

        protected virtual void Start()
        {
            m_Angle = initAngle;

            m_Image = GetComponent<Image>();

            m_Ray = GetComponentInParent<GraphicRaycaster>();
            m_Input = FindObjectOfType<StandaloneInputModule>();

            m_Rect = this.GetAssignChildT<RectTransform>(Transform.parent, "Handle", true);

            if (m_Rect)
            {
                m_CircleRadius = Mathf.Sqrt(Mathf.Pow(m_Rect.localPosition.x, 2) + Mathf.Pow(m_Rect.localPosition.y, 2));
                ignoreInTouchRadiusHandleOffset = m_CircleRadius - ignoreInTouchRadiusHandleOffset;

                SetHandlePos(m_Angle);
            }

            if (node > 1)
            {
                // Spreads nodes over a full turn without repeating 360: node 4 gives a step of 90
                // and nodes 0, 90, 180, 270.
                float value = m_Length / node;
                m_Node = new float[node];

                for (int i = 0; i < node; i++)
                {
                    m_Node[i] = i * value;
                }
            }

            if (rotateObj)
            {
                // Added only if rotateObj is set when Start runs. direction and rotateObj are read
                // on each call, so later changes to either take effect.
                onDirChanged.AddListener((f) =>
                {
                    switch (direction)
                    {
                        default:
                            break;

                        case XYZDirection.x:
                            rotateObj.SetLocalEulerAnglesX(f);
                            break;

                        case XYZDirection.y:
                            rotateObj.SetLocalEulerAnglesY(f);
                            break;

                        case XYZDirection.z:
                            rotateObj.SetLocalEulerAnglesZ(f);
                            break;
                    }
                });
            }

            OnStart();
        }

        private void Update()
        {
            if (m_IsExcute && m_Timer < stopTimeInterval)
            {
                m_Timer += Time.deltaTime;

                if (m_Timer >= stopTimeInterval)
                {
                    // Reports the fraction of a turn past initAngle once the pause reaches
                    // stopTimeInterval.
                    onMoveStop?.Invoke(m_Angle / m_Length);
                }
            }
        }

        /// <summary>
        /// Stops tracking and clears press and timer state, so no onMoveStop fires while disabled.
        /// </summary>
        protected virtual void OnDisable()
        {
            StopCoroutine();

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
                // A late lookup lets Init place the handle even if Start has not found it; the
                // radius is measured from the handle's current position.
                m_Rect = this.GetAssignChildT<RectTransform>(Transform.parent, "Handle", true);

                if (m_Rect)
                {
                    m_CircleRadius = Mathf.Sqrt(Mathf.Pow(m_Rect.localPosition.x, 2) + Mathf.Pow(m_Rect.localPosition.y, 2));
                }
            }

            if (m_Rect)
            {
                // Positions the handle on a circle of radius m_CircleRadius. The angle is
                // converted from degrees to radians and negated, so larger angles move it
                // clockwise.
                m_Rect.localPosition = new Vector3(Mathf.Cos(-angle / 57.29578f + 141.37167f) * m_CircleRadius, Mathf.Sin(-angle / 57.29578f + 141.37167f) * m_CircleRadius, 0);
            }
        }
        #endregion

        #region Coroutine

        private IEnumerator TrackPointer()
        {
            if (m_Ray && m_Input)
            {
                while (Application.isPlaying)
                {
                    if (m_IsPointerDown)
                    {
                        Vector2 pos;
                        RectTransformUtility.ScreenPointToLocalPointInRectangle(Transform as RectTransform, Input.mousePosition, m_Ray.eventCamera, out pos);
                        // Mirroring x measures angles clockwise from the left: left 0, top 90,
                        // right 180, bottom 270 after the wrap below.
                        pos.x = -pos.x;

                        if (Mathf.Sqrt(pos.x * pos.x + pos.y * pos.y) > ignoreInTouchRadiusHandleOffset)
                        {
                            m_Angle = Mathf.Atan2(pos.y, pos.x) * 57.29578f;

                            // Wraps the negative half from Atan2 into 180..360, e.g. -90 becomes
                            // 270.
                            if (m_Angle < 0)
                            {
                                m_Angle = 360 + m_Angle;
                            }

                            m_Angle = Mathf.Clamp(m_Angle, 0, 360);

                            if (node > 1)
                            {
                                m_Angle = UnityTool.NearestValue(m_Node, m_Angle);
                            }

                            // The comparison uses the absolute angle, because m_Compare is stored
                            // before the angle is made relative.
                            if (!UnityTool.Approximately(m_Angle, m_Compare, threshold))
                            {
                                m_IsExcute = false;
                                m_Timer = 0;

                                SetHandlePos(m_Angle);
                                m_Compare = m_Angle;

                                // Converts to degrees past initAngle. With initAngle 90, absolute
                                // 120 gives 30, and absolute 30 gives 30 + 360 - 90 = 300. So
                                // onDirChanged gets 300 and onValueChanged gets 300 / 360 ≈ 0.83.
                                m_Angle = m_Angle >= initAngle ? m_Angle - initAngle : m_Angle + 360 - initAngle;
                                onDirChanged?.Invoke(m_Angle);

                                onValueChanged?.Invoke(m_Angle / m_Length);
                            }
                            else
                            {
                                // Converted here too, so m_Angle stays relative for Progress and
                                // onMoveStop while the pointer rests.
                                m_Angle = m_Angle >= initAngle ? m_Angle - initAngle : m_Angle + 360 - initAngle;
                                m_IsExcute = true;
                            }
                        }
                        else
                        {
                            // Inside the dead zone only the pause timer is armed.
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
