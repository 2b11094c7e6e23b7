/*
 * Earth model, driven by step numbers from the left and right messages. Forward steps play "open"
 * and then one part clip per step (diqiao, diman, waihe, neihe); step 4 plays "open" backwards and
 * step 5 hurries a reverse still running. Backward steps replay the part clips, and step 3 sends
 * "open" forward again. Each branch sets the event helper's ShowZero/ShowFour/IsInit flags
 * alongside the direction of "open", whose clip events are registered in OnStart. m_IsOpen records
 * whether "open" was last sent forward, which InitSolarSystemCharacter reads.
 */
using DG.Tweening;
using UnityEngine;

namespace DRASALOR.Legacy.App
{
    public class SolarSystemEarthController : SolarSystemCharacterBase
    {
        /// <summary>
        /// When open, rewinds "open" at fast speed instead of snapping back, with IsInit set true
        /// and both tag flags cleared. A clip already playing just has its speed negated; otherwise
        /// it is restarted backwards through PlayAnimBackRunSetTime. When not open, InitCharacter
        /// resets the model directly.
        /// </summary>
        public override void InitSolarSystemCharacter()
        {
            if (m_IsOpen)
            {
                if (m_AnimEvent != null)
                {
                    m_AnimEvent.SetIsInit(true);
                    m_AnimEvent.SetShowFour(false);
                    m_AnimEvent.SetShowZero(false);
                }

                if (IsPlaying("open"))
                {
                    SetAnimSpeed("open", -m_FastAnimSpeed);
                }
                else
                {
                    PlayAnimBackRunSetTime("open", -1f, -m_FastAnimSpeed);
                }
            }
            else
            {
                InitCharacter();
            }
        }

        /// <summary>
        /// Repeats the base preparation rather than calling it. It then marks the model open and
        /// plays "open" at normal speed together with the first part clip, with ShowZero as the
        /// only flag set.
        /// </summary>
        protected override void ShowStru()
        {
            m_IsOpen = true;
            m_IsCanRotate = false;
            SetColliderEnabled(m_Collider, false);
            if (m_Character)
            {
                m_Character.DOLocalRotate(Vector3.zero, m_AdjustRotateDuration, RotateMode.Fast);
            }

            if (m_AnimEvent)
            {
                m_AnimEvent.SetShowZero(true);
                m_AnimEvent.SetShowFour(false);
                m_AnimEvent.SetIsInit(false);
            }

            PlayAnim("open", 1f);
            PlayAnim("diqiao", m_RotateAnimSpeed);
        }

        /// <summary>
        /// Backward steps. Steps 0-2 replay one part clip at m_RotateAnimSpeed, step 3 drives
        /// "open" forward at fast speed and plays "neihe", and step 4 marks the model closed and
        /// switches tags back to 4. Any other step does nothing.
        /// </summary>
        protected override void ShowStruLeft(int step)
        {
            switch (step)
            {
                default:
                    break;
                case 0:
                    m_IsOpen = true;
                    PlayAnim("diqiao", m_RotateAnimSpeed);
                    SwitchTagBack(0);
                    break;
                case 1:
                    m_IsOpen = true;
                    PlayAnim("diman", m_RotateAnimSpeed);
                    break;
                case 2:
                    m_IsOpen = true;
                    PlayAnim("waihe", m_RotateAnimSpeed);
                    break;
                case 3:
                    m_IsOpen = true;
                    if (m_AnimEvent)
                    {
                        m_AnimEvent.SetIsInit(false);
                        m_AnimEvent.SetShowFour(false);
                        m_AnimEvent.SetShowZero(false);
                    }

                    // A running "open", such as one reversing after right step 4, is turned
                    // forward by changing its speed rather than being played again.
                    if (IsPlaying("open"))
                    {
                        SetAnimSpeed("open", m_FastAnimSpeed);
                    }
                    else
                    {
                        PlayAnim("open", m_FastAnimSpeed);
                    }

                    PlayAnim("neihe", m_RotateAnimSpeed);
                    break;
                case 4:
                    m_IsOpen = false;
                    if (m_AnimEvent)
                    {
                        m_AnimEvent.SetIsInit(false);
                        m_AnimEvent.SetShowFour(false);
                        m_AnimEvent.SetShowZero(false);
                    }

                    SwitchTagBack(4);
                    break;
            }
        }

        /// <summary>
        /// Forward steps. Step 4 reverses "open" with ShowFour set, and step 5 speeds up a reverse
        /// that is still in progress.
        /// </summary>
        protected override void ShowStruRight(int step)
        {
            switch (step)
            {
                default:
                    break;
                case 0:
                    m_IsOpen = true;
                    if (m_AnimEvent)
                    {
                        m_AnimEvent.SetShowZero(true);
                        m_AnimEvent.SetShowFour(false);
                        m_AnimEvent.SetIsInit(false);
                    }

                    PlayAnim("open", 1f);
                    PlayAnim("diqiao", m_RotateAnimSpeed);

                    break;
                case 1:
                    m_IsOpen = true;
                    // If "open" from step 0 is still running, its flags are cleared and it is
                    // hurried to fast speed while the next part clip starts.
                    if (IsPlaying("open"))
                    {
                        if (m_AnimEvent)
                        {
                            m_AnimEvent.SetIsInit(false);
                            m_AnimEvent.SetShowZero(false);
                            m_AnimEvent.SetShowFour(false);
                        }

                        SetAnimSpeed("open", m_FastAnimSpeed);
                    }

                    PlayAnim("diman", m_RotateAnimSpeed);
                    break;
                case 2:
                    m_IsOpen = true;
                    PlayAnim("waihe", m_RotateAnimSpeed);
                    break;
                case 3:
                    m_IsOpen = true;
                    PlayAnim("neihe", m_RotateAnimSpeed);
                    break;
                case 4:
                    m_IsOpen = false;
                    StopAnim("neihe");
                    if (m_AnimEvent)
                    {
                        m_AnimEvent.SetShowZero(false);
                        m_AnimEvent.SetShowFour(true);
                    }

                    // Reverses "open" at normal speed (-1f), unlike the fast reverse used by
                    // InitSolarSystemCharacter.
                    PlayAnimBackRunSetTime("open", -1f, -1f);
                    break;
                case 5:
                    m_IsOpen = false;
                    if (m_AnimEvent)
                    {
                        m_AnimEvent.SetShowFour(false);
                        m_AnimEvent.SetShowZero(false);
                    }

                    // Only a reverse still playing is accelerated; if "open" has finished, this
                    // step only clears the flags.
                    if (IsPlaying("open"))
                    {
                        SetAnimSpeed("open", -m_FastAnimSpeed);
                    }

                    break;
            }
        }

        /// <summary>
        /// Puts "open" on animation layer 1 and attaches three events by time: ResetCharacter at
        /// m_InitCharacterTime, ShowTagFour at m_ShowTagFourTime, and ShowTagZero at -1f.
        /// </summary>
        protected override void OnStart()
        {
            SetAnimLayer("open", 1);
            AddAnimEvent("open", "ResetCharacter", m_InitCharacterTime);
            AddAnimEvent("open", "ShowTagFour", m_ShowTagFourTime);
            AddAnimEvent("open", "ShowTagZero", -1f);
        }
    }
}
