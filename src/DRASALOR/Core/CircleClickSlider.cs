/*
 * Limits CircleSlider input to its handle. Pointer press, release and enter handlers go on the
 * handle RectTransform, so only grabbing the handle starts a drag. With no exit handler, the drag
 * follows the pointer even after it leaves the handle. Enable works on the raycast flag of the
 * handle's Image.
 */
using System.Diagnostics;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

namespace DRASALOR.Core
{
    public class CircleClickSlider : CircleSlider
    {
        public override bool Enable
        {
            get
            {
                // Falls back to the handle's Image when none is cached yet; before a handle is
                // found this reports false.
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
        /// Called from CircleSlider.Start once m_Rect is known, and swaps m_Image for the handle's
        /// Image. If there is no handle, no pointer handlers are attached and dragging cannot
        /// begin.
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
