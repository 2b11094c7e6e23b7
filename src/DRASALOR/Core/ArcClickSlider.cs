/*
 * Restricts ArcSlider input to its handle. Press, release and enter handlers are attached to the
 * handle RectTransform instead of the slider itself, so only grabbing the handle starts a drag.
 * Because no exit handler is added, tracking keeps following the pointer after it leaves the
 * handle. Enable reads and toggles the raycast flag of the handle's Image, not the slider's own.
 */
using System.Diagnostics;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

namespace DRASALOR.Core
{
    public class ArcClickSlider : ArcSlider
    {
        public override bool Enable
        {
            get
            {
                // Fetches the handle's Image lazily, since Enable can be read before OnStart has
                // cached it; with no handle this reports false.
                if (!m_Image && m_Rect)
                {
                    m_Image = m_Rect.GetComponent<Image>();
                }

                return m_Image && m_Image.raycastTarget;
            }
            set
            {
                if (!m_Image && m_Rect)
                {
                    m_Image = m_Rect.GetComponent<Image>();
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


        /// <summary>
        /// Runs at the end of ArcSlider.Start, after m_Rect is resolved, and replaces the slider's
        /// own Image with the handle's. Without a handle no pointer handlers are attached, so
        /// pointer input never starts tracking.
        /// </summary>
        protected override void OnStart()
        {
            if (m_Rect)
            {
                m_Image = m_Rect.GetComponent<Image>();

                UIEventTrigger trigger1 = UIEventTrigger.Get(m_Rect);
                trigger1.onPointerDown += (e) =>
                {
                    m_IsPointerDown = true;
                    m_IsExcute = false;
                    m_Timer = 0;

                    onPointerDown?.Invoke();
                };

                UIEventTrigger trigger2 = UIEventTrigger.Get(m_Rect);
                trigger2.onPointerUp += (e) =>
                {
                    m_IsPointerDown = false;
                    m_IsExcute = false;
                    m_Timer = 0;

                    onPointerUp?.Invoke();
                };

                UIEventTrigger trigger3 = UIEventTrigger.Get(m_Rect);
                trigger3.onPointerEnter += (e) =>
                {
                    StopCoroutine();
                    StartCoroutine();
                };
            }
        }
    }
}
